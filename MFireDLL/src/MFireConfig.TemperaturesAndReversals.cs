/*
 * Works out the temperature effects of each airway, sizes the control volumes of air along heated
 * airways, and turns around airways whose flow has gone negative. MF1_TEVAL walks every airway and
 * sets its average temperature and its elevation term from the start, end and rock temperatures,
 * then rescales the resistance of airways whose Type is not 1. MF2_COLUMN solves a closed-form
 * mass-versus-length relation for one control volume by bracketing and regula falsi, and returns
 * the length through a pointer. MF2_DTTR flips each airway whose checked flow rate is negative in
 * place, mirroring its current or backup control volume data, swapping its ends and negating its
 * signed quantities. If any airway was flipped, it then rebuilds the entering and exiting lists of
 * the junctions and the sorted junction arrays. All three methods read and write the shared
 * Airways, Junctions and ControlVolumes arrays of this partial class.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace MFireDLL
{
    public partial class MFireConfig : IDisposable
    {
        /// <summary>
        /// Updates AverageTemperature, TemperatureByElevation and, for airways whose Type is not 1,
        /// Resistance on every airway from index 0 to NumOfAirways-1, using only that airway's own
        /// fields and ReferenceTemperature.
        /// </summary>
        private void MF1_TEVAL()
        {
            int JQ = 0;
            while (JQ < this.NumOfAirways)
            {
                // RTDEL rises linearly with the start and end temperatures; for 60 and 80 it is
                // 0.2376 + 0.000012 * 140 = 0.23928, and it divides both the elevation term YY2
                // and the decay exponent ZZ1.
                double RTDEL = 0.2376 + (0.000012 * (this.Airways[JQ].RoadEndTemperature + this.Airways[JQ].RoadBegTemperature));
                double YY2 = this.Airways[JQ].ElevationDifference / (1556.52 * RTDEL);
                double TBER = this.Airways[JQ].RoadBegTemperature - this.Airways[JQ].RockTemperature;

                // ZZ1 sets how fast the air temperature relaxes toward rock temperature over the
                // airway length; it is used as a divisor below, so it must be nonzero for the
                // later formulas to give finite values.
                double ZZ1 = this.Airways[JQ].TemperatureExponent * this.Airways[JQ].Length / RTDEL;
                double RA2;
                double RA3;
                // At ZZ1 of 25 or more, e^-ZZ1 is below about 1.4e-11, so both exponentials are
                // taken as exactly zero instead of being evaluated.
                if (ZZ1 >= 25.0)
                {
                    RA2 = 0.0;
                    RA3 = 0.0;
                }
                else
                {
                    RA2 = Math.Exp(-1.0 * ZZ1);
                    RA3 = Math.Exp(-2.0 * ZZ1);
                }

                // TDIF3 becomes the larger of the start and end gaps to rock temperature, so the
                // simple branch below is taken only when both ends lie within 0.1 of the rock.
                double TDIF = Math.Abs(this.Airways[JQ].RoadBegTemperature - this.Airways[JQ].RockTemperature);
                double TDIF2 = Math.Abs(this.Airways[JQ].RoadEndTemperature - this.Airways[JQ].RockTemperature);
                double TDIF3;
                if (TDIF > TDIF2)
                {
                    TDIF3 = TDIF;
                }
                else
                {
                    TDIF3 = TDIF2;
                }
                if (TDIF3 < 0.1)
                {
                    // With the air at rock temperature along the whole airway, the average is the
                    // start temperature and the elevation term uses the single-temperature form
                    // with start temperature plus 460.
                    this.Airways[JQ].AverageTemperature = this.Airways[JQ].RoadBegTemperature;
                    this.Airways[JQ].TemperatureByElevation = (2116.0 * this.Airways[JQ].ElevationDifference) / (53.352 * (this.Airways[JQ].RoadBegTemperature + 460.0));
                }
                else
                {
                    // Closed-form average over the length, with the exponential decay of the
                    // start-to-rock gap TBER and a correction for the elevation term YY2; RA2 is
                    // e^-ZZ1 or zero from above.
                    this.Airways[JQ].AverageTemperature = this.Airways[JQ].RockTemperature - (TBER * (RA2 - 1.0) / ZZ1) - (YY2 * (0.5 - (RA2 + (RA2 - 1.0) / ZZ1) / ZZ1));

                    double RTTJ = this.Airways[JQ].RockTemperature;
                    // If the start temperature equals the rock temperature, the denominator of
                    // RTTK would be zero, so the reference temperature is moved 5 below the start.
                    if (Math.Abs(this.Airways[JQ].RoadBegTemperature - RTTJ) < 0.01)
                    {
                        RTTJ = this.Airways[JQ].RoadBegTemperature - 5.0;
                    }
                    double RTTK = (this.Airways[JQ].RoadEndTemperature - RTTJ) / (this.Airways[JQ].RoadBegTemperature - RTTJ);
                    // A ratio under 0.01 means the end temperature lies on the other side of RTTJ
                    // or very close to it, and Math.Log would fail; e.g. start 80, end 60, rock 70
                    // gives RTTK = -10/10 = -1, so RTTJ becomes 60 - 5 = 55 and RTTK = 5/25 = 0.2.
                    if (RTTK < 0.01)
                    {
                        double RTT50;
                        if (this.Airways[JQ].RoadBegTemperature < this.Airways[JQ].RoadEndTemperature)
                        {
                            RTT50 = this.Airways[JQ].RoadBegTemperature;
                        }
                        else
                        {
                            RTT50 = this.Airways[JQ].RoadEndTemperature;
                        }
                        // Putting RTTJ 5 below the lower of the two end temperatures makes
                        // numerator and denominator both at least 5, so the recomputed RTTK is
                        // always positive.
                        RTTJ = RTT50 - 5.0;
                        RTTK = (this.Airways[JQ].RoadEndTemperature - RTTJ) / (this.Airways[JQ].RoadBegTemperature - RTTJ);
                    }
                    // When RTTK is within 0.001 of 1, Math.Log(RTTK) is close to zero and the
                    // ratio below would blow up, so the single-temperature form is used instead.
                    if (Math.Abs(RTTK - 1.0) < 0.001)
                    {
                        this.Airways[JQ].TemperatureByElevation = (2116.0 * this.Airways[JQ].ElevationDifference) / (53.352 * (this.Airways[JQ].RoadBegTemperature + 460.0));
                    }
                    else
                    {
                        // rat compares the log change of the end-to-start temperatures (each plus
                        // 460) with the log of the decay ratio RTTK, and 1 - rat scales the
                        // elevation term, which is divided by RTTJ + 460 rather than the start
                        // temperature.
                        double rat = Math.Log((this.Airways[JQ].RoadEndTemperature + 460.0) / (this.Airways[JQ].RoadBegTemperature + 460.0)) / Math.Log(RTTK);
                        this.Airways[JQ].TemperatureByElevation = (2116.0 * this.Airways[JQ].ElevationDifference * (1.0 - rat)) / (53.352 * (RTTJ + 460.0));
                    }
                }

                // TAB and the four terms below are combined into T0Quad, which mixes rock
                // temperature, the elevation term YY2, the start gap TBER and both exponentials
                // RA2 and RA3; each term divides by a power of ZZ1.
                double TAB = this.Airways[JQ].RockTemperature + 460.0;
                double T4Quad = (2.0 * YY2 * YY2 / Math.Pow(2.0 * ZZ1, 3.0)) + ((2.0 * YY2 * TBER) / (4.0 * ZZ1 * ZZ1)) - ((TBER * TBER) / (2.0 * ZZ1));
                double T3Quad = ((4.0 * YY2 * YY2) / Math.Pow(ZZ1, 3.0)) + ((920.0 * YY2 + 2.0 * YY2 * this.Airways[JQ].RoadBegTemperature) / (ZZ1 * ZZ1)) - 2.0 * TAB * TBER / ZZ1;
                double T2Quad = 2.0 * YY2 * YY2 / ZZ1 + 4.0 * YY2 * YY2 / (ZZ1 * ZZ1) + (920.0 * YY2 + 2.0 * YY2 * this.Airways[JQ].RoadBegTemperature) / ZZ1;
                double T1Quad = YY2 * YY2 / (2.0 * ZZ1) + 2.0 * YY2 * YY2 / (4.0 * ZZ1 * ZZ1) + YY2 * TBER / ZZ1;
                // With no elevation change and start at rock temperature, YY2 and TBER are zero,
                // every term T1Quad to T4Quad is zero, and T0Quad reduces to TAB squared.
                double T0Quad = TAB * TAB - TAB * YY2 - YY2 * YY2 / 3.0 + T4Quad * (RA3 - 1.0) + T3Quad * (RA2 - 1.0) + T2Quad * RA2 + T1Quad * RA3;

                // Airways of Type 1 keep whatever Resistance they have; for the others, using the
                // case above, a rock temperature equal to ReferenceTemperature makes the ratio 1
                // and Resistance equal to StandardResistance.
                if (this.Airways[JQ].Type != 1)
                {
                    this.Airways[JQ].Resistance = this.Airways[JQ].StandardResistance * T0Quad / ((460.0 + this.ReferenceTemperature) * (460.0 + this.ReferenceTemperature));
                }
                JQ = JQ + 1;
            }
        }

        /// <summary>
        /// computes the length of a control volume holding the given air mass along a course with heated air
        /// </summary>
        /// <param name="T1">temperature of air at the beginning of the control volume</param>
        /// <param name="X3">length of the control volume</param>
        /// <param name="I">airway index</param>
        /// <param name="JQ">index of control volume data</param>
        /// <param name="JP">index to control volume data item</param>
        private unsafe void MF2_COLUMN(double T1, double* X3, int I, int JQ, int JP)
        {
            // Control volumes holding less than 3 units of air mass are not solved at all and get
            // the fixed minimum length of 0.1.
            if (ControlVolumes[JQ].Iteration[JP].AirMass < 3.0)
            {
                *X3 = 0.1;
            }
            else
            {
                int M = 0; //iteration counter
                double XLow = 1.0;  //lower bracket of the length
                double XHigh = 100.0; //upper bracket of the length
                double FLow, FHigh, XTry, FTry, FX;
                double W, RAT, LOGRAT;

                // CP uses the same linear form as RTDEL in MF1_TEVAL, but with the airway's
                // AverageTemperature, so MF1_TEVAL's results feed this method.
                double CP = 0.2376 + 0.000024 * Airways[I].AverageTemperature;
                double U = Airways[I].RockTemperature + 460.0;
                // T4 is the gap between the entering air and the rock; when it is zero RAT is
                // exactly 1, LOGRAT stays 0 and the relation reduces to F(x) = x / U.
                double T4 = T1 - Airways[I].RockTemperature; //temperature drop
                // Z is the rate constant of the exponential; it divides by FlowRateDamped, so the
                // damped flow must not be zero, which MF2_DTTR keeps to at least 1e-5 in size.
                double Z = -1.0 * Airways[I].ThermalConductivity * Airways[I].CoeffOfAge * Airways[I].Perimeter * Airways[I].Perimeter / (ReferenceDensity * Airways[I].FlowRateDamped * CP * 120.0 * Airways[I].CrossSectionalArea); //derivative of exponential u-relation
                // D1 is the target value of F(x); e.g. air mass 100 and area 50 give D1 = 5334 /
                // 105840, about 0.0504, and with T4 = 0 and rock at 70 (U = 530) the solved length
                // is about 0.0504 * 530, about 26.7.
                double D1 = ControlVolumes[JQ].Iteration[JP].AirMass * 53.34 / (2116.7999999999997 * Airways[I].CrossSectionalArea);

                //lower the lower bracket until it holds less than the air mass
                while (true)
                {
                    W = 0.0;
                    // Each evaluation of F(x) below uses the same guards: the exponential is taken
                    // as zero once Z*x is -25 or lower, and the log is taken as zero when RAT is
                    // within 0.0001 of 1.
                    if (Z * XLow > -25.0)
                    {
                        W = Math.Exp(Z * XLow);
                    }
                    RAT = (U + T4 * W) / (U + T4);
                    LOGRAT = 0.0;
                    if (Math.Abs(RAT - 1.0) > 0.0001)
                    {
                        LOGRAT = Math.Log(RAT);
                    }
                    // F(x) = x/U - ln((U + T4 e^(Zx)) / (U + T4)) / (U Z) is the quantity whose
                    // value must equal D1 at the sought length x.
                    FLow = XLow / U - LOGRAT / (U * Z);
                    // The lower bracket is divided by 5 each pass (1, 0.2, 0.04, ...) while F
                    // there still exceeds D1, and the search stops once it falls to 0.001 or
                    // below.
                    if (FLow > D1)
                    {
                        XLow = XLow / 5.0;
                        if (XLow > 0.001)
                        {
                            continue;
                        }
                    }
                    break;
                }

                //raise the upper bracket until it holds more than the air mass
                while (true)
                {
                    W = 0.0;
                    if (Z * XHigh > -25.0)
                    {
                        W = Math.Exp(Z * XHigh);
                    }
                    RAT = (U + T4 * W) / (U + T4);
                    LOGRAT = 0.0;
                    if (Math.Abs(RAT - 1.0) > 0.0001)
                    {
                        LOGRAT = Math.Log(RAT);
                    }
                    FHigh = XHigh / U - LOGRAT / (U * Z);
                    // The upper bracket doubles from 100 (200, 400, ...) while F there is still
                    // below D1, and stops once it reaches 10000.
                    if (FHigh < D1)
                    {
                        XHigh = XHigh * 2.0;
                        if (XHigh < 10000.0)
                        {
                            continue;
                        }
                    }
                    break;
                }

                //narrow the upper bracket
                while (true)
                {
                    // Tries one fifth of the upper bracket and keeps it while F there still
                    // exceeds D1, tightening the bracket before interpolation; this stops once the
                    // bracket is 10 or less or the trial falls below D1.
                    XTry = XHigh / 5.0;
                    W = 0.0;
                    if (Z * XTry > -25.0)
                    {
                        W = Math.Exp(Z * XTry);
                    }
                    RAT = (U + T4 * W) / (U + T4);
                    LOGRAT = 0.0;
                    if (Math.Abs(RAT - 1.0) > 0.0001)
                    {
                        LOGRAT = Math.Log(RAT);
                    }
                    FTry = XTry / U - LOGRAT / (U * Z);
                    if (FTry > D1)
                    {
                        XHigh = XTry;
                        FHigh = FTry;
                        if (XHigh > 10.0)
                        {
                            continue;
                        }
                    }
                    break;
                }

                //regula falsi between the brackets
                while (true)
                {
                    *X3 = XLow + (XHigh - XLow) * (D1 - FLow) / (FHigh - FLow);
                    W = 0.0;
                    if (Z * *X3 > -25.0)
                    {
                        W = Math.Exp(Z * *X3);
                    }
                    RAT = (U + T4 * W) / (U + T4);
                    LOGRAT = 0.0;
                    if (Math.Abs(RAT - 1.0) > 0.0001)
                    {
                        LOGRAT = Math.Log(RAT);
                    }
                    FX = *X3 / U - LOGRAT / (U * Z);
                    // Convergence is a relative test: the result is accepted once F is within 0.05
                    // percent of D1.
                    if (Math.Abs(FX - D1) > 0.0005 * D1)
                    {
                        if (FX <= D1)
                        {
                            XLow = *X3;
                            FLow = FX;
                        }
                        else
                        {
                            XHigh = *X3;
                            FHigh = FX;
                        }
                        // M stops the loop after 41 unconverged evaluations, and the last estimate
                        // is kept as the result.
                        M = M + 1;
                        if (M <= 40)
                        {
                            continue;
                        }
                    }
                    break;
                }
                // The result is never shorter than 0.1, matching the length given to small air
                // masses above.
                if (*X3 < 0.1)
                {
                    *X3 = 0.1;
                }
            }
        }

        /// <summary>
        /// reverses airways whose flow has turned negative, together with their control volume data,
        /// and rebuilds the lists of entering and exiting airways of the junctions
        /// </summary>
        /// <param name="reversalFound">set to 1 when at least one airway was reversed</param>
        /// <param name="flowMode">0 to check the damped flow rate, 1 to check the flow rate</param>
        private unsafe void MF2_DTTR(int* reversalFound, int flowMode) 
        {
            // These locals are reused for unrelated purposes across the method, e.g. W is a backup
            // count and later an airway index, and U and T are loop counters and later running
            // counters, so check every use before changing one.
            int I, J, K, L, O, P, Q, R, S, T, U, V, W, Z;
            int AL;
            double T1, T3;
            int N, U2;
            double X1;
            double Q1, R1;
            double T9, Y1;
            int Z1, Z2, Z3;
            string U3, V1;
            string ZZZ;
            ZZZ = null;
            U3 = null;
            V1 = null;
            P = 0;
            Q = 0;
            Z3 = 0;
            K = 0;
            W = 0;
            L = 0;
            O = 0;
            R = 0;
            T1 = 0.0;
            T9 = 0.0;
            X1 = 0.0;
            Y1 = 0.0;
            I = 0;
            // Each airway is handled on its own, in index order; only the junction rebuild after
            // the loop depends on the whole set.
            while (I < this.NumOfAirways)
            {
                AL = 0;
                // R ends as the index of the last junction whose Number matches the airway's start
                // junction; if none matches, R keeps its value from the previous airway.
                while (AL < this.NumOfJunctions)
                {
                    if (this.Junctions[AL].Number == this.Airways[I].StartJunction)
                    {
                        R = AL;
                    }
                    AL = AL + 1;
                }
                // flowMode picks which rate decides reversal; for any other value T9 keeps the
                // previous airway's value, starting at 0.0, and no airway is reversed on that
                // value.
                if (flowMode == 0)
                {
                    T9 = this.Airways[I].FlowRateDamped;
                }
                if (flowMode == 1)
                {
                    T9 = this.Airways[I].FlowRate;
                }
                // Only *reversalFound = 1 is ever written here; the caller must set it to 0
                // beforehand for the flag and the junction rebuild below to reflect this call
                // alone.
                if (T9 < 0.0)
                {
                    *reversalFound = 1;
                    // A negative ControlVolumeDataIndex means the airway has no control volume
                    // data, and only the end swap and negation below are applied.
                    P = this.Airways[I].ControlVolumeDataIndex;
                    if (P >= 0)
                    {
                        if (flowMode == 1)
                        {
                            Q = this.Airways[I].ControlVolumeDataCount;
                            if (Q > 0)
                            {
                                // The parcels are copied to DataTransfer first so that the
                                // reversal below can read the old order while it overwrites the
                                // Iteration entries in place.
                                T = 0;
                                while (T < Q)
                                {
                                    DataTransfer[T].Length = ControlVolumes[P].Iteration[T].Length;
                                    DataTransfer[T].Temperature = ControlVolumes[P].Iteration[T].Temperature;
                                    DataTransfer[T].FumeConc = ControlVolumes[P].Iteration[T].FumeConc;
                                    DataTransfer[T].CH4Conc = ControlVolumes[P].Iteration[T].CH4Conc;
                                    DataTransfer[T].AirMass = ControlVolumes[P].Iteration[T].AirMass;
                                    T = T + 1;
                                }
                                T = 0;
                                while (T < Q)
                                {
                                    // Parcel T moves to index Q-1-T, and its position becomes the
                                    // airway length minus its old position, so positions are
                                    // measured from the new start.
                                    Z3 = Q - (T + 1);
                                    ControlVolumes[P].Iteration[Z3].Length = DataTransfer[T].Length;
                                    ControlVolumes[P].Iteration[Z3].Temperature = DataTransfer[T].Temperature;
                                    ControlVolumes[P].Iteration[Z3].FumeConc = DataTransfer[T].FumeConc;
                                    ControlVolumes[P].Iteration[Z3].CH4Conc = DataTransfer[T].CH4Conc;
                                    ControlVolumes[P].Iteration[Z3].AirMass = DataTransfer[T].AirMass;
                                    // e.g. with airway length 100 and an old parcel at 30, the
                                    // mirrored parcel sits at 70.
                                    ControlVolumes[P].Iteration[Z3].Length = Airways[I].Length - ControlVolumes[P].Iteration[Z3].Length;
                                    if (T == 0)
                                    {
                                        // Each reversed parcel takes its temperature from the
                                        // segment boundary data, not from the parcel's own old
                                        // temperature, and its concentrations from the parcel
                                        // that now lies behind the interface.
                                        ControlVolumes[P].Iteration[Z3].Temperature = ControlVolumes[P].AirTempFirstSegment;
                                        ControlVolumes[P].Iteration[Z3].FumeConc = Airways[I].RoadEndContamConc;
                                        ControlVolumes[P].Iteration[Z3].CH4Conc = Airways[I].RoadEndCH4Conc;
                                    }
                                    else
                                    {
                                        // This reads AirTempRearSegment before the next loop
                                        // overwrites it, so these two loops must stay in this
                                        // order.
                                        ControlVolumes[P].Iteration[Z3].Temperature = ControlVolumes[P].AirTempRearSegment[T - 1];
                                        ControlVolumes[P].Iteration[Z3].FumeConc = DataTransfer[T - 1].FumeConc;
                                        ControlVolumes[P].Iteration[Z3].CH4Conc = DataTransfer[T - 1].CH4Conc;
                                    }
                                    T = T + 1;
                                }
                                T = 0;
                                while (T < Q)
                                {
                                    V = Q - (T + 1);
                                    if (T == 0)
                                    {
                                        // RoadEndTemperature still holds the old end value here
                                        // because the start and end temperatures are swapped only
                                        // after this block.
                                        ControlVolumes[P].AirTempRearSegment[V] = Airways[I].RoadEndTemperature;
                                    }
                                    else
                                    {
                                        ControlVolumes[P].AirTempRearSegment[V] = DataTransfer[T - 1].Temperature;
                                    }
                                    if (T == Q - 1)
                                    {
                                        // The old last parcel's temperature becomes the
                                        // first-segment temperature of the reversed airway.
                                        ControlVolumes[P].AirTempFirstSegment = DataTransfer[T].Temperature;
                                    }
                                    T = T + 1;
                                }
                                // Masses shift by one slot through AirMassFirstSegment; e.g. old
                                // masses [a, b, c] with first-segment f become [c, b, a], then [b,
                                // a, a], then [b, a, f], and AirMassFirstSegment becomes c.
                                Y1 = ControlVolumes[P].Iteration[0].AirMass;
                                if (Q >= 2)
                                {
                                    O = 0;
                                    while (O < Q - 1)
                                    {
                                        ControlVolumes[P].Iteration[O].AirMass = ControlVolumes[P].Iteration[O + 1].AirMass;
                                        O = O + 1;
                                    }
                                }
                                // A negative first-segment mass means none is stored yet, so it is
                                // estimated from the cross-sectional area, the last parcel's
                                // length and a density factor 535 over 460 plus the mean of that
                                // parcel's temperature and the road-end temperature.
                                if (ControlVolumes[P].AirMassFirstSegment < 0.0)
                                {
                                    X1 = 535.0 / (460.0 + (ControlVolumes[P].Iteration[Q - 1].Temperature + Airways[I].RoadEndTemperature) / 2.0);
                                    ControlVolumes[P].AirMassFirstSegment = Airways[I].CrossSectionalArea * ControlVolumes[P].Iteration[Q - 1].Length * 0.075 * X1;
                                }
                                ControlVolumes[P].Iteration[Q - 1].AirMass = ControlVolumes[P].AirMassFirstSegment;
                                ControlVolumes[P].AirMassFirstSegment = Y1;
                                // The reversed airway's new end concentrations come from the old
                                // last parcel, and the backup copies are set to the same values.
                                Airways[I].RoadEndContamConc = DataTransfer[Q - 1].FumeConc;
                                Airways[I].RoadEndCH4Conc = DataTransfer[Q - 1].CH4Conc;
                                Airways[I].RoadEndContamConcBkp = DataTransfer[Q - 1].FumeConc;
                                Airways[I].RoadEndCH4ConcBkp = DataTransfer[Q - 1].CH4Conc;
                            }
                            else
                            {
                                // With no parcels, airways whose Type is not 10 take their new end
                                // concentrations from the old start junction R.
                                if (Airways[I].Type != 10)
                                {
                                    Airways[I].RoadEndContamConc = Junctions[R].ContamConcentration;
                                    Airways[I].RoadEndCH4Conc = Junctions[R].CH4Concentration;
                                    Airways[I].RoadEndContamConcBkp = Junctions[R].ContamConcentration;
                                    Airways[I].RoadEndCH4ConcBkp = Junctions[R].CH4Concentration;
                                }
                            }
                        }
                        else
                        {
                            // The damped-flow mode applies the same reversal to the backup parcel
                            // set, using the backup counts, temperatures and end values, but the
                            // same AirMassFirstSegment slot as the current set.
                            W = Airways[I].ControlVolumeDataCountBkp;
                            if (W > 0)
                            {
                                L = 0;
                                while (L < W)
                                {
                                    DataTransfer[L].Length = ControlVolumes[P].IterationBkp[L].Length;
                                    DataTransfer[L].Temperature = ControlVolumes[P].IterationBkp[L].Temperature;
                                    DataTransfer[L].FumeConc = ControlVolumes[P].IterationBkp[L].FumeConc;
                                    DataTransfer[L].CH4Conc = ControlVolumes[P].IterationBkp[L].CH4Conc;
                                    DataTransfer[L].AirMass = ControlVolumes[P].IterationBkp[L].AirMass;
                                    L = L + 1;
                                }
                                L = 0;
                                while (L < W)
                                {
                                    Z3 = W - (L + 1);
                                    ControlVolumes[P].IterationBkp[Z3].Length = DataTransfer[L].Length;
                                    ControlVolumes[P].IterationBkp[Z3].Temperature = DataTransfer[L].Temperature;
                                    ControlVolumes[P].IterationBkp[Z3].FumeConc = DataTransfer[L].FumeConc;
                                    ControlVolumes[P].IterationBkp[Z3].CH4Conc = DataTransfer[L].CH4Conc;
                                    ControlVolumes[P].IterationBkp[Z3].AirMass = DataTransfer[L].AirMass;
                                    ControlVolumes[P].IterationBkp[Z3].Length = Airways[I].Length - ControlVolumes[P].IterationBkp[Z3].Length;
                                    if (L == 0)
                                    {
                                        ControlVolumes[P].IterationBkp[Z3].Temperature = ControlVolumes[P].AirTempFirstSegmentBkp;
                                        ControlVolumes[P].IterationBkp[Z3].FumeConc = Airways[I].RoadEndContamConcBkp;
                                        ControlVolumes[P].IterationBkp[Z3].CH4Conc = Airways[I].RoadEndCH4ConcBkp;
                                    }
                                    else
                                    {
                                        ControlVolumes[P].IterationBkp[Z3].Temperature = ControlVolumes[P].AirTempRearSegmentBkp[L - 1];
                                        ControlVolumes[P].IterationBkp[Z3].FumeConc = DataTransfer[L - 1].FumeConc;
                                        ControlVolumes[P].IterationBkp[Z3].CH4Conc = DataTransfer[L - 1].CH4Conc;
                                    }
                                    L = L + 1;
                                }
                                L = 0;
                                while (L < W)
                                {
                                    U = W - (L + 1);
                                    if (L == 0)
                                    {
                                        ControlVolumes[P].AirTempRearSegmentBkp[U] = Airways[I].RoadEndTemperatureBkp;
                                    }
                                    else
                                    {
                                        ControlVolumes[P].AirTempRearSegmentBkp[U] = DataTransfer[L - 1].Temperature;
                                    }
                                    if (L == W - 1)
                                    {
                                        ControlVolumes[P].AirTempFirstSegmentBkp = DataTransfer[L].Temperature;
                                    }
                                    L = L + 1;
                                }
                                Y1 = ControlVolumes[P].IterationBkp[0].AirMass;
                                if (W >= 2)
                                {
                                    K = 0;
                                    while (K < W - 1)
                                    {
                                        ControlVolumes[P].IterationBkp[K].AirMass = ControlVolumes[P].IterationBkp[K + 1].AirMass;
                                        K = K + 1;
                                    }
                                }
                                if (ControlVolumes[P].AirMassFirstSegment < 0.0)
                                {
                                    X1 = 535.0 / (460.0 + (ControlVolumes[P].IterationBkp[W - 1].Temperature + Airways[I].RoadEndTemperatureBkp) / 2.0);
                                    ControlVolumes[P].AirMassFirstSegment = Airways[I].CrossSectionalArea * ControlVolumes[P].IterationBkp[W - 1].Length * 0.075 * X1;
                                }
                                ControlVolumes[P].IterationBkp[W - 1].AirMass = ControlVolumes[P].AirMassFirstSegment;
                                ControlVolumes[P].AirMassFirstSegment = Y1;
                                // After the backup reversal, the rotated backup air masses are
                                // copied into the first W current parcels, so both sets agree on
                                // mass.
                                Z = 0;
                                while (Z < W)
                                {
                                    ControlVolumes[P].Iteration[Z].AirMass = ControlVolumes[P].IterationBkp[Z].AirMass;
                                    Z = Z + 1;
                                }
                                Airways[I].RoadEndContamConc = DataTransfer[W - 1].FumeConc;
                                Airways[I].RoadEndCH4Conc = DataTransfer[W - 1].CH4Conc;
                                Airways[I].RoadEndContamConcBkp = DataTransfer[W - 1].FumeConc;
                                Airways[I].RoadEndCH4ConcBkp = DataTransfer[W - 1].CH4Conc;
                            }
                            else
                            {
                                if (Airways[I].Type != 10)
                                {
                                    Airways[I].RoadEndContamConc = Junctions[R].ContamConcentrationBkp;
                                    Airways[I].RoadEndCH4Conc = Junctions[R].CH4ConcentrationBkp;
                                    Airways[I].RoadEndContamConcBkp = Junctions[R].ContamConcentrationBkp;
                                    Airways[I].RoadEndCH4ConcBkp = Junctions[R].CH4ConcentrationBkp;
                                }
                            }
                        }
                    }
                    // Start and end temperatures and their backups swap through Q1 and R1, and
                    // start and end junctions swap through J, so the airway now runs the other
                    // way.
                    Q1 = Airways[I].RoadEndTemperature;
                    R1 = Airways[I].RoadEndTemperatureBkp;
                    Airways[I].RoadEndTemperature = Airways[I].RoadBegTemperature;
                    Airways[I].RoadEndTemperatureBkp = Airways[I].RoadBegTemperatureBkp;
                    Airways[I].RoadBegTemperature = Q1;
                    Airways[I].RoadBegTemperatureBkp = R1;
                    J = Airways[I].StartJunction;
                    Airways[I].StartJunction = Airways[I].EndJunction;
                    Airways[I].EndJunction = J;
                    // Every direction-signed quantity is negated, which makes all three flow
                    // rates, including the one that triggered this, point forward again.
                    Airways[I].ElevationDifference = -1.0 * Airways[I].ElevationDifference;
                    Airways[I].TemperatureByElevation = -1.0 * Airways[I].TemperatureByElevation;
                    Airways[I].ElevationPerTemperature = -1.0 * Airways[I].ElevationPerTemperature;
                    Airways[I].FlowRateBkp = -1.0 * Airways[I].FlowRateBkp;
                    Airways[I].FlowRateDamped = -1.0 * Airways[I].FlowRateDamped;
                    Airways[I].FlowRate = -1.0 * Airways[I].FlowRate;
                    // S and ReversalContamSum are cleared once per reversed airway, not once per
                    // fire.
                    S = 0;
                    ReversalContamSum = 0.0;
                    Z2 = 0;
                    while (Z2 < this.NumOfFires)
                    {
                        // For a fire in this airway, the old start junction R, now the airway's
                        // end, gets the average road-end concentration of all airways ending
                        // there, which includes this airway after the swap.
                        if (Math.Abs(Airways[I].Number) == Fires[Z2].AirwayNo)
                        {
                            W = 0;
                            while (W < this.NumOfAirways)
                            {
                                if (Airways[W].EndJunction == Junctions[R].Number)
                                {
                                    S = S + 1;
                                    ReversalContamSum = ReversalContamSum + Airways[W].RoadEndContamConc;
                                }
                                W = W + 1;
                            }
                            Junctions[R].ContamConcentration = ReversalContamSum / S;
                        }
                        Z2 = Z2 + 1;
                    }
                    // IntervalReversals counts each time this airway is reversed by this method.
                    Airways[I].IntervalReversals = Airways[I].IntervalReversals + 1;
                }
                if (flowMode == 1)
                {
                    // Both rates are negated together on reversal, so this product's sign only
                    // shows whether FlowRate and FlowRateBkp disagree in direction; each
                    // disagreement adds one to SimulationReversals.
                    if (Airways[I].FlowRate * Airways[I].FlowRateBkp < 0.0)
                    {
                        Airways[I].SimulationReversals = Airways[I].SimulationReversals + 1;
                    }
                }
                // A damped flow smaller than 1e-5 in size is reported and then set to 1e-5 with
                // its sign kept, a zero flow becoming +1e-5, because Z in MF2_COLUMN divides by
                // it.
                if (Math.Abs(Airways[I].FlowRateDamped) < 0.00001)
                {
                    Z1 = Airways[I].Number;
                    ZZZ = RJ(Z1.ToString("0"), 5);
                    T3 = Airways[I].FlowRateDamped;
                    V1 = RJ(T3.ToString(".000E00"), 10);
                    COutput.OutMsg("\r\n * ATTENTION *  AIRWAY" + ZZZ + " HAD ITS Q OR QQ" + " DOWN TO" + V1);
                    COutput.OutMsg("\r\n FT3/MIN. DURING ITERATIONS. IT WAS SET TO 1E-5 FT3/MIN.");
                    COutput.OutMsg("\r\n TO AVOID POSSIBLE DIVISION " + "FAULT DURING INTERATION.");
                    T1 = 1.0;
                    if (Airways[I].FlowRateDamped < 0.0)
                    {
                        T1 = -1.0;
                    }
                    Airways[I].FlowRateDamped = T1 * 0.00001;
                }
                // The same floor of 1e-5 with sign kept is applied to FlowRate, with the same
                // message text.
                if (Math.Abs(Airways[I].FlowRate) < 0.00001)
                {
                    Z2 = Airways[I].Number;
                    U3 = RJ(Z2.ToString("0"), 5);
                    T3 = Airways[I].FlowRate;
                    V1 = RJ(T3.ToString(".000E00"), 10);
                    COutput.OutMsg("\r\n * ATTENTION *  AIRWAY" + U3 + " HAD ITS Q OR QQ" + " DOWN TO" + V1);
                    COutput.OutMsg("\r\n FT3/MIN. DURING ITERATIONS. IT WAS SET TO 1E-5 FT3/MIN.");
                    COutput.OutMsg("\r\n TO AVOID POSSIBLE DIVISION " + "FAULT DURING INTERATION.");
                    T1 = 1.0;
                    if (Airways[I].FlowRate < 0.0)
                    {
                        T1 = -1.0;
                    }
                    Airways[I].FlowRate = T1 * 0.00001;
                }
                I = I + 1;
            }
            // The lists are rebuilt only if *reversalFound is nonzero, which includes a nonzero
            // value passed in by the caller.
            if (*reversalFound != 0)
            {
                L = 0;
                while (L < this.NumOfJunctions)
                {
                    // Every junction's lists and counts are cleared first, since the loop below
                    // only adds to them.
                    Junctions[L].EnteringAirways = new List<int>();
                    Junctions[L].EnteringAirwayCount = 0;
                    Junctions[L].ExitingAirways = new List<int>();
                    Junctions[L].ExitingAirwayCount = 0;
                    L = L + 1;
                }
                U = -1;
                T = -1;
                V = 0;
                // Junction numbers are scanned in ascending order from 1 to MaxJunctionNumber, so
                // the sorted arrays come out ordered by number.
                N = 1;
                while (N <= this.MaxJunctionNumber)
                {
                    Z3 = 0;
                    U2 = 0;
                    while (U2 < this.NumOfJunctions)
                    {
                        // The first junction whose Number, ignoring sign, equals N is used; if
                        // none matches, Z3 stays 0.
                        if (Math.Abs(this.Junctions[U2].Number) == N)
                        {
                            Z3 = U2;
                            break;
                        }
                        else
                        {
                            U2 = U2 + 1;
                        }
                    }
                    // Z1 and Z2 record the running counters U and T before adding, so the test
                    // below can tell whether junction N gained any exiting or entering airway.
                    Z1 = U;
                    Z = 0;
                    while (Z < this.NumOfAirways)
                    {
                        if (this.Airways[Z].StartJunction == N)
                        {
                            U = U + 1;
                            Junctions[Z3].ExitingAirways.Add(Z);
                            Junctions[Z3].ExitingAirwayCount = Junctions[Z3].ExitingAirwayCount + 1;
                        }
                        Z = Z + 1;
                    }
                    Z2 = T;
                    Z = 0;
                    while (Z < this.NumOfAirways)
                    {
                        if (this.Airways[Z].EndJunction == N)
                        {
                            T = T + 1;
                            Junctions[Z3].EnteringAirways.Add(Z);
                            Junctions[Z3].EnteringAirwayCount = Junctions[Z3].EnteringAirwayCount + 1;
                        }
                        Z = Z + 1;
                    }
                    // Only junction numbers with at least one attached airway go into
                    // SortedJunctionsNo and SortedJunctionsIx, packed from index 0 with V as the
                    // count.
                    if (Z2 != T || Z1 != U)
                    {
                        SortedJunctionsNo[V] = N;
                        SortedJunctionsIx[V] = Z3;
                        V = V + 1;
                    }
                    N = N + 1;
                }
            }
        }
    }
}
