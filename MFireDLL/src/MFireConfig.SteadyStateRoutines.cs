/*
 * Steady-state helper routines that edit the shared airway, junction, mesh and estimate tables of
 * MFireConfig in place. MF1_FWCT turns airways to follow positive flow and rebuilds each
 * junction's entering and exiting lists and the sorted junction tables. In its other mode, it
 * reads those lists and tables to find and print recirculation loops. MF1_MBLNC turns mesh flows
 * into airway flows, and MF1_RGLT turns fixed-flow mesh airways into a fan or a resistance.
 * MF1_PREP and MF1_RECIRC share a sign convention: a negative airway EndJunction marks an airway
 * whose road-end values are known, and a non-positive junction Number is skipped by MF1_RECIRC.
 * MF1_KALPHA derives a heat transfer factor and stores the airway's Biot number.
 */
using System;
using System.Collections.Generic;

namespace MFireDLL
{
    public partial class MFireConfig : IDisposable
    {
        /// <summary>
        /// Has two modes. When mode &lt; 1, it turns every negative-flow airway around and rebuilds
        /// the junction entering and exiting lists. When mode == 1, it searches for air
        /// recirculation loops and reports them. I1 is a scratch array, one slot per airway. J1 has
        /// two per airway, as a printed path holds each airway and its end junction.
        /// </summary>
        private unsafe void MF1_FWCT(int* orientationUnchanged, int mode)
        {
            int I;
            int J;
            int K;
            int L;
            int M;
            int N;
            int Q;
            string D = null;
            int[] I1 = null;
            int[] J1 = null;
            int START = 0;
            int ENTRY = 0;
            int PATHS = 0;
            int COL = 0;

            D = "";

            // I1 holds one state per airway while loops are searched: 0 means not yet settled, 100
            // means ruled out of any loop or dropped, and 1 means already part of a printed loop.
            // J1 is first a list of 1-based airway numbers already used as search starts, and
            // later a print buffer of airway/junction pairs. A mode above 1 runs neither branch
            // and only allocates these arrays.
            I1 = new int[NumOfAirways];
            J1 = new int[2 * NumOfAirways];

            for (I = 0; I < NumOfAirways; I = I + 1)
            {
                I1[I] = 0;
                J1[I] = 0;
            }

            if (mode < 1)
            {
                for (I = 0; I < NumOfAirways; I = I + 1)
                {
                    if (Airways[I].FlowRate >= 0.0)
                        continue;
                    // Any reversal clears the caller's flag *orientationUnchanged, so the caller can
                    // tell that orientation changed.
                    *orientationUnchanged = 0;

                    // Swapping the two ends and negating the flow gives the same physical airflow,
                    // now stored as a positive flow.
                    int J2_ = Airways[I].StartJunction;
                    Airways[I].StartJunction = Airways[I].EndJunction;
                    Airways[I].EndJunction = J2_;
                    Airways[I].FlowRate = -Airways[I].FlowRate;
                    // Elevation difference is measured from start to end, so it changes sign when
                    // the ends swap. For Type 1 airways the Resistance value is treated as a
                    // signed quantity, so it is negated as well.
                    Airways[I].ElevationDifference
                        = -Airways[I].ElevationDifference;
                    if (Airways[I].Type == 1)
                        Airways[I].Resistance = -Airways[I].Resistance;
                    Airways[I].SimulationReversals = Airways[I].SimulationReversals + 1;
                }

                // The lists are replaced rather than added to, so airways that were turned around
                // do not stay under their old junction.
                for (J = 0; J < NumOfJunctions; J = J + 1)
                {
                    Junctions[J].EnteringAirways = new List<int>();
                    Junctions[J].EnteringAirwayCount = 0;
                    Junctions[J].ExitingAirways = new List<int>();
                    Junctions[J].ExitingAirwayCount = 0;
                }

                L = 0;
                M = 0;
                N = 0;

                // Junction numbers are scanned in ascending order and each one is found by a
                // linear search, so the sorted tables come out in number order. Numbers that have
                // no junction are skipped.
                for (J = 1; J <= MaxJunctionNumber; J = J + 1)
                {
                    int IX = -1;
                    for (K = 0; K < NumOfJunctions; K = K + 1)
                    {
                        if (Junctions[K].Number == J)
                        {
                            IX = K;
                            break;
                        }
                    }
                    if (IX < 0)
                        continue;

                    int L0 = L;
                    for (K = 0; K < NumOfAirways; K = K + 1)
                    {
                        if (Airways[K].StartJunction != J)
                            continue;
                        L = L + 1;
                        Junctions[IX].ExitingAirways.Add(K);
                        Junctions[IX].ExitingAirwayCount
                            = Junctions[IX].ExitingAirways.Count;
                    }

                    int M0 = M;
                    for (K = 0; K < NumOfAirways; K = K + 1)
                    {
                        if (Airways[K].EndJunction != J)
                            continue;
                        M = M + 1;
                        Junctions[IX].EnteringAirways.Add(K);
                        Junctions[IX].EnteringAirwayCount
                            = Junctions[IX].EnteringAirways.Count;
                    }

                    // Only junctions with at least one airway get into
                    // SortedJunctionsNo/SortedJunctionsIx, and N counts them. For example, with
                    // junctions 1, 2 and 5, where 2 has no airways, the tables become [1, 5] with
                    // their array indices.
                    if (M0 != M || L0 != L)
                    {
                        SortedJunctionsNo[N] = J;
                        SortedJunctionsIx[N] = IX;
                        N = N + 1;
                    }
                }
            }

            if (mode == 1)
            {
                // START is a 1-based index into Junctions, found by way of the sorted tables.
                for (J = 1; J <= NumOfJunctions; J = J + 1)
                {
                    if (SortedJunctionsNo[J - 1] == StartJunction)
                        START = SortedJunctionsIx[J - 1] + 1;
                }

                for (K = 1; K <= NumOfAirways; K = K + 1)
                    I1[K - 1] = 0;

                for (K = 1; K <= NumOfAirways; K = K + 1)
                {
                    BaseEndJunctions[K - 1] = -1;
                    BaseStartJunctions[K - 1] = -1;
                    BaseAirways[K - 1].AirwayIndex = -1;
                }

                PATHS = 0;
                L = START;

                // A negative Number marks a junction as removed from the loop search; the start
                // junction is removed first, before any peeling.
                for (J = 1; J <= NumOfJunctions; J = J + 1)
                {
                    if (Junctions[J - 1].Number == StartJunction)
                    {
                        Junctions[J - 1].Number = Junctions[J - 1].Number * -1;
                        break;
                    }
                }

                bool MOVED;
                // Forward peel: the exits of the last removed junction are marked 100. The first
                // remaining junction whose entering airways are all marked is then removed and
                // becomes the new L. Junctions fed only from removed junctions cannot lie on a
                // loop, so the peel repeats until no junction qualifies.
                do
                {
                    Q = Junctions[L - 1].ExitingAirways.Count;
                    for (K = 1; K <= Q; K = K + 1)
                    {
                        N = Junctions[L - 1].ExitingAirways[K - 1] + 1;
                        I1[N - 1] = 100;
                    }

                    ENTRY = 0;
                    MOVED = false;
                    for (J = 1; J <= NumOfJunctions; J = J + 1)
                    {
                        // Already removed junctions are neither tested nor counted.
                        if (Junctions[J - 1].Number <= 0)
                            continue;

                        int FOUND = -1;
                        for (K = 1; K <= NumOfJunctions; K = K + 1)
                        {
                            if (SortedJunctionsNo[K - 1] == Junctions[J - 1].Number)
                            {
                                FOUND = SortedJunctionsIx[K - 1] + 1;
                                break;
                            }
                        }

                        if (FOUND < 0)
                            CLogger.LogMsg(LogSeverityLevel.ERROR, "SHOULD NOT OCCUR (117) -- MFIRE2");

                        // OPEN becomes 1 if any entering airway is still unsettled. ENTRY keeps
                        // the last such junction seen in the scan.
                        int OPEN = 0;
                        Q = Junctions[J - 1].EnteringAirways.Count;
                        for (K = 1; K <= Q; K = K + 1)
                        {
                            N = Junctions[J - 1].EnteringAirways[K - 1] + 1;
                            if (I1[N - 1] <= 0)
                            {
                                OPEN = 1;
                                ENTRY = FOUND;
                            }
                        }

                        if (OPEN == 0)
                        {
                            Junctions[J - 1].Number = Junctions[J - 1].Number * -1;
                            L = FOUND;
                            MOVED = true;
                            break;
                        }
                    }
                } while (MOVED);

                // Backward peel: starting again from the start junction, its entering airways are
                // marked, and junctions whose exiting airways are all marked are removed. What
                // survives both peels lies on or between loops.
                L = START;
                do
                {
                    Q = Junctions[L - 1].EnteringAirways.Count;
                    for (K = 1; K <= Q; K = K + 1)
                    {
                        N = Junctions[L - 1].EnteringAirways[K - 1] + 1;
                        I1[N - 1] = 100;
                    }

                    ENTRY = 0;
                    MOVED = false;
                    for (J = 1; J <= NumOfJunctions; J = J + 1)
                    {
                        if (Junctions[J - 1].Number <= 0)
                            continue;

                        int FOUND = -1;
                        for (K = 1; K <= NumOfJunctions; K = K + 1)
                        {
                            if (SortedJunctionsNo[K - 1] == Junctions[J - 1].Number)
                            {
                                FOUND = SortedJunctionsIx[K - 1] + 1;
                                break;
                            }
                        }

                        if (FOUND < 0)
                            CLogger.LogMsg(LogSeverityLevel.ERROR, "SHOULD NOT OCCUR (1170)");

                        int OPEN = 0;
                        Q = Junctions[J - 1].ExitingAirways.Count;
                        for (K = 1; K <= Q; K = K + 1)
                        {
                            N = Junctions[J - 1].ExitingAirways[K - 1] + 1;
                            if (I1[N - 1] <= 0)
                            {
                                OPEN = 1;
                                ENTRY = FOUND;
                            }
                        }

                        if (OPEN == 0)
                        {
                            Junctions[J - 1].Number = Junctions[J - 1].Number * -1;
                            L = FOUND;
                            MOVED = true;
                            break;
                        }
                    }
                } while (MOVED);

                // ENTRY comes from the final scan of the backward peel, in which no junction
                // moved, so it is the last remaining junction that still has an unsettled exit.
                // Zero means nothing is left and no loop exists.
                if (ENTRY > 0)
                {
                    int NEND = 0;
                    int NVISIT = 0;
                    int NSTACK = 0;
                    L = ENTRY;

                    // Depth walk from ENTRY. At junction L, one exiting airway is pushed, and the
                    // walk then either closes a loop or moves on to that airway's end junction.
                    bool RESTART = true;
                    while (RESTART)
                    {
                        RESTART = false;
                        bool FINISHED = false;
                        Q = Junctions[L - 1].ExitingAirways.Count;

                        // Pass 0 takes only unsettled airways. Pass 1 falls back to airways
                        // already in a printed loop, so a new loop can close through them. Airways
                        // marked 100 are never taken. If neither pass finds an airway, the walk
                        // stops.
                        for (int PASS = 0; PASS <= 1 && !RESTART && !FINISHED; PASS = PASS + 1)
                        {
                            for (K = 1; K <= Q; K = K + 1)
                            {
                                int AW = Junctions[L - 1].ExitingAirways[K - 1] + 1;
                                if (I1[AW - 1] != PASS)
                                    continue;

                                NSTACK = NSTACK + 1;
                                // BaseStartJunctions is used here as a stack of airway indices
                                // along the current walk.
                                BaseStartJunctions[NSTACK - 1] = AW - 1;

                                int LOOPSTART = 0;
                                // A loop is closed when an earlier stacked airway starts at the
                                // junction where the new airway ends. LOOPSTART is that airway's
                                // stack position, so the loop is stack entries LOOPSTART to
                                // NSTACK.
                                if (NSTACK >= 2)
                                {
                                    for (J = 1; J <= NSTACK - 1; J = J + 1)
                                    {
                                        N = BaseStartJunctions[J - 1] + 1;
                                        if (Airways[N - 1].StartJunction == Airways[AW - 1].EndJunction)
                                        {
                                            LOOPSTART = J;
                                            break;
                                        }
                                    }
                                }

                                if (LOOPSTART > 0)
                                {
                                    PATHS = PATHS + 1;
                                    // A loop made only of airways already in printed loops adds
                                    // nothing new, so it is not counted and its airways are ruled
                                    // out with 100.
                                    int OPEN = 0;
                                    for (J = LOOPSTART; J <= NSTACK; J = J + 1)
                                    {
                                        N = BaseStartJunctions[J - 1] + 1;
                                        if (I1[N - 1] <= 0)
                                            OPEN = 1;
                                    }
                                    if (OPEN == 0)
                                        PATHS = PATHS - 1;

                                    for (J = LOOPSTART; J <= NSTACK; J = J + 1)
                                    {
                                        N = BaseStartJunctions[J - 1] + 1;
                                        if (OPEN == 0)
                                        {
                                            I1[N - 1] = 100;
                                        }
                                        else
                                        {
                                            // Airways of a new loop are appended to
                                            // BaseEndJunctions in walk order and marked 1.
                                            NEND = NEND + 1;
                                            BaseEndJunctions[NEND - 1] = BaseStartJunctions[J - 1];
                                            I1[N - 1] = 1;
                                        }
                                    }

                                    // AirwayIndex stores where the path ends in BaseEndJunctions.
                                    // For example, a first loop of three airways fills positions 0
                                    // to 2 and stores 2, so the next path starts at 3.
                                    if (OPEN >= 1)
                                        BaseAirways[PATHS - 1].AirwayIndex = NEND - 1;

                                    for (J = 1; J <= NSTACK; J = J + 1)
                                        BaseStartJunctions[J - 1] = -1;
                                    NSTACK = 0;

                                    // After a loop, the stack is emptied. The walk restarts from
                                    // the start junction of the lowest-numbered unsettled airway
                                    // that has not yet been a start; J1 records it so it is never
                                    // picked twice. If none is left, the search ends.
                                    for (N = 1; N <= NumOfAirways && !RESTART; N = N + 1)
                                    {
                                        bool VISITED = false;
                                        for (J = 1; J <= NVISIT; J = J + 1)
                                        {
                                            if (N == J1[J - 1])
                                            {
                                                VISITED = true;
                                                break;
                                            }
                                        }
                                        if (VISITED || I1[N - 1] > 0)
                                            continue;

                                        M = Airways[N - 1].StartJunction;
                                        for (J = 1; J <= NumOfJunctions; J = J + 1)
                                        {
                                            if (M == Junctions[J - 1].Number)
                                            {
                                                NVISIT = NVISIT + 1;
                                                J1[NVISIT - 1] = N;
                                                L = J;
                                                RESTART = true;
                                                break;
                                            }
                                        }
                                    }

                                    if (!RESTART)
                                        FINISHED = true;
                                    break;
                                }

                                // No loop yet, so the walk moves to the end junction of the pushed
                                // airway. If that junction number is not in the sorted table, an
                                // error is logged and the next exiting airway is tried.
                                for (J = 1; J <= NumOfJunctions; J = J + 1)
                                {
                                    if (SortedJunctionsNo[J - 1] == Airways[AW - 1].EndJunction)
                                    {
                                        L = SortedJunctionsIx[J - 1] + 1;
                                        RESTART = true;
                                        break;
                                    }
                                }
                                if (RESTART)
                                    break;

                                CLogger.LogMsg(LogSeverityLevel.ERROR, "SHOULD NOT OCCUR (165)");
                            }
                        }
                    }
                }

                if (PATHS > 0)
                {
                    COutput.OutMsg("\r\n\r\n\r\n THE FOLLOWING AIR RECIRCULATION PATH(S) WERE DETECTED:\r\n\r\n");

                    // Each path is printed from positions FIRST to LAST of BaseEndJunctions as
                    // pairs of airway number and end junction.
                    int FIRST = 0;
                    for (K = 1; K <= PATHS; K = K + 1)
                    {
                        int LAST = BaseAirways[K - 1].AirwayIndex;
                        int NITEM = 0;
                        for (J = FIRST; J <= LAST; J = J + 1)
                        {
                            N = BaseEndJunctions[J];
                            NITEM = NITEM + 1;
                            J1[NITEM - 1] = Airways[N].Number;
                            NITEM = NITEM + 1;
                            J1[NITEM - 1] = Airways[N].EndJunction;
                        }

                        COutput.OutMsg("\r\n RECIRCULATION PATH " + RJ(K.ToString("0"), 3) +
                            "  \"AIRWAY -> (JUNCTION)->\"\r\n");
                        COutput.OutData("\"RECIRCULATION PATH " + RJ(K.ToString("0"), 3) +
                            "  \"\"AIRWAY -> (JUNCTION)->\"\"\r\n");

                        D = " ";
                        COL = 0;
                        // Four airway/junction pairs go on each line. A path of five airways
                        // prints four pairs, and then one pair on a second line.
                        for (J = 1; J <= NITEM; J = J + 2)
                        {
                            D = D + RJ(J1[J - 1].ToString("0"), 5) + "->(" +
                                RJ(J1[J].ToString("0"), 3) + ")->";
                            COL = COL + 1;
                            if (COL >= 4)
                            {
                                COutput.OutMsg(D + "\r\n");
                                COutput.OutData("\"" + D + "\"\r\n");
                                D = " ";
                                COL = 0;
                            }
                        }

                        if (COL > 0)
                        {
                            COutput.OutMsg(D + "\r\n");
                            COutput.OutData("\"" + D + "\"\r\n");
                        }

                        FIRST = LAST + 1;
                    }
                }
                else
                {
                    COutput.OutMsg("\r\n\r\n\r\n NO AIR RECIRCULATION WAS DETECTED IN THE SYSTEM.\r\n");
                    COutput.OutData("\"NO AIR RECIRCULATION WAS DETECTED IN THE SYSTEM.\"\r\n");
                }

                // The scratch arrays and Base tables are reset, so a later call starts clean.
                for (K = 1; K <= NumOfAirways; K = K + 1)
                {
                    J1[K - 1] = 0;
                    I1[K - 1] = 0;
                }

                for (K = 1; K <= NumOfAirways; K = K + 1)
                {
                    BaseAirways[K - 1].AirwayIndex = -1;
                    BaseStartJunctions[K - 1] = -1;
                    BaseEndJunctions[K - 1] = -1;
                }

                // This undoes the negation of removed junctions, so later code sees positive
                // junction numbers again.
                for (J = 1; J <= NumOfJunctions; J = J + 1)
                {
                    if (Junctions[J - 1].Number < 0)
                        Junctions[J - 1].Number = Junctions[J - 1].Number * -1;
                }
            }

            I1 = null;
            J1 = null;
        }

        /// <summary>
        /// Computes a heat transfer factor for airway airwayIndex at air temperature airTemperature
        /// in °F. *factor receives 1 - exp(M²)·erfc(M). *specificHeat is always set to 0.24.
        /// </summary>
        private unsafe void MF1_KALPHA(
            double airTemperature,
            double* factor,
            double* specificHeat,
            int airwayIndex)
        {
            double C;
            int I;
            double F;
            double M;
            double T;
            double AS;
            // BY is a value of pi, used in the 2/sqrt(pi) and sqrt(pi) factors of the
            // error-function series.
            double BY = 3.1415926;

            *specificHeat = 0.24;

            AS = airTemperature;

            double DO;
            double EX;
            double FX;
            double FY;
            double FZ;
            double GA;
            double GB;
            double GC;
            double GD;
            double GE;
            // G is the airway flow rate. It is read as stored, so it carries the sign that
            // MF1_FWCT or MF1_MBLNC left.
            double G = Airways[airwayIndex].FlowRate;

            GE = TimeEquillibrium;

            // The reference density is scaled by the ratio of absolute temperatures in Rankine (°F
            // + 460), so GD falls as the air warms.
            GD = ReferenceDensity * (
                ReferenceTemperature + 460.0) / (AS + 460.0);

            // GC and GB scale as powers of the absolute temperature ratio to 32°F (492 R).
            GC = 0.000145 * Math.Pow(
                (460.0 + AS) / (460.0 + 32.0), 1.75);

            GB = 0.014 * Math.Pow(
                (460.0 + AS) / (460.0 + 32.0), 0.81);

            T = G * ReferenceDensity / (
                15.0 * GD * Airways[airwayIndex].Perimeter * GC);

            GA = 0.0032 + 0.221 / Math.Pow(
                T, 0.237);

            FZ = Math.Pow(
                100.0 / T, 0.125);

            FY = Math.Pow(
                Airways[airwayIndex].FrictionFactor * 0.075 / (
                809.0 * ReferenceDensity * GA), FZ);

            FX = 0.005 * GB * Airways[airwayIndex].Perimeter * Math.Pow(T, 0.8) * FY
                 / Airways[airwayIndex].CrossSectionalArea;

            // EX grows with TimeEquillibrium and thermal diffusivity, and with the square of
            // perimeter over area. M is then (0.375 + Biot)·sqrt(EX).
            EX = GE * Airways[airwayIndex].ThermalDefusivity *
                 Math.Pow(Airways[airwayIndex].Perimeter, 2.0) /
                 (4.0 * Math.Pow(Airways[airwayIndex].CrossSectionalArea, 2));

            // The Biot number is written back onto the airway, so this call changes airway state
            // as well as returning the factor.
            Airways[airwayIndex].Biot = FX * 2.0 * Airways[airwayIndex].CrossSectionalArea /
                                (Airways[airwayIndex].Perimeter *
                                 Airways[airwayIndex].ThermalConductivity);

            M = (0.375 + Airways[airwayIndex].Biot) * Math.Sqrt(EX);

            // Below 2.5 the Maclaurin series of erf is summed, and F approaches sqrt(pi)/2·erf(M).
            // At 2.5 and above, the asymptotic series for exp(M²)·erfc(M) is used, as the power
            // series would need many terms there. For M = 0 the first term is 0, so F = 0 and the
            // factor is 0.
            if (M < 2.5)
            {
                I = 0;
                F = 0.0;
                C = M;
                do
                {
                    F += C;
                    I = I + 1;
                    // Each term is the previous one times -M²(2I-1)/(I(2I+1)), which is the ratio
                    // between successive erf series terms. The loop stops once the next term is
                    // below 1E-5.
                    C = -C * Math.Pow(M, 2.0) * (2.0 * I - 1) / (I * (2.0 * I + 1));
                } while (Math.Abs(C) >= 1.0E-5);

                *factor = 1.0 - Math.Exp(Math.Pow(M, 2.0)) * (1.0 - 2.0 / Math.Sqrt(BY) * F);
            }
            else
            {
                // The asymptotic terms are multiplied by -(2I-1)/(2M²). The series diverges in the
                // end, so summing stops when a term would grow. For M = 2.5, seven terms are
                // added, giving F ≈ 0.935 and a factor of about 0.79.
                I = 0;

                F = 0.0;
                C = 1.0;

                do
                {
                    F = F + C;
                    I = I + 1;
                    DO = C;
                    C = -C * (2.0 * I - 1) /
                        (2.0 * M * M);
                    if (Math.Abs(C) < 1.0E-5)
                        break;
                } while (Math.Abs(DO) > Math.Abs(C));

                *factor = 1.0 - F / (Math.Sqrt(BY) * M);
            }
        }

        /// <summary>
        /// Turns mesh flows into airway flows: each airway's flow becomes the sum, over the meshes
        /// that list it after their first entry, of that mesh's first-airway flow times the
        /// airway's FlowDirection. For example, an airway in a mesh carrying 50 with direction +1
        /// and in a mesh carrying 20 with direction -1 ends at 30.
        /// </summary>
        private void MF1_MBLNC()
        {
            int C;
            int I;
            int IND;
            int IND1;
            double WT;

            // Every non-first airway is zeroed before any accumulation starts, so flows from
            // several meshes add onto zero rather than onto old values.
            for (IND = 0; IND < NumOfMeshes; IND = IND + 1)
            {
                for (I = 1; I < Meshes[IND].MeshListCount; I = I + 1)
                {
                    IND1 = Meshes[IND].MeshList[I].AirwayIndex;
                    Airways[IND1].FlowRate = 0.0;
                }
            }

            for (C = 0; C < NumOfMeshes; C = C + 1)
            {
                // The mesh flow is read from the mesh's first airway after the zeroing pass.
                IND1 = Meshes[C].MeshList[0].AirwayIndex;
                WT = Airways[IND1].FlowRate;

                for (I = 1; I < Meshes[C].MeshListCount; I = I + 1)
                {
                    IND1 = Meshes[C].MeshList[I].AirwayIndex;
                    Airways[IND1].FlowRate = Airways[IND1].FlowRate +
                        WT * Meshes[C].MeshList[I].FlowDirection;
                }
            }
        }

        /// <summary>
        /// Clears the sign markers on EndJunction and Number, then checks recirculation estimates
        /// against computed values. estimateCount is the number of estimates. *badCount is only
        /// incremented here, never reset, so the caller's count accumulates.
        /// </summary>
        private unsafe void MF1_PREP(int estimateCount, int* badCount)
        {
            int B;
            int C;
            int I;
            int IND;

            // Removing every sign marker first means that, after this call, only the airways
            // re-marked below have a negative EndJunction.
            for (IND = 0; IND < NumOfAirways; IND = IND + 1)
                Airways[IND].EndJunction = Math.Abs(Airways[IND].EndJunction);

            for (I = 0; I < NumOfJunctions; I = I + 1)
                Junctions[I].Number = Math.Abs(Junctions[I].Number);

            // With no estimates, only the markers are cleared.
            if (estimateCount == 0)
                return;

            for (C = 0; C < estimateCount; C = C + 1)
            {
                B = Estimates[C].AirwayNo;

                double J;
                double F;
                double T1;

                // Each difference is estimate minus the current computed road-end value. One
                // estimate can add up to three to *badCount.
                J = Estimates[C].EstimatedRecircConc - Airways[B].RoadEndContamConc;

                F = Estimates[C].EstimatedCH4Conc - Airways[B].RoadEndCH4Conc;

                T1 = Estimates[C].EstimatedTemperature - Airways[B].RoadEndTemperature;
                // Fume and CH4 criteria are divided by 100 before the comparison, while
                // temperature is compared directly. For example, FumeCriteria 1 gives a limit of
                // 0.01, so an estimate of 0.05 against 0.058 is not counted.
                if (Math.Abs(J) >= FumeCriteria / 100.0)
                    (*badCount)++;

                if (Math.Abs(F) >= CH4Criteria / 100.0)
                    (*badCount)++;

                if (Math.Abs(T1) >= TemperatureCriteria)
                    (*badCount)++;

                // The estimates take the computed values, so the next comparison measures how much
                // they change between passes.
                Estimates[C].EstimatedRecircConc =
                    Airways[B].RoadEndContamConc;
                Estimates[C].EstimatedCH4Conc =
                    Airways[B].RoadEndCH4Conc;
                Estimates[C].EstimatedTemperature =
                    Airways[B].RoadEndTemperature;

                // Estimated airways are marked again as having known end values, for MF1_RECIRC.
                Airways[B].EndJunction = Airways[B].EndJunction * -1;
            }
        }

        /// <summary>
        /// Assigns estimated end values to unresolved airways that feed one junction, then hands
        /// that junction to MF1_CDJUNC. *estimateCount is the running estimate count. On return,
        /// *junctionIndex holds the junction index.
        /// </summary>
        private unsafe void MF1_RECIRC(
            int* estimateCount,
            int* progress,
            int* doneCount,
            int* junctionIndex)
        {
            int C;
            int E;
            int E1;
            int I;
            int J;
            int J_;
            int N;
            int CRIT_ANG;
            double I_;
            double F2;
            double T3;
            double AS_;
            double DO_;
            double INDEX;
            double G2;
            double H2;

            // CRIT_ANG bounds the ratio of unknown to known inflow. A junction qualifies when
            // unknown flow × 2 / known flow ≤ CRIT_ANG, so at 1 the unknown inflow may be at most
            // half the known inflow.
            CRIT_ANG = 1;

            // The acceptance limit relaxes by one on each pass until some junction qualifies. The
            // search ends when every junction is already marked (Number <= 0), or when no
            // unmarked junction has a known inflow, as no limit would then let one qualify.
            for (; ; )
            {
                J_ = 0;
                bool KNOWN = false;

                for (I = 0; I < NumOfJunctions; I = I + 1)
                {
                    if (Junctions[I].Number <= 0)
                    {
                        J_ = J_ + 1;
                        continue;
                    }

                    N = 0;
                    J = 0;
                    I_ = 0.0;
                    F2 = 0.0;
                    T3 = 0.0;
                    AS_ = 0.0;
                    DO_ = 0.0;

                    // A negative EndJunction equal to this junction's number marks an inflow with
                    // known road-end values, which is summed. A positive match marks an unknown
                    // inflow, which is listed in RecircAirways.
                    for (C = 0; C < NumOfAirways; C = C + 1)
                    {
                        if (Junctions[I].Number == Airways[C].EndJunction * -1)
                        {
                            N = N + 1;
                            I_ = I_ + Airways[C].RoadEndContamConc *
                                 Airways[C].FlowRate;

                            F2 = F2 + Airways[C].RoadEndCH4Conc;
                            T3 = T3 + Airways[C].RoadEndTemperature;
                            AS_ = AS_ + Airways[C].FlowRate;
                        }
                        else if (Junctions[I].Number == Airways[C].EndJunction)
                        {
                            RecircAirways[J] = C;
                            J = J + 1;
                            DO_ = DO_ + Airways[C].FlowRate;
                        }
                    }
                    if (N <= 0)
                        continue;
                    KNOWN = true;

                    // Contaminant concentration is weighted by flow, while CH4 and temperature are
                    // plain averages over the N known inflows. For example, known inflows of 100
                    // at 0.02 and 300 at 0.06 give INDEX = 0.05.
                    INDEX = I_ / AS_;
                    G2 = F2 / N;
                    H2 = T3 / N;

                    // For example, 100 known and 150 unknown gives 300/100 = 3, so the junction is
                    // rejected at CRIT_ANG 1 and 2 and accepted on the third pass.
                    if (DO_ * 2.0 / AS_ > CRIT_ANG)
                        continue;

                    // *junctionIndex is used only as a loop counter here. Each unknown inflow gets
                    // a new estimate at the running count, and its road-end values take the mixed
                    // values.
                    for (*junctionIndex = 0; *junctionIndex < J; *junctionIndex = *junctionIndex + 1)
                    {
                        E = *estimateCount;
                        *estimateCount = *estimateCount + 1;
                        E1 = RecircAirways[*junctionIndex];
                        Estimates[E].AirwayNo = E1;
                        Estimates[E].EstimatedRecircConc = INDEX;
                        Airways[E1].RoadEndContamConc =
                            Estimates[E].EstimatedRecircConc;
                        Estimates[E].EstimatedCH4Conc = G2;
                        Airways[E1].RoadEndCH4Conc = Estimates[E].EstimatedCH4Conc;
                        Estimates[E].EstimatedTemperature = H2;
                        Airways[E1].RoadEndTemperature =
                            Estimates[E].EstimatedTemperature;
                        // The negation marks the airway as known, so MF1_PREP can check it against
                        // computed values later.
                        Airways[E1].EndJunction = Airways[E1].EndJunction * -1;
                    }

                    *junctionIndex = I;
                    // Only one junction is handed on per call, so the caller calls again to seed
                    // further junctions.
                    MF1_CDJUNC(doneCount, progress, junctionIndex, 1);
                    return;
                }

                // When this returns without finding a qualifying junction, *estimateCount is
                // unchanged and MF1_CDJUNC is not called.
                if (J_ >= NumOfJunctions || !KNOWN)
                    return;

                CRIT_ANG = CRIT_ANG + 1;
            }
        }

        /// <summary>
        /// Converts fixed-flow airways (Type &lt; 0, always first in their mesh) into a fan or a
        /// resistance. The value chosen is whatever balances the mesh pressure at the current flow.
        /// quiet &gt; 0 suppresses the messages.
        /// </summary>
        private void MF1_RGLT(int quiet)
        {
            int C;
            int I;
            int T;
            int IND;
            int NUM;
            double F;
            double AS;
            double RES;

            for (I = 0; I < NumOfMeshes; I = I + 1)
            {
                IND = Meshes[I].MeshList[0].AirwayIndex;
                F = 0.0;
                // Only meshes whose first airway has a negative Type are converted, and the first
                // airway is treated as the fixed-flow one.
                if (Airways[IND].Type >= 0)
                    continue;

                for (T = 1; T < Meshes[I].MeshListCount; T = T + 1)
                {
                    C = Meshes[I].MeshList[T].AirwayIndex;
                    // Type 1 airways contribute their stored Resistance value, negated. Others
                    // contribute the loss R·Q·|Q|·1E-10, kept signed by using |Q|. Each term is
                    // multiplied by the airway's direction in the mesh.
                    if (Airways[C].Type == 1)
                        AS = -Airways[C].Resistance;
                    else
                        AS = Airways[C].Resistance * Airways[C].FlowRate *
                            Math.Abs(Airways[C].FlowRate) * 1.0E-10;

                    F = F + AS * Meshes[I].MeshList[T].FlowDirection;
                }

                // AccumulatedNVP is subtracted only when OmitJunctions is non-negative.
                if (OmitJunctions >= 0)
                    F = F - Meshes[I].AccumulatedNVP;

                // This is the resistance that would cancel F at the fixed flow. For example, one
                // member airway with R = 1, Q = 10000 and direction +1 gives F = 0.01, so the
                // result is -1.
                Airways[IND].StandardResistance = -F * 1.0E+10 /
                    (Airways[IND].FlowRate * Airways[IND].FlowRate);
                Airways[IND].Resistance = Airways[IND].StandardResistance;

                // A negative result means the mesh needs pressure added rather than taken away, so
                // the airway becomes a Type 1 fan with pressure F. In the example above, that is
                // 0.01 in.w.g.
                if (Airways[IND].Resistance < 0.0)
                {
                    Airways[IND].Resistance = F;
                    Airways[IND].StandardResistance = Airways[IND].Resistance;

                    // The type changes before the quiet check, so the conversion happens whether
                    // or not messages are written.
                    Airways[IND].Type = 1;
                    if (quiet > 0)
                        continue;

                    RES = Airways[IND].Resistance;

                    COutput.OutMsg("\r\n\r\n * ATTENTION *  A CONSTANT PRESSURE FAN OF " +
                        RJ(RES.ToString("#.000"), 6) +
                        " IN.W.G.");

                    NUM = Airways[IND].Number;

                    COutput.OutMsg("\r\n IS INSTALLED IN PREVIOUSLY FIXED-Q AIRWAY " +
                        RJ(NUM.ToString("0"), 5) + "\r\n");

                    CLogger.LogMsg(LogSeverityLevel.WARNING,
                        "\r\n * ATTENTION *  A CONSTANT PRESSURE FAN OF " +
                        RJ(RES.ToString("#.000"), 6) +
                        " IN.W.G." +
                        " IS INSTALLED IN PREVIOUSLY FIXED-Q AIRWAY " +
                        RJ(NUM.ToString("0"), 5) + "\r\n");
                }
                else
                {
                    // A non-negative result is kept as a plain resistance, with Type 0.
                    Airways[IND].Type = 0;
                    if (quiet > 0)
                        continue;

                    RES = Airways[IND].Resistance;

                    COutput.OutMsg("\r\n\r\n * ATTENTION *  RESISTANCE OF " +
                        RJ(RES.ToString(".000E+00"), 10) +
                        " IN.W.G./CFM2");

                    NUM = Airways[IND].Number;

                    COutput.OutMsg("\r\n IS PROVIDED IN PREVIOUSLY FIXED-Q AIRWAY " +
                        RJ(NUM.ToString("0"), 5) + "\r\n");

                    CLogger.LogMsg(LogSeverityLevel.WARNING,
                        "\r\n * ATTENTION *  RESISTANCE OF " +
                        RJ(RES.ToString(".000E00"), 10) +
                        " IN.W.G./CFM2" +
                        " IS PROVIDED IN PREVIOUSLY FIXED-Q AIRWAY " +
                        RJ(NUM.ToString("0"), 5) + "\r\n");
                }
            }
        }
    }
}
