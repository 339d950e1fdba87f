/*
 * Applies timed simulation events to the mine-ventilation model held by MFireConfig, and releases
 * that model when it is disposed. ProcessLegacyEvent takes one event, dispatches on its type and
 * edits shared state in place: the Airways, Fans and Fires lists, the counters NumOfFans and
 * NumOfFires that are kept in step with those lists, each airway's Type code, the time step and
 * the report intervals. When ActivePhase is MFire2, most changes also print a notice to COutput,
 * and the fan and resistance changes can set MeshReformFlag. Dispose follows the usual IDisposable
 * pattern, disposing each element of the model's lists through ReleaseResources and then emptying
 * or dropping them.
 */
using System;
using MFireDLL.Events;
using MFireDLL.Events.AirwayEvents;
using MFireDLL.Events.SettingEvents;


namespace MFireDLL
{
    public partial class MFireConfig : IDisposable
    {
        /// <summary>
        /// Runs once, before the class is first used, so these static values are shared by every
        /// MFireConfig instance.
        /// </summary>
        static MFireConfig()
        {
            IMY = 10;
            IMX = 15;
            NMZ = 500;
        }

        #region Core methods

        /// <summary>
        /// Applies one event to the live model. Unknown event types fall through the switch and
        /// change nothing. In phases other than MFire2 the same changes are made silently, without
        /// notices.
        /// </summary>
        internal void ProcessLegacyEvent(SimulationEvent e)
        {

            // All locals are declared up front and shared across the cases. Some are reused with
            // different meanings: Tb is a point count for fans but an index into Fires for fires,
            // FTF means "existing fan found" in the fan case but "a new fire is needed" in the
            // fire case, and PCO, TSGT2 and m double as print temporaries.
            AirwayNormalEvent AN = null;
            FanEvent FE = null;
            double[] pressurePoints = null;
            double[] airFlowPoints = null;
            Fan fan = null;
            FireSourceEvent CH = null;
            Fire fire = null;
            ClearFireEvent CF = null;
            double TSGT2 = default;
            int i = 0;
            int k = 0;
            int l = 0;
            int i_ = 0;
            int j_ = 0;
            int k_ = 0;
            int l_ = 0;
            int m = 0;
            int o = 0;
            int p = 0;
            int q = 0;
            double FA = default;
            double PF = default;
            int Tb = 0;
            double TL = default;
            double TSS = default;
            double TD = default;
            double QSF = default;
            double PCO = default;
            double HTO = default;
            double STA = default;
            double CC = default;
            double HI = default;
            double CFR = default;
            double TR = default;
            int airwayNo = 0;
            bool FTF = false;
            int n1 = 0;
            double QF = default;
            double QAV = default;
            double HTFPO = default;

            // Each case looks up its target airway first and prints a notice and does nothing else
            // when the lookup fails.
            switch (e.EventType)
            {
                case EventConstants.ChangeAirwayProperties:
                    {
                        // Change of airway R data
                        AN = (AirwayNormalEvent)e;
                        // A return value of -1 signals that no airway has this number.
                        o = GetAirwayIndex(AN.AirwayNo);
                        if (o == -1)
                        {
                            COutput.OutMsg($"\r\n\r\n * ATTENTION *  AIRWAY {AN.AirwayNo}" + " NOT FOUND, DATA IGNORED.");
                        }
                        else
                        {
                            Airways[o].StandardResistance = AN.StandardResistance;
                            // Scales the standard resistance by the square of the ratio of
                            // absolute temperatures, converting °F to Rankine with +460. Example:
                            // average 100°F and reference 60°F give (560/520)² ≈ 1.16, so R ≈ 1.16
                            // × standard R.
                            Airways[o].Resistance = Airways[o].StandardResistance * Math.Pow(Airways[o].AverageTemperature + 460, 2) / Math.Pow(ReferenceTemperature + 460, 2);
                            // Type 0 marks an ordinary airway, so any fan on it has to go as well.
                            Airways[o].Type = 0;
                            // Removes only the first fan found on this airway. The break after
                            // RemoveAt also means the index shift caused by the removal is never
                            // seen.
                            for (l = 0; l <= NumOfFans - 1;l++)
                            {
                                if (Fans[l].AirwayNo == AN.AirwayNo)
                                {
                                    Fans.RemoveAt(l);
                                    if (ActivePhase == MFirePhase.MFire2)
                                    {
                                        // Removing a fan changes the network, so the mesh
                                        // structure is flagged for rebuilding during the MFire2
                                        // run.
                                        MeshReformFlag = 1;
                                    }
                                    // NumOfFans has to drop together with every RemoveAt, because
                                    // later code indexes Fans with NumOfFans - 1.
                                    NumOfFans -= 1;
                                    break;
                                }
                            }
                            if (ActivePhase == MFirePhase.MFire2)
                            {
                                COutput.OutMsg("\r\n\r\n * ATTENTION *  AIRWAY " + $"{Airways[o].Number:0}".PadLeft(4) + " BECAME AN ORDINARY AIRWAY WITH\r\n");
                                COutput.OutMsg(" R =" + $"{Airways[o].StandardResistance:.000}".PadLeft(9) + " AT" + $"{e.TS:.0}".PadLeft(6) + " MIN. AFTER EVENT.");
                            }
                        }
                    }

                    break;
                case EventConstants.ActivateFan: // fan event
                    {
                        FE = (FanEvent)e;
                        k_ = GetAirwayIndex(FE.AirwayNo);
                        if (k_ == -1)
                        {
                            COutput.OutMsg($"\r\n\r\n * ATTENTION *  AIRWAY {FE.AirwayNo}" + " NOT FOUND, DATA IGNORED.)\r\n");
                        }
                        else
                        {
                            // Curve buffers hold at most five points, matching the Fan arrays
                            // allocated further down.
                            airFlowPoints = new double[5];
                            pressurePoints = new double[5];
                            q = 0;
                            Tb = 0;
                            FTF = false;

                            // Tb is the number of curve points. Zero or a negative count only
                            // prints a warning and leaves the airway and its fans unchanged.
                            Tb = FE.Count;

                            if (Tb <= 0)
                            {
                                COutput.OutMsg("* WARNING *  INVALID NUMBER OF DATA POINTS FOR A FAN CURVE,\r\n");
                                COutput.OutMsg("WHICH IN THE TIME TABLE IS 1 TO 5.\r\n");
                            }

                            else if (Tb == 1)
                            {
                                // A single point means a fixed-pressure fan. Only its pressure
                                // value is used, and any airflow value is ignored.
                                HTFPO = FE.Data[0].PressureData;

                                if (NumOfFans > 0)
                                {
                                    for (i_ = 0; i_ <= NumOfFans - 1; i_ += 1)
                                    {
                                        if (Fans[i_].AirwayNo == FE.AirwayNo)
                                        {
                                            // The fan curve gives way to the fixed pressure.
                                            Fans.RemoveAt(i_);
                                            NumOfFans -= 1;
                                            break;
                                        }
                                    }
                                }

                                Airways[k_].Type = 1;
                                // For a Type 1 airway without a fan curve, the Resistance field
                                // holds the fixed fan pressure rather than a resistance.
                                Airways[k_].Resistance = HTFPO;
                                if (ActivePhase == MFirePhase.MFire2)
                                {
                                    COutput.OutMsg($"\r\n * ATTENTION *  AIRWAY {FE.AirwayNo}" + " BECAME A FAN BRANCH WITH PRESSURE\r\n");
                                }
                            }
                            else
                            {
                                // More than five points are cut down to five and the rest are
                                // ignored, since the arrays cannot hold more.
                                if (Tb > 5)
                                {
                                    COutput.OutMsg("* WARNING *  INVALID NUMBER OF DATA POINTS FOR A FAN CURVE\r\n");
                                    COutput.OutMsg("WHICH IN TIME TABLE IS 1 TO 5.\r\n");
                                    Tb = 5;
                                }

                                // Copies the first Tb points of the event into the local buffers.
                                // These buffers feed both the update of an existing fan and the
                                // creation of a new one.
                                for (p = 0; p <= Tb - 1; p += 1)
                                {
                                    airFlowPoints[p] = FE.Data[p].AirFlowData;
                                    pressurePoints[p] = FE.Data[p].PressureData;
                                }

                                if (NumOfFans > 0)
                                {
                                    for (i_ = 0; i_ <= NumOfFans - 1; i_ += 1)
                                    {
                                        // An existing fan on this airway gets its curve replaced
                                        // in place, so the airway keeps a single fan entry.
                                        if (Fans[i_].AirwayNo == Airways[k_].Number)
                                        {
                                            Fans[i_].DataCount = Tb;
                                            for (n1 = 0; n1 <= Tb - 1; n1 += 1)
                                            {
                                                Fans[i_].AirFlowData[n1] = airFlowPoints[n1];
                                                Fans[i_].PressureData[n1] = pressurePoints[n1];
                                            }

                                            if (ActivePhase == MFirePhase.MFire2)
                                            {
                                                m = i_;
                                                // Clearing CurveFittingDone makes the new points be
                                                // fitted again. m records which fan the report below
                                                // should print.
                                                Fans[i_].CurveFittingDone = 0;
                                                MeshReformFlag = 1;
                                            }
                                            FTF = true;
                                            break;
                                        }
                                    }
                                }

                                // No fan exists yet for this airway, so one is appended.
                                if (!FTF)
                                {
                                    // In MFire2 the first fan added to an empty fan list forces a
                                    // mesh rebuild.
                                    if (ActivePhase == MFirePhase.MFire2 && NumOfFans == 0)
                                    {
                                        MeshReformFlag = 1;
                                    }
                                    NumOfFans += 1;
                                    // The fan list is capped at 15. A 16th fan is not added, and
                                    // its airway becomes a fixed-pressure branch that uses the
                                    // pressure of the first curve point.
                                    if (NumOfFans > 15)
                                    {
                                        if (ActivePhase == MFirePhase.MFire2)
                                        {
                                            COutput.OutMsg("* WARNING *  NUMBER OF FANS BECAME EXCESSIVE, FAN IN\r\n" + "BRANCH " + Airways[k_].Number + " IS TAKEN AS FIXED-P FAN OF " + string.Format("{0:0000.000}", pressurePoints[0]) + " IN.W.G.\r\n");
                                        }
                                        NumOfFans -= 1;
                                        Airways[k_].Type = 1;
                                        Airways[k_].Resistance = pressurePoints[0];
                                        // This break leaves the whole switch case, so no fan is
                                        // created and the characteristics report is skipped.
                                        break;
                                    }


                                    // Allocates every per-fan array at the five-point size, with a
                                    // 5×4 coefficient table and 15 least-squares coefficients,
                                    // before the fan is added to the list.
                                    fan = new Fan();
                                    fan.AirFlowData = new double[5];
                                    fan.PressureData = new double[5];
                                    fan.LeastSquareCoeff = new double[15];

                                    fan.PolynomialCoeff = new double[5][];
                                    for (i_ = 0; i_ <= 4; i_ += 1)
                                    {
                                        fan.PolynomialCoeff[i_] = new double[4];
                                        for (j_ = 0; j_ <= 3; j_ += 1)
                                        {
                                            fan.PolynomialCoeff[i_][j_] = 0;
                                        }
                                    }

                                    fan.SplineParm1 = new double[5];
                                    fan.SplineParm2 = new double[5];
                                    fan.SplineParm3 = new double[5];
                                    fan.InterpolatedAirFlow = new double[5];
                                    fan.FanCoefficient = new double[5];
                                    Fans.Add(fan);

                                    Airways[k_].Type = 1;
                                    // Fans[NumOfFans - 1] is the fan just added. This depends on
                                    // NumOfFans equalling Fans.Count.
                                    Fans[NumOfFans - 1].AirwayNo = Airways[k_].Number;
                                    Fans[NumOfFans - 1].DataCount = Tb;
                                    if (ActivePhase == MFirePhase.MFire2)
                                    {
                                        Fans[NumOfFans - 1].CurveFittingDone = 0;
                                        // Stores the airway's list index, not its airway number.
                                        Fans[NumOfFans - 1].FanCharacteristic = k_;  // sets pointer to airway that holds this fan
                                    }
                                    for (q = 0; q <= Tb - 1; q += 1)
                                    {
                                        // Each point is recorded both through AddData and directly
                                        // in the fixed-size arrays.
                                        Fans[NumOfFans - 1].AddData(airFlowPoints[q], pressurePoints[q]);
                                        Fans[NumOfFans - 1].AirFlowData[q] = airFlowPoints[q];
                                        Fans[NumOfFans - 1].PressureData[q] = pressurePoints[q];
                                    }
                                    if (ActivePhase == MFirePhase.MFire2)
                                    {
                                        MeshReformFlag = 1;
                                        // Points the report at the new fan and flags the network
                                        // for a mesh rebuild.
                                        m = NumOfFans - 1;
                                    }
                                }

                                if (ActivePhase == MFirePhase.MFire2)
                                {
                                    // Prints one "Q/1000 PF" column pair per point. With Tb = 3
                                    // there are three pairs, followed by the three stored
                                    // (airflow, pressure) values of fan m.
                                    COutput.OutMsg("\r\n\r\n * ATTENTION *  THE FOLLOWING CHARACTERISTICS FOR FAN " + FE.AirwayNo + "\r\n" + " ACTIVATED AT " + (e.TS).ToString(".00").PadLeft(7) + " MIN. AFTER EVENT.\r\n" + "  Q/1000   PF");
                                    for (j_ = 1; j_ <= Tb - 1; j_ += 1)
                                    {
                                        COutput.OutMsg("    Q/1000   PF");
                                    }

                                    COutput.OutMsg("\r\n");
                                    for (i_ = 0; i_ <= Tb - 1; i_ += 1)
                                    {
                                        PF = Fans[m].PressureData[i_];
                                        FA = Fans[m].AirFlowData[i_];
                                        COutput.OutMsg($"{FA:0}".PadLeft(7) + "." + $"{PF:.00}".PadLeft(7));
                                    }
                                }
                            }
                        }
                    }

                    break;
                case EventConstants.StartFire: // contaminant/heat release rate change or new fire event
                    {
                        CH = (FireSourceEvent)e;
                        k = GetAirwayIndex(CH.AirwayNo);
                        if (k == -1)
                        {
                            COutput.OutMsg("\r\n * ATTENTION *  AIRWAY " + CH.AirwayNo + " NOT FOUND, DATA IGNORED.\r\n");
                        }
                        else
                        {
                            // Tb will hold the index in Fires of the fire to report. FTF starts
                            // true, meaning a new fire entry is needed until a match is found.
                            Tb = 0;
                            FTF = true;

                            CFR = CH.ContamFlowRate;
                            CC = CH.ContamConcentration;
                            HI = CH.HeatInput;
                            HTO = CH.O2ConcLeavingFire;
                            PCO = CH.ContamPerCuFtO2;
                            QSF = CH.HeatPerCuFtO2;
                            STA = CH.StandardAirFlow;
                            TR = CH.TransitionTime;
                            TL = CH.Tlead;
                            TSGT2 = CH.Tmax;
                            TSS = CH.Tsteady;
                            TD = CH.Tdecay;
                            QF = CH.Qmax;
                            QAV = CH.FumeProConstant;


                            // In these two phases, a transition time below 0.00001 is raised to
                            // that floor so it stays positive.
                            if (ActivePhase == MFirePhase.MFire2 || ActivePhase == MFirePhase.MFire1B)
                            {
                                if (TR < 0.00001)
                                {
                                    TR = 0.00001;
                                }
                            }

                            if (NumOfFires > 0)
                            {
                                // The loop does not break, so every fire on this airway is
                                // overwritten and Tb ends at the last match.
                                for (i = 0; i <= NumOfFires - 1; i += 1)
                                {
                                    if (Fires[i].AirwayNo == CH.AirwayNo)
                                    {
                                        Fires[i].ContamFlowRate = CFR;
                                        Fires[i].ContamConcentration = CC;
                                        Fires[i].HeatInput = HI;
                                        Fires[i].O2ConcLeavingFire = HTO;
                                        Fires[i].ContamPerCuFtO2 = PCO;
                                        Fires[i].HeatPerCuFtO2 = QSF;
                                        Fires[i].StandardAirFlow = STA;
                                        Fires[i].TransitionTime = TR;
                                        Fires[i].Tlead = TL;
                                        Fires[i].Tmax = TSGT2;
                                        Fires[i].Tsteady = TSS;
                                        Fires[i].Tdecay = TD;
                                        Fires[i].Qmax = QF;
                                        Fires[i].FumeProConstant = QAV;
                                        // An existing fire becomes T-squared when Tlead or Tmax is
                                        // positive. Otherwise it keeps its current FireType.
                                        if (Fires[i].Tlead > 0 || Fires[i].Tmax > 0)
                                        {
                                            Fires[i].FireType = FireType.TSquaredFire;
                                        }
                                        if (ActivePhase == MFirePhase.MFire2)
                                        {
                                            Tb = i;
                                        }
                                        FTF = false;
                                    }
                                }
                            }

                            // FTF false means an existing fire was updated. No new entry is made,
                            // and only a notice follows.
                            if (!FTF)
                            {
                                if (ActivePhase == MFirePhase.MFire2)
                                {
                                    COutput.OutMsg("\r\n * ATTENTION *  AIRWAY " + Airways[k].Number + " ALREADY CONTAINS A FIRE SOURCE\r\n" + " EXISTING FIRE SOURCE UPDATED WITH NEW PARAMETERS\r\n");
                                    CLogger.LogMsg(LogSeverityLevel.WARNING, "Airway " + Airways[k].Number + " already has a fire defined");
                                }
                            }
                            else
                            {
                                NumOfFires += 1;
                                // The fire list is capped at 15. The extra fire is dropped and
                                // this break leaves the switch, skipping the airway type change
                                // and the report.
                                if (NumOfFires > 15)
                                {
                                    if (ActivePhase == MFirePhase.MFire2)
                                    {
                                        COutput.OutMsg($"* WARNING *  NUMBER OF FIRE SOURCES BECAME EXCESSIVE.  SPECIFIED\r\n");
                                        COutput.OutMsg($"CONDITION CHANGE IN TIME TABLE IGNORED.\r\n");
                                    }
                                    NumOfFires -= 1;
                                    break;
                                }

                                fire = new Fire();

                                fire.AirwayNo = CH.AirwayNo;
                                fire.ContamFlowRate = CFR;
                                fire.ContamConcentration = CC;
                                fire.HeatInput = HI;
                                fire.O2ConcLeavingFire = HTO;
                                fire.ContamPerCuFtO2 = PCO;
                                fire.HeatPerCuFtO2 = QSF;
                                fire.StandardAirFlow = STA;
                                fire.TransitionTime = TR;
                                fire.Tlead = TL;
                                fire.Tmax = TSGT2;
                                fire.Tsteady = TSS;
                                fire.Tdecay = TD;
                                fire.Qmax = QF;
                                fire.FumeProConstant = QAV;
                                // A new fire is T-squared when Tmax, Tsteady or Qmax is positive.
                                // Otherwise it keeps the default FireType from Fire.
                                if (TSGT2 > 0 || TSS > 0 || QF > 0)
                                {
                                    fire.FireType = FireType.TSquaredFire;
                                }

                                Fires.Add(fire);

                                if (ActivePhase == MFirePhase.MFire2)
                                {
                                    Tb = NumOfFires - 1;
                                }
                            }

                            if (ActivePhase == MFirePhase.MFire2)
                            {
                                Airways[k].Type = 10; // type = 10 indicates a fire source
                            }

                            // Airways longer than 30 ft that hold the source only get advice to
                            // split them. Nothing is changed.
                            for (i_ = 0; i_ <= NumOfAirways - 1; i_ += 1)
                            {
                                if (Airways[i_].Number == CH.AirwayNo && Airways[i_].Length > 30 && ActivePhase == MFirePhase.MFire2)
                                {
                                    COutput.OutMsg("\r\n\r\n * ATTENTION *  AIRWAY" + $"{Airways[i_].Number:0}".PadLeft(5) + " OF LENGTH" + ($"{Airways[i_].Length:0}" + ".").PadLeft(8) + " FT CONTAINS A\r\n" + " HEAT/CONTAMINANT SOURCE AT" + (CH.TS).ToString(".00").PadLeft(7) + " MIN. AFTER EVENT.\r\n" + " IT IS ADVISED TO DIVIDE THE AIRWAY INTO TWO AND LOCATE THE\r\n" + " FIRE SOURCE IN THE ONE SHORTER THAN 30 FT.");
                                }
                            }

                            if (ActivePhase == MFirePhase.MFire2)
                            {
                                // Reuses locals to print the event time and airway number, then
                                // reloads every parameter from Fires[Tb], so the report shows the
                                // stored values after the transition-time floor.
                                TSGT2 = CH.TS;
                                m = CH.AirwayNo;
                                COutput.OutMsg("\r\n\r\n * ATTENTION *  BRANCH" + $"{m:0}".PadLeft(5) + " CAUGHT IN FIRE AT" + $"{TSGT2:.00}".PadLeft(7) + " MIN.\r\n");
                                // The transition time is printed under the label "LEADING TIME".
                                PCO = Fires[Tb].TransitionTime;
                                COutput.OutMsg(" LEADING TIME: " + $"{PCO:.0}".PadLeft(5) + "  PARAMETERS AS FOLLOWS:\r\n\r\n");
                                COutput.OutMsg("      FIXED-HEAT-INPUT       OXYGEN-RICH       FUEL-RICH\r\n");
                                COutput.OutMsg(" FLOWRATE    CONC.    HEAT       (%)      FUME P O2  HEAT PO2    REF. Q\r\n\r\n");
                                STA = Fires[Tb].StandardAirFlow;
                                QSF = Fires[Tb].HeatPerCuFtO2;
                                PCO = Fires[Tb].ContamPerCuFtO2;
                                HTO = Fires[Tb].O2ConcLeavingFire;
                                HI = Fires[Tb].HeatInput;
                                CC = Fires[Tb].ContamConcentration;
                                CFR = Fires[Tb].ContamFlowRate;
                                COutput.OutMsg(" " + ($"{CFR:0.}" + ".").PadLeft(8) + " " + $"{CC:.00}".PadLeft(8) + "  " + $"{HI:.000E+00}".PadLeft(8) + " " + $"{HTO:.00}".PadLeft(7) + "      " + $"{PCO:.00}".PadLeft(7) + "   " + $"{QSF:.00}".PadLeft(7) + "   " + $"{STA:0.}.".PadLeft(9));
                                // The extra T-squared table appears only for fires that were
                                // marked TSquaredFire above.
                                if (Fires[Tb].FireType == FireType.TSquaredFire)
                                {
                                    COutput.OutMsg("\r\n\r\n\r\n\r\n\r\n                 T-SQUARED FIRE\r\n\r\n");
                                    COutput.OutMsg(" AIRWAY     TLEAD     TMAX    TSTEADY     TDECAY    QMAX\t FUMEPROCONSTANT\r\n");

                                    QAV = Fires[Tb].FumeProConstant;
                                    QF = Fires[Tb].Qmax;
                                    TD = Fires[Tb].Tdecay;
                                    TSS = Fires[Tb].Tsteady;
                                    TSGT2 = Fires[Tb].Tmax;
                                    TL = Fires[Tb].Tlead;
                                    airwayNo = Fires[Tb].AirwayNo;
                                    COutput.OutMsg($"{airwayNo:0}".PadLeft(4) + $"{TL:#}".PadLeft(11) + $"{TSGT2:#}".PadLeft(9) + " " + $"{TSS:#}".PadLeft(10) + $"{TD:#}".PadLeft(10) + $"{QF:#}".PadLeft(12) + $"{QAV}".PadLeft(12) + "\r\n");
                                }
                            }
                        }
                    }

                    break;
                case EventConstants.EndFire:

                    CF = (ClearFireEvent)e;

                    l_ = GetAirwayIndex(CF.AirwayNo);
                    if (l_ == -1)
                    {
                        COutput.OutMsg($"\r\n * ATTENTION *  AIRWAY {CF.AirwayNo}" + " NOT FOUND, DATA IGNORED.  (CDCH)\r\n");
                    }
                    else if (NumOfFires > 0)
                    {
                        // Removes only the first fire on this airway and resets the airway to Type
                        // 0. When no fire matches, nothing changes.
                        for (i_ = 0; i_ <= NumOfFires - 1; i_ += 1)
                        {
                            if (Fires[i_].AirwayNo == CF.AirwayNo)
                            {
                                Fires.RemoveAt(i_);
                                NumOfFires -= 1;
                                Airways[l_].Type = 0;

                                if (ActivePhase == MFirePhase.MFire2) // since this is state change after phase 1, message to global output channel
                                {
                                    COutput.OutMsg($"\r\n * ATTENTION *  FIRE {CF.AirwayNo}" + " CEESED AT " + $"{CF.TS:0000.00}" + " MIN.\r\n");
                                }

                                // Breaking right after RemoveAt keeps the loop from reading
                                // entries that were shifted by the removal.
                                break;
                            }
                        }
                    }
                    break;

                case EventConstants.ChangeTimeIncrement:

                    var timeChangeEvt = (ChangeTimeIncrementEvent)e;

                    var newTimeIncrement = timeChangeEvt.TimeIncrement;
                    // The step is accepted only when it lies strictly between 0.001 and 30. For
                    // example, 0.5 is taken, while 0 or 30 is rejected with a warning in MFire2.
                    // Both comparisons are evaluated by the non-short-circuit &, with the same
                    // result as &&.
                    if (newTimeIncrement > 0.001 & newTimeIncrement < 30.0d)
                    {
                        if (ActivePhase == MFirePhase.MFire2)
                        {
                            // The notice is printed before the assignments so that it shows the
                            // old step next to the new one.
                            COutput.OutMsg(" * ATTENTION *  SIMULATION STEP WAS CHANGED FROM " + $"{TimeSpanIncrement:0000.00}" + " TO " + $"{newTimeIncrement:0000.00}" + " AT " + $"{e.TS:0000.00}" + " MINS. AFTER EVENT.\r\n");
                        }
                        // TimeIncrement and TimeSpanIncrement are kept equal.
                        TimeIncrement = newTimeIncrement;
                        TimeSpanIncrement = newTimeIncrement;
                    }
                    else if (ActivePhase == MFirePhase.MFire2)
                    {
                        COutput.OutMsg("* WARNING *  INVALID SIMULATION STEP (" + $"{newTimeIncrement:0000.00}" + ") IGNORED\r\n");
                    }

                    break;
                case EventConstants.ChangeOutputTimeInterval:

                    var OutputTimeIntervalChangeEvt =
                        (ChangeOutputTimeIntervalEvent)e;
                    var outputInterval = OutputTimeIntervalChangeEvt.TimeIntervalForReport;
                    // Zero or negative intervals, and anything below 0.00001, fall back to 1.0.
                    if (outputInterval < 0.00001)
                    {
                        outputInterval = 1.0D;
                    }

                    // Normal and verbose reports share the same interval.
                    TimeIntervalForReport = outputInterval;
                    TimeIntervalForVerboseReport = outputInterval;


                    break;
                case EventConstants.ChangeJunctionProperties:

                    // we need to flag that detailed output should be shown for this junction:
                    // the airways entering it collect the detail of its inflows
                    var detailedJunctionOutputEvt =
                        (ShowDetailedJunctionOutputEvent)e;

                    // Marks every airway that ends at the named junction. When no airway ends
                    // there, nothing changes.
                    foreach (var airway in Airways.FindAll(a => a.EndJunction == detailedJunctionOutputEvt.JunctionNo))
                        airway.CollectDetailedData = true;
                    break;
                case EventConstants.ChangeFire:
                    // Only the heat input of the fire already in the airway changes.
                    var changeFireEvt = (ChangeFireSourceEvent)e;
                    // Uses the first fire found on the airway and changes only its heat input.
                    // Every other fire parameter stays as it was.
                    fire = Fires.Find(f => f.AirwayNo == changeFireEvt.AirwayNo);
                    if (fire == null)
                    {
                        COutput.OutMsg($"\r\n * ATTENTION *  NO FIRE IN AIRWAY {changeFireEvt.AirwayNo}" + ", DATA IGNORED.\r\n");
                    }
                    else
                    {
                        fire.HeatInput = changeFireEvt.HeatInput;
                        if (ActivePhase == MFirePhase.MFire2)
                        {
                            COutput.OutMsg($"\r\n * ATTENTION *  HEAT INPUT OF FIRE {changeFireEvt.AirwayNo}" + " CHANGED TO " + $"{changeFireEvt.HeatInput:.000E+00}" + " AT " + $"{e.TS:0000.00}" + " MIN.\r\n");
                        }
                    }
                    break;
            }

        }
        #endregion

        #region IDisposable Support

        /// <summary>
        /// Resources are released only on the explicit Dispose path, where disposing is true.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                ReleaseResources();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            // Tells the runtime that no finalizer needs to run for this object after the explicit
            // dispose.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Disposes the model's elements and empties its lists. Safe on a half-built config and
        /// when called twice.
        /// </summary>
        private void ReleaseResources()
        {
            // Element lists and event lists are walked together. Only items that implement
            // IDisposable are disposed, and the others are skipped.
            foreach (System.Collections.IEnumerable list in new System.Collections.IEnumerable[] { Airways, Junctions, Fans, Fires, Meshes, ControlVolumes, AirwayNormalEvents, FanEvents, FireSourceEvents, ChangeFireSourceEvents, ClearFireEvents, ChangeTimeIncrementEvents, ChangeOutputTimeIntervalEvents, ShowDetailedJunctionOutputEvents, ChangeParameterEvents, SimulationEvents })
            {
                // A list that was never created is skipped, so disposal also works on a partly
                // built config.
                if (list == null) continue;
                foreach (object item in list)
                {
                    (item as IDisposable)?.Dispose();
                }
            }
            // After the elements are disposed, the lists are emptied and the remaining references
            // are dropped, so the model cannot be used again after Dispose.
            ClearLists();
            SimulationEvents?.Clear();
            Events?.Clear();
            ControlVolumes = null;
            Estimates = null;
            DataTransfer = null;
            AirwaysOmitted = null;
        }

        #endregion

    }
}
