namespace MFireDLL
{
    using System;
    using MFireDLL.Events;

    public partial class MFireConfig
    {
        /// <summary>
        /// Steady state before the event. False (the engine then ends in FATAL_ERROR) when the
        /// configuration failed validation, the network cannot be set up or is not connected, or
        /// the solution breaks down.
        /// </summary>
        internal bool DoMFire1a()
        {
            if (!ValidationSuccessful)
            {
                CLogger.LogMsg(LogSeverityLevel.ERROR, "\r\n * ERROR *  THE CONFIGURATION DID NOT PASS VALIDATION.\r\n", true);
                return false;
            }

            COutput.OutMsg("\r\n\r\n                  STEADY STATE SIMULATION OUTPUT\r\n");
            return PrepareNetwork() && SteadyState(0, "STEADY STATE BEFORE THE EVENT");
        }

        /// <summary>
        /// Final steady state: the legacy events processed during the run (the engine's queue at
        /// this point) are applied, then the network is solved with the fires burning at their
        /// steady power.
        /// </summary>
        internal void DoMFire1b(MFireEngine engine)
        {
            foreach (SimulationEvent simulationEvent in engine.GetEventQueue())
            {
                ProcessLegacyEvent(simulationEvent);
            }

            COutput.OutMsg("\r\n\r\n                  FINAL STEADY STATE SIMULATION OUTPUT\r\n");
            if (!ValidationSuccessful || !PrepareNetwork() || !SteadyState(1, "FINAL STEADY STATE AT " + TimeAfterEvent.ToString("0.00") + " MIN. AFTER EVENT"))
            {
                CLogger.LogMsg(LogSeverityLevel.ERROR, "\r\n * ERROR *  THE FINAL STEADY STATE COULD NOT BE COMPUTED.\r\n", true);
            }
        }

        /// <summary>
        /// Junction step of the sweep: mixes the inflows at junction *junctionIndex (MixJunction),
        /// marks it done (negative Number), counts it in *doneCount, sets the progress flag
        /// *progress, and gives each airway leaving it its end values (known: negative
        /// EndJunction). mode 1 is the steady state, the only mode used.
        /// </summary>
        private unsafe void MF1_CDJUNC(int* doneCount, int* progress, int* junctionIndex, int mode)
        {
            Junction junction = Junctions[*junctionIndex];
            MixJunction(*junctionIndex);
            junction.Number = -Math.Abs(junction.Number);
            *doneCount = *doneCount + 1;
            *progress = 1;

            for (int airwayIndex = 0; airwayIndex < NumOfAirways; airwayIndex++)
            {
                Airway airway = Airways[airwayIndex];
                if (Math.Abs(airway.StartJunction) != -junction.Number) continue;
                airway.RoadBegTemperature = junction.Temperature;
                airway.RoadEndTemperature = junction.Temperature;
                airway.RoadEndContamConc = junction.ContamConcentration;
                airway.RoadEndCH4Conc = junction.CH4Concentration;
                airway.EndJunction = -Math.Abs(airway.EndJunction);
                if (airway.FlowRate <= 0.0) continue;

                // The profile Tr + (Tbeg - Tr)e^(-Zx) - YY2 x (1 + e^(-Zx)) whose mean is
                // MF1_TEVAL's AverageTemperature; cp depends on both end temperatures.
                for (int pass = 0; pass < 3; pass++)
                {
                    double specificHeat = 0.2376 + 0.000012 * (airway.RoadBegTemperature + airway.RoadEndTemperature);
                    double exponent = airway.TemperatureExponent * airway.Length / specificHeat;
                    double decay = exponent >= 25.0 ? 0.0 : Math.Exp(-exponent);
                    double elevationTerm = airway.ElevationDifference / (1556.52 * specificHeat);
                    airway.RoadEndTemperature = airway.RockTemperature + (airway.RoadBegTemperature - airway.RockTemperature) * decay - elevationTerm * (1.0 + decay);
                }
                airway.RoadEndCH4Conc += (airway.CH4EmissionRateAirway + airway.CH4EmissionRateSurfArea * airway.Perimeter * airway.Length) / airway.FlowRate;

                if (airway.Type != 10) continue;
                for (int fireIndex = 0; fireIndex < NumOfFires; fireIndex++)
                {
                    Fire fire = Fires[fireIndex];
                    if (fire.AirwayNo != airway.Number) continue;
                    // Enthalpy balance with cp = 0.2376 + 2.4E-5 T, as Validate estimates it.
                    double heatInput = fire.FireType == FireType.TSquaredFire ? fire.Qmax : fire.HeatInput;
                    airway.RoadEndTemperature = -9900.0 + Math.Sqrt(Math.Pow(9900.0 + airway.RoadEndTemperature, 2) + 2.0 * heatInput / (airway.FlowRate * ReferenceDensity * 2.4E-5));
                    airway.RoadEndContamConc += fire.ContamFlowRate * fire.ContamConcentration / 100.0 / airway.FlowRate;
                }
            }
        }

        /// <summary>
        /// The steady state shared by DoMFire1a (fireMode 0) and DoMFire1b (fireMode 1, fire
        /// airways Type 10): meshes, fan curves, natural ventilation, then up to
        /// MaxTemperatureIterations of flow balance, heat transfer, junction sweep and temperature
        /// corrections, then the recirculation report, the fixed-flow airways and the report.
        /// </summary>
        private unsafe bool SteadyState(int fireMode, string heading)
        {
            double pressure = 0.0;
            int orientationUnchanged;
            int badCount = 0;
            int estimateCount = 0;
            bool converged = false;

            if (!FormMeshes(fireMode))
            {
                return false;
            }
            for (int fanIndex = 0; fanIndex < NumOfFans; fanIndex++)
            {
                MF_LSFAN(fanIndex, 0.0, &pressure, ReferenceTemperature, 0, 0);
            }

            if (OmitJunctions <= 0)
            {
                MF_NVP1();
            }
            else
            {
                foreach (Mesh mesh in Meshes)
                {
                    mesh.AccumulatedNVP = 0.0;
                }
            }
            MF1_MBLNC();
            if (OutputDetail >= 0)
            {
                ListMesh();
            }

            for (int iteration = 1; iteration <= MaxTemperatureIterations && !converged; iteration++)
            {
                if (!BalanceMeshes(false))
                {
                    return false;
                }

                // All flows become positive; turned airways need new meshes.
                MF1_PREP(0, &badCount);
                orientationUnchanged = 1;
                MF1_FWCT(&orientationUnchanged, 0);
                if (orientationUnchanged == 0)
                {
                    estimateCount = 0;
                    if (!FormMeshes(fireMode))
                    {
                        return false;
                    }
                }

                if (NetworkOnly >= 1)
                {
                    converged = true;
                    break;
                }

                TransferHeat();
                badCount = SweepJunctions(&estimateCount);
                MF1_TEVAL();
                MF_NVP2();
                IterNVPVariation[Math.Min(iteration - 1, 14)] = SumOfNVPCorrection;
                if (double.IsNaN(SumOfNVPCorrection))
                {
                    CLogger.LogMsg(LogSeverityLevel.ERROR, "\r\n * ERROR *  THE TEMPERATURE ITERATION BROKE DOWN.\r\n", true);
                    return false;
                }
                converged = SumOfNVPCorrection <= 0.0002 * NumOfMeshes && badCount == 0;
            }

            if (!converged)
            {
                CLogger.LogMsg(LogSeverityLevel.WARNING, "\r\n * WARNING *  THE STEADY STATE DID NOT CONVERGE WITHIN " + MaxTemperatureIterations.ToString("0") + " TEMPERATURE ITERATIONS.\r\n", true);
            }

            MF1_PREP(0, &badCount);
            orientationUnchanged = 1;
            MF1_FWCT(&orientationUnchanged, 1);
            MF1_RGLT(0);

            if (OutputDetail >= 0)
            {
                // '*' marks the airways whose end values were estimated for recirculation.
                MF1_PREP(estimateCount, &badCount);
                ListJunctionAndAirways();
            }
            MF1_PREP(0, &badCount);
            ReportState(heading);
            MARKR = converged ? 0 : 1;
            return true;
        }

        /// <summary>
        /// Heat transfer to the rock: MF1_KALPHA's factor F gives CoeffOfAge = Biot (1 - F) and the
        /// exponent per foot over cp, TemperatureExponent = k CoeffOfAge P^2 / (120 A rho Q).
        /// </summary>
        private unsafe void TransferHeat()
        {
            double factor = 0.0;
            double specificHeat = 0.0;

            for (int airwayIndex = 0; airwayIndex < NumOfAirways; airwayIndex++)
            {
                Airway airway = Airways[airwayIndex];
                if (airway.FlowRate <= 0.0) continue;
                MF1_KALPHA(airway.AverageTemperature, &factor, &specificHeat, airwayIndex);
                airway.CoeffOfAge = airway.Biot * (1.0 - factor);
                airway.TemperatureExponent = airway.ThermalConductivity * airway.CoeffOfAge * airway.Perimeter * airway.Perimeter /
                    (120.0 * airway.CrossSectionalArea * ReferenceDensity * airway.FlowRate);
            }
        }

        /// <summary>
        /// Junction sweep: junctions are processed (MF1_CDJUNC) once all their inflows are known;
        /// where a recirculation leaves none ready, MF1_RECIRC estimates the unknown inflows of one
        /// junction. The sweep is repeated until MF1_PREP finds every estimate within the criteria.
        /// The *estimateCount estimates of the previous sweep are kept, with their last computed
        /// values. Returns the count of estimates off the criteria.
        /// </summary>
        private unsafe int SweepJunctions(int* estimateCount)
        {
            int badCount = 0;
            int doneCount;
            int progress;
            int junctionIndex;

            MF1_PREP(*estimateCount, &badCount);
            for (int pass = 1; pass <= MaxTemperatureIterations; pass++)
            {
                doneCount = 0;
                while (doneCount < NumOfJunctions)
                {
                    for (junctionIndex = 0; junctionIndex < NumOfJunctions; junctionIndex++)
                    {
                        if (Junctions[junctionIndex].Number > 0 && IsReadyJunction(junctionIndex)) break;
                    }

                    progress = 0;
                    if (junctionIndex < NumOfJunctions)
                    {
                        MF1_CDJUNC(&doneCount, &progress, &junctionIndex, 1);
                    }
                    else
                    {
                        MF1_RECIRC(estimateCount, &progress, &doneCount, &junctionIndex);
                    }
                    if (progress == 0) break;
                }

                badCount = 0;
                MF1_PREP(*estimateCount, &badCount);
                if (badCount == 0) break;
            }
            return badCount;
        }

        /// <summary>
        /// A junction is ready for MF1_CDJUNC when it is a source (StartJunction, in the atmosphere)
        /// or no airway still unknown (positive EndJunction) ends at it.
        /// </summary>
        private bool IsReadyJunction(int junctionIndex)
        {
            Junction junction = Junctions[junctionIndex];
            if (junction.Number == StartJunction || junction.IsInAtmosphere) return true;
            for (int airwayIndex = 0; airwayIndex < NumOfAirways; airwayIndex++)
            {
                if (Airways[airwayIndex].EndJunction == junction.Number) return false;
            }
            return true;
        }

        /// <summary>
        /// Sets up what no other routine sets: the work arrays, the estimates, MaxJunctionNumber,
        /// each airway's ElevationDifference, the thermal data left at zero (taken from the
        /// averages) and a first AverageTemperature (the reference temperature). False when an
        /// airway ends at a junction that is not in the list.
        /// </summary>
        private bool PrepareNetwork()
        {
            int airwayIndex;
            int startIndex;
            int endIndex;

            AirwaysSortedByRQ = new int[NumOfAirways];
            SortedJunctionsNo = new int[NumOfJunctions];
            SortedJunctionsIx = new int[NumOfJunctions];
            RecircAirways = new int[NumOfAirways];
            Estimates = new Estimate[NumOfAirways];
            for (airwayIndex = 0; airwayIndex < NumOfAirways; airwayIndex++)
            {
                Estimates[airwayIndex] = new Estimate();
            }

            MaxJunctionNumber = 0;
            for (int junctionIndex = 0; junctionIndex < NumOfJunctions; junctionIndex++)
            {
                MaxJunctionNumber = Math.Max(MaxJunctionNumber, Junctions[junctionIndex].Number);
            }

            for (airwayIndex = 0; airwayIndex < NumOfAirways; airwayIndex++)
            {
                Airway airway = Airways[airwayIndex];
                startIndex = GetJunctionIndex(airway.StartJunction);
                endIndex = GetJunctionIndex(airway.EndJunction);
                if (startIndex < 0 || endIndex < 0)
                {
                    CLogger.LogMsg(LogSeverityLevel.ERROR, "\r\n * ERROR *  AIRWAY " + airway.Number.ToString("0") + " ENDS AT A JUNCTION THAT IS NOT IN THE JUNCTION LIST.\r\n", true);
                    return false;
                }

                airway.ElevationDifference = Junctions[endIndex].Elevation - Junctions[startIndex].Elevation;
                if (airway.ThermalConductivity <= 0.0) airway.ThermalConductivity = AverageConductivity;
                if (airway.ThermalDefusivity <= 0.0) airway.ThermalDefusivity = AverageDiffusivity;
                if (airway.FrictionFactor <= 0.0) airway.FrictionFactor = AverageFrictionFactor;
                if (airway.Length <= 0.0) airway.Length = AverageLength;
                airway.AverageTemperature = ReferenceTemperature;
            }

            FanOperatingPointMode = 0;
            return true;
        }

        /// <summary>
        /// Types the airways (fireMode > 0 gives fire airways Type 10), builds the spanning tree and
        /// the meshes. False on a tree error or when the tree does not reach every junction (the
        /// network is not connected).
        /// </summary>
        private unsafe bool FormMeshes(int fireMode)
        {
            int errorFlag = 0;

            MF_ARR(fireMode, false);
            // The last branch of a tree that reaches every junction is stored in slot 0.
            BaseEndJunctions[0] = 0;
            MF_BASE(&errorFlag);
            if (errorFlag != 0)
            {
                return false;
            }

            MF_MSLIST(&errorFlag);
            if (errorFlag != 0)
            {
                return false;
            }

            if (NumOfMeshes != NumOfAirways - NumOfJunctions + 1 || BaseEndJunctions[0] == 0)
            {
                CLogger.LogMsg(LogSeverityLevel.ERROR, "\r\n * ERROR *  THE NETWORK IS NOT CONNECTED.\r\n", true);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Mesh-flow (Hardy Cross) balance: each mesh's chord flow is corrected by -F/D until every
        /// mesh's pressure residual is within 0.0002 in. w.g. Fan airways take their pressure from
        /// the fitted curve, fixed-pressure fans (Type 1 without a curve) a constant pressure;
        /// meshes closed by a fixed-flow airway (Type -1) are left alone. Ends with MF1_MBLNC, or
        /// MF2_MBLNC when transient. False on a zero derivative or a flow that is not a number.
        /// </summary>
        private unsafe bool BalanceMeshes(bool transient)
        {
            double largest = 1.0;

            for (int sweep = 0; sweep < 500 && largest > 0.0002; sweep++)
            {
                largest = 0.0;
                for (int meshIndex = 0; meshIndex < NumOfMeshes; meshIndex++)
                {
                    Mesh mesh = Meshes[meshIndex];
                    if (Airways[mesh.MeshList[0].AirwayIndex].Type < 0) continue;

                    double residual = -mesh.AccumulatedNVP;
                    double derivative = 0.0;
                    for (int entryIndex = 0; entryIndex < mesh.MeshListCount; entryIndex++)
                    {
                        Airway airway = Airways[mesh.MeshList[entryIndex].AirwayIndex];
                        int direction = mesh.MeshList[entryIndex].FlowDirection;
                        int fanIndex = SetFanPressure(mesh.MeshList[entryIndex].AirwayIndex);
                        if (airway.Type == 1)
                        {
                            residual -= direction * airway.Resistance;
                            if (fanIndex >= 0) derivative -= Fans[fanIndex].Slope;
                        }
                        else
                        {
                            residual += direction * airway.Resistance * airway.FlowRate * Math.Abs(airway.FlowRate) * 1.0E-10;
                            derivative += 2.0 * airway.Resistance * Math.Abs(airway.FlowRate) * 1.0E-10;
                        }
                    }

                    if (!(derivative > 0.0) || double.IsNaN(residual))
                    {
                        CLogger.LogMsg(LogSeverityLevel.ERROR, "\r\n * ERROR *  THE FLOW OF MESH " + mesh.Number.ToString("0") + " CANNOT BE BALANCED.\r\n", true);
                        return false;
                    }

                    double correction = -residual / derivative;
                    for (int entryIndex = 0; entryIndex < mesh.MeshListCount; entryIndex++)
                    {
                        Airways[mesh.MeshList[entryIndex].AirwayIndex].FlowRate += mesh.MeshList[entryIndex].FlowDirection * correction;
                    }
                    largest = Math.Max(largest, Math.Abs(residual));
                }
            }

            // The fans' pressures at the final flows.
            for (int airwayIndex = 0; airwayIndex < NumOfAirways; airwayIndex++)
            {
                SetFanPressure(airwayIndex);
            }

            if (largest > 0.0002)
            {
                CLogger.LogMsg(LogSeverityLevel.WARNING, "\r\n * WARNING *  MESH FLOWS NOT BALANCED WITHIN 0.0002 IN.W.G.; LARGEST RESIDUAL " + largest.ToString("0.000000") + "\r\n", true);
            }

            for (int fanIndex = 0; fanIndex < NumOfFans; fanIndex++)
            {
                if (Fans[fanIndex].CharacteristicsExceeded != 0)
                {
                    CLogger.LogMsg(LogSeverityLevel.WARNING, "\r\n * WARNING *  FAN " + Fans[fanIndex].AirwayNo.ToString("0") + " OPERATES BEYOND ITS CHARACTERISTIC CURVE.\r\n", true);
                }
            }

            if (transient)
            {
                MF2_MBLNC();
            }
            else
            {
                MF1_MBLNC();
            }
            return true;
        }

        /// <summary>
        /// For a fan airway (Type 1 with a fan curve), sets Resistance to the fan pressure at its flow
        /// (signed as the airway now runs: MF1_FWCT may have turned it against the fan) and returns
        /// the fan's index; -1 for any other airway.
        /// </summary>
        private unsafe int SetFanPressure(int airwayIndex)
        {
            Airway airway = Airways[airwayIndex];
            double pressure = 0.0;
            int fanIndex = airway.Type == 1 ? GetFanIndex(airway.Number) : -1;
            if (fanIndex >= 0)
            {
                int sense = airway.StartJunction == airway.StartJunctionBkp ? 1 : -1;
                MF_LSFAN(fanIndex, sense * airway.FlowRate, &pressure, airway.AverageTemperature, 1, 0);
                airway.Resistance = sense * pressure;
            }
            return fanIndex;
        }

        /// <summary>
        /// Step 1 of MF1_CDJUNC: mixes the air of the airways that end at the junction with
        /// positive flow (their RoadEnd values) into the junction's totals, temperature and
        /// concentrations. A source junction (the StartJunction, a junction in the atmosphere or
        /// one without inflow) keeps its fixed values; its totals are those of its outflow.
        /// </summary>
        private void MixJunction(int junctionIndex)
        {
            Junction junction = Junctions[junctionIndex];
            int number = Math.Abs(junction.Number);
            double inflow = 0.0;
            double outflow = 0.0;
            double contaminant = 0.0;
            double methane = 0.0;
            double heat = 0.0;

            for (int airwayIndex = 0; airwayIndex < NumOfAirways; airwayIndex++)
            {
                Airway airway = Airways[airwayIndex];
                if (airway.FlowRate <= 0.0) continue;
                if (Math.Abs(airway.StartJunction) == number) outflow += airway.FlowRate;
                if (Math.Abs(airway.EndJunction) != number) continue;
                inflow += airway.FlowRate;
                contaminant += airway.FlowRate * airway.RoadEndContamConc;
                methane += airway.FlowRate * airway.RoadEndCH4Conc;
                heat += airway.FlowRate * airway.RoadEndTemperature;
            }

            if (number == StartJunction || junction.IsInAtmosphere || inflow <= 0.0)
            {
                if (number == StartJunction)
                {
                    junction.Temperature = StartJunctionTemperature;
                    junction.ContamConcentration = 0.0;
                }
                junction.CH4Concentration = junction.CH4InitialConc / 100.0;
                junction.TotalAirFlow = outflow;
                junction.TotalContaminant = outflow * junction.ContamConcentration;
                junction.TotalCH4 = outflow * junction.CH4Concentration;
                junction.TotalHeat = outflow * junction.Temperature;
                return;
            }

            junction.TotalAirFlow = inflow;
            junction.TotalContaminant = contaminant;
            junction.TotalCH4 = methane;
            junction.TotalHeat = heat;
            junction.Temperature = heat / inflow;
            junction.ContamConcentration = contaminant / inflow;
            junction.CH4Concentration = methane / inflow;
        }

        /// <summary>
        /// Writes the airway and junction tables under the heading: to the verbose output (OutMsg)
        /// and, as quoted text and comma-separated rows, to the data report (OutData). Values are
        /// in the output units; a '*' flags a value above FumeWarningLimit, CH4WarningLimit or
        /// TemperatureLimit.
        /// </summary>
        private void ReportState(string heading)
        {
            bool metric = OutputUnits != EngineeringUnits.Imperial;
            string flowUnit = metric ? "M3/S" : "CFM";
            string pressureUnit = metric ? "PA" : "IN.W.G.";
            string temperatureUnit = metric ? "C" : "F";
            string line;

            COutput.OutMsg("\r\n\r\n\r\n                  " + heading + "\r\n");
            COutput.OutData("\"" + heading + "\"\r\n");

            COutput.OutMsg("\r\n AIRWAY  FROM    TO TYPE  " + RJ("Q(" + flowUnit + ")", 12) + RJ("R", 12) + RJ("DP(" + pressureUnit + ")", 13) +
                RJ("T-BEG(" + temperatureUnit + ")", 11) + RJ("T-END(" + temperatureUnit + ")", 11) + RJ("T-AVG(" + temperatureUnit + ")", 11) + "   FUME(%)    CH4(%)\r\n");
            COutput.OutData("\"AIRWAY\",\"FROM\",\"TO\",\"TYPE\",\"Q (" + flowUnit + ")\",\"R\",\"PRESSURE DROP (" + pressureUnit + ")\",\"T-BEG (" + temperatureUnit +
                ")\",\"T-END (" + temperatureUnit + ")\",\"T-AVG (" + temperatureUnit + ")\",\"FUME (%)\",\"CH4 (%)\"\r\n");
            for (int airwayIndex = 0; airwayIndex < NumOfAirways; airwayIndex++)
            {
                Airway airway = Airways[airwayIndex];
                airway.PressureLoss = airway.Type == 1 ? -airway.Resistance : airway.Resistance * airway.FlowRate * Math.Abs(airway.FlowRate) * 1.0E-10;
                double[] values =
                {
                    ConvertOutputUnits(ConversionType.Airflow, airway.FlowRate),
                    ConvertOutputUnits(airway.Type == 1 ? ConversionType.Pressure : ConversionType.Resistance, airway.Resistance),
                    ConvertOutputUnits(ConversionType.Pressure, airway.PressureLoss),
                    ConvertOutputUnits(ConversionType.Temperature, airway.RoadBegTemperature),
                    ConvertOutputUnits(ConversionType.Temperature, airway.RoadEndTemperature),
                    ConvertOutputUnits(ConversionType.Temperature, airway.AverageTemperature),
                    ConvertOutputUnits(ConversionType.Concentration, airway.RoadEndContamConc * 100.0),
                    ConvertOutputUnits(ConversionType.Concentration, airway.RoadEndCH4Conc * 100.0)
                };
                line = RJ(airway.Number.ToString("0"), 7) + RJ(Math.Abs(airway.StartJunction).ToString("0"), 6) + RJ(Math.Abs(airway.EndJunction).ToString("0"), 6) + RJ(airway.Type.ToString("0"), 5) + "  " +
                    RJ(values[0].ToString("0.0"), 12) + RJ(values[1].ToString("0.0000"), 12) + RJ(values[2].ToString("0.00000"), 13) +
                    RJ(values[3].ToString("0.00"), 11) + RJ(values[4].ToString("0.00"), 11) + RJ(values[5].ToString("0.00"), 11) +
                    RJ(values[6].ToString("0.00000"), 10) + WarningMark(airway.RoadEndContamConc * 100.0 > FumeWarningLimit) +
                    RJ(values[7].ToString("0.00000"), 9) + WarningMark(airway.RoadEndCH4Conc * 100.0 > CH4WarningLimit);
                COutput.OutMsg(line + WarningMark(airway.RoadEndTemperature > TemperatureLimit) + "\r\n");
                COutput.OutData(airway.Number.ToString("0") + "," + Math.Abs(airway.StartJunction).ToString("0") + "," + Math.Abs(airway.EndJunction).ToString("0") + "," + airway.Type.ToString("0") + "," + string.Join(",", Array.ConvertAll(values, value => value.ToString("G8"))) + "\r\n");
            }

            COutput.OutMsg("\r\n JUNCTION" + RJ("T(" + temperatureUnit + ")", 11) + "   FUME(%)    CH4(%)\r\n");
            COutput.OutData("\"JUNCTION\",\"T (" + temperatureUnit + ")\",\"FUME (%)\",\"CH4 (%)\"\r\n");
            for (int junctionIndex = 0; junctionIndex < NumOfJunctions; junctionIndex++)
            {
                Junction junction = Junctions[junctionIndex];
                double temperature = ConvertOutputUnits(ConversionType.Temperature, junction.Temperature);
                double fume = ConvertOutputUnits(ConversionType.Concentration, junction.ContamConcentration * 100.0);
                double methane = ConvertOutputUnits(ConversionType.Concentration, junction.CH4Concentration * 100.0);
                COutput.OutMsg(RJ(Math.Abs(junction.Number).ToString("0"), 9) + RJ(temperature.ToString("0.00"), 11) + WarningMark(junction.Temperature > TemperatureLimit) +
                    RJ(fume.ToString("0.00000"), 9) + WarningMark(junction.ContamConcentration * 100.0 > FumeWarningLimit) +
                    RJ(methane.ToString("0.00000"), 9) + WarningMark(junction.CH4Concentration * 100.0 > CH4WarningLimit) + "\r\n");
                COutput.OutData(Math.Abs(junction.Number).ToString("0") + "," + temperature.ToString("G8") + "," + fume.ToString("G8") + "," + methane.ToString("G8") + "\r\n");
            }
        }

        private static string WarningMark(bool exceeded)
        {
            return exceeded ? "*" : " ";
        }

        /// <summary>
        /// Index in Junctions of the junction with this number (sign ignored), or -1.
        /// </summary>
        private int GetJunctionIndex(int number)
        {
            for (int junctionIndex = 0; junctionIndex < NumOfJunctions; junctionIndex++)
            {
                if (Math.Abs(Junctions[junctionIndex].Number) == Math.Abs(number))
                {
                    return junctionIndex;
                }
            }
            return -1;
        }

        /// <summary>
        /// Index in Fans of the fan on the airway with this number, or -1.
        /// </summary>
        private int GetFanIndex(int airwayNumber)
        {
            for (int fanIndex = 0; fanIndex < NumOfFans; fanIndex++)
            {
                if (Fans[fanIndex].AirwayNo == airwayNumber)
                {
                    return fanIndex;
                }
            }
            return -1;
        }
    }
}
