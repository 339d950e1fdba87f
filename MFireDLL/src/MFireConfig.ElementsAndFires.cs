/*
 * Loads a configuration from XML or a legacy text format, then runs the per-airway temperature and
 * resistance pass, the network listings and the fire calculations on the loaded instance's shared
 * Airways, Junctions, Meshes, Fires and ControlVolumes collections and their NumOf counts.
 * MF2_PARAM turns road-end, road-beginning and rock temperatures, either over the whole airway or
 * over control-volume segments, into a length-averaged temperature, an elevation term and a
 * temperature-scaled Resistance. ListMesh and ListJunctionAndAirways write fixed-width tables
 * through COutput.OutMsg. TsquareFire and LocateHRR give a fire's heat release at a time, and
 * SmokeRollback compares the flow velocity in a fire airway with a critical velocity. LoadMFire is
 * the public entry point; it builds the instance and then runs a fixed sequence of set-up calls on
 * it.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace MFireDLL
{
    public partial class MFireConfig : IDisposable
    {
        /// <summary>
        /// Recomputes AverageTemperature, TemperatureByElevation and Resistance for every airway,
        /// in place, from its end temperatures and rock temperature. Each result is a length
        /// average taken either over the whole airway or over its control-volume segments.
        /// </summary>
        private void MF2_PARAM()
        {
            //***************************************
            // STANDARD RESISTANCE AT TEMPERATURE*
            //***************************************
            //
            int b;
            // d holds the length-averaged square of (temperature + 460). At the end it scales
            // StandardResistance into Resistance, so every path that reaches that step assigns d
            // first.
            double d, e, f, g, h, j, l, m, n, t;

            for (b = 0; b < NumOfAirways; ++b)
            {
                // Type 10 airways take RoadEndTemperature as their average and get their
                // resistance here. If such an airway also has a control-volume index, the code
                // below overwrites all three values.
                if (Airways[b].Type == 10)
                {
                    Airways[b].AverageTemperature = Airways[b].RoadEndTemperature;
                    Airways[b].TemperatureByElevation = 2116.0 * (Airways[b].ElevationDifference) / (53.352 * (Airways[b].RoadEndTemperature + 460));
                    // Resistance scales with the squared ratio of offset temperatures. With
                    // StandardResistance 2, an average of 80 and ReferenceTemperature 60 the
                    // result is 2 * 540² / 520², about 2.157.
                    Airways[b].Resistance = Airways[b].StandardResistance * Math.Pow(Airways[b].AverageTemperature + 460, 2) / Math.Pow(ReferenceTemperature + 460, 2);
                }
                //Move on to next airway if airway is not control volume
                if (Airways[b].ControlVolumeDataIndex < 0) { continue; }
                //
                Airways[b].TemperatureByElevation = 0;
                int ind;
                // ControlVolumeDataCount 0 means the airway is treated as one stretch between its
                // two road temperatures. A larger count means the stored control-volume iterations
                // split it into ControlVolumeDataCount + 1 segments.
                int ControlVolumeDataCount = Airways[b].ControlVolumeDataCount;
                ind = Airways[b].ControlVolumeDataIndex;
                if (ControlVolumeDataCount == 0)
                {
                    //Special Case Airway but not the control volume option
                    double begRockDiff;
                    double endRockDiff;
                    begRockDiff = Math.Abs(Airways[b].RoadBegTemperature - Airways[b].RockTemperature);
                    endRockDiff = Math.Abs(Airways[b].RoadEndTemperature - Airways[b].RockTemperature);
                    // f is the larger deviation of either road end from the rock temperature. It
                    // decides whether the air is close enough to rock temperature to be treated as
                    // uniform.
                    if (begRockDiff > endRockDiff)
                    {
                        f = begRockDiff;
                    }
                    else
                    {
                        f = endRockDiff;
                    }
                    // When both ends are within 0.1 of the rock temperature, the airway is handled
                    // as isothermal at RoadBegTemperature, and the logarithmic profile below is
                    // skipped.
                    if (f < 0.1)
                    {
                        Airways[b].AverageTemperature = Airways[b].RoadBegTemperature;
                        d = (Airways[b].RoadBegTemperature + 460) * (Airways[b].RoadBegTemperature + 460);
                        Airways[b].TemperatureByElevation = 2116.0 * (Airways[b].ElevationDifference) / (53.352 * (Airways[b].RoadBegTemperature + 460));
                    }
                    else
                    {
                        g = Airways[b].RockTemperature;
                        // When the beginning temperature equals the rock temperature, h below
                        // would divide by zero. Moving g 5 below RoadBegTemperature keeps that
                        // denominator at 5.
                        if (Math.Abs(Airways[b].RoadBegTemperature - g) < 0.01)
                        {
                            g = Airways[b].RoadBegTemperature - 5;
                        }
                        h = (Airways[b].RoadEndTemperature - g) / (Airways[b].RoadBegTemperature - g);
                        // h below 0.01 also catches negative ratios, where the two ends lie on
                        // opposite sides of the rock temperature and Math.Log(h) is undefined. For
                        // example, beg 80, end 60 and rock 70 give h = -10/10 = -1. Then g becomes
                        // 60 - 5 = 55 and h = 5/25 = 0.2.
                        if (h < .01)
                        {
                            double colderEnd;
                            if (Airways[b].RoadBegTemperature < Airways[b].RoadEndTemperature)
                            {
                                colderEnd = Airways[b].RoadBegTemperature;
                            }
                            else
                            {
                                colderEnd = Airways[b].RoadEndTemperature;
                            }
                            g = colderEnd - 5;
                            h = (Airways[b].RoadEndTemperature - g) / (Airways[b].RoadBegTemperature - g);
                        }

                        // When h is within 0.001 of 1, Math.Log(h) is near zero and the formulas
                        // below would blow up. The profile is then taken as flat at
                        // RoadBegTemperature.
                        if (Math.Abs(h - 1.0) < .001)
                        {
                            Airways[b].AverageTemperature = Airways[b].RoadBegTemperature;
                            d = Math.Pow(Airways[b].RoadBegTemperature + 460, 2);
                            Airways[b].TemperatureByElevation = 2116.0 * (Airways[b].ElevationDifference) / (53.352 * (Airways[b].RoadBegTemperature + 460));
                        }
                        else
                        {
                            l = Airways[b].RoadEndTemperature - g;
                            m = Airways[b].RoadBegTemperature - g;
                            n = g + 460;
                            // d is the average over the airway of (temperature + 460)², with the
                            // excess over g changing exponentially from m at the start to l at the
                            // end. It expands the square into n², a cross term and a term
                            // quadratic in the excess.
                            d = n * n + 2 * n * (Airways[b].RoadEndTemperature - Airways[b].RoadBegTemperature) / Math.Log(h) + (l * l - m * m) / (2 * Math.Log(h));
                            // The average is g plus the log-mean of the excesses. For example, g
                            // 55, beg 80, end 60 and ln 0.2 ≈ -1.609 give 55 + (-20 / -1.609) ≈
                            // 67.43.
                            Airways[b].AverageTemperature = g + (Airways[b].RoadEndTemperature - Airways[b].RoadBegTemperature) / Math.Log(h);
                            j = Math.Log((Airways[b].RoadEndTemperature + 460) / (Airways[b].RoadBegTemperature + 460)) / Math.Log(h);
                            // j compares the log of the offset-temperature ratio with Math.Log(h).
                            // The elevation term is scaled by (1 - j) and divided by the offset
                            // rock-side temperature n, not by a single end temperature.
                            Airways[b].TemperatureByElevation = 2116.0 * (Airways[b].ElevationDifference) * (1.0 - j) / (53.352 * n);
                        }
                    }
                }
                else
                {
                    //Control Volume Option
                    double tal = 0;
                    int c;
                    Airways[b].AverageTemperature = 0;
                    d = 0;
                    // The loop runs ControlVolumeDataCount + 1 times and reads Iteration[c] on
                    // every pass. ControlVolumes[ind].Iteration must therefore hold at least
                    // ControlVolumeDataCount + 1 entries, and AirTempRearSegment at least
                    // ControlVolumeDataCount.
                    for (c = 0; c < (ControlVolumeDataCount + 1); ++c)  //sum the iteration length
                    {
                        if (c > 0)
                        {
                            // Segment c runs between consecutive iteration lengths. Its start is
                            // AirTempRearSegment[c-1] and its end is Iteration[c-1].Temperature. A
                            // zero or negative tal is forced to 0.01 so it still carries a small
                            // positive weight.
                            tal = ControlVolumes[ind].Iteration[c - 1].Length - ControlVolumes[ind].Iteration[c].Length;
                            e = ControlVolumes[ind].AirTempRearSegment[(c - 1)];
                            t = ControlVolumes[ind].Iteration[(c - 1)].Temperature;
                        }
                        else
                        {
                            // The first segment spans from the full airway length down to
                            // Iteration[0].Length. It starts at AirTempFirstSegment and ends at
                            // RoadEndTemperature.
                            tal = Airways[b].Length - ControlVolumes[ind].Iteration[c].Length;
                            e = ControlVolumes[ind].AirTempFirstSegment;
                            t = Airways[b].RoadEndTemperature;
                        }
                        //avoid division by zero
                        if (tal < 0.00001) { tal = 0.01; }
                        double begRockDiff;
                        double endRockDiff;
                        begRockDiff = Math.Abs(e - Airways[b].RockTemperature);
                        endRockDiff = Math.Abs(t - Airways[b].RockTemperature);
                        if (begRockDiff > endRockDiff)
                        {
                            f = begRockDiff;
                        }
                        else
                        {
                            f = endRockDiff;
                        }
                        // A segment near rock temperature adds its start temperature e, weighted
                        // by tal. The continue skips the logarithmic branch, which would otherwise
                        // divide by a near-zero Math.Log(h).
                        if (f < 0.1)
                        {
                            Airways[b].AverageTemperature = Airways[b].AverageTemperature + e * tal;
                            d = d + tal * ((e + 460) * (e + 460));
                            Airways[b].TemperatureByElevation = Airways[b].TemperatureByElevation + 2116.0 * (Airways[b].ElevationDifference) * tal / (53.352 * (e + 460));
                            continue;
                        }
                        g = Airways[b].RockTemperature;
                        if (Math.Abs(e - g) < 0.01)
                        {
                            g = e - 5;
                        }
                        h = (t - g) / (e - g);
                        if (h < .01)
                        {
                            double colderEnd;
                            if (e < t)
                            {
                                colderEnd = e;
                            }
                            else
                            {
                                colderEnd = t;
                            }
                            g = colderEnd - 5;
                            h = (t - g) / (e - g);
                        }
                        if (Math.Abs(h - 1.0) < .001)
                        {
                            Airways[b].AverageTemperature = Airways[b].AverageTemperature + e * tal;
                            d = d + tal * ((e + 460) * (e + 460));
                            Airways[b].TemperatureByElevation = Airways[b].TemperatureByElevation + 2116.0 * (Airways[b].ElevationDifference) * tal / (53.352 * (e + 460));
                        }
                        else
                        {
                            // Each segment uses the same log-mean formulas as the single-stretch
                            // case, with e and t in place of the beginning and end temperatures,
                            // and adds the result multiplied by tal. All three sums therefore stay
                            // length-weighted.
                            Airways[b].AverageTemperature = Airways[b].AverageTemperature + (g + (t - e) / Math.Log(h)) * tal;
                            l = t - g;
                            m = e - g;
                            n = g + 460;
                            d = d + tal * (n * n + 2 * n * (t - e) / Math.Log(h) + (l * l - m * m) / (2 * Math.Log(h)));
                            j = Math.Log((t + 460) / (e + 460)) / Math.Log(h);
                            Airways[b].TemperatureByElevation = Airways[b].TemperatureByElevation + 2116.0 * (Airways[b].ElevationDifference) * tal * (1.0 - j) / (53.352 * n);
                        }
                    }
                    // The weights telescope to Airways[b].Length minus
                    // Iteration[ControlVolumeDataCount].Length, plus any floored segments. All
                    // three sums are nevertheless divided by the full Airways[b].Length.
                    Airways[b].AverageTemperature = Airways[b].AverageTemperature / Airways[b].Length;
                    d = d / Airways[b].Length;
                    Airways[b].TemperatureByElevation = Airways[b].TemperatureByElevation / Airways[b].Length;
                }
                // Type 1 airways keep whatever Resistance they already have. Every other airway
                // that has a control-volume index, including type 10, takes the value from d.
                if (Airways[b].Type != 1)
                {
                    Airways[b].Resistance = Airways[b].StandardResistance * d / ((ReferenceTemperature + 460) * (ReferenceTemperature + 460));
                }
            }
        }

        /// <summary>
        /// Writes one table row per mesh: the mesh index, its AccumulatedNVP and its airway
        /// indices, each marked with its flow direction.
        /// </summary>
        private void ListMesh()
        {
            int a, b;
            string d;

            //Precond: None
            d = "";
            int e = 0;

            //     Output format:
            // +   0000   00000.00%    -0000+   -0000-   -0000?   -0000+
            // +   -   00   000.00%    +      -0000+
            //   1234567890123456789012345678901234567890123456789012345678
            COutput.OutMsg("\r\n\r\n\r\n MESH         FNVP    AIRWAY INDEX\r\n");
            for (a = 0; a < NumOfMeshes; ++a)
            {
                int meshNumber;
                double accumulatedNVP = Meshes[a].AccumulatedNVP;
                meshNumber = a;
                // The mesh's position in Meshes is printed as its number, not a stored Number
                // field.
                d = RJ(meshNumber.ToString("0"), 5) + "     ";
                d = d + RJ(accumulatedNVP.ToString("0.000000"), 9) + " ";

                e = 0;

                // Don't write more than 8 airways per line
                for (b = 0; b < Meshes[a].MeshListCount; ++b)
                {
                    // FlowDirection 1 appends "+" and -1 appends "-". Any other value appends "?",
                    // so unset directions still show up in the listing.
                    if (Meshes[a].MeshList[b].FlowDirection == 1)
                    {
                        int airwayIndex;
                        airwayIndex = Meshes[a].MeshList[b].AirwayIndex;
                        d = d + RJ(airwayIndex.ToString("0"), 5) + "+";
                    }
                    else if (Meshes[a].MeshList[b].FlowDirection == -1)
                    {
                        int airwayIndex;
                        airwayIndex = Meshes[a].MeshList[b].AirwayIndex;
                        d = d + RJ(airwayIndex.ToString("0"), 5) + "-";
                    }
                    else
                    {
                        int airwayIndex;
                        airwayIndex = Meshes[a].MeshList[b].AirwayIndex;
                        d = d + RJ(airwayIndex.ToString("0"), 5) + "?";
                    }

                    ++e;
                    // After 8 airway entries the line is written, and the buffer restarts as 20
                    // spaces so that continuation lines carry no mesh number or NVP.
                    if (e >= 8)
                    {
                        COutput.OutMsg(d + "\r\n");
                        d = "                    ";
                        e = 0;
                    }
                }
                // This writes only when entries remain, so a row of exactly 8 entries gets no
                // extra blank line. A mesh with an empty MeshList writes nothing, not even its
                // number and NVP.
                if (e > 0)
                {
                    COutput.OutMsg(d + "\r\n");
                }
            }
            if (NumOfMeshes > 0) { COutput.OutMsg("\r\n"); }
        }

        /// <summary>
        /// Writes, for every junction, an IN block listing its entering airways' Numbers and an OUT
        /// block listing its exiting airways' Numbers, six per line.
        /// </summary>
        private void ListJunctionAndAirways()
        {
            //Precond: none
            //Postcond: none
            string a;
            int c;
            int d;
            a = "";
            int b = 0;

            //     Output format:
            //  +12345678901234567890123456789012345678901234567890
            //  +       IN:      0       0*      0      00
            //  +      OUT:      0      0*       0      00
            COutput.OutMsg("\r\n\r\n\r\n JUNC.     AIRWAYS\r\n");
            a = "";
            b = 0;

            for (c = 0; c < NumOfJunctions; ++c)
            {
                int e;
                int f;
                int g;
                int junctionNumber;

                int enteringNumber;
                junctionNumber = Junctions[c].Number;
                // The junction number appears only in the IN line's prefix. A junction with no
                // entering airways never has that line written, so its number is absent from the
                // output.
                a = RJ(junctionNumber.ToString("0"), 5) + "      IN: ";
                b = 0;

                for (g = 0; g < Junctions[c].EnteringAirwayCount; ++g)
                {
                    e = Junctions[c].EnteringAirways[g];
                    enteringNumber = Airways[e].Number;
                    a = a + RJ(enteringNumber.ToString("0"), 6);
                    // A "*" follows any airway whose EndJunction is negative, and a space follows
                    // the rest, so the columns stay aligned.
                    if (Airways[e].EndJunction < 0)
                    {
                        a = a + "*";
                    }
                    else
                    {
                        a = a + " ";
                    }
                    ++b;
                    // After six airways the line is written, and the buffer restarts as 15 spaces
                    // for the continuation line.
                    if (b >= 6)
                    {
                        COutput.OutMsg(a + "\r\n");
                        b = 0;
                        a = "               ";
                    }
                }
                if (b > 0)
                {
                    COutput.OutMsg(a + "\r\n");
                }

                // The OUT block starts with its own label in place of the junction number.
                a = "           OUT:";
                b = 0;

                for (d = 0; d < Junctions[c].ExitingAirwayCount; ++d)
                {
                    f = Junctions[c].ExitingAirways[d];
                    int exitingNumber;
                    exitingNumber = Airways[f].Number;
                    a = a + RJ(exitingNumber.ToString("0"), 6);
                    if (Airways[f].EndJunction < 0)
                    {
                        a = a + "*";
                    }
                    else
                    {
                        a = a + " ";
                    }
                    ++b;
                    if (b >= 6)
                    {
                        COutput.OutMsg(a + "\r\n");
                        b = 0;
                        a = "               ";
                    }
                }
                if (b > 0)
                {
                    COutput.OutMsg(a + "\r\n");
                }
            }
        }

        /// <summary>
        /// Returns a new Airway with every numeric field zeroed, flags cleared and both ten-slot
        /// per-iteration arrays allocated.
        /// </summary>
        private Airway CreateAirway()
        {

            Airway b = null;

            b = new Airway();
            b.Number = 0;
            b.StartJunction = 0;
            b.EndJunction = 0;
            b.Type = 0;
            b.Resistance = 0;
            b.FlowRate = 0;
            b.FrictionFactor = 0;
            b.Length = 0;
            b.CrossSectionalArea = 0;
            b.Perimeter = 0;
            b.ThermalDefusivity = 0;
            b.ThermalConductivity = 0;
            b.CH4EmissionRateAirway = 0;
            b.CH4EmissionRateSurfArea = 0;
            b.RockTemperature = 0;
            b.PressureLoss = 0;
            b.StandardResistance = 0;
            b.ElevationDifference = 0;
            b.TemperatureByElevation = 0;
            b.ElevationPerTemperature = 0;
            b.IntervalReversals = 0;
            b.SimulationReversals = 0;
            b.RoadEndCH4Conc = 0;
            b.RoadEndCH4ConcBkp = 0;
            b.RoadEndContamConc = 0;
            b.RoadEndContamConcBkp = 0;
            b.RoadBegTemperature = 0;
            b.RoadBegTemperatureInter = 0;
            b.RoadBegTemperatureBkp = 0;
            b.RoadEndTemperature = 0;
            b.RoadEndTemperatureInter = 0;
            b.RoadEndTemperatureBkp = 0;
            b.FlowRateInter = 0;
            b.AverageTemperature = 0;
            b.AverageTemperatureBkp = 0;
            b.ResistanceBkp = 0;
            b.TemperatureExponent = 0;
            b.CoeffOfAge = 0;
            b.FlowRateDamped = 0;
            b.AvgFlowRateAtReversal = 0;
            b.FlowRateDelta = 0;
            b.FlowRateBkp = 0;
            b.StartJunctionBkp = 0;
            b.Biot = 0;
            b.ResistanceXFlowRate = 0;
            // A ControlVolumeDataIndex of -1 marks the airway as having no control-volume data, so
            // MF2_PARAM skips it after the type 10 step.
            b.ControlVolumeDataIndex = -1;
            b.ControlVolumeDataFlag = 0;
            b.ControlVolumeDataFlagBkp = 0;
            b.ControlVolumeDataCount = 0;
            b.ControlVolumeDataCountBkp = 0;
            b.CollectDetailedData = false;

            // IterAvgTemp and IterAvgFlowRate are fixed at ten entries each. Code that indexes
            // them must stay below 10.
            b.IterAvgTemp = new double[10];
            int c;
            for (c = 0; c < 10; ++c)
            {
                b.IterAvgTemp[c] = 0;
            }
            b.IterAvgFlowRate = new double[10];
            int a;
            for (a = 0; a < 10; ++a)
            {
                b.IterAvgFlowRate[a] = 0;
            }

            return b;

        }

        /// <summary>
        /// Copies every scalar field of source into a new Airway.
        /// </summary>
        private Airway CreateAirway(Airway source)
        {
            Airway b = null;
            int c;
            int a;

            b = new Airway();
            b.Number = source.Number;
            b.StartJunction = source.StartJunction;
            b.EndJunction = source.EndJunction;
            b.Type = source.Type;
            b.Resistance = source.Resistance;
            b.FlowRate = source.FlowRate;
            b.FrictionFactor = source.FrictionFactor;
            b.Length = source.Length;
            b.CrossSectionalArea = source.CrossSectionalArea;
            b.Perimeter = source.Perimeter;
            b.ThermalDefusivity = source.ThermalDefusivity;
            b.ThermalConductivity = source.ThermalConductivity;
            b.CH4EmissionRateAirway = source.CH4EmissionRateAirway;
            b.CH4EmissionRateSurfArea = source.CH4EmissionRateSurfArea;
            b.RockTemperature = source.RockTemperature;
            b.PressureLoss = source.PressureLoss;
            b.StandardResistance = source.StandardResistance;
            b.ElevationDifference = source.ElevationDifference;
            b.TemperatureByElevation = source.TemperatureByElevation;
            b.ElevationPerTemperature = source.ElevationPerTemperature;
            b.IntervalReversals = source.IntervalReversals;
            b.SimulationReversals = source.SimulationReversals;
            b.RoadEndCH4Conc = source.RoadEndCH4Conc;
            b.RoadEndCH4ConcBkp = source.RoadEndCH4ConcBkp;
            b.RoadEndContamConc = source.RoadEndContamConc;
            b.RoadEndContamConcBkp = source.RoadEndContamConcBkp;
            b.RoadBegTemperature = source.RoadBegTemperature;
            b.RoadBegTemperatureInter = source.RoadBegTemperatureInter;
            b.RoadBegTemperatureBkp = source.RoadBegTemperatureBkp;
            b.RoadEndTemperature = source.RoadEndTemperature;
            b.RoadEndTemperatureInter = source.RoadEndTemperatureInter;
            b.RoadEndTemperatureBkp = source.RoadEndTemperatureBkp;
            b.FlowRateInter = source.FlowRateInter;
            b.AverageTemperature = source.AverageTemperature;
            b.AverageTemperatureBkp = source.AverageTemperatureBkp;
            b.ResistanceBkp = source.ResistanceBkp;
            b.TemperatureExponent = source.TemperatureExponent;
            b.CoeffOfAge = source.CoeffOfAge;
            b.FlowRateDamped = source.FlowRateDamped;
            b.AvgFlowRateAtReversal = source.AvgFlowRateAtReversal;
            b.FlowRateDelta = source.FlowRateDelta;
            b.FlowRateBkp = source.FlowRateBkp;
            b.StartJunctionBkp = source.StartJunctionBkp;
            b.Biot = source.Biot;
            b.ResistanceXFlowRate = source.ResistanceXFlowRate;
            b.ControlVolumeDataIndex = source.ControlVolumeDataIndex;
            b.ControlVolumeDataFlag = source.ControlVolumeDataFlag;
            b.ControlVolumeDataFlagBkp = source.ControlVolumeDataFlagBkp;
            b.ControlVolumeDataCount = source.ControlVolumeDataCount;
            b.ControlVolumeDataCountBkp = source.ControlVolumeDataCountBkp;
            b.CollectDetailedData = source.CollectDetailedData;

            // The per-iteration arrays are not copied. The new Airway gets fresh zeroed ten-slot
            // arrays whatever source held.
            b.IterAvgTemp = new double[10];
            for (c = 0; c < 10; ++c)
            {
                b.IterAvgTemp[c] = 0;
            }
            b.IterAvgFlowRate = new double[10];
            for (a = 0; a < 10; ++a)
            {
                b.IterAvgFlowRate[a] = 0;
            }

            return b;
        }

        /// <summary>
        /// Returns a new Junction with zeroed values, no atmosphere flag and empty entering and
        /// exiting airway lists.
        /// </summary>
        private Junction CreateJunction()
        {
            Junction b = null;
            b = new Junction();
            b.Number = 0;
            b.Temperature = 0;
            b.Elevation = 0;
            b.CH4InitialConc = 0;
            b.ContamConcentration = 0;
            b.CH4Concentration = 0;
            b.TotalAirFlow = 0;
            b.TotalContaminant = 0;
            b.TotalCH4 = 0;
            b.TotalHeat = 0;
            b.ContamConcentrationBkp = 0;
            b.CH4ConcentrationBkp = 0;
            b.TemperatureBkp = 0;
            b.TemperatureInter = 0;
            b.IsInAtmosphere = false;
            b.AtmosphereJuncType = 0;
            b.ConnectedAirway = 0;
            b.AtmosphereTemperature = 0;
            b.TimeIntervalIncrement = 0;
            b.ConditionChanged = false;
            // Each list travels with a separate count. Listings such as ListJunctionAndAirways
            // loop on EnteringAirwayCount and ExitingAirwayCount, so the count and the list must
            // be kept equal.
            b.EnteringAirways = new List<int>();
            b.EnteringAirwayCount = 0;
            b.ExitingAirways = new List<int>();
            b.ExitingAirwayCount = 0;
            b.XCoordinate = 0;
            b.YCoordinate = 0;
            return b;
        }

        /// <summary>
        /// Copies source into a new Junction. The new Junction gets its own airway index lists.
        /// </summary>
        private Junction CreateJunction(Junction source)
        {
            Junction b = null;

            int c;
            int a;
            b = new Junction();
            b.Number = source.Number;
            b.Temperature = source.Temperature;
            b.Elevation = source.Elevation;
            b.CH4InitialConc = source.CH4InitialConc;
            b.ContamConcentration = source.ContamConcentration;
            b.CH4Concentration = source.CH4Concentration;
            b.TotalAirFlow = source.TotalAirFlow;
            b.TotalContaminant = source.TotalContaminant;
            b.TotalCH4 = source.TotalCH4;
            b.TotalHeat = source.TotalHeat;
            b.ContamConcentrationBkp = source.ContamConcentrationBkp;
            b.CH4ConcentrationBkp = source.CH4ConcentrationBkp;
            b.TemperatureBkp = source.TemperatureBkp;
            b.TemperatureInter = source.TemperatureInter;
            b.IsInAtmosphere = source.IsInAtmosphere;
            b.AtmosphereJuncType = source.AtmosphereJuncType;
            b.ConnectedAirway = source.ConnectedAirway;
            b.AtmosphereTemperature = source.AtmosphereTemperature;
            b.TimeIntervalIncrement = source.TimeIntervalIncrement;
            b.ConditionChanged = source.ConditionChanged;

            // Only the first EnteringAirwayCount entries are copied, so source.EnteringAirways
            // must hold at least that many. The new list is not shared with source, so later edits
            // to one do not affect the other.
            b.EnteringAirways = new List<int>();
            b.EnteringAirwayCount = source.EnteringAirwayCount;
            for (c = 0; c < b.EnteringAirwayCount; ++c)
            {
                b.EnteringAirways.Add(source.EnteringAirways[c]);
            }

            b.ExitingAirways = new List<int>();
            b.ExitingAirwayCount = source.ExitingAirwayCount;
            for (a = 0; a < b.ExitingAirwayCount; ++a)
            {
                b.ExitingAirways.Add(source.ExitingAirways[a]);
            }

            // Coordinates are reset to 0, not copied from source.
            b.XCoordinate = 0;
            b.YCoordinate = 0;

            return b;
        }

        /// <summary>
        /// Linear search that maps an airway Number to its position in Airways.
        /// </summary>
        private int GetAirwayIndex(int number)
        {
            // Postcond: Return -1 if no match in array
            int a;
            // The search covers Airways.Count, not NumOfAirways. With duplicate Numbers the first
            // match wins.
            for (a = 0; a < Airways.Count; ++a)
            {
                if (Airways[a].Number == number)
                {
                    return a;
                }
            }
            return -1;
        }

        /// <summary>
        /// Gives the heat release at time t for a t-squared fire curve. The curve is 0 until Tlead,
        /// grows quadratically to Qmax at Tmax, holds until Tsteady, falls quadratically to 0 at
        /// Tdecay and stays 0 afterwards.
        /// </summary>
        private double TsquareFire(double t, Fire fire)
        {
            double Qt, Qmax, Tlead, Tmax, Tsteady, Tdecay;

            Tlead  = fire.Tlead;
            Tmax   = fire.Tmax;
            Tsteady= fire.Tsteady;
            Tdecay = fire.Tdecay;
            Qmax   = fire.Qmax;
            Qt = 0.0;

            // Times at or below 0 match no branch and return the initial 0, as times up to Tlead
            // do.
            if ((t > 0.0) && (t <= Tlead)) 
            {
                Qt = 0.0;
            }
            else if ((t > Tlead) && (t <= Tmax))
            {
                // For example, Tlead 10, Tmax 110, Qmax 1000 and t 60 give 1000 * 50² / 100² =
                // 250.
                Qt = Qmax * Math.Pow(t - Tlead, 2) / Math.Pow(Tmax - Tlead, 2);
            }
            else if ((t > Tmax) && (t <= Tsteady))
            {
                Qt = Qmax;
            }
            else if ((t > Tsteady) && (t <= Tdecay))
            {
                // Squaring (t - Tdecay) makes the curve reach 0 exactly at Tdecay. For example,
                // Tsteady 200, Tdecay 300, Qmax 1000 and t 250 give 1000 * 50² / 100² = 250.
                Qt = Qmax * Math.Pow(t - Tdecay, 2) / Math.Pow(Tdecay - Tsteady, 2);
            }
            else if (t > Tdecay)
            {
                Qmax = 0.0;
                Qt = 0.0;
            }
            return Qt;
        }

        /// <summary>
        /// Checks whether smoke moves against the airflow in a type 10 airway that contains a fire.
        /// It sets the fire's HasSmokeRollback and, when rollback occurs, LengthOfRollback.
        /// </summary>
        private void SmokeRollback()
        {
            //Compute smoke rollback distance
            //
            //Rollback distance is upstream along airway in direction of travel
            //So, calculation must account for airway slope
            // 
            int i;
            int j;
            double startele = 0;
            double endele = 0;
            double Tin;
            double dweight;
            double cpair;
            double healfrac;
            double tslope;
            double dia;
            double dq;
            double crovel;
            double eff;
            double rollbackLength;
            double velocity;
            double velocityMetric;
            double pi;
            pi = 3.1415926;
            healfrac = 0.2;
            // dweight is ReferenceDensity multiplied by 16.02. healfrac, 0.2, is the boundary
            // between the two critical-velocity formulas below.
            dweight = 16.02 * ReferenceDensity;

            //Smoke rollback occurs only on surface fires
            for (i = 0; i < NumOfFires; ++i)
            {
                // Both outcomes below return from the method, so at most one fire and airway pair
                // is evaluated. That pair is the first type 10 airway matching the first fire that
                // has one.
                for (j = 0; j < NumOfAirways; ++j)
                {
                    if ((Airways[j].Type == 10) && (Fires[i].AirwayNo == Airways[j].Number))
                    {
                        // The start and end junction elevations are found by junction Number, not
                        // by index. If a junction is not found, the elevation keeps its earlier
                        // value, which starts at 0.
                        for (int k = 0; k < NumOfJunctions; k++)
                        {
                            if (Junctions[k].Number == Airways[j].StartJunction)
                            {
                                startele = Junctions[k].Elevation;
                                startele = startele * 0.3048;  //Convert to metres
                                continue;
                            }
                            if (Junctions[k].Number == Airways[j].EndJunction)
                            {
                                endele = Junctions[k].Elevation;
                                endele = endele * 0.3048;  //Convert to metres
                                continue;
                            }

                        }
                        // Only a start that is higher than the end gives a positive slope in
                        // degrees. It comes from the arcsine of the elevation drop over the airway
                        // length passed through ConvertOutputUnits, and every other case uses a
                        // slope of 0.
                        if (startele > endele)
                        {
                            tslope = Math.Asin((startele - endele) / ConvertOutputUnits(ConversionType.Length, Airways[j].Length)) * (180 / pi);
                        }
                        else
                        {
                            tslope = 0;
                        }
                        // Tin is AverageTemperature converted from Fahrenheit to Kelvin, and it
                        // feeds the specific heat cpair.
                        Tin = (Airways[j].AverageTemperature - 32) * 5.0 / 9.0 + 273.15;

                        //Critical velocity equation for smokeback (entering from cold bath)
                        cpair = (0.2376 + 2.4E-05 * Tin) * 4.1868;
                        velocity = Airways[j].FlowRate / Airways[j].CrossSectionalArea;
                        velocityMetric = velocity / 196.85;    //ft/min to m/s
                        dia = 4.0 * Airways[j].CrossSectionalArea / Airways[j].Perimeter;

                        dia = dia * 0.3048;    //m
                        dq = Fires[i].HeatInput * 17.58 / 1000.0;

                        // eff is the fire's heat input normalised by density, specific heat and
                        // the hydraulic diameter raised to 2.5. Comparing it with healfrac picks
                        // the critical-velocity form.
                        eff = dq / (dweight * 293.15 * cpair * Math.Pow(9.8, 0.5) * Math.Pow(dia, 2.5));
                        // At or below healfrac the critical velocity grows with heat input to the
                        // 0.3 power. Above healfrac it is capped at the healfrac value and depends
                        // only on diameter. Both forms are raised by 1.4 percent per degree of
                        // slope.
                        if ((eff < healfrac) || (eff == healfrac))
                        {
                            crovel = ((.92 * Math.Pow(9.8, .35)) / Math.Pow(dia, 0.25)) * Math.Pow(dq / (dweight * 293.15 * cpair), 0.3) * (1 + .014 * tslope);
                        }
                        else
                        {
                            crovel = ((.92 * Math.Pow(9.8 * dia, .5)) * Math.Pow(healfrac, .3)) * (1 + .014 * tslope);
                        }
                        // When the metric air velocity is above the critical velocity, no rollback
                        // is recorded and the method ends without writing LengthOfRollback.
                        if (velocityMetric > crovel)
                        {
                            Fires[i].HasSmokeRollback = false;
                            return;
                        }


                        //Estimate smokeback distance
                        //These calcs are for surface fires, but same equation works in underground also
                        rollbackLength = (0.0238 * Math.Log(dq / (Airways[j].CrossSectionalArea * 0.093) / Math.Pow(velocityMetric, 3) / dweight) - 0.0479) * cpair * ((Airways[j].AverageTemperature - 32.0) * 5.0 / 9.0 - 20.0) / 9.8;
                        // The rollback length comes from the logarithm of the heat input over the
                        // area times the velocity cubed, scaled by cpair and by how far the
                        // average temperature in Celsius exceeds 20. It is then stored and
                        // reported as an alert.
                        Fires[i].HasSmokeRollback = true;
                        Fires[i].LengthOfRollback = rollbackLength;
                        COutput.OutMsg("\r\n\r\n");
                        COutput.OutMsg("\r\n * ALERT *   SMOKE ROLLBACK");
                        COutput.OutMsg("\r\n SMOKE ROLLBACK OCCURRED IN THE FIRE BRANCH WITH A ROLLBACK lENGTH OF" + rollbackLength.ToString(".00") + "\r\n\r\n");
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Gives the heat release at time t from the fire's HeatReleaseData samples. It starts from
        /// the sample nearest t, interpolates linearly toward t and scales the result by 56.87.
        /// </summary>
        private double LocateHRR(float t, Fire fire)
        {
            int i;
            int j = 0;
            float mn;
            float x = 0;
            mn = 0;
            // The nearest sample is found by absolute time difference, with ties going to the
            // earlier sample. If sample 0 is nearest, j stays 0. An empty HeatReleaseData makes
            // the indexing below throw.
            for (i = 0; i < fire.HeatReleaseData.Count; ++i)
            {
                if (i == 0)
                {
                    mn = Math.Abs((float) ((double) t - (double) ((float) fire.HeatReleaseData[i].Time)));
                }
                if (Math.Abs((float) ((double) t - (double) ((float) fire.HeatReleaseData[i].Time))) < mn)
                {
                    mn = Math.Abs((float) ((double) t - (double) ((float) fire.HeatReleaseData[i].Time)));
                    x = (float) fire.HeatReleaseData[i].Time;
                    j = i;
                }
            }
            // An exact time match, or a nearest sample that is the first or the last, returns that
            // sample's value unchanged. Times past the last sample are therefore held at the last
            // value and never extrapolated.
            if (((double) x) == ((double) t) || j == 0 || j == fire.HeatReleaseData.Count - 1)
            {
                x = (float) fire.HeatReleaseData[j].Value;
            }
            else if (x < ((double) t))
            {
                // When the nearest sample is earlier than t, the code interpolates toward the next
                // sample. For example, times 0, 10, 20 with values 0, 100, 200 and t 12 give j = 1
                // and (200-100)*(12-10)/(20-10)+100 = 120.
                x = (float) ((fire.HeatReleaseData[(j + 1)].Value - fire.HeatReleaseData[j].Value) * (((double) t) - (double) ((float) fire.HeatReleaseData[j].Time)) / (fire.HeatReleaseData[(j + 1)].Time - fire.HeatReleaseData[j].Time) + fire.HeatReleaseData[j].Value);
            }
            else
            {
                x = (float) ((fire.HeatReleaseData[j].Value - fire.HeatReleaseData[(j - 1)].Value) * (((double) t) - (double) ((float) fire.HeatReleaseData[(j - 1)].Time)) / (fire.HeatReleaseData[j].Time - fire.HeatReleaseData[(j - 1)].Time) + fire.HeatReleaseData[(j - 1)].Value);
            }
            return (float) (x * 56.87);
        }

        /// <summary>
        /// Builds an MFireConfig from a string in XML or legacy format and reports the units it
        /// used through resultUnits. Failures are logged and return null, in which case resultUnits
        /// keeps whatever value the caller passed in.
        /// </summary>
        public static MFireConfig LoadMFire(string configString, ConfigType type, EngineeringUnits forceUnits, ref EngineeringUnits resultUnits)
        {
            MFireConfig config = null;

            if (type == ConfigType.XML)
            {
                try
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(MFireConfig));
                    TextReader reader = new StringReader(configString);
                    XmlReaderSettings settings = new XmlReaderSettings();
                    // DTD processing is prohibited and no XmlResolver is set, so the reader does
                    // not fetch external resources while deserializing.
                    settings.DtdProcessing = DtdProcessing.Prohibit;
                    settings.XmlResolver = null;
                    config = serializer.Deserialize(XmlReader.Create(reader, settings)) as MFireConfig;
                    config.LegacyFormatLoadSuccessful = true;
                    reader.Close();
                    // For XML, the units come from the document itself, and forceUnits is ignored.
                    resultUnits = config.InputUnits;
                }
                catch (Exception ex)
                {
                    CLogger.LogMsg(LogSeverityLevel.ERROR, "Error occurred while deserializing XML configuration string");
                    CLogger.LogMsg(LogSeverityLevel.ERROR, ex);
                    config = null;
                }
            }
            else if (type == ConfigType.Legacy)
            {
                StringBuilder builder = new StringBuilder();
                try
                {
                    // The string is split on each newline character separately, so CRLF input also
                    // yields empty entries. Those entries pass through as blank lines.
                    char[] separators = Environment.NewLine.ToCharArray();
                    string[] lines = configString.Split(separators);
                    string line;
                    for (int i = 0; i < lines.Length; ++i)
                    {
                        line = lines[i];
                        //Lines starting with '$' are comments
                        if (!line.StartsWith("$"))
                        {
                            line = line.Trim();
                            // The '$' test runs before Trim, so a comment line with leading spaces
                            // is kept. The loops then collapse runs of spaces and remove spaces
                            // around commas. For example, "  12   3 , 4" becomes "12 3,4", and the
                            // step below turns it into "12,3,4".
                            while (line.Contains("  "))
                            {
                                line = line.Replace("  ", " ");
                            }
                            while (line.Contains(" ,"))
                            {
                                line = line.Replace(" ,", ",");
                            }
                            while (line.Contains(", "))
                            {
                                line = line.Replace(", ", ",");
                            }
                            // Any space still left separates two fields, so it is turned into a
                            // comma. Every line therefore reaches LoadValuesFromTextFile as
                            // comma-separated values.
                            line = line.Replace(" ", ",");
                            builder.AppendLine(line);
                        }
                    }
                    config = new MFireConfig();
                    // Legacy text carries no units of its own, so the caller's forceUnits is set
                    // before parsing and returned as resultUnits.
                    config.InputUnits = forceUnits;
                    config.LoadValuesFromTextFile(builder.ToString());
                    resultUnits = forceUnits;
                }
                catch (Exception ex)
                {
                    CLogger.LogMsg(LogSeverityLevel.ERROR, "Error occurred while parsing legacy configuration file string");
                    CLogger.LogMsg(LogSeverityLevel.ERROR, ex);
                    // A partly loaded config is disposed before null is returned.
                    if (config != null)
                    {
                        ((IDisposable)config).Dispose();
                    }
                    config = null;
                }
            }
            else
            {
                // Any other ConfigType is only logged, and the method returns null.
                CLogger.LogMsg(LogSeverityLevel.ERROR, "Unsupported configuration file type");
            }

            // Every config that loads, from either format, goes through ApplyEngineeringUnits,
            // CombineEvents, PerformLegacyInit and Validate in this order. These calls sit outside
            // the try blocks, so their exceptions reach the caller.
            if (config != null)
            {
                config.ApplyEngineeringUnits();
                config.CombineEvents();
                config.PerformLegacyInit();
                config.Validate();
            }
            return config;
        }
    }
}
