/*
 * Runs ventilation network routines during a transient simulation, working on this class's shared
 * airway, junction, mesh and fire arrays. MF2_FWCTA strips dead-end airways forward and backward
 * from the start junction. It then walks what remains to find closed airway cycles, reports them
 * through COutput and restores the arrays it borrowed. MF2_INIT saves current values into backup
 * fields, once with MODE 1 and otherwise at each simulation state; the per-state branch seeds
 * FlowRateDamped, which MF2_KALPHA reads to compute a wall heat exchange factor and the airway's
 * Biot number. MF2_MBLNC rebuilds airway flows from the flow of each mesh's first airway.
 */
using System;
using System.Xml.Serialization;

namespace MFireDLL
{
    public partial class MFireConfig : IDisposable
    {
        /// <summary>
        /// Works in three stages. A forward pass from the start junction removes each junction
        /// whose entering airways are all resolved, and a backward pass removes each junction whose
        /// exiting airways are all resolved. A path walk from a surviving junction then records
        /// each cycle it closes. A junction is marked removed by negating its Number, so a junction
        /// whose Number is already negative on entry counts as removed and comes out positive at
        /// the end.
        /// </summary>
        private void MF2_FWCTA()
        {
            // THIS MODULE SUPPORTS DETECTION AND TEMPORARY DELETION OF
            //   RECIRCULATION PATHS IN A VENTILATION NETWORK.

            // THE METHOD OF DETECTION USES A SEQUENTIAL PROCESS OF
            //   ELIMINATING ALL DEAD END BRANCHES. THIS PROCESS WILL
            //   IDENTIFY ALL CLOSED LOOPS BUT MAY ALSO IDENTIFY OTHER
            //   STRUCTURES THAT ARE NOT TRULY LOOP CIRCUITS.

            int A, B = 0, C;
            int[] J;
            int[] K;
            // CJ, B, L and SJ hold one-based Junctions positions, which is why the arrays are read
            // with "- 1".
            int CC, CJ, INZ, K1, KK, L, L0, L2, LB, LJ1, LJUNK, LM, LM1, LM2, LP, LPP, LX = 0, LY, M, N, NIP, NJ, S, SJ = 0;
            bool REP1, NEXT, DONE;
            string BBUF = null;
            J = null;
            K = null;
            BBUF = "";
            NIP = 0;

            // K holds each airway's state. 0 means not yet resolved. 100 means eliminated as a
            // dead end or a non-loop path. 1 means the airway has been stored in a loop. J is
            // first used as a list of airway numbers and later as an output buffer of airway and
            // junction pairs, so it has two slots per airway.
            K = new int[NumOfAirways];
            J = new int[2 * NumOfAirways];
            for (LP = 0; LP < NumOfAirways; LP++)
            {
                K[LP] = 0;
                J[LP] = 0;
            }

            // SJ becomes the one-based Junctions position of StartJunction, found through the
            // sorted number list. If StartJunction is absent, SJ stays 0 and the later
            // Junctions[CJ - 1] read throws.
            for (LP = 1; LP <= NumOfJunctions; LP++)
            {
                if (SortedJunctionsNo[LP - 1] == StartJunction)
                {
                    SJ = SortedJunctionsIx[LP - 1] + 1;
                    break;
                }
            }

            // RESTORE PREVIOUSLY CONSTRUCTED ARRAYS TO SET CONDITION
            for (LP = 1; LP <= NumOfAirways; LP++)
                K[LP - 1] = 0;
            // BaseEndJunctions and the AirwayIndex fields serve as the loop output buffers below,
            // so they must start empty with -1 in every slot.
            for (LP = 1; LP <= NumOfAirways; LP++)
            {
                BaseEndJunctions[LP - 1] = -1;
                BaseAirways[LP - 1].AirwayIndex = -1;
            }

            // LX counts the loops recorded so far.
            LX = 0;
            CJ = SJ;

            //FOR ROOT NODE SET ENTERING AND EXITING Numbers TO NEGATIVE NUMBERS
            for (int i = 1; i <= NumOfJunctions; i++)
            {
                // Negating the start junction keeps it out of both elimination scans, which only
                // consider positive numbers.
                if (Junctions[i - 1].Number == StartJunction)
                {
                    Junctions[i - 1].Number = Junctions[i - 1].Number * -1;
                    break;
                }
            }

            // Forward pass: the exiting airways of CJ are marked 100, then the scan finds the
            // first positive junction whose entering airways are all marked. That junction is
            // removed and becomes CJ for the next round, and the pass ends when a full scan
            // removes nothing. Example: if junction 2's only entering airway leaves the start
            // junction, round one marks it, junction 2 is removed, and round two marks junction
            // 2's exits.
            L = 0;
            do
            {
                for (KK = 1; KK <= Junctions[CJ - 1].ExitingAirways.Count; KK++)
                {
                    int iExitingAirways = Junctions[CJ - 1].ExitingAirways[KK - 1] + 1;
                    K[iExitingAirways - 1] = 100;
                }
                L = 0;
                NEXT = false;
                for (CC = 1; CC <= NumOfJunctions; CC++)
                {
                    REP1 = false;

                    //FIND THE INDEX OF THE POSITIVE JUNCTION NUMBER
                    if (Junctions[CC - 1].Number > 0)
                    {
                        // B is the junction's own one-based position, found again through the
                        // sorted list by absolute value; if the number is missing, an error is
                        // logged and B points one past the end.
                        for (K1 = 1; K1 <= NumOfJunctions; K1++)
                        {
                            if (Math.Abs(SortedJunctionsNo[K1 - 1]) ==
                            Math.Abs(Junctions[CC - 1].Number))
                            {
                                REP1 = true;
                                B = SortedJunctionsIx[K1 - 1] + 1;
                                break;
                            }
                        }
                        if (!REP1)
                        {
                            CLogger.LogMsg(LogSeverityLevel.ERROR, "SHOULD NOT OCCUR (117) -- MFIRE2");
                            B = NumOfJunctions + 1;
                        }

                        KK = 1;
                        LPP = Junctions[CC - 1].EnteringAirways.Count;
                        LY = 0;
                        for (LP = KK; LP <= LPP; LP++)
                        {
                            int iEnteringAirways = Junctions[CC - 1].EnteringAirways[LP - 1] + 1;
                            if (K[iEnteringAirways - 1] <= 0)
                            {
                                LY = 1;
                                L = B;
                            }
                        }
                        if (LY == 0)
                        {
                            // The break restarts the scan from the first junction, so each round
                            // removes at most one junction.
                            Junctions[CC - 1].Number = Junctions[CC - 1].Number * -1;
                            CJ = B;
                            NEXT = true;
                            break;
                        }
                    }
                }
            } while (NEXT);

            // Backward pass, mirroring the forward one: entering airways of CJ are marked, and a
            // junction is removed once all its exiting airways are marked. Junctions removed in
            // the forward pass stay negative and are skipped.
            CJ = SJ;
            do
            {
                for (KK = 1; KK <= Junctions[CJ - 1].EnteringAirways.Count; KK++)
                {
                    int iEnteringAirways = Junctions[CJ - 1].EnteringAirways[KK - 1] + 1;
                    K[iEnteringAirways - 1] = 100;
                }
                L = 0;
                NEXT = false;
                for (N = 1; N <= NumOfJunctions; N++)
                {
                    REP1 = false;

                    //FIND THE INDEX OF THE POSITIVE JUNCTION NUMBER
                    if (Junctions[N - 1].Number > 0)
                    {
                        for (M = 1; M <= NumOfJunctions; M++)
                        {
                            if (Math.Abs(SortedJunctionsNo[M - 1]) ==
                            Math.Abs(Junctions[N - 1].Number))
                            {
                                B = SortedJunctionsIx[M - 1] + 1;
                                REP1 = true;
                                break;
                            }
                        }
                        if (!REP1)
                        {
                            CLogger.LogMsg(LogSeverityLevel.ERROR, "SHOULD NOT OCCUR (1170)");
                            B = NumOfJunctions + 1;
                        }

                        KK = 1;
                        LPP = Junctions[N - 1].ExitingAirways.Count;
                        LY = 0;
                        for (LP = KK; LP <= LPP; LP++)
                        {
                            int iExitingAirways = Junctions[N - 1].ExitingAirways[LP - 1] + 1;
                            if (K[iExitingAirways - 1] <= 0)
                            {
                                LY = 1;
                                // L is reset every round, so after the last round it holds the
                                // last junction in scan order that still has an unresolved exiting
                                // airway, or 0 if there is none.
                                L = B;
                            }
                        }
                        if (LY == 0)
                        {
                            Junctions[N - 1].Number = Junctions[N - 1].Number * -1;
                            CJ = B;
                            NEXT = true;
                            break;
                        }
                    }
                }
            } while (NEXT);

            // BaseStartJunctions is reused as the walk's path stack of zero-based airway indices,
            // with A as its depth and -1 marking an empty slot.
            for (C = 1; C <= NumOfAirways; C++)
                BaseStartJunctions[C - 1] = -1;

            // L = 0 means no junction survived with unresolved airways, so no walk runs and LX
            // stays 0.
            if (L > 0)
            {
                LB = 0;
                NJ = 0;
                A = 0;
                CJ = L;

                do
                {
                    NEXT = false;
                    DONE = false;
                    LPP = Junctions[CJ - 1].ExitingAirways.Count;
                    // S = 0 takes an unresolved airway first; only when the junction has none is
                    // an airway already stored in a loop (K = 1) followed. Airways marked 100 are
                    // never followed.
                    for (S = 0; S <= 1 && !NEXT && !DONE; S++)
                    {
                        for (KK = 1; KK <= LPP; KK++)
                        {
                            int iExitingAirways = Junctions[CJ - 1].ExitingAirways[KK - 1] + 1;
                            if (K[iExitingAirways - 1] != S)
                                continue;
                            A++;
                            BaseStartJunctions[A - 1] = iExitingAirways - 1;
                            // The new airway closes a cycle when its end junction is the start
                            // junction of an earlier path airway CC, making the cycle path
                            // positions CC through A. Example: p1 runs 4 to 5, p2 runs 5 to 6 and
                            // p3 runs 6 to 4; pushing p3 gives A = 3, and CC = 1 matches.
                            if (A >= 2)
                            {
                                for (CC = 1; CC <= A - 1; CC++)
                                {
                                    int CCBaseStart = BaseStartJunctions[CC - 1] + 1;
                                    if (Airways[CCBaseStart - 1].StartJunction ==
                                    Airways[iExitingAirways - 1].EndJunction)
                                    {
                                        // LX is counted first and taken back when INZ stays 0,
                                        // meaning every airway of the cycle is already stored or
                                        // eliminated. Such a repeat is not reported, and its
                                        // airways are marked 100 so they are not followed again.
                                        LX = LX + 1;
                                        INZ = 0;
                                        for (L0 = CC; L0 <= A; L0++)
                                        {
                                            int L0BaseStart = BaseStartJunctions[L0 - 1] + 1;
                                            if (K[L0BaseStart - 1] <= 0)
                                                INZ = 1;
                                        }
                                        if (INZ == 0)
                                            LX = LX - 1;
                                        for (L2 = CC; L2 <= A; L2++)
                                        {
                                            if (INZ == 0)
                                            {
                                                int iBaseStart2 = BaseStartJunctions[L2 - 1] + 1;
                                                K[iBaseStart2 - 1] = 100;
                                                continue;
                                            }
                                            // The airways of a new cycle are appended to
                                            // BaseEndJunctions, which holds all loops end to end,
                                            // and each is marked 1.
                                            LB++;
                                            BaseEndJunctions[LB - 1] = BaseStartJunctions[L2 - 1];
                                            K[BaseStartJunctions[L2 - 1]] = 1;
                                        }
                                        if (INZ >= 1)
                                        {
                                            // AirwayIndex of loop LX stores the last
                                            // BaseEndJunctions position of that loop, which the
                                            // printing stage uses as its end bound. Example: loops
                                            // of 3 and 2 airways give end positions 2 and 4.
                                            BaseAirways[LX - 1].AirwayIndex = LB - 1;
                                        }
                                        for (L2 = 1; L2 <= A; L2++)
                                            BaseStartJunctions[L2 - 1] = -1;
                                        A = 0;

                                        // The walk restarts at the start junction of the first
                                        // airway still unresolved. The exact Number match skips
                                        // removed junctions while airway junction numbers are
                                        // positive. J records each restart airway as a one-based
                                        // number, and finding none sets DONE, ending the walk.
                                        for (LP = 1; LP <= NumOfAirways && !NEXT; LP++)
                                        {
                                            if (K[LP - 1] <= 0)
                                            {
                                                LJUNK = Airways[LP - 1].StartJunction;
                                                for (LJ1 = 1; LJ1 <= NumOfJunctions; LJ1++)
                                                {
                                                    if (LJUNK == Junctions[LJ1 - 1].Number)
                                                    {
                                                        NJ++;
                                                        J[NJ - 1] = LP;
                                                        CJ = LJ1;
                                                        NEXT = true;
                                                        break;
                                                    }
                                                }
                                            }
                                        }
                                        DONE = !NEXT;
                                        break;
                                    }
                                }
                                if (DONE || NEXT)
                                    break;
                            }
                            // If no cycle closed, the walk moves to this airway's end junction,
                            // found by absolute value in the sorted list. A failed lookup logs an
                            // error and tries the next airway.
                            for (LJ1 = 1; LJ1 <= NumOfJunctions; LJ1++)
                            {
                                if (Math.Abs(SortedJunctionsNo[LJ1 - 1]) == Math.Abs(Airways[iExitingAirways - 1].EndJunction))
                                {
                                    CJ = SortedJunctionsIx[LJ1 - 1] + 1;
                                    NEXT = true;
                                    break;
                                }
                            }
                            if (NEXT)
                                break;
                            CLogger.LogMsg(LogSeverityLevel.ERROR, "SHOULD NOT OCCUR (165)");
                        }
                    }
                } while (NEXT);
            }

            if (LX > 0)
            {
                // FLAGGED RECIRCULATION PATHS FOUND - LIST THEM OUT
                COutput.OutMsg("\r\n\r\n THE FOLLOWING AIR RECIRCULATION PATH(S) WERE DETECTED:\r\n\r\n");
                // LM is the first BaseEndJunctions position of the current loop: 0 at the start,
                // then one past the previous loop's end.
                LM = 0;
                for (LP = 1; LP <= LX; LP++)
                {
                    LPP = BaseAirways[LP - 1].AirwayIndex;
                    A = 0;
                    // J is refilled as pairs: the absolute airway number, then that airway's end
                    // junction.
                    for (CC = LM; CC <= LPP; CC++)
                    {
                        LM1 = BaseEndJunctions[CC];
                        A = A + 1;
                        J[A - 1] = Math.Abs(Airways[LM1].Number);
                        A = A + 1;
                        J[A - 1] = Airways[LM1].EndJunction;
                    }
                    COutput.OutMsg("\r\n RECIRCULATION PATH " + RJ(LP.ToString("##0"), 3) +
                        "  \"AIRWAY -> (JUNCTION)->\"\r\n");
                    COutput.OutData("\"RECIRCULATION PATH " + RJ(LP.ToString("##0"), 3) +
                        "  \"\"AIRWAY -> (JUNCTION)->\"\"\r\n");
                    BBUF = " ";
                    NIP = 0;
                    // Each output line holds four airway and junction pairs, formatted as
                    // airway->(junction)->. OutMsg receives the plain text and OutData the same
                    // text in quotes. Example: a six-airway loop prints four pairs, then two.
                    for (CC = 1; CC <= A; CC += 2)
                    {
                        LM2 = J[CC];
                        LM1 = J[CC - 1];
                        BBUF = BBUF + RJ(LM1.ToString("####0"), 5) + "->(" + RJ(LM2.ToString("##0"), 3) + ")->";
                        NIP++;
                        if (NIP >= 4)
                        {
                            COutput.OutMsg(BBUF + "\r\n");
                            COutput.OutData("\"" + BBUF + "\"\r\n");
                            BBUF = " ";
                            NIP = 0;
                        }
                    }
                    if (NIP > 0)
                    {
                        COutput.OutMsg(BBUF + "\r\n");
                        COutput.OutData("\"" + BBUF + "\"\r\n");
                    }
                    else
                    {
                        // When the pairs fill whole lines, nothing is left to flush, and only
                        // OutMsg gets a closing blank line.
                        COutput.OutMsg("\r\n");
                    }
                    LM = LPP + 1;
                }
            }
            else
            {
                // NO FLAGGED RECIRCULATION PATHS FOUND
                COutput.OutMsg("\r\n\r\n NO AIR RECIRCULATION WAS DETECTED IN THE SYSTEM.\r\n");
                COutput.OutData("\"NO AIR RECIRCULATION WAS DETECTED IN THE SYSTEM.\"\r\n");
            }

            // Clears the scratch arrays and shared loop buffers, then flips every negative
            // junction number, undoing the marks from both passes and on the start junction.
            for (LP = 1; LP <= NumOfAirways; LP++)
            {
                J[LP - 1] = 0;
                K[LP - 1] = 0;
            }
            for (LP = 1; LP <= NumOfAirways; LP++)
            {
                BaseAirways[LP - 1].AirwayIndex = -1;
                BaseStartJunctions[LP - 1] = -1;
                BaseEndJunctions[LP - 1] = -1;
            }
            for (CC = 1; CC <= NumOfJunctions; CC++)
            {
                if (Junctions[CC - 1].Number < 0)
                {
                    Junctions[CC - 1].Number = Junctions[CC - 1].Number * -1;
                }
            }

            K = null;
            J = null;
        }

        /// <summary>
        /// MODE 1 stores the original resistance and average temperature and marks fire airways.
        /// Any other MODE saves the current state's results into backup fields and resets per-state
        /// values.
        /// </summary>
        private void MF2_INIT(int MODE)
        {
            int e;
            if (MODE == 1)
            {
                // MAIN INIT - THIS MODULE IS CALLED AFTER THE INPUT IS FINISHED, BUT BEFORE THE 
                // ANALYSES ARE RUN.  DATA THAT CAN BE SAVED FOR LATER OUTPUT IS MOVED INTO NEW VARIABLES.

                for (e = 0; e < NumOfAirways; e++)
                {
                    Airways[e].ResistanceBkp = Airways[e].Resistance;
                    Airways[e].AverageTemperatureBkp = Airways[e].AverageTemperature;
                    // Airway junction numbers are made positive because MF2_FWCTA compares airway
                    // start junctions with junction numbers by exact value.
                    if (Airways[e].StartJunction < 0)
                    {
                        Airways[e].StartJunction = Airways[e].StartJunction * (-1);
                    }
                    if (Airways[e].EndJunction < 0)
                    {
                        Airways[e].EndJunction = Airways[e].EndJunction * (-1);
                    }
                }
                for (int i = 0; i < NumOfFires; i++)
                {
                    for (int j = 0; j < NumOfAirways; j++)
                    {
                        // Type 10 goes to the first airway whose absolute number equals the fire's
                        // AirwayNo; a fire with no matching airway changes nothing.
                        if (Fires[i].AirwayNo == Math.Abs(Airways[j].Number))
                        {
                            Airways[j].Type = 10;
                            break;
                        }
                    }
                }
            }
            else
            {
                //THIS CODE EXECUTES EVERY ITERATION OF A TRANSIENT SIMULATION STATE
                //NEEDED TO INITIALIZE OUT THE DATA FROM THE LAST SIMULATION STATE

                int f;
                for (f = 0; f < NumOfJunctions; f++)
                {
                    Junctions[f].TemperatureBkp = Junctions[f].Temperature;
                    Junctions[f].ContamConcentrationBkp = Junctions[f].ContamConcentration;
                    Junctions[f].CH4ConcentrationBkp = Junctions[f].CH4Concentration;
                }

                // This resets exactly NMZ control volumes, whatever the network size.
                // ControlVolumes must therefore have at least NMZ entries.
                for (int av = 0; av < NMZ; av++)
                {
                    ControlVolumes[av].AirMassFirstSegment = -1;
                }

                for (f = 0; f < NumOfFires; f++)
                {
                    Fires[f].ReducedHeatInput = 0;
                }

                for (int d = 0; d < NumOfAirways; d++)
                {
                    // Integer division makes this a parity test: 4 gives (4/2)*2 = 4, so 0; 5
                    // gives (5/2)*2 = 4, so 1. IntervalReversals is 1 only for an odd reversal
                    // count.
                    if (Airways[d].SimulationReversals == (Airways[d].SimulationReversals / 2) * 2)
                    {
                        Airways[d].IntervalReversals = 0;
                    }
                    else
                    {
                        Airways[d].IntervalReversals = 1;
                    }
                    Airways[d].RoadBegTemperatureBkp = Airways[d].RoadBegTemperature;
                    Airways[d].RoadEndTemperatureBkp = Airways[d].RoadEndTemperature;
                    Airways[d].RoadEndContamConcBkp = Airways[d].RoadEndContamConc;
                    Airways[d].RoadEndCH4ConcBkp = Airways[d].RoadEndCH4Conc;
                    
                    // The damped, backup and reversal-average flows all start from this state's
                    // FlowRate, and MF2_KALPHA reads FlowRateDamped.
                    Airways[d].FlowRateDamped = Airways[d].FlowRate;
                    Airways[d].FlowRateBkp = Airways[d].FlowRate;
                    Airways[d].AvgFlowRateAtReversal = Airways[d].FlowRate;
                    
                    // When TransientState is 1, the Inter values replace the temperature and flow
                    // backups set just above. The contaminant and methane backups keep the current
                    // values.
                    if (TransientState == 1)
                    {
                        Airways[d].RoadBegTemperatureBkp = Airways[d].RoadBegTemperatureInter;
                        Airways[d].RoadEndTemperatureBkp = Airways[d].RoadEndTemperatureInter;
                        Airways[d].FlowRateDamped = Airways[d].FlowRateInter;
                        Airways[d].FlowRateBkp = Airways[d].FlowRateInter;
                        Airways[d].AvgFlowRateAtReversal = Airways[d].FlowRateInter;
                    }
                }


            }
        }

        /// <summary>
        /// Returns through pointers: CPA gets the specific heat and FVAL a wall heat exchange
        /// factor for ELAPSED seconds of exposure. Airways[IAIR].Biot is also set as a side effect,
        /// and IAIR is a zero-based index.
        /// </summary>
        private unsafe void MF2_KALPHA(double ELAPSED, double TEMPERATURE, double* FVAL, double* CPA, int IAIR)
        {
            //Heat transfer correlation for turbulent air flow:
            //Nu = 0.005 * Re^0.8 * Pr^0.43                                             (1)

            //Total Friction Factor (Roughness + Laminar):
            //f = 0.0032 + 0.221 / (Re*f)^(0.237)                                       (5)

            double ARG, SUM, TERM, TERMPEV, VIS;
            double TEMP, FLOW, TIME, RHO, COND, RE, FF, EXPO, FTERM, HCOEF, FO;
            int I, N;

            //
            // WE USE THE LOWEST SPECIFIC HEAT, WHICH IS FOR AIR ONLY
            // 0.24 BTU/LBM-DEG F
            //

            *CPA = 0.24;
            TEMP = TEMPERATURE;
            FLOW = Math.Abs(Airways[IAIR].FlowRateDamped);

            // ELAPSED is converted to hours. Density scales the reference density by the ratio of
            // absolute temperatures, Fahrenheit plus 460, and viscosity and conductivity follow
            // power laws in absolute temperature over 492.
            TIME = ELAPSED / 3600;
            RHO = ReferenceDensity * (ReferenceTemperature + 460) / (TEMP + 460);
            VIS = .000145 * Math.Pow((460 + TEMP) / 492, 1.75);
            COND = .014 * Math.Pow((460 + TEMP) / 492, .81);

            // The Reynolds number uses the size of the damped flow rate, whichever way the air
            // runs. That makes it depend on MF2_INIT having copied FlowRate into FlowRateDamped. A
            // zero flow gives RE = 0: the friction terms become infinite and the heat transfer
            // coefficient 0.
            RE = FLOW
                     * ReferenceDensity
                     / (15.0 * RHO * Airways[IAIR].Perimeter * VIS);

            // FF takes correlation (5) with RE alone as its argument. EXPO shrinks as RE grows: RE
            // = 100 gives EXPO = 1, and RE = 10^10 gives 0.1.
            FF = 0.0032 + (0.221 / Math.Pow(RE, 0.237));
            EXPO = Math.Pow(100.0 / RE, 0.125);

            //
            //  THIS INTRODUCES FRICTION FACTOR OF 0.075 TO CALCULATE MAX NUSSELT
            //

            FTERM = Math.Pow(Airways[IAIR].FrictionFactor * 0.075 / (809.0 * ReferenceDensity * FF), EXPO);
            // HCOEF is the wall heat transfer coefficient built from the Re^0.8 term of (1),
            // scaled by FTERM and by perimeter over area.
            HCOEF = (0.005 * COND * Airways[IAIR].Perimeter * Math.Pow(RE, 0.8) * FTERM)
                / Airways[IAIR].CrossSectionalArea
                ;

            // FO is a Fourier number and Biot a Biot number, both using 2 * area / perimeter as
            // the length; ARG combines them for the error-function expressions below.
            FO = TIME * Airways[IAIR].ThermalDefusivity * Airways[IAIR].Perimeter * Airways[IAIR].Perimeter /
                (4 * Airways[IAIR].CrossSectionalArea * Airways[IAIR].CrossSectionalArea);
            Airways[IAIR].Biot = HCOEF * 2 * Airways[IAIR].CrossSectionalArea / (Airways[IAIR].Perimeter *
                Airways[IAIR].ThermalConductivity);
            ARG = (0.375 + Airways[IAIR].Biot) * Math.Sqrt(FO);

            // Below 2.5 the Maclaurin series of erf is summed, with each term derived from the
            // previous one by the ratio shown, until a term drops below 0.00001. SUM * 2 /
            // sqrt(pi) is then erf(ARG), and FVAL = 1 - exp(ARG^2) * erfc(ARG). ARG = 0 gives SUM
            // = 0 and FVAL = 0.
            if (ARG < 2.5)
            {
                I = 0;
                SUM = 0;
                TERM = ARG;

                do
                {
                    SUM = SUM + TERM;
                    I = I + 1;
                    TERM = -TERM * ARG * ARG * (2.0 * I - 1) / (I * (2.0 * I + 1));

                } while (Math.Abs(TERM) >= 0.00001);

                *FVAL = 1 - Math.Exp(ARG * ARG) * (1 - 2 / Math.Sqrt(3.1415926) * SUM);
            }
            else
            {
                // From 2.5 up, the asymptotic series of erfc is used, where exp(ARG^2) * erfc(ARG)
                // is about SUM / (sqrt(pi) * ARG). Because the series eventually diverges, summing
                // stops when a term falls below 0.00001 or stops shrinking. At ARG = 3 the terms
                // start growing near the tenth one, leaving SUM about 0.952 and FVAL about 0.82.
                N = 0;
                SUM = 0;
                TERM = 1;
                SUM = SUM + TERM;
                N = N + 1;
                TERMPEV = TERM;
                TERM = -TERM * (N * 2 - 1) / (2 * ARG * ARG);

                if (Math.Abs(TERM) >= 0.00001)
                {
                    do
                    {
                        SUM = SUM + TERM;
                        N = N + 1;
                        TERMPEV = TERM;
                        TERM = -TERM * (N * 2 - 1) / (2 * ARG * ARG);

                        if (Math.Abs(TERM) < 0.00001)
                            break;

                    } while (Math.Abs(TERMPEV) > Math.Abs(TERM));
                }

                *FVAL = 1 - 1 * SUM / (Math.Sqrt(3.1415926) * ARG);
            }
        }
        /// <summary>
        /// Rebuilds airway flows from mesh flows: the airway in the first MeshList entry keeps its
        /// FlowRate, which serves as the mesh flow. Every other entry's airway gets that flow
        /// added, signed by its FlowDirection.
        /// </summary>
        private void MF2_MBLNC()
        {
            int K, KD, MM, MMM;
            // Every non-first airway is zeroed for all meshes before any sums, so an airway shared
            // by several meshes collects each contribution. Example: mesh flows 30 and 10 with
            // directions +1 and -1 give 20.
            for (K = 0; K < NumOfMeshes; K++)
            {
                MM = Meshes[K].MeshListCount;
                for (MMM = 1; MMM < MM; MMM++)
                {
                    KD = Meshes[K].MeshList[MMM].AirwayIndex;
                    Airways[KD].FlowRate = 0;
                }
            }
            for (K = 0; K < NumOfMeshes; K++)
            {
                MM = Meshes[K].MeshListCount;
                KD = Meshes[K].MeshList[0].AirwayIndex;
                double QTEM = Airways[KD].FlowRate;
                for (MMM = 1; MMM < MM; MMM++)
                {
                    KD = Meshes[K].MeshList[MMM].AirwayIndex;
                    double SIGN = Meshes[K].MeshList[MMM].FlowDirection;
                    Airways[KD].FlowRate = Airways[KD].FlowRate + QTEM * SIGN;
                }
            }
        }
    }
}
