/*
 * Checks and repairs an MFireConfig's ventilation-network input in one fixed-order pass. It covers
 * global timing and density settings, each airway, junctions, fan curves, fixed-pressure airways,
 * heat or contamination sources, the start junction, criteria and limits, average-value data, and
 * finally network connectivity and duplicate IDs. Out-of-range values that have a default are
 * overwritten in place and logged through CLogger as a WARNING. Fatal problems log an ERROR and
 * return at once. ValidationSuccessful is reset to false first and set true only after every check
 * passes, so the return value and the property agree, while fields repaired before a later failure
 * stay changed.
 */
using System;

namespace MFireDLL
{
    /// <summary>
    /// Represents a DLL interface wrapper for MFire.
    /// </summary>
    public partial class MFireConfig : IDisposable
    {
        /// <summary>
        /// Validates the configuration in this instance. 
        /// </summary>
        /// <returns>true if the configuration was successful and is now validated; otherwise false if the configurations couldn't be validated, for example if division by zero occurred in a calculation, etc.</returns>
        public Boolean Validate()
        {
            // Initialize ValidationSuccessful property to false.
            this.ValidationSuccessful = false;

            // Check reference temperarture
            if (Math.Abs(this.ReferenceTemperature - 60.0) > 50.0)
                this.ReferenceTemperature = 75.0;

            // Check time interval for verbose report
            if (this.TimeIntervalForVerboseReport < 1.0E-5)
                this.TimeIntervalForVerboseReport = 1.0;

            // Check time increment
            if (this.TimeIncrement <= 0.0)
                this.TimeIncrement = 15.0;

            // Check time interval for report
            if (this.TimeIntervalForReport < this.TimeIncrement / 60.0)
                this.TimeIntervalForReport = this.TimeIncrement / 60.0;

            if (this.ReferenceTemperature > 110.0)
            {
                // This message is logged without the outputFlag argument that most other messages
                // in this method pass.
                CLogger.LogMsg(LogSeverityLevel.ERROR, "\r\n * ERROR *  REF. TEMPERATURE GREATER THAN 110.0 DEF.F\r\n");
                // ValidationSuccessful is still false here, so this and every later early return
                // yields false; timing fields defaulted above keep their new values.
                return this.ValidationSuccessful;
            }

            // Default reference density
            Double DefaultReferenceDensity = 2112.6 / (53.35 * (this.ReferenceTemperature + 460.0));

            // A density below 0.001 is treated as unset and replaced by the default computed just
            // above: 2112.6 divided by 53.35 times (ReferenceTemperature + 460). At 75 that is
            // 2112.6 / (53.35 × 535) ≈ 0.0740. A supplied value is instead judged by its relative
            // deviation from that default: over 0.7 is fatal and over 0.5 only warns. So 0.13
            // (deviation ≈ 0.76) fails, 0.115 (≈ 0.55) warns and is kept, and 0.02 (≈ 0.73) fails.
            if (this.ReferenceDensity < 0.001)
                this.ReferenceDensity = DefaultReferenceDensity;
            else if (Math.Abs((this.ReferenceDensity - DefaultReferenceDensity) / DefaultReferenceDensity) > 0.7)
            {
                // Only the logged figure goes through ConvertOutputUnits; ReferenceDensity itself
                // is not modified on this path.
                Double DisplayReferenceDensity = ConvertOutputUnits(ConversionType.Density, this.ReferenceDensity);
                CLogger.LogMsg(LogSeverityLevel.ERROR,
                    String.Concat("\r\n * ERROR *  REF. DENSITY MUST MATCH REF. TEMPERATURE AND  ATM. PRESSURE.    CURRENT INPUT = " + DisplayReferenceDensity.ToString("0.00000000"), " LBM/FT3\r\n"),
                    outputFlag);
                return this.ValidationSuccessful;
            }
            else if (Math.Abs((this.ReferenceDensity - DefaultReferenceDensity) / DefaultReferenceDensity) > 0.5)
            {
                // In this warning band the supplied density is kept unchanged, so the airway
                // resistance derived further down is scaled by this off-default value.
                Double DisplayReferenceDensity = ConvertOutputUnits(ConversionType.Density, this.ReferenceDensity);
                CLogger.LogMsg(LogSeverityLevel.WARNING,
                    String.Concat("\r\n * WARNING *  REF. DENSITY MUST MATCH REF. TEMPERATURE AND  ATM. PRESSURE.    CURRENT INPUT = " + DisplayReferenceDensity.ToString("0.00000000"), " LBM/FT3\r\n"),
                    outputFlag);

                DisplayReferenceDensity = ConvertOutputUnits(ConversionType.Density, this.ReferenceDensity);
                CLogger.LogMsg(LogSeverityLevel.WARNING,
                    String.Concat("\r\n * WARNING *  REF. DENSITY MUST MATCH REF. TEMPERATURE AND  ATM. PRESSURE.    CURRENT INPUT = " + DisplayReferenceDensity.ToString("0.00000000"), " KG/M3\r\n"),
                    outputFlag);
            }

            // Check MaxTemperatureIterations
            if (this.MaxTemperatureIterations < 5 || this.MaxTemperatureIterations > 80)
            {
                // An iteration limit outside 5 to 80 inclusive is not fatal: it is logged and
                // replaced by 10. For example, 3 or 100 become 10, while 5 and 80 are kept.
                Int32 DisplayMaxTemperatureIterations = this.MaxTemperatureIterations;
                CLogger.LogMsg(LogSeverityLevel.WARNING,
                    String.Concat("\r\n * WARNING *  'MaxTemperatureIterations' MUST HAVE A VALUE OF 5 TO 80.    CURRENT INPUT = " + DisplayMaxTemperatureIterations.ToString("0"), "\r\n DEFAULTING TO 10\r\n"));
                // The reset happens after logging, so the message shows the rejected value.
                this.MaxTemperatureIterations = 10;
            }

            // Check MaxDynamicIterations
            if (this.MaxDynamicIterations < 5 || this.MaxDynamicIterations > 80)
            {
                // Same rule and default as MaxTemperatureIterations: values outside 5 to 80 become
                // 10 with a warning.
                Int32 DisplayMaxDynamicIterations = this.MaxDynamicIterations;
                CLogger.LogMsg(LogSeverityLevel.WARNING,
                    String.Concat("\r\n * WARNING *  'MaxDynamicIterations' MUST HAVE A VALUE OF 5 TO 80.    CURRENT INPUT = " + DisplayMaxDynamicIterations.ToString("0"), "\r\n DEFAULTING TO 10\r\n"));
                this.MaxDynamicIterations = 10;
            }

            // Check OutputDetail
            if (this.OutputDetail != 1 && this.OutputDetail != 0 && this.OutputDetail != -1 && this.OutputDetail != -2)
            {
                // OutputDetail accepts only -2, -1, 0 or 1. Any other value, such as 2, is fatal
                // rather than defaulted.
                Int32 DisplayOutputDetail = this.OutputDetail;
                CLogger.LogMsg(LogSeverityLevel.ERROR,
                    String.Concat("\r\n * ERROR *  'OutputDetail' MUST HAVE A VALUE OF '1', '0', '-1' or '-2'.    CURRENT INPUT = " + DisplayOutputDetail.ToString("0"), "\r\n"));
                return this.ValidationSuccessful;
            }

            // OmitJunctions of 1 or more forces NetworkOnly to 1. Further down it also skips the
            // junction field checks, the fan-curve checks, the per-airway junction lookup, and the
            // junction isolation and duplicate checks. The fire start-junction and StartJunction
            // lookups still search Junctions.
            if (this.OmitJunctions >= 1)
                this.NetworkOnly = 1;


            // Check each airway parameters.
            Int32 i = 0;
            // Airways are checked in index order, and the first failing rule on the first failing
            // airway ends validation. Airways earlier in the list may already have had FlowRate,
            // Resistance and StandardResistance rewritten. The bound is NumOfAirways, so Airways
            // must hold at least that many entries.
            for (i = 0; i < this.NumOfAirways; i++)
            {
                // Only a negative Number fails here; 0 passes this check. Uniqueness of Numbers is
                // checked only near the end.
                if (this.Airways[i].Number < 0)
                {
                    Int32 DisplayNumber = this.Airways[i].Number;
                    // The message reports the list index as well as the value, because the Number
                    // cannot identify the airway when it is the bad field.
                    Int32 DisplayI = i;
                    CLogger.LogMsg(LogSeverityLevel.ERROR,
                        String.Concat(String.Concat(String.Concat("\r\n * ERROR *  'Airways[" + DisplayI.ToString("0"), "]->Number' MUST HAVE A POSITIVE VALUE.    CURRENT INPUT = "), DisplayNumber.ToString("0")), "\r\n"));
                    return this.ValidationSuccessful;
                }
                // Junction ends only need to be non-negative at this point. Whether they name an
                // existing junction is checked near the end, after all other data.
                if (this.Airways[i].StartJunction < 0)
                {
                    Int32 DisplayStartJunction = this.Airways[i].StartJunction;
                    Int32 DisplayNumber = this.Airways[i].Number;
                    CLogger.LogMsg(LogSeverityLevel.ERROR,
                        String.Concat(String.Concat(String.Concat("\r\n * ERROR *  THE 'StartJunction' FOR AIRWAY " + DisplayNumber.ToString("0"), " MUST HAVE A POSITIVE VALUE.    CURRENT INPUT = "), DisplayStartJunction.ToString("0")), "\r\n"));
                    return this.ValidationSuccessful;
                }
                if (this.Airways[i].EndJunction < 0)
                {
                    Int32 DisplayEndJunction = this.Airways[i].EndJunction;
                    Int32 DisplayNumber = this.Airways[i].Number;
                    CLogger.LogMsg(LogSeverityLevel.ERROR,
                        String.Concat(String.Concat(String.Concat("\r\n * ERROR *  THE 'EndJunction' FOR AIRWAY " + DisplayNumber.ToString("0"), " MUST HAVE A POSITIVE VALUE.    CURRENT INPUT = "), DisplayEndJunction.ToString("0")), "\r\n"));
                    return this.ValidationSuccessful;
                }
                // Type must be -1, 0 or 1. Later code treats -1 as a fixed-airflow airway, 0 as
                // resistance-based (derived from geometry when no resistance is given) and 1 as a
                // fan or fixed-pressure airway.
                if (this.Airways[i].Type < -1 || this.Airways[i].Type > 1)
                {
                    Int32 DisplayType = this.Airways[i].Type;
                    Int32 DisplayNumber = this.Airways[i].Number;
                    CLogger.LogMsg(LogSeverityLevel.ERROR,
                        String.Concat(String.Concat(String.Concat("\r\n * ERROR *  'Type' FOR AIRWAY " + DisplayNumber.ToString("0"), " MUST HAVE A VALUE OF '-1', '0' OR '1'.    CURRENT INPUT = "), DisplayType.ToString("0")), "\r\n"));
                    return this.ValidationSuccessful;
                }
                // Negative friction factor, length, area or perimeter are fatal. Zero passes these
                // four checks and is handled by the area/perimeter and resistance rules that
                // follow.
                if (this.Airways[i].FrictionFactor < 0.0)
                {
                    // The friction factor is converted only for the message text; the stored value
                    // is left as supplied.
                    Double DisplayFrictionFactor = ConvertOutputUnits(ConversionType.FrictionFactor, this.Airways[i].FrictionFactor);
                    Int32 DisplayNumber = this.Airways[i].Number;
                    CLogger.LogMsg(LogSeverityLevel.ERROR,
                        String.Concat(String.Concat(String.Concat("\r\n * ERROR *  ILLEGAL NEGATIVE INPUT DETECTED FOR 'FrictionFactor' FOR AIRWAY " + DisplayNumber.ToString("0"), ".    CURRENT INPUT = "), DisplayFrictionFactor.ToString("0.00000000")), " LBM*MIN2/FT4\r\n"),
                        outputFlag);
                    return this.ValidationSuccessful;
                }
                if (this.Airways[i].Length < 0.0)
                {
                    Double DisplayLength = ConvertOutputUnits(ConversionType.Length, this.Airways[i].Length);
                    Int32 DisplayNumber = this.Airways[i].Number;
                    CLogger.LogMsg(LogSeverityLevel.ERROR,
                        String.Concat(String.Concat(String.Concat("\r\n * ERROR *  ILLEGAL NEGATIVE INPUT DETECTED FOR 'Length' FOR AIRWAY " + DisplayNumber.ToString("0"), ".    CURRENT INPUT = "), DisplayLength.ToString("0.00000000")), " FT\r\n"),
                        outputFlag);
                    return this.ValidationSuccessful;
                }
                if (this.Airways[i].CrossSectionalArea < 0.0)
                {
                    Double DisplayCrossSectionalArea = ConvertOutputUnits(ConversionType.Area, this.Airways[i].CrossSectionalArea);
                    Int32 DisplayNumber = this.Airways[i].Number;
                    CLogger.LogMsg(LogSeverityLevel.ERROR,
                        String.Concat(String.Concat(String.Concat("\r\n * ERROR *  ILLEGAL NEGATIVE INPUT DETECTED FOR 'CrossSectionalArea' FOR AIRWAY " + DisplayNumber.ToString("0"), ".    CURRENT INPUT = "), DisplayCrossSectionalArea.ToString("0.00000000")), " FT2\r\n"),
                        outputFlag);
                    return this.ValidationSuccessful;
                }
                if (this.Airways[i].Perimeter < 0.0)
                {
                    Double DisplayPerimeter = ConvertOutputUnits(ConversionType.Length, this.Airways[i].Perimeter);
                    Int32 DisplayNumber = this.Airways[i].Number;
                    CLogger.LogMsg(LogSeverityLevel.ERROR,
                        String.Concat(String.Concat(String.Concat("\r\n * ERROR *  ILLEGAL NEGATIVE INPUT DETECTED FOR 'Perimeter' FOR AIRWAY " + DisplayNumber.ToString("0"), ".    CURRENT INPUT = "), DisplayPerimeter.ToString("0.00000000")), " FT\r\n"),
                        outputFlag);
                    return this.ValidationSuccessful;
                }
                // The next three checks split on a 0.01 threshold for both area and perimeter, and
                // each combination where either is at most 0.01 fails with its own message. Only
                // airways with both values above 0.01 continue, whatever their Type. For example,
                // area 0 with perimeter 40 reaches the second check.
                if (this.Airways[i].CrossSectionalArea <= 0.01 && this.Airways[i].Perimeter <= 0.01)
                {
                    Int32 DisplayNumber = this.Airways[i].Number;
                    Double DisplayPerimeter = ConvertOutputUnits(ConversionType.Length, this.Airways[i].Perimeter);
                    Double DisplayCrossSectionalArea = ConvertOutputUnits(ConversionType.Area, this.Airways[i].CrossSectionalArea);
                    CLogger.LogMsg(LogSeverityLevel.ERROR,
                        String.Concat(String.Concat(String.Concat(String.Concat(String.Concat(String.Concat("\r\n * ERROR *  THE 'CrossSectionalArea' (" + DisplayCrossSectionalArea.ToString("0.00000000"), " FT2) AND "),
                        " 'Perimeter' ("), DisplayPerimeter.ToString("0.00000000")), " FT) FOR AIRWAY "), DisplayNumber.ToString("0")), " ARE UNREASONABLE.\r\n"),
                        outputFlag);

                    return this.ValidationSuccessful;
                }
                // Area too small but perimeter acceptable: the message names only the area.
                if (this.Airways[i].CrossSectionalArea <= 0.01 && this.Airways[i].Perimeter > 0.01)
                {
                    Int32 DisplayNumber = this.Airways[i].Number;
                    Double DisplayCrossSectionalArea = ConvertOutputUnits(ConversionType.Area, this.Airways[i].CrossSectionalArea);
                    CLogger.LogMsg(LogSeverityLevel.ERROR,
                        String.Concat(String.Concat(String.Concat("\r\n * ERROR *  THE 'CrossSectionalArea' (" + DisplayCrossSectionalArea.ToString("0.00000000"), " FT2) FOR AIRWAY "), DisplayNumber.ToString("0")), " IS UNREASONABLE.\r\n"),
                        outputFlag);
                    return this.ValidationSuccessful;
                }
                // Area acceptable but perimeter too small: the message names only the perimeter.
                if (this.Airways[i].CrossSectionalArea > 0.01 && this.Airways[i].Perimeter <= 0.01)
                {
                    Int32 DisplayNumber = this.Airways[i].Number;
                    Double DisplayPerimeter = ConvertOutputUnits(ConversionType.Length, this.Airways[i].Perimeter);
                    CLogger.LogMsg(LogSeverityLevel.ERROR,
                        String.Concat(String.Concat(String.Concat("\r\n * ERROR *  THE 'Perimeter' (" + DisplayPerimeter.ToString("0.00000000"), " FT) FOR AIRWAY "), DisplayNumber.ToString("0")), " IS UNREASONABLE.\r\n"),
                        true);
                    return this.ValidationSuccessful;
                }
                // A fixed-airflow airway (Type -1) must specify a flow of at least 1; a smaller or
                // negative flow is fatal. For example, Q = 0.5 fails, while Q = 1 passes.
                if (this.Airways[i].Type == -1 && this.Airways[i].FlowRate < 1.0)
                {
                    Double DisplayFlowRate = ConvertOutputUnits(ConversionType.Airflow, this.Airways[i].FlowRate);
                    Int32 DisplayNumber = this.Airways[i].Number;
                    CLogger.LogMsg(LogSeverityLevel.ERROR,
                        String.Concat(String.Concat(String.Concat("\r\n * ERROR *  THE SPECIFIED FIXED AIRFLOW FOR AIRWAY " + DisplayNumber.ToString("0"), " WAS\r\n UNLIKELY SMALL OR NEGATIVE.  INPUT OF Q WAS "), RJ(DisplayFlowRate.ToString("0.0"), 12)), " FT3/MIN\r\n"),
                        outputFlag);
                    return this.ValidationSuccessful;
                }
                // Any airway whose FlowRate is below 1000 is raised to 1000 with a warning and
                // validation continues. This includes a Type -1 airway that passed the check above
                // with, say, 500.
                if (this.Airways[i].FlowRate < 1000.0)
                {
                    this.Airways[i].FlowRate = 1000.0;
                    Int32 DisplayNumber = this.Airways[i].Number;
                    CLogger.LogMsg(LogSeverityLevel.WARNING,
                        String.Concat("\r\n * WARNING *  THE FLOWRATE FOR AIRWAY " + DisplayNumber.ToString("0"), " HAS BEEN SET TO 1000.\r\n"));
                }
                // A Type 0 airway without a positive Resistance gets one derived from its
                // geometry. A Resistance already positive is never recomputed, so calling Validate
                // again keeps the value computed the first time.
                if (this.Airways[i].Type == 0 && this.Airways[i].Resistance <= 0.0)
                {
                    // The resistance can be derived only when both area and length are positive;
                    // otherwise nothing is derived for this airway.
                    if (this.Airways[i].CrossSectionalArea <= 0.0 || this.Airways[i].Length <= 0.0)
                    {
                        Int32 DisplayNumber = this.Airways[i].Number;
                        CLogger.LogMsg(LogSeverityLevel.WARNING,
                            String.Concat("\r\n * WARNING *  NO RESISTANCE AND DIMENSION (OR KF) WERE STATED FOR AIRWAY " + DisplayNumber.ToString("0"), "\r\n"),
                            outputFlag);
                        // This path returns false and ends validation, although its message is
                        // logged at WARNING level.
                        return this.ValidationSuccessful;
                    }
                    else
                    {
                        // The formula is R = K·L·P / (5.2·A³), scaled by ReferenceDensity / 0.075;
                        // the divisor is positive because area already exceeds 0.01. Example: K =
                        // 100, L = 500, P = 40, A = 100 and density 0.0740 give 2,000,000 /
                        // 5,200,000 ≈ 0.3846, then × 0.0740 / 0.075 ≈ 0.379. Since A is cubed,
                        // halving the area multiplies R by 8, and a zero friction factor yields
                        // zero.
                        this.Airways[i].Resistance = (this.Airways[i].FrictionFactor * this.Airways[i].Length * this.Airways[i].Perimeter) / (5.2 * Math.Pow(this.Airways[i].CrossSectionalArea, 3)) * this.ReferenceDensity / 0.075;
                    }
                }
                // Every airway that reaches here copies Resistance into StandardResistance,
                // whatever its Type. For a Type 1 airway without a fan curve, that copy is the
                // fixed-pressure value checked later.
                this.Airways[i].StandardResistance = this.Airways[i].Resistance;
            }

            // Check each junction parameters.
            Int32 j = 0;
            // Junction field checks run only when OmitJunctions is 0 or less. They iterate over
            // Junctions.Count, not over a separate count field.
            if (this.OmitJunctions <= 0)
            {
                for (j = 0; j < this.Junctions.Count; j++)
                {
                    // Junction Numbers must be strictly positive; 0 fails here.
                    if (this.Junctions[j].Number <= 0)
                    {
                        Int32 DisplayNumber = this.Junctions[j].Number;
                        // As with airways, the list index is reported because the Number itself is
                        // the rejected value.
                        Int32 DisplayJ = j;
                        CLogger.LogMsg(LogSeverityLevel.ERROR,
                            String.Concat(String.Concat(String.Concat("\r\n * ERROR *  'Junctions[" + DisplayJ.ToString("0"), "]->Number' MUST HAVE A POSITIVE VALUE.    CURRENT INPUT = "), DisplayNumber.ToString("0")), "\r\n"));
                        return this.ValidationSuccessful;
                    }
                    // CH4InitialConc must lie in 0 to 100 inclusive or validation fails. Values
                    // above 5 still pass but warn: 8 warns, while 120 fails.
                    if (this.Junctions[j].CH4InitialConc < 0.0 || this.Junctions[j].CH4InitialConc > 100.0)
                    {
                        Int32 DisplayJunctionNumber = this.Junctions[j].Number;
                        Double DisplayCH4InitialConc = ConvertOutputUnits(ConversionType.Concentration, this.Junctions[j].CH4InitialConc);
                        CLogger.LogMsg(LogSeverityLevel.ERROR,
                            String.Concat(String.Concat(String.Concat("\r\n * ERROR *  THE 'CH4InitialConc' (" + DisplayCH4InitialConc.ToString("0.00000000"),
                            " %) FOR JUNCTION "), DisplayJunctionNumber.ToString("0")), " IS INVALID.  IT MUST BE WITHIN 0.0 (NO CH4) AND 100.0 (PURE CH4).\r\n"),
                            outputFlag);
                        return this.ValidationSuccessful;
                    }
                    if (this.Junctions[j].CH4InitialConc > 5.0)
                    {
                        Int32 DisplayJunctionNumber = this.Junctions[j].Number;
                        Double DisplayCH4InitialConc = ConvertOutputUnits(ConversionType.Concentration, this.Junctions[j].CH4InitialConc);
                        CLogger.LogMsg(LogSeverityLevel.WARNING,
                            String.Concat(String.Concat(String.Concat("\r\n * WARNING *  AN UNLIKELY INPUT OF CH4 CONCENTRATION" + RJ(DisplayCH4InitialConc.ToString("0.0"), 6),
                            " %\r\n AT JUNCTION "), RJ(DisplayJunctionNumber.ToString("0"), 3)), " DETECTED.\r\n"),
                            outputFlag);
                    }
                    // A junction temperature outside 25 to 125 (75 ± 50) only warns and is not
                    // changed. For example, 130 or 20 each log a warning.
                    if (Math.Abs(this.Junctions[j].Temperature - 75.0) > 50.0)
                    {
                        Int32 DisplayJunctionNumber = this.Junctions[j].Number;
                        Double DisplayTemperature = ConvertOutputUnits(ConversionType.Temperature, this.Junctions[j].Temperature);
                        CLogger.LogMsg(LogSeverityLevel.WARNING,
                            String.Concat(String.Concat(String.Concat("\r\n * WARNING *  AN UNLIKELY INPUT OF 'Temperature' (" + DisplayTemperature.ToString("0.00000000"),
                            " DEG.F) FOR JUNCTION "), RJ(DisplayJunctionNumber.ToString("0"), 3)), " DETECTED.\r\n"),
                            outputFlag);
                    }
                }
            }

            // Check each fans parameters.
            Int32 k = 0;

            // Check each intermediate fan's parameters.
            if (this.OmitJunctions <= 0)
            {
                // Fan checks also run only when OmitJunctions is 0 or less, and cover the first
                // NumOfFans entries of Fans. A fan naming no airway only warns. DataCount must be
                // 1 to 10, and curve airflows must be non-negative and strictly increasing.
                for (k = 0; k < this.NumOfFans; k++)
                {
                    // kafnd becomes true on the first airway whose Number equals the fan's
                    // AirwayNo. The match is by ID, not by list index.
                    Boolean kafnd = false;
                    Int32 m = 0;
                    for (m = 0; m < this.NumOfAirways; m++)
                    {
                        if (this.Fans[k].AirwayNo == this.Airways[m].Number)
                        {
                            kafnd = true;
                            break;
                        }
                    }

                    // An unmatched fan only warns; its curve is still checked below and can still
                    // fail validation.
                    if (!kafnd)
                    {
                        Int32 DisplayAirwayNo = this.Fans[k].AirwayNo;
                        CLogger.LogMsg(LogSeverityLevel.WARNING,
                            String.Concat("\r\n * WARNING *  FAN " + DisplayAirwayNo.ToString("0"), " IS ISOLATED FROM THE NETWORK.\r\n"),
                            outputFlag);
                    }

                    // The capacity bound of 10 is a literal in both this test and the message
                    // (DisplayDataArrayCapacity). DataCount of 0 fails as well as 11 or more.
                    if (this.Fans[k].DataCount < 1 || this.Fans[k].DataCount > 10)
                    {
                        Int32 DisplayDataArrayCapacity = 10;
                        Int32 DisplayDataCount = this.Fans[k].DataCount;
                        Int32 DisplayAirwayNo = this.Fans[k].AirwayNo;
                        CLogger.LogMsg(LogSeverityLevel.ERROR,
                            String.Concat(String.Concat(String.Concat(String.Concat(String.Concat("\r\n * ERROR *  FAN CURVE FOR FAN " + DisplayAirwayNo.ToString("0"),
                            " CONTAINS "), DisplayDataCount.ToString("0")), " POINTS WHICH IS BEYOND THE CAPACITY OF THE DATA ARRAY ("), DisplayDataArrayCapacity.ToString("0")), ").\r\n"),
                            outputFlag);
                        return this.ValidationSuccessful;
                    }

                    // kh records an ordering violation but does not stop the scan, so a negative
                    // point found later in the curve is reported first. The order error is raised
                    // only after the whole scan. Example: flows 0, 4000, 4000 make the pair at l =
                    // 1 not strictly increasing, so kh is set and the fan fails after the loop.
                    Boolean kh = false;
                    Int32 DisplayFanAirwayNo = 0;
                    Int32 l = 0;
                    // Each point is compared with the next, so the loop runs DataCount - 1 times.
                    // With DataCount 1 it does not run at all and a single-point curve passes.
                    for (l = 0; l < this.Fans[k].DataCount - 1; l++)
                    {
                        if (this.Fans[k].Data[l].AirFlowData >= this.Fans[k].Data[l + 1].AirFlowData)
                            kh = true;
                        if (this.Fans[k].Data[l].AirFlowData < 0.0)
                        {
                            DisplayFanAirwayNo = this.Fans[k].AirwayNo;
                            // The message identifies the fan by its AirwayNo, not by its index in
                            // Fans.
                            CLogger.LogMsg(LogSeverityLevel.ERROR,
                                String.Concat("\r\n * ERROR *  NEGATIVE 'AirFlowData' INPUT DETECTED FOR FAN " + DisplayFanAirwayNo.ToString("0"), ".\r\n"),
                                outputFlag);
                            return this.ValidationSuccessful;
                        }
                    }

                    if (kh == true)
                    {
                        DisplayFanAirwayNo = this.Fans[k].AirwayNo;
                        CLogger.LogMsg(LogSeverityLevel.ERROR,
                            String.Concat("\r\n * ERROR *  FAN CURVE INPUT MUST BE IN THE ORDER FROM LOW-QF TO HIGH-QF. INVALID ORDER DETECTED FOR FAN  " +
                            DisplayFanAirwayNo.ToString("0"), ".\r\n"), outputFlag);
                        return this.ValidationSuccessful;
                    }
                }
            }

            // Check other Type 1 airways fixed pressure parameters.
            for (i = 0; i < this.NumOfAirways; i++)
            {
                // This pass runs regardless of OmitJunctions. A Type 1 airway counts as a
                // fixed-pressure fan only if no entry in Fans names it, and its pressure is read
                // from Resistance.
                Boolean k2afnd = false;
                if (this.Airways[i].Type == 1)
                {
                    Int32 kj = 0;
                    for (kj = 0; kj < this.NumOfFans; kj++)
                    {
                        if (this.Airways[i].Number == this.Fans[kj].AirwayNo)
                        {
                            k2afnd = true;
                            break;
                        }
                    }

                    // Airways backed by a fan curve skip the pressure checks entirely; their
                    // Resistance is not range-checked here.
                    if (k2afnd == true)
                        continue;

                    // A negative fixed pressure is fatal, while zero passes.
                    if (this.Airways[i].Resistance < 0.0)
                    {
                        Int32 DisplayNumber = this.Airways[i].Number;
                        Double DisplayResistance = this.Airways[i].Resistance;
                        CLogger.LogMsg(LogSeverityLevel.ERROR,
                            String.Concat(String.Concat(String.Concat("\r\n * ERROR *  FIXED-PRESSURE FAN " + DisplayNumber.ToString("0"), " HAS AN ILLEGAL NEGATIVE PRESSURE VALUE "),
                            DisplayResistance.ToString("0.000")), ".\r\n"),
                            outputFlag);
                        return this.ValidationSuccessful;
                    }
                    else if (this.Airways[i].Resistance > 18.0)
                    {
                        // A pressure above 18 is logged as unlikely but kept, and validation
                        // continues.
                        Int32 DisplayNumber = this.Airways[i].Number;
                        Double DisplayResistance = this.Airways[i].Resistance;
                        CLogger.LogMsg(LogSeverityLevel.WARNING,
                            String.Concat(String.Concat(String.Concat("\r\n * WARNING *  THE INPUT VALUE FOR FIXED-PRESSURE FAN " + DisplayNumber.ToString("0"), " WAS\r\n UNLIKELY TOO LARGE. THE INPUT FAN PRESSURE WAS "),
                            RJ(DisplayResistance.ToString("0.000"), 9)), ".\r\n"),
                            outputFlag);

                    }
                }
            }

            // kufnd answers whether the network has any fan at all. It first looks for any fan
            // attached to a Type 1 airway, then for any Type 1 airway with a positive Resistance.
            // Finding neither only warns, so a network without a fan can still validate.
            Boolean kufnd = false;
            for (k = 0; k < this.NumOfFans; k++)
            {
                Int32 i2 = 0;
                for (i2 = 0; i2 < this.NumOfAirways; i2++)
                {
                    // A match needs both Type 1 and the same Number, so a fan attached to a Type 0
                    // or -1 airway does not count. The break leaves only the inner loop, but kufnd
                    // stays true once set.
                    if (this.Airways[i2].Type == 1 && this.Airways[i2].Number == this.Fans[k].AirwayNo)
                    {
                        kufnd = true;
                        break;
                    }
                }
            }

            // This second search runs only if no fan curve matched; it accepts a fixed-pressure
            // airway with a positive value instead.
            if (!kufnd)
            {
                for (i = 0; i < this.NumOfAirways; i++)
                {
                    if (this.Airways[i].Type == 1 && this.Airways[i].Resistance > 0.0)
                    {
                        kufnd = true;
                        break;
                    }
                }
            }

            if (!kufnd)
            {
                CLogger.LogMsg(LogSeverityLevel.WARNING,
                    "\r\n* WARNING * NO FAN IN THE NETWORK.\r\n",
                    outputFlag);
            }

            // Check each heat/fire/contam. source parameters.
            if (this.NumOfFires > 0)
            {
                // More than one source is allowed but warned about, and each one is still checked
                // below.
                if (this.NumOfFires > 1)
                {
                    Int32 DisplayNumOfFires = this.NumOfFires;
                    CLogger.LogMsg(LogSeverityLevel.WARNING,
                        String.Concat(String.Concat(String.Concat("\r\n * WARNING *  A MINE NETWORK CONTAINING MORE THAN ONE FIRE/HEAT/CONTAMINATION SOURCE ",
                        "MAY PRODUCE UNPREDICTABLE RESULTS.  "), DisplayNumOfFires.ToString("0")), " FIRE/HEAT/CONTAMINATION SOURCES HAVE BEEN SPECIFIED IN THIS MINE NETWORK.\r\n"));
                }

                // FireAirwayIndex is the index of the matched airway in Airways, not its Number. The
                // start-junction lookup below depends on it.
                Int32 FireAirwayIndex = 0;
                // For each source, the airway with the matching Number is found first, then that
                // airway's StartJunction is looked up in Junctions. Either lookup failing is
                // fatal, and the junction lookup runs even when OmitJunctions is set.
                for (j = 0; j < this.NumOfFires; j++)
                {
                    Boolean k2afnd = false;
                    try
                    {
                        Int32 l = 0;
                        for (l = 0; l < this.NumOfAirways; l++)
                        {
                            if (this.Airways[l].Number == this.Fires[j].AirwayNo)
                            {
                                k2afnd = true;
                                // The index is kept after the loop so the start-junction search
                                // below can read this airway's StartJunction.
                                FireAirwayIndex = l;
                                break;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        throw ex;
                    }

                    if (!k2afnd)
                    {
                        Int32 DisplayAirwayNo = this.Fires[j].AirwayNo;
                        CLogger.LogMsg(LogSeverityLevel.ERROR,
                            String.Concat("\r\n * ERROR *  HEAT SOURCE " + DisplayAirwayNo.ToString("0"), " DOES NOT MATCH ANY AIRWAY IN THE NETWORK.\r\n"),
                            outputFlag);
                        return this.ValidationSuccessful;
                    }

                    Boolean kjfnd = false;
                    Int32 m = 0;
                    for (m = 0; m < this.Junctions.Count; m++)
                    {
                        // The airway's StartJunction ID is compared against each junction's
                        // Number; it is never used as an index into Junctions.
                        if (this.Airways[FireAirwayIndex].StartJunction == this.Junctions[m].Number)
                        {
                            kjfnd = true;
                            break;
                        }
                    }
                    if (!kjfnd)
                    {
                        Int32 DisplayAirwayNo = this.Fires[j].AirwayNo;
                        CLogger.LogMsg(LogSeverityLevel.ERROR,
                            String.Concat("\r\n * ERROR *  THE STARTING JUNCTION NUMBER OF HEAT SOURCE " + DisplayAirwayNo.ToString("0"), " COULD NOT BE FOUND.\r\n"),
                            outputFlag);
                        return this.ValidationSuccessful;
                    }
                    // Next comes a chain of fatal range checks for this source. ContamFlowRate,
                    // O2ConcLeavingFire, ContamPerCuFtO2, HeatPerCuFtO2 and StandardAirFlow must
                    // be non-negative. ContamConcentration must lie in 0 to 100, and
                    // TransitionTime must be at least 1.0E-5.
                    if (this.Fires[j].ContamFlowRate < 0.0)
                    {
                        Double DisplayContamFlowRate = ConvertOutputUnits(ConversionType.Airflow, this.Fires[j].ContamFlowRate);
                        Int32 DisplayAirwayNo = this.Fires[j].AirwayNo;
                        CLogger.LogMsg(LogSeverityLevel.ERROR,
                            String.Concat(String.Concat(String.Concat("\r\n * ERROR *  ILLEGAL NEGATIVE INPUT DETECTED FOR 'ContamFlowRate' FOR HEAT SOURCE " + DisplayAirwayNo.ToString("0"),
                            ".    CURRENT INPUT = "), DisplayContamFlowRate.ToString("0.00000000")), " FT\r\n"),
                            outputFlag);
                        return this.ValidationSuccessful;
                    }
                    if (this.Fires[j].ContamConcentration < 0.0)
                    {
                        Double DisplayContamConcentration = ConvertOutputUnits(ConversionType.Concentration, this.Fires[j].ContamConcentration);
                        Int32 DisplayAirwayNo = this.Fires[j].AirwayNo;
                        CLogger.LogMsg(LogSeverityLevel.ERROR,
                            String.Concat(String.Concat(String.Concat("\r\n * ERROR *  ILLEGAL NEGATIVE INPUT DETECTED FOR 'ContamConcentration' FOR HEAT SOURCE " + DisplayAirwayNo.ToString("0"),
                            ".    CURRENT INPUT = "), DisplayContamConcentration.ToString("0.00000000")), " %\r\n"),
                            outputFlag);
                        return this.ValidationSuccessful;
                    }
                    // Exactly 100 passes; only values strictly above it fail.
                    if (this.Fires[j].ContamConcentration > 100.0)
                    {
                        Double DisplayContamConcentration = ConvertOutputUnits(ConversionType.Concentration, this.Fires[j].ContamConcentration);
                        Int32 DisplayAirwayNo = this.Fires[j].AirwayNo;
                        CLogger.LogMsg(LogSeverityLevel.ERROR,
                            String.Concat(String.Concat(String.Concat("\r\n * ERROR *  'ContamConcentration' HIGHER THAN 100% FOR HEAT SOURCE " + DisplayAirwayNo.ToString("0"),
                            ".    CURRENT INPUT = "), DisplayContamConcentration.ToString("0.00000000")), " %\r\n"),
                            outputFlag);
                        return this.ValidationSuccessful;
                    }
                    if (this.Fires[j].O2ConcLeavingFire < 0.0)
                    {
                        Double DisplayO2ConcLeavingFire = ConvertOutputUnits(ConversionType.Concentration, this.Fires[j].O2ConcLeavingFire);
                        Int32 DisplayAirwayNo = this.Fires[j].AirwayNo;
                        CLogger.LogMsg(LogSeverityLevel.ERROR,
                            String.Concat(String.Concat(String.Concat("\r\n * ERROR *  ILLEGAL NEGATIVE INPUT DETECTED FOR 'O2ConcLeavingFire' FOR HEAT SOURCE " + DisplayAirwayNo.ToString("0"),
                            ".    CURRENT INPUT = "), DisplayO2ConcLeavingFire.ToString("0.00000000")), " FT\r\n"),
                            outputFlag);
                        return this.ValidationSuccessful;
                    }
                    if (this.Fires[j].ContamPerCuFtO2 < 0.0)
                    {
                        Double DisplayContamPerCuFtO2 = ConvertOutputUnits(ConversionType.ContamPerCuFtO2, this.Fires[j].ContamPerCuFtO2);
                        Int32 DisplayAirwayNo = this.Fires[j].AirwayNo;
                        CLogger.LogMsg(LogSeverityLevel.ERROR,
                            String.Concat(String.Concat(String.Concat("\r\n * ERROR *  ILLEGAL NEGATIVE INPUT DETECTED FOR 'ContamPerCuFtO2' FOR HEAT SOURCE " + DisplayAirwayNo.ToString("0"),
                            ".    CURRENT INPUT = "), DisplayContamPerCuFtO2.ToString("0.00000000")), " FT\r\n"),
                            outputFlag);
                        return this.ValidationSuccessful;
                    }
                    if (this.Fires[j].HeatPerCuFtO2 < 0.0)
                    {
                        Double DisplayHeatPerCuFtO2 = ConvertOutputUnits(ConversionType.HeatPerCuFtO2, this.Fires[j].HeatPerCuFtO2);
                        Int32 DisplayAirwayNo = this.Fires[j].AirwayNo;
                        CLogger.LogMsg(LogSeverityLevel.ERROR,
                            String.Concat(String.Concat(String.Concat("\r\n * ERROR *  ILLEGAL NEGATIVE INPUT DETECTED FOR 'HeatPerCuFtO2' FOR HEAT SOURCE " + DisplayAirwayNo.ToString("0"),
                            ".    CURRENT INPUT = "), DisplayHeatPerCuFtO2.ToString("0.00000000")), " FT\r\n"),
                            outputFlag);
                        return this.ValidationSuccessful;
                    }
                    // A TransitionTime of zero fails, while 1.0E-5 passes. This value is shown
                    // without unit conversion.
                    if (this.Fires[j].TransitionTime < 1.0E-5)
                    {
                        Double DisplayTransitionTime = this.Fires[j].TransitionTime;
                        Int32 DisplayAirwayNo = this.Fires[j].AirwayNo;
                        CLogger.LogMsg(LogSeverityLevel.ERROR,
                            String.Concat(String.Concat(String.Concat("\r\n * ERROR *  'TransitionTime' LESS THAN 1.0E-5 MINS FOR HEAT SOURCE " + DisplayAirwayNo.ToString("0"),
                            ".    CURRENT INPUT = "), DisplayTransitionTime.ToString("0.00000000")), " MINS\r\n"),
                            outputFlag);
                        return this.ValidationSuccessful;
                    }
                    if (this.Fires[j].StandardAirFlow < 0.0)
                    {
                        Double DisplayStandardAirFlow = ConvertOutputUnits(ConversionType.Airflow, this.Fires[j].StandardAirFlow);
                        Int32 DisplayAirwayNo = this.Fires[j].AirwayNo;
                        CLogger.LogMsg(LogSeverityLevel.ERROR,
                            String.Concat(String.Concat(String.Concat("\r\n * ERROR *  ILLEGAL NEGATIVE INPUT DETECTED FOR 'StandardAirFlow' FOR HEAT SOURCE " + DisplayAirwayNo.ToString("0"),
                            ".    CURRENT INPUT = "), DisplayStandardAirFlow.ToString("0.00000000")), " FT\r\n"),
                            outputFlag);
                        return this.ValidationSuccessful;
                    }
                    // The temperature screening runs only when StandardAirFlow exceeds 10, so
                    // flows of 0 to 10 skip it. It also keeps this division away from a zero flow.
                    if (this.Fires[j].StandardAirFlow > 10.0)
                    {
                        // ktProb = (9900 + ReferenceTemperature)² + 2·HeatInput /
                        // (StandardAirFlow·ReferenceDensity·2.4E-5). Example: ReferenceTemperature
                        // 75 and HeatInput 0 give 9975² = 99,500,625, so ktest below is -9900 +
                        // 9975 = 75, the reference temperature itself.
                        Double ktProb = (Math.Pow(9900.0 + this.ReferenceTemperature, 2)) + 2.0 * this.Fires[j].HeatInput / (this.Fires[j].StandardAirFlow * this.ReferenceDensity * 2.4E-5);
                        // The square root of 9.4E+7 is about 9695.4, so this fails exactly when
                        // ktest would fall below about -204.6, which needs a negative HeatInput.
                        // It also keeps Math.Sqrt from receiving a negative argument.
                        if (ktProb < 9.4E+7)
                        {
                            Int32 DisplayAirwayNo = this.Fires[j].AirwayNo;
                            CLogger.LogMsg(LogSeverityLevel.ERROR,
                                String.Concat("\r\n * ERROR *  ABNORMAL TEMPERATURE WAS RESULTED IN AIRWAY " + DisplayAirwayNo.ToString("0"), ".  ADJUST 'HeatInput' AND/OR 'StandardAirFlow'.\r\n"),
                                outputFlag);
                            return this.ValidationSuccessful;
                        }
                        Double ktest = -9900.0 + Math.Sqrt(ktProb);
                        // The -70 to 3000 range check applies only to sources whose
                        // O2ConcLeavingFire is at most 0.1, ContamPerCuFtO2 is at most 0.001 and
                        // HeatPerCuFtO2 is below 1.
                        if (this.Fires[j].O2ConcLeavingFire <= 0.1 && this.Fires[j].ContamPerCuFtO2 <= 1.0E-3 && this.Fires[j].HeatPerCuFtO2 < 1.0)
                        {
                            // Example: reference 75, StandardAirFlow 1000 and density 0.0740 give
                            // a divisor of 0.001776. ktest exceeds 3000 once ktProb passes 12900²
                            // = 166,410,000, that is for HeatInput above about 59,400, which logs
                            // this warning but keeps the input.
                            if (ktest < -70.0 || ktest > 3000.0)
                            {
                                Int32 DisplayAirwayNo = this.Fires[j].AirwayNo;
                                CLogger.LogMsg(LogSeverityLevel.WARNING,
                                    String.Concat("\r\n * WARNING *  ABNORMAL TEMPERATURE MAY RESULT IN AIRWAY " + DisplayAirwayNo.ToString("0"), ".  ADJUST 'HeatInput' AND/OR 'StandardAirFlow'.\r\n"),
                                    outputFlag);
                            }
                        }
                    }
                    // HeatPerCuFtO2 of 500 or more only warns; the value is kept.
                    if (this.Fires[j].HeatPerCuFtO2 >= 500.0)
                    {
                        Double DisplayHeatPerCuFtO2 = ConvertOutputUnits(ConversionType.HeatPerCuFtO2, this.Fires[j].HeatPerCuFtO2);
                        Int32 DisplayAirwayNo = this.Fires[j].AirwayNo;
                        CLogger.LogMsg(LogSeverityLevel.WARNING,
                            String.Concat(String.Concat(String.Concat("\r\n * WARNING *  'HeatPerCuFtO2' FOR HEAT SOURCE " + DisplayAirwayNo.ToString("0"),
                            " IS UNLIKELY HIGH,  ANOMALOUS CONSEQUENCE MAY RESULT.    CURRENT INPUT = "), DisplayHeatPerCuFtO2.ToString("0.00000000")), "\r\n"),
                            outputFlag);
                    }
                    // A negative HeatInput marks a cooling station and is logged at INFO. Such a
                    // value has also lowered ktProb above, so a large enough negative input
                    // already failed there before reaching this point.
                    if (this.Fires[j].HeatInput < 0.0)
                    {
                        Int32 DisplayAirwayNo = this.Fires[j].AirwayNo;
                        CLogger.LogMsg(LogSeverityLevel.INFO,
                            String.Concat("\r\n * ATTENTION *  AIRWAY " + DisplayAirwayNo.ToString("0"), " IS DECLARED AS A FIXED-CAPACITY COOLING STATION.\r\n"),
                            outputFlag);
                        // The three values are zeroed after their range checks, so the zeroes, not
                        // the supplied values, remain in Fires for later use.
                        this.Fires[j].O2ConcLeavingFire = 0.0;
                        this.Fires[j].ContamPerCuFtO2 = 0.0;
                        this.Fires[j].HeatPerCuFtO2 = 0.0;
                    }
                }
            }

            // Check starting junction data.
            Boolean kjfnd1 = false;
            // The configured StartJunction must equal the Number of some entry in Junctions. With
            // an empty Junctions list this always fails, whatever OmitJunctions holds.
            for (i = 0; i < this.Junctions.Count; i++)
            {
                if (this.Junctions[i].Number == this.StartJunction)
                {
                    kjfnd1 = true;
                    break;
                }
            }
            if (!kjfnd1)
            {
                Int32 DisplayStartJunction = this.StartJunction;
                CLogger.LogMsg(LogSeverityLevel.ERROR,
                    String.Concat("\r\n * ERROR *  'StartJunction' " + DisplayStartJunction.ToString("0"), " NOT FOUND.\r\n"),
                    outputFlag);
                return this.ValidationSuccessful;
            }
            // A start-junction temperature outside -40 to 120 only warns; the value is kept.
            if (this.StartJunctionTemperature < -40.0 || this.StartJunctionTemperature > 120.0)
            {
                Double DisplayStartJunctionTemperature = ConvertOutputUnits(ConversionType.Temperature, this.StartJunctionTemperature);
                CLogger.LogMsg(LogSeverityLevel.WARNING,
                    String.Concat(String.Concat(String.Concat("\r\n * WARNING *  CHECK UNLIKELY VALUE OF AIR TEMP. AT STARTING JUNCTION.\r\n",
                    " THE CURRENT INPUT VALUE WAS"), RJ(DisplayStartJunctionTemperature.ToString(".00"), 9)), " (F).\r\n"));
            }
            // TimeEquillibrium must be strictly positive; zero is fatal and nothing is defaulted.
            if (this.TimeEquillibrium <= 0.0)
            {
                Double DisplayTimeEquillibrium = this.TimeEquillibrium;
                CLogger.LogMsg(LogSeverityLevel.ERROR,
                    String.Concat(String.Concat(String.Concat("\r\n * ERROR *  ILLEGAL ZERO OR NEGATIVE INPUT VALUE ", "OF 'TimeEquillibrium' "),
                    DisplayTimeEquillibrium.ToString("0.0")), " (HOURS) DETECTED."));
                return this.ValidationSuccessful;
            }
            // Bounds on the criteria and limits are inclusive, and zero fails every one of them.
            // FumeCriteria, CH4Criteria and TemperatureCriteria must lie in 0.0001 to 1,
            // PressureDropWarningLimit in 1.0E-10 to 0.5, FumeWarningLimit in 1.0E-10 to 1,
            // CH4WarningLimit in 1.0E-10 to 10, and TemperatureLimit in 1.0E-10 to 1000.
            if (this.FumeCriteria < 0.0001 || this.FumeCriteria > 1.0)
            {
                Double DisplayFumeCriteria = ConvertOutputUnits(ConversionType.Concentration, this.FumeCriteria);
                CLogger.LogMsg(LogSeverityLevel.ERROR,
                    String.Concat("\r\n * ERROR *  ILLEGAL INPUT DETECTED FOR 'FumeCriteria'.    CURRENT INPUT = " + DisplayFumeCriteria.ToString("0.00000000"), " %\r\n"),
                    outputFlag);
                return this.ValidationSuccessful;
            }
            if (this.CH4Criteria < 0.0001 || this.CH4Criteria > 1.0)
            {
                Double DisplayCH4Criteria = ConvertOutputUnits(ConversionType.Concentration, this.CH4Criteria);
                CLogger.LogMsg(LogSeverityLevel.ERROR,
                    String.Concat("\r\n * ERROR *  ILLEGAL INPUT DETECTED FOR 'CH4Criteria'.    CURRENT INPUT = " + DisplayCH4Criteria.ToString("0.00000000"), " %\r\n"),
                    outputFlag);
                return this.ValidationSuccessful;
            }
            if (this.TemperatureCriteria < 0.0001 || this.TemperatureCriteria > 1.0)
            {
                // TemperatureCriteria is shown through the Temperature conversion only for the
                // message text.
                Double DisplayTemperatureCriteria = ConvertOutputUnits(ConversionType.Temperature, this.TemperatureCriteria);
                CLogger.LogMsg(LogSeverityLevel.ERROR,
                    String.Concat("\r\n * ERROR *  ILLEGAL INPUT DETECTED FOR 'TemperatureCriteria'.    CURRENT INPUT = " + DisplayTemperatureCriteria.ToString("0.00000000"), " DEG.F\r\n"),
                    outputFlag);
                return this.ValidationSuccessful;
            }
            if (this.PressureDropWarningLimit < 1.0E-10 || this.PressureDropWarningLimit > 0.5)
            {
                Double DisplayPressureDropWarningLimit = ConvertOutputUnits(ConversionType.Pressure, this.PressureDropWarningLimit);
                CLogger.LogMsg(LogSeverityLevel.ERROR,
                    String.Concat("\r\n * ERROR *  ILLEGAL INPUT DETECTED FOR 'PressureDropWarningLimit'.    CURRENT INPUT = " + DisplayPressureDropWarningLimit.ToString("0.00000000"), "\r\n"),
                    outputFlag);
                return this.ValidationSuccessful;
            }
            if (this.FumeWarningLimit < 1.0E-10 || this.FumeWarningLimit > 1.0)
            {
                Double DisplayFumeWarningLimit = ConvertOutputUnits(ConversionType.Concentration, this.FumeWarningLimit);
                CLogger.LogMsg(LogSeverityLevel.ERROR,
                    String.Concat("\r\n * ERROR *  ILLEGAL INPUT DETECTED FOR 'FumeWarningLimit'.    CURRENT INPUT = " + DisplayFumeWarningLimit.ToString("0.00000000"), " %\r\n"),
                    outputFlag);
                return this.ValidationSuccessful;
            }
            if (this.CH4WarningLimit < 1.0E-10 || this.CH4WarningLimit > 10.0)
            {
                Double DisplayCH4WarningLimit = ConvertOutputUnits(ConversionType.Concentration, this.CH4WarningLimit);
                CLogger.LogMsg(LogSeverityLevel.ERROR,
                    String.Concat("\r\n * ERROR *  ILLEGAL INPUT DETECTED FOR 'CH4WarningLimit'.    CURRENT INPUT = " + DisplayCH4WarningLimit.ToString("0.00000000"), " %\r\n"),
                    outputFlag);
                return this.ValidationSuccessful;
            }
            if (this.TemperatureLimit < 1.0E-10 || this.TemperatureLimit > 1000.0)
            {
                Double DisplayTemperatureLimit = ConvertOutputUnits(ConversionType.Temperature, this.TemperatureLimit);
                CLogger.LogMsg(LogSeverityLevel.ERROR,
                    String.Concat("\r\n * ERROR *  ILLEGAL INPUT DETECTED FOR 'TemperatureLimit'.    CURRENT INPUT = " + DisplayTemperatureLimit.ToString("0.00000000"), " DEG.F\r\n"),
                    outputFlag);
                return this.ValidationSuccessful;
            }

            // When AvgValueDataPresent is 1 or more, the supplied averages are range-checked and
            // any failure is fatal. Otherwise the else branch overwrites all six with fixed
            // defaults.
            if (this.AvgValueDataPresent >= 1)
            {
                // AverageDiffusivity must lie in 1.0E-5 to 10, and AverageConductivity in 1.0E-5
                // to 50.
                if (this.AverageDiffusivity < 1.0E-5 || this.AverageDiffusivity > 10.0)
                {
                    Double DisplayAverageDiffusivity = ConvertOutputUnits(ConversionType.ThermalDiffusivity, this.AverageDiffusivity);
                    CLogger.LogMsg(LogSeverityLevel.ERROR,
                        String.Concat("\r\n * ERROR *  ILLEGAL INPUT DETECTED FOR 'AverageDiffusivity'.    CURRENT INPUT = " + DisplayAverageDiffusivity.ToString("0.00000000"), " FT2/HR\r\n"),
                        outputFlag);
                    return this.ValidationSuccessful;
                }
                if (this.AverageConductivity < 1.0E-5 || this.AverageConductivity > 50.0)
                {
                    Double DisplayAverageConductivity = ConvertOutputUnits(ConversionType.ThermalConductivity, this.AverageConductivity);
                    CLogger.LogMsg(LogSeverityLevel.ERROR,
                        String.Concat("\r\n * ERROR *  ILLEGAL INPUT DETECTED FOR 'AverageConductivity'.    CURRENT INPUT = " + DisplayAverageConductivity.ToString("0.00000000"), " BTU/HR*FT*F\r\n"),
                        outputFlag);
                    return this.ValidationSuccessful;
                }
                // AverageFrictionFactor must lie in 10 to 1000, AverageLength in 10 to 3000,
                // AverageCrossSection in 0.1 to 500, and AveragePerimiter in 0.1 to 100.
                if (this.AverageFrictionFactor < 10.0 || this.AverageFrictionFactor > 1000.0)
                {
                    Double DisplayAverageFrictionFactor = ConvertOutputUnits(ConversionType.FrictionFactor, this.AverageFrictionFactor);
                    CLogger.LogMsg(LogSeverityLevel.ERROR,
                        String.Concat("\r\n * ERROR *  ILLEGAL INPUT DETECTED FOR 'AverageFrictionFactor'.    CURRENT INPUT = " + DisplayAverageFrictionFactor.ToString("0.00000000"), " LBM*MIN2/FT4\r\n"),
                        outputFlag);
                    return this.ValidationSuccessful;
                }

                if (this.AverageLength < 10.0 || this.AverageLength > 3000.0)
                {
                    Double DisplayAverageLength = ConvertOutputUnits(ConversionType.Length, this.AverageLength);
                    CLogger.LogMsg(LogSeverityLevel.ERROR,
                        String.Concat("\r\n * ERROR *  ILLEGAL INPUT DETECTED FOR 'AverageLength'.    CURRENT INPUT = " + DisplayAverageLength.ToString("0.00000000"), " FT\r\n"),
                        outputFlag);
                    return this.ValidationSuccessful;
                }

                if (this.AverageCrossSection < 0.1 || this.AverageCrossSection > 500.0)
                {
                    Double DisplayAverageCrossSection = ConvertOutputUnits(ConversionType.Area, this.AverageCrossSection);
                    CLogger.LogMsg(LogSeverityLevel.ERROR,
                        String.Concat("\r\n * ERROR *  ILLEGAL INPUT DETECTED FOR 'AverageCrossSection'.    CURRENT INPUT = " + DisplayAverageCrossSection.ToString("0.00000000"), " FT2\r\n"),
                        outputFlag);
                    return this.ValidationSuccessful;
                }
                if (this.AveragePerimiter < 0.1 || this.AveragePerimiter > 100.0)
                {
                    Double DisplayAveragePerimiter = ConvertOutputUnits(ConversionType.Length, this.AveragePerimiter);
                    CLogger.LogMsg(LogSeverityLevel.ERROR,
                        String.Concat("\r\n * ERROR *  ILLEGAL INPUT DETECTED FOR 'AveragePerimiter'.    CURRENT INPUT = " + DisplayAveragePerimiter.ToString("0.00000000"), " FT\r\n"),
                        outputFlag);
                    return this.ValidationSuccessful;
                }
            }
            else
            {
                // These defaults replace whatever the caller stored whenever AvgValueDataPresent
                // is below 1, so values set without that flag are discarded.
                this.AverageDiffusivity = 0.1;
                this.AverageConductivity = 3.0;
                this.AverageFrictionFactor = 100.0;
                this.AverageLength = 500.0;
                this.AverageCrossSection = 100.0;
                this.AveragePerimiter = 40.0;
            }

            Int32 k3 = 0;
            Int32 k4 = 0;
            // Check each airway; an isolated airway is invalid.
            for (i = 0; i < this.NumOfAirways; i++)
            {
                // An airway whose two ends name the same junction is fatal even when OmitJunctions
                // is set. For example, an airway from junction 4 to junction 4 fails here.
                if (this.Airways[i].StartJunction == this.Airways[i].EndJunction)
                {
                    Int32 DisplayNumber = this.Airways[i].Number;
                    CLogger.LogMsg(LogSeverityLevel.ERROR,
                        String.Concat("\r\n * ERROR *  AIRWAY " + DisplayNumber.ToString("0"), " IS ISOLATED FROM THE NETWORK.\r\n"),
                        outputFlag);
                    return this.ValidationSuccessful;
                }
                // The counters are reset for each airway so the counts below refer only to this
                // airway's two ends.
                k3 = 0;
                k4 = 0;
                // The lookup counts every matching junction instead of stopping at the first, so
                // it detects both a missing end (count 0) and a repeated junction Number (count 2
                // or more). Example: with junctions numbered 1, 2, 2, an airway from 1 to 2 gives
                // k3 = 1 and k4 = 2 and fails as duplicated junction 2.
                if (this.OmitJunctions <= 0)
                {
                    for (j = 0; j < this.Junctions.Count; j++)
                    {
                        if (this.Airways[i].StartJunction == this.Junctions[j].Number)
                            k3++;
                        if (this.Airways[i].EndJunction == this.Junctions[j].Number)
                            k4++;
                    }
                    if (k3 == 0)
                    {
                        Int32 DisplayStartJunction = this.Airways[i].StartJunction;
                        Int32 DisplayAirwaysNumber = this.Airways[i].Number;
                        CLogger.LogMsg(LogSeverityLevel.ERROR,
                            String.Concat(String.Concat(String.Concat(String.Concat("\r\n * ERROR *  AIRWAY " + DisplayAirwaysNumber.ToString("0"), " IS ISOLATED FROM THE NETWORK "),
                            " FOR THE UNSPECIFIED END "), DisplayStartJunction.ToString("0")), " IN JUNCTION LIST.\r\n"),
                            outputFlag);
                        return this.ValidationSuccessful;
                    }
                    // A repeated junction Number used by any airway is reported here, before the
                    // dedicated duplicate-ID pass at the end.
                    if (k3 >= 2)
                    {
                        Int32 DisplayStartJunction = this.Airways[i].StartJunction;
                        CLogger.LogMsg(LogSeverityLevel.ERROR,
                            String.Concat("\r\n * ERROR *  DUPLICATED JUNCTION NUMBER " + DisplayStartJunction.ToString("0"), " IN JUNCTION LIST.\r\n"),
                            outputFlag);
                        return this.ValidationSuccessful;
                    }
                    if (k4 == 0)
                    {
                        Int32 DisplayEndJunction = this.Airways[i].EndJunction;
                        Int32 DisplayAirwaysNumber = this.Airways[i].Number;
                        CLogger.LogMsg(LogSeverityLevel.ERROR,
                            String.Concat(String.Concat(String.Concat(String.Concat("\r\n * ERROR *  AIRWAY " + DisplayAirwaysNumber.ToString("0"), " IS ISOLATED FROM THE NETWORK "),
                            " FOR THE UNSPECIFIED END "), DisplayEndJunction.ToString("0")), " IN JUNCTION LIST.\r\n"),
                            outputFlag);
                        return this.ValidationSuccessful;
                    }
                    if (k4 >= 2)
                    {
                        Int32 DisplayEndJunction = this.Airways[i].EndJunction;
                        CLogger.LogMsg(LogSeverityLevel.ERROR,
                            String.Concat("\r\n * ERROR *  DUPLICATED JUNCTION NUMBER " + DisplayEndJunction.ToString("0"), " IN JUNCTION LIST.\r\n"),
                            outputFlag);
                        return this.ValidationSuccessful;
                    }
                }
            }

            Int32 k5 = 0;
            // Check each airway junction; an isolated junction is invalid.
            if (this.OmitJunctions <= 0)
            {
                // Every junction must be touched by at least two airways: zero is reported as
                // isolated, one as a dead end. Since an airway with equal ends was rejected above,
                // each airway adds at most 1 to k5. Example: junction 5 used only as the
                // EndJunction of airway 12 gives k5 = 1 and fails as a dead end.
                for (j = 0; j < this.Junctions.Count; j++)
                {
                    k5 = 0;
                    Int32 k7 = 0;
                    for (k7 = 0; k7 < this.NumOfAirways; k7++)
                    {
                        if (this.Airways[k7].StartJunction == this.Junctions[j].Number || this.Airways[k7].EndJunction == this.Junctions[j].Number)
                            k5++;
                    }
                    if (k5 == 0)
                    {
                        Int32 DisplayJunctionNumber = this.Junctions[j].Number;
                        CLogger.LogMsg(LogSeverityLevel.ERROR,
                            String.Concat("\r\n * ERROR *  JUNCTION " + DisplayJunctionNumber.ToString("0"), " IS ISOLATED FROM THE NETWORK.\r\n"),
                            outputFlag);
                        return this.ValidationSuccessful;
                    }
                    if (k5 < 2)
                    {
                        Int32 DisplayJunctionNumber = this.Junctions[j].Number;
                        CLogger.LogMsg(LogSeverityLevel.ERROR,
                            String.Concat("\r\n * ERROR *  JUNCTION " + DisplayJunctionNumber.ToString("0"), " IS A DEADEND.\r\n"),
                            outputFlag);
                        return this.ValidationSuccessful;
                    }
                }
            }

            // Check each airway ID Number;  duplicated Numbers are NOT allowed.
            k4 = 0;
            // Each airway is compared with every later one, so the work grows with the square of
            // NumOfAirways. Example: Numbers 3, 7, 3 match at i = 0 against index 2, and the
            // failure names 3.
            for (i = 0; i < this.NumOfAirways - 1; i++)
            {
                k4 = 0;
                Int32 k8 = 0;
                for (k8 = i + 1; k8 < this.NumOfAirways; k8++)
                {
                    if (this.Airways[i].Number == this.Airways[k8].Number)
                        k4++;
                }
                if (k4 > 0)
                {
                    Int32 DisplayAirwaysNumber = this.Airways[i].Number;
                    CLogger.LogMsg(LogSeverityLevel.ERROR,
                        String.Concat("\r\n * ERROR *  DUPLICATED AIRWAY ID NUMBER " + DisplayAirwaysNumber.ToString("0"), " IN THE AIRWAY SPECIFICATIONS.\r\n"),
                        outputFlag);
                    return this.ValidationSuccessful;
                }
            }

            // Check each junction ID number; duplicated Numbers are NOT allowed.
            if (this.OmitJunctions <= 0)
            {
                // Duplicate junction Numbers are checked pairwise in the same way, only when
                // OmitJunctions is 0 or less. The first junction of a duplicated pair is the one
                // reported.
                for (j = 0; j < this.Junctions.Count - 1; j++)
                {
                    Int32 k5a = 0;
                    Int32 k6a = 0;
                    for (k6a = j + 1; k6a < this.Junctions.Count; k6a++)
                    {
                        if (this.Junctions[j].Number == this.Junctions[k6a].Number)
                            k5a++;
                    }
                    if (k5a >= 1)
                    {
                        Int32 DisplayJunctionNumber = this.Junctions[j].Number;
                        CLogger.LogMsg(LogSeverityLevel.ERROR,
                            String.Concat("\r\n * ERROR *  DUPLICATED JUNCTION ID NUMBER " + DisplayJunctionNumber.ToString("0"), " IN THE JUNCTION SPECIFICATIONS.\r\n"),
                            outputFlag);
                        return this.ValidationSuccessful;
                    }
                }
            }

            // Reached only when no check returned early; this is the only place
            // ValidationSuccessful becomes true.
            this.ValidationSuccessful = true;
            return this.ValidationSuccessful;
        }
    }
}
