/*
 * Holds one mine-ventilation simulation configuration, which XmlSerializer can read and write
 * under the MFireConfig root, and reads the same data from the legacy line-based text format.
 * LoadValuesFromTextFile moves through the text in a fixed order. It cuts off the first line,
 * hands it to a loader and calls LoadToNextLine to move on, so each section must sit exactly where
 * the one before it ended. Values entered in metric go through ConvertInputUnits to the imperial
 * form that is stored, and ConvertOutputUnits or ConvertUnits turn them back. CombineEvents then
 * merges the per-type event lists into the single Events list.
 */
namespace MFireDLL
{
    using System;
    using System.Collections.Generic;
    using System.Xml.Serialization;
    using MFireDLL.Events;
    using MFireDLL.Events.AirwayEvents;
    using MFireDLL.Events.SettingEvents;

    [XmlRoot("MFireConfig", IsNullable = false)]
    public partial class MFireConfig : IDisposable
    {
        #region Fields

        /// <summary>
        /// These static fields are shared by every MFireConfig instance in the process, unlike the
        /// instance fields below, so two configurations in one process see the same values.
        /// </summary>
        private static int NMZ = 0;
        private static int IMX = 0;
        private static int IMY = 0;
        /// <summary>Running sum used by MF2_DTTR.</summary>
        private static double ReversalContamSum;
        /// <summary>MF_LSFAN mode: 0 fits and tabulates the curve, 1 gives the operating point.</summary>
        private static int FanOperatingPointMode;

        /// <summary>
        /// XmlSerializer writes only public members, so none of this private working state is ever
        /// part of the XML form.
        /// </summary>
        private int[] AirwaysSortedByRQ;
        private MeshEntry[] BaseAirways;

        private int[] BaseStartJunctions;
        private int[] BaseEndJunctions;
        private int[] SortedJunctionsNo;
        private int[] SortedJunctionsIx;
        private int[] RecircAirways;
        private Estimate[] Estimates;
        private double[] IterNVPVariation;
        private int LastControlVolumeIndex;
        private ControlVolumeIterationData[] DataTransfer;

        private int[] ITITLE;
        private int NCOMT1;
        private int NCOMTS;
        private int NCOMT2;
        private int LLINE;
        private int MARKR;
        private int MARKX;
        private int MARKY;
        private int DynamicIterationCounter;
        private int DynamicIterationOutputOmittedFlag;
        private double DynamicIterationAccumulatedTime;
        private MFirePhase ActivePhase;
        private int NumOfMeshes;
        private int NumOfNonStartAtmosJuncts;
        private int MeshReformFlag;
        private int MaxJunctionNumber;
        private int NumOfFanCoefficients;
        private double SumOfNVPCorrection;
        private OmittedAirwayData[] AirwaysOmitted;
        private int OmittedAirwayIndex;
        private double TimeSpanIncrement;
        private double FirstIntervalAirflowChange;
        private bool outputFlag;
        private bool continuousMode;

        /// <summary>
        /// These public lists and values make up the serialized configuration; XmlSerializer maps
        /// each one to an element named after the field.
        /// </summary>
        public List<Airway> Airways;
        public List<Junction> Junctions;
        public List<Fan> Fans;
        public List<Fire> Fires;
        public List<AirwayNormalEvent> AirwayNormalEvents;
        public List<FanEvent> FanEvents;
        public List<FireSourceEvent> FireSourceEvents;
        public List<ChangeFireSourceEvent> ChangeFireSourceEvents;
        public List<ClearFireEvent> ClearFireEvents;
        public List<ChangeTimeIncrementEvent> ChangeTimeIncrementEvents;
        public List<ChangeOutputTimeIntervalEvent> ChangeOutputTimeIntervalEvents;
        public List<ShowDetailedJunctionOutputEvent> ShowDetailedJunctionOutputEvents;
        public List<ChangeParameterEvent> ChangeParameterEvents;
        public List<SimulationEvent> SimulationEvents;
        public List<Mesh> Meshes;
        public EngineeringUnits InputUnits;
        public bool AutoStart;
        public int NumOfAirways;
        public int NumOfFans;
        public int NumOfFires;
        public int NumOfJunctions;
        public int OmitJunctions;
        public int NetworkOnly;
        public double ReferenceTemperature;
        public int MaxTemperatureIterations;
        public int MaxDynamicIterations;
        public int TemperatureOnly;
        public double TimeIncrement;
        public double TimeSpan;
        public double TimeAfterEvent;
        public int OutputDetail;
        public double TimeIntervalForReport;
        public double TimeIntervalForVerboseReport;
        public double TimeIntervalForModelQuery;
        public int TransientState;
        public double ReferenceDensity;
        public int NumOfAtmosphereJunctions;
        public int FanCurveBoundry;
        public int AvgValueDataPresent;
        public int StartJunction;
        public double StartJunctionTemperature;
        public double TimeEquillibrium;
        public double FumeCriteria;
        public double CH4Criteria;
        public double TemperatureCriteria;
        public double PressureDropWarningLimit;
        public double FumeWarningLimit;
        public double CH4WarningLimit;
        public double TemperatureLimit;
        public double AverageDiffusivity;
        public double AverageConductivity;
        public double AverageFrictionFactor;
        public double AverageLength;
        public double AverageCrossSection;
        public double AveragePerimiter;
        /// <summary>
        /// Serialized as an array element like the lists above, so its length in the XML decides
        /// how many control volumes are restored.
        /// </summary>
        public ControlVolumeData[] ControlVolumes;

        /// <summary>
        /// This is the unit system ConvertOutputUnits checks. It is kept separate from InputUnits
        /// and left out of the XML, so it has to be set in code before output is converted.
        /// </summary>
        [XmlIgnore()]
        internal EngineeringUnits OutputUnits;

        /// <summary>
        /// Used to flag that the legacy .m-fire files were successfully parsed into the MFireConfig class.
        /// </summary>
        /// <remarks>
        /// This value will not be set when configuring an MFireConfig with the constructors, since legacy .m-fire files are not considered.
        /// </remarks>
        [XmlIgnore()]
        internal bool LegacyFormatLoadSuccessful;

        /// <summary>
        /// Left out of the XML like the other internal flags, so a deserialized configuration
        /// always starts with this false.
        /// </summary>
        [XmlIgnore()]
        internal bool ValidationSuccessful;

        /// <summary>
        /// CombineEvents builds this list from the typed event lists, and it is left out of the
        /// XML, so after deserialization it stays null until that method runs.
        /// </summary>
        [XmlIgnore()]
        internal List<SimulationEvent> Events;

        #endregion Fields

        #region Methods

        /// <summary>
        /// Converts a value read from the input file into imperial units, the form the rest of
        /// the model stores. Any InputUnits other than Imperial is taken to be metric and
        /// multiplied by the factor for its type. For example, a length of 10 becomes 10 *
        /// METERS_TO_FEET feet.
        /// </summary>
        private double ConvertInputUnits(ConversionType type, double value)
        {
            // Imperial input is returned untouched, so every case below runs only for
            // non-imperial input.
            switch (this.InputUnits)
            {
                case EngineeringUnits.Imperial:
                    return value;

                default:
                    {
                        // Starting from value means any type with no case below, or a case that
                        // only breaks, comes back unchanged.
                        double tempResult = value;

                        switch (type)
                        {
                            case ConversionType.Pressure:
                                tempResult *= MFireConvert.PASCALS_TO_INCH_WATER_GAUGE;
                                break;

                            case ConversionType.Length:
                                tempResult *= MFireConvert.METERS_TO_FEET;
                                break;

                            case ConversionType.Area:
                                // Area scales by the square of the length factor, so 2 square
                                // meters becomes 2 * METERS_TO_FEET * METERS_TO_FEET square feet.
                                tempResult *= Math.Pow(MFireConvert.METERS_TO_FEET, 2);
                                break;

                            case ConversionType.Volume:
                                tempResult *= Math.Pow(MFireConvert.METERS_TO_FEET, 3);
                                break;

                            case ConversionType.Mass:
                                tempResult *= MFireConvert.KILOGRAMS_TO_POUNDS;
                                break;

                            case ConversionType.Density:
                                tempResult *= MFireConvert.KILOGRAMS_PER_CUBIC_METER_TO_POUNDS_PER_CUBIC_FOOT;
                                break;

                            case ConversionType.Airflow:
                                tempResult *= MFireConvert.CUBIC_METER_PER_SECOND_TO_CUBIC_FEET_PER_MINUTE;
                                break;

                            case ConversionType.Temperature:
                                // Temperature needs an offset as well as a scale, so it is
                                // replaced by the helper's result on value instead of being
                                // multiplied.
                                tempResult = MFireConvert.CelciusToFarenheit(value);
                                break;

                            case ConversionType.Resistance:
                                tempResult *= MFireConvert.RESISTANCE_CONV_FACTOR;
                                break;

                            case ConversionType.FrictionFactor:
                                tempResult *= MFireConvert.FRICTION_FACTOR_CONV_FACTOR;
                                break;

                            case ConversionType.ThermalDiffusivity:
                                tempResult *= MFireConvert.THERMAL_DIFFUSIVITY_CONV_FACTOR;
                                break;

                            case ConversionType.ThermalConductivity:
                                tempResult *= MFireConvert.THERMAL_CONDUCTIVITY_CONV_FACTOR;
                                break;

                            case ConversionType.Concentration:
                                // Concentration is multiplied by 1.0, so it is stored in the same
                                // form in both unit systems.
                                tempResult *= 1.0;
                                break;

                            case ConversionType.HeatInput:
                                tempResult *= MFireConvert.WATTS_TO_BTU_PER_MINUTE;
                                break;

                            case ConversionType.CH4Production:
                                // CH4Production uses the same volume-flow factor as Airflow, so a
                                // metric rate in cubic meters per second is stored as cubic feet
                                // per minute.
                                tempResult *= MFireConvert.CUBIC_METER_PER_SECOND_TO_CUBIC_FEET_PER_MINUTE;
                                break;

                            // ContamPerCuFtO2 and HeatPerCuFtO2 break without scaling, so a metric
                            // value of either is stored exactly as entered.
                            case ConversionType.ContamPerCuFtO2:
                                break;

                            case ConversionType.HeatPerCuFtO2:
                                break;

                            case ConversionType.CH4EmissionRateSurfArea:
                                tempResult *= MFireConvert.EMISSION_RATE_SURFACE_AREA;
                                break;

                            case ConversionType.Qmax:
                                // Qmax takes the same power factor as HeatInput, so both heat
                                // quantities are stored on one scale.
                                tempResult *= MFireConvert.WATTS_TO_BTU_PER_MINUTE;
                                break;
                            // A ConversionType with no case here passes through unchanged instead
                            // of raising an error.
                            default:
                                break;
                        }

                        return tempResult;
                    }
            }
        }

        /// <summary>
        /// This is the inverse of ConvertInputUnits. It turns an imperial value back into metric
        /// for output by dividing by the same factors the input side multiplies by. Keep both
        /// methods in step: a factor changed in only one of them would break the round trip from
        /// input to output.
        /// </summary>
        private double ConvertOutputUnits(ConversionType type, double value)
        {
            // Only a non-Imperial OutputUnits leads to a conversion. It is governed by
            // OutputUnits, not InputUnits, so input and output can use different systems.
            switch (this.OutputUnits)
            {
                case EngineeringUnits.Imperial:
                    return value;

                default:
                    {
                        // As on the input side, any type that only breaks, or has no case, returns
                        // the imperial value as it is.
                        double tempResult = value;

                        switch (type)
                        {
                            case ConversionType.Pressure:
                                tempResult /= MFireConvert.PASCALS_TO_INCH_WATER_GAUGE;
                                break;

                            case ConversionType.Length:
                                tempResult /= MFireConvert.METERS_TO_FEET;
                                break;

                            case ConversionType.Area:
                                tempResult /= Math.Pow(MFireConvert.METERS_TO_FEET, 2);
                                break;

                            case ConversionType.Volume:
                                tempResult /= Math.Pow(MFireConvert.METERS_TO_FEET, 3);
                                break;

                            case ConversionType.Mass:
                                tempResult /= MFireConvert.KILOGRAMS_TO_POUNDS;
                                break;

                            case ConversionType.Density:
                                tempResult /= MFireConvert.KILOGRAMS_PER_CUBIC_METER_TO_POUNDS_PER_CUBIC_FOOT;
                                break;

                            case ConversionType.Airflow:
                                tempResult /= MFireConvert.CUBIC_METER_PER_SECOND_TO_CUBIC_FEET_PER_MINUTE;
                                break;

                            case ConversionType.Temperature:
                                // Temperature uses the reverse helper instead of a division,
                                // because the offset has to be removed as well as the scale.
                                tempResult = MFireConvert.FarenheitToCelcius(value);
                                break;

                            case ConversionType.Resistance:
                                tempResult /= MFireConvert.RESISTANCE_CONV_FACTOR;
                                break;

                            case ConversionType.FrictionFactor:
                                tempResult /= MFireConvert.FRICTION_FACTOR_CONV_FACTOR;
                                break;

                            case ConversionType.ThermalDiffusivity:
                                tempResult /= MFireConvert.THERMAL_DIFFUSIVITY_CONV_FACTOR;
                                break;

                            case ConversionType.ThermalConductivity:
                                tempResult /= MFireConvert.THERMAL_CONDUCTIVITY_CONV_FACTOR;
                                break;

                            case ConversionType.Concentration:
                                // Dividing by 1.0 keeps Concentration unchanged, which matches the
                                // input side.
                                tempResult /= 1.0;
                                break;

                            case ConversionType.HeatInput:
                                tempResult /= MFireConvert.WATTS_TO_BTU_PER_MINUTE;
                                break;

                            case ConversionType.CH4Production:
                                tempResult /= MFireConvert.CUBIC_METER_PER_SECOND_TO_CUBIC_FEET_PER_MINUTE;
                                break;

                            // These two types were not scaled on input either, so leaving them
                            // unchanged here keeps the round trip exact.
                            case ConversionType.ContamPerCuFtO2:
                                break;

                            case ConversionType.HeatPerCuFtO2:
                                break;

                            case ConversionType.CH4EmissionRateSurfArea:
                                tempResult /= MFireConvert.EMISSION_RATE_SURFACE_AREA;
                                break;

                            case ConversionType.Qmax:
                                tempResult /= MFireConvert.WATTS_TO_BTU_PER_MINUTE;
                                break;
                            // An unlisted type is returned as given, just as ConvertInputUnits
                            // does on the way in.
                            default:
                                break;
                        }

                        return tempResult;
                    }
            }
        }

        /// <summary>
        /// Converts toward an explicit target system instead of the configured one. Imperial
        /// multiplies, and Metric divides by the same factors. For example, 1 meter asked for in
        /// Imperial becomes METERS_TO_FEET feet. Any other TargetUnits value falls through both
        /// cases, and the value comes back unchanged.
        /// </summary>
        private double ConvertUnits(EngineeringUnits TargetUnits, ConversionType type, double value)
        {
            // The result starts as the input, so a type that only breaks, or has no case, leaves
            // the value as it is.
            double result = value;

            // Only the explicit TargetUnits argument decides the direction here; neither
            // InputUnits nor OutputUnits is read.
            switch (TargetUnits)
            {
                case EngineeringUnits.Imperial:
                    {
                        switch (type)
                        {
                            case ConversionType.Pressure:
                                result *= MFireConvert.PASCALS_TO_INCH_WATER_GAUGE;
                                break;

                            case ConversionType.Length:
                                result *= MFireConvert.METERS_TO_FEET;
                                break;

                            case ConversionType.Area:
                                result *= Math.Pow(MFireConvert.METERS_TO_FEET, 2);
                                break;

                            case ConversionType.Volume:
                                result *= Math.Pow(MFireConvert.METERS_TO_FEET, 3);
                                break;

                            case ConversionType.Mass:
                                result *= MFireConvert.KILOGRAMS_TO_POUNDS;
                                break;

                            case ConversionType.Density:
                                result *= MFireConvert.KILOGRAMS_PER_CUBIC_METER_TO_POUNDS_PER_CUBIC_FOOT;
                                break;

                            case ConversionType.Airflow:
                                result *= MFireConvert.CUBIC_METER_PER_SECOND_TO_CUBIC_FEET_PER_MINUTE;
                                break;

                            case ConversionType.Temperature:
                                // Temperature is computed from value, not result, and replaces
                                // result instead of scaling it.
                                result = MFireConvert.CelciusToFarenheit(value);
                                break;

                            case ConversionType.Resistance:
                                result *= MFireConvert.RESISTANCE_CONV_FACTOR;
                                break;

                            case ConversionType.FrictionFactor:
                                result *= MFireConvert.FRICTION_FACTOR_CONV_FACTOR;
                                break;

                            case ConversionType.ThermalDiffusivity:
                                result *= MFireConvert.THERMAL_DIFFUSIVITY_CONV_FACTOR;
                                break;

                            case ConversionType.ThermalConductivity:
                                result *= MFireConvert.THERMAL_CONDUCTIVITY_CONV_FACTOR;
                                break;

                            case ConversionType.Concentration:
                                result *= 1.0;
                                break;

                            case ConversionType.HeatInput:
                                result *= MFireConvert.WATTS_TO_BTU_PER_MINUTE;
                                break;

                            case ConversionType.CH4Production:
                                result *= MFireConvert.CUBIC_METER_PER_SECOND_TO_CUBIC_FEET_PER_MINUTE;
                                break;

                            case ConversionType.ContamPerCuFtO2:
                                break;

                            case ConversionType.HeatPerCuFtO2:
                                break;

                            case ConversionType.CH4EmissionRateSurfArea:
                                result *= MFireConvert.EMISSION_RATE_SURFACE_AREA;
                                break;

                            case ConversionType.Qmax:
                                result *= MFireConvert.WATTS_TO_BTU_PER_MINUTE;
                                break;
                            default:
                                break;
                        }

                        // Without this break, control would fall into the Metric block and divide
                        // straight away what was just multiplied.
                        break;
                    }
                // This mirrors the Imperial block with division in place of multiplication, so
                // the two blocks must keep the same factors.
                case EngineeringUnits.Metric:
                    {
                        // For example, 10 feet asked for in Metric becomes 10 / METERS_TO_FEET
                        // meters.
                        switch (type)
                        {
                            case ConversionType.Pressure:
                                result /= MFireConvert.PASCALS_TO_INCH_WATER_GAUGE;
                                break;

                            case ConversionType.Length:
                                result /= MFireConvert.METERS_TO_FEET;
                                break;

                            case ConversionType.Area:
                                result /= Math.Pow(MFireConvert.METERS_TO_FEET, 2);
                                break;

                            case ConversionType.Volume:
                                result /= Math.Pow(MFireConvert.METERS_TO_FEET, 3);
                                break;

                            case ConversionType.Mass:
                                result /= MFireConvert.KILOGRAMS_TO_POUNDS;
                                break;

                            case ConversionType.Density:
                                result /= MFireConvert.KILOGRAMS_PER_CUBIC_METER_TO_POUNDS_PER_CUBIC_FOOT;
                                break;

                            case ConversionType.Airflow:
                                result /= MFireConvert.CUBIC_METER_PER_SECOND_TO_CUBIC_FEET_PER_MINUTE;
                                break;

                            case ConversionType.Temperature:
                                // The Fahrenheit-to-Celsius helper replaces the value, just as the
                                // Imperial block uses the opposite helper.
                                result = MFireConvert.FarenheitToCelcius(value);
                                break;

                            case ConversionType.Resistance:
                                result /= MFireConvert.RESISTANCE_CONV_FACTOR;
                                break;

                            case ConversionType.FrictionFactor:
                                result /= MFireConvert.FRICTION_FACTOR_CONV_FACTOR;
                                break;

                            case ConversionType.ThermalDiffusivity:
                                result /= MFireConvert.THERMAL_DIFFUSIVITY_CONV_FACTOR;
                                break;

                            case ConversionType.ThermalConductivity:
                                result /= MFireConvert.THERMAL_CONDUCTIVITY_CONV_FACTOR;
                                break;

                            case ConversionType.Concentration:
                                result /= 1.0;
                                break;

                            case ConversionType.HeatInput:
                                result /= MFireConvert.WATTS_TO_BTU_PER_MINUTE;
                                break;

                            case ConversionType.CH4Production:
                                result /= MFireConvert.CUBIC_METER_PER_SECOND_TO_CUBIC_FEET_PER_MINUTE;
                                break;

                            case ConversionType.ContamPerCuFtO2:
                                break;

                            case ConversionType.HeatPerCuFtO2:
                                break;

                            case ConversionType.CH4EmissionRateSurfArea:
                                result /= MFireConvert.EMISSION_RATE_SURFACE_AREA;
                                break;

                            case ConversionType.Qmax:
                                result /= MFireConvert.WATTS_TO_BTU_PER_MINUTE;
                                break;
                            default:
                                break;
                        }

                        break;
                    }
            }

            // A TargetUnits that matches neither case reaches here with result still equal to
            // value.
            return result;
        }

        private void LoadValuesFromTextFile(string fileContents)
        {
            Fan loadedFan = null;
            int fanIndex;
            string line = null;
            int lineEnd;

            try
            {
                do
                {
                    // If no newline is left, IndexOf returns -1 and Substring throws, which the
                    // catch below turns into a failed load.
                    line = fileContents.Substring(0, fileContents.IndexOf(Environment.NewLine));
                    // Any header line that contains an apostrophe anywhere, not only at its start,
                    // is dropped. The while test then looks at that same line again, so the loop
                    // runs once more on the new first line.
                    if (line.Contains("'") || line.StartsWith(Environment.NewLine))
                    {
                        lineEnd = fileContents.IndexOf(Environment.NewLine);
                        // Trim removes whitespace at both ends of the remaining text, so blank
                        // lines before the next line are dropped as well.
                        fileContents = fileContents.Substring(lineEnd + Environment.NewLine.Length).Trim();
                    }
                }
                while (line.Contains("'") || line.StartsWith(Environment.NewLine));


                // Load control line 1 values
                string lineControl1 = fileContents.Substring(0, fileContents.IndexOf(Environment.NewLine));
                // The loop counts used below, such as NumOfAirways, NumOfFans and NumOfFires, are
                // read as fields, so they must be set before the loops that use them start.
                this.LoadControlLine1Values(lineControl1);
                // LoadToNextLine moves past the line just read and past any comment lines, so each
                // loader below sees its own line first.
                fileContents = this.LoadToNextLine(fileContents);

                // Load Airways
                string lineAirway = null;
                for (int airwayIndex = 0; airwayIndex < this.NumOfAirways; airwayIndex++)
                {
                    lineEnd = fileContents.IndexOf(Environment.NewLine);
                    lineAirway = fileContents.Substring(0, lineEnd);

                    // Airways are numbered from 1 for the loader, so the first airway line is
                    // airway 1.
                    this.LoadAirwayLine(airwayIndex + 1, lineAirway);
                    fileContents = this.LoadToNextLine(fileContents);
                }

                // The number of junctions should be calculated up front
                int junctionCount = this.GetJunctionCount();
                string lineJunction = null;

                // Load Junctions
                for (int junctionIndex = 0; junctionIndex < junctionCount; junctionIndex++)
                {
                    lineJunction = fileContents.Substring(0, fileContents.IndexOf(Environment.NewLine));
                    this.LoadJunctionLine(junctionIndex + 1, lineJunction);

                    fileContents = this.LoadToNextLine(fileContents);
                }

                // Check that each airway has a junction at the beginning and end
                this.CheckAirwayJunctions();

                // Read in the number of atmosphere junctions
                this.NumOfAtmosphereJunctions = Convert.ToInt32(fileContents.Substring(0, fileContents.IndexOf(Environment.NewLine)));
                fileContents = this.LoadToNextLine(fileContents);

                string lineAtmoJunct = null;

                // Read in each atmosphere junction, if there are more than 1
                if (this.NumOfAtmosphereJunctions > 1)
                {
                    for (int atmoJunctIndex = 0; atmoJunctIndex < this.NumOfAtmosphereJunctions; atmoJunctIndex++)
                    {
                        lineEnd = fileContents.IndexOf(Environment.NewLine);
                        lineAtmoJunct = fileContents.Substring(0, lineEnd);
                        this.UpdateAtmosphereJunction(atmoJunctIndex + 1, lineAtmoJunct);
                        fileContents = this.LoadToNextLine(fileContents);
                    }
                }

                // Load Fans
                string lineFan, lineCurve, lineRegulator;
                // With no fans, both the fan lines and the FanCurveBoundry read below are skipped.
                if (this.NumOfFans > 0)
                {
                    for (fanIndex = 0; fanIndex < this.NumOfFans; fanIndex++)
                    {
                        lineEnd = fileContents.IndexOf(Environment.NewLine);
                        lineFan = fileContents.Substring(0, lineEnd);
                        // The text moves past the fan's main line before LoadFan runs, so the
                        // optional curve and regulator lines are next in line.
                        fileContents = this.LoadToNextLine(fileContents);

                        loadedFan = this.LoadFan(fanIndex + 1, lineFan);

                        // A DataCount above 0 means one curve line follows. AddFanData returns the
                        // fan, and the code reassigns it from that return value each time.
                        if (loadedFan.DataCount > 0)
                        {
                            lineEnd = fileContents.IndexOf(Environment.NewLine);
                            lineCurve = fileContents.Substring(0, lineEnd);
                            loadedFan = this.AddFanData(fanIndex + 1, loadedFan, lineCurve);
                            fileContents = this.LoadToNextLine(fileContents);
                        }

                        // A DataCount above 5 means a second data line follows the first. Both
                        // lines pass through AddFanData, so a fan with DataCount 7 uses three
                        // lines in all.
                        if (loadedFan.DataCount > 5)
                        {
                            lineEnd = fileContents.IndexOf(Environment.NewLine);
                            lineRegulator = fileContents.Substring(0, lineEnd);
                            loadedFan = this.AddFanData(fanIndex + 1, loadedFan, lineRegulator);
                            fileContents = this.LoadToNextLine(fileContents);
                        }

                        // The fan is added to Fans only once all of its lines are read, so a
                        // failure partway leaves it out.
                        this.Fans.Add(loadedFan);
                    }

                    // The boundary value is read from the line after the last fan, but the text
                    // does not move past it here.
                    this.FanCurveBoundry = Convert.ToInt32(fileContents.Substring(0, fileContents.IndexOf(Environment.NewLine)));
                }

                // This advance runs whether or not fans were read. With fans it moves past the
                // FanCurveBoundry line; with none it moves past whatever line sits in that
                // position.
                fileContents = this.LoadToNextLine(fileContents);

                // Load Fires
                for (int fireIndex = 0; fireIndex < this.NumOfFires; fireIndex++)
                {
                    string lineFire = fileContents.Substring(0, fileContents.IndexOf(Environment.NewLine));
                    // The loader adds the fire to Fires, so its return value is not needed here.
                    this.LoadFireLine(fireIndex + 1, lineFire);

                    fileContents = this.LoadToNextLine(fileContents);
                }

                string lineControl2 = fileContents.Substring(0, fileContents.IndexOf(Environment.NewLine));
                this.LoadControlLine2Values(lineControl2);
                fileContents = this.LoadToNextLine(fileContents);

                // The average-values line is present only when AvgValueDataPresent is positive,
                // and that value must be set before this point.
                if (this.AvgValueDataPresent > 0)
                {
                    string lineAverage = fileContents.Substring(0, fileContents.IndexOf(Environment.NewLine));
                    this.LoadAverageValues(lineAverage);
                    fileContents = this.LoadToNextLine(fileContents);
                }

                // Everything still left in the text goes to the event-table loader in one piece,
                // not line by line.
                this.LoadTimeTableEvents(fileContents);

                // The flag is set only after every section has loaded without an exception.
                this.LegacyFormatLoadSuccessful = true;
            }
            catch (Exception ex)
            {
                // The flag is cleared before the exception is rethrown, so callers that catch it
                // can also see the failure in the flag.
                this.LegacyFormatLoadSuccessful = false;
                throw ex;
            }
        }

        /// <summary>
        /// For each airway, it scans every junction for its start number and then for its end
        /// number, so the cost grows with airways times junctions. At the first airway whose
        /// junction is missing, it logs an ERROR message and throws ArgumentException, and no later
        /// airways are checked.
        /// </summary>
        private void CheckAirwayJunctions()
        {
            for (int airwayIndex = 0; airwayIndex < this.Airways.Count; airwayIndex++)
            {
                bool found = false;

                for (int junctionIndex = 0; junctionIndex < this.Junctions.Count; junctionIndex++)
                {
                    // The scan does not stop at the first match. A duplicate junction number still
                    // counts as found.
                    if (this.Junctions[junctionIndex].Number == this.Airways[airwayIndex].StartJunction)
                    {
                        found = true;
                    }
                }

                if (!found)
                {
                    CLogger.LogMsg(LogSeverityLevel.ERROR, "\r\n * ERROR *  AIRWAY START JUNCTION " + this.Airways[airwayIndex].StartJunction + " IS NOT DEFINED\r\n", true);
                    throw new ArgumentException("Airway start junction does not exist");
                }

                // found is reset so that the end-junction check does not inherit the result of the
                // start-junction check.
                found = false;

                for (int junctionIndex = 0; junctionIndex < this.Junctions.Count; junctionIndex++)
                {
                    if (this.Junctions[junctionIndex].Number == this.Airways[airwayIndex].EndJunction)
                    {
                        found = true;
                    }
                }

                if (!found)
                {
                    CLogger.LogMsg(LogSeverityLevel.ERROR, "\r\n * ERROR *  AIRWAY END JUNCTION " + this.Airways[airwayIndex].EndJunction + " IS NOT DEFINED\r\n", true);
                    throw new ArgumentException("Airway end junction does not exist");
                }
            }
        }

        /// <summary>
        /// Returns the text after the current line, with leading whitespace, any following blank
        /// lines and lines starting with an apostrophe removed. The end is kept, so the last line
        /// still ends in its newline. If no newline remains, it returns an empty string rather
        /// than throwing, so the last line of the file ends the text.
        /// </summary>
        private string LoadToNextLine(string remainingFile)
        {
            // With the current line's newline found, the text moves past it and then past any
            // leading whitespace, including blank lines.
            int lineEnd = remainingFile.IndexOf(Environment.NewLine);
            if (lineEnd >= 0)
            {
                remainingFile = remainingFile.Substring(lineEnd + Environment.NewLine.Length).TrimStart();
            }
            else
            {
                // When no newline is left, the whole remaining text counts as the final line and
                // is thrown away.
                remainingFile = "";
            }

            // TrimStart has already removed leading whitespace, so this loop mainly drops comment
            // lines that start with an apostrophe.
            while (remainingFile.StartsWith(Environment.NewLine) || remainingFile.StartsWith("'"))
            {
                lineEnd = remainingFile.IndexOf(Environment.NewLine);
                if (lineEnd >= 0)
                {
                    remainingFile = remainingFile.Substring(lineEnd + Environment.NewLine.Length).TrimStart();
                }
                else
                {
                    remainingFile = "";
                }
            }

            return remainingFile;
        }

        /// <summary>
        /// Right-justifies text by padding it on the left with spaces up to width; text that is
        /// already width long or longer is returned whole, not cut. For example, "42" at width 5
        /// becomes "   42".
        /// </summary>
        private string RJ(string text, int width)
        {
            string padding = null;
            int index = 0;
            int length = text.Length;
            padding = "";
            if (length >= width)
            {
                return text;
            }

            // Adds one space for each column that is short. A width of zero or less never gets
            // here, because the length check above already returned.
            for (index = 0; index < (width - length); index++)
            {
                padding = padding + " ";
            }

            return padding + text;
        }

        /// <summary>
        /// The string runs from chars up to the first zero byte, which new string(sbyte*) treats as
        /// its end.
        /// </summary>
        private unsafe string CharToString(sbyte* chars, int length)
        {
            return new string(chars);
        }

        private double ParseFloat(string lineToParse)
        {
            // Passes 0.0 as the second argument of the two-argument overload.
            return this.ParseFloat(lineToParse, 0.0);
        }

        /// <summary>
        /// Counts the distinct junction numbers used as start or end points across Airways. For
        /// example, airways (1,2), (2,3) and (3,1) give the list [1,2,3] and return 3. An empty
        /// Airways list returns 0. List.Contains is a linear search, so the time grows with the
        /// square of the number of distinct junctions.
        /// </summary>
        private int GetJunctionCount()
        {
            List<int> numbers = null;
            Airway airway = null;

            numbers = new List<int>();

            for (int airwayIndex = 0; airwayIndex < this.Airways.Count; airwayIndex++)
            {
                airway = this.Airways[airwayIndex];
                if (!numbers.Contains(airway.StartJunction))
                {
                    numbers.Add(airway.StartJunction);
                }

                // An airway whose start and end are the same junction adds that number only once.
                if (!numbers.Contains(airway.EndJunction))
                {
                    numbers.Add(airway.EndJunction);
                }
            }

            return numbers.Count;
        }

        /// <summary>
        /// Lets outside code set the internal LegacyFormatLoadSuccessful flag directly, without
        /// running LoadValuesFromTextFile.
        /// </summary>
        public void SetLegacyLoadSuccess(bool success)
        {
            LegacyFormatLoadSuccessful = success;
        }

        /// <summary>
        /// Combines all Events together into the Events list.
        /// </summary>
        /// <remarks>
        /// MFire separates the events into different types. Some new code needs to be able to iterate through the events in time order, but hold sets of events per type.
        /// This method aggregates those events by Event Type into a single Simulation Event list.
        /// </remarks>
        public void CombineEvents()
        {
            // A new list replaces any earlier one, so calling this again does not duplicate
            // events. The same event objects are added, not copies of them.
            Events = new List<SimulationEvent>();
            // Events are added type by type in this fixed order, and each type keeps its own list
            // order. Nothing here sorts them by time. Every typed list must be non-null, or
            // reading Count throws.
            for (int AirwayEventIndex = 0; AirwayEventIndex < this.AirwayNormalEvents.Count; AirwayEventIndex++)
            {
                Events.Add(AirwayNormalEvents[AirwayEventIndex]);
            }
            for (int FanEventIndex = 0; FanEventIndex < this.FanEvents.Count; FanEventIndex++)
            {
                Events.Add(FanEvents[FanEventIndex]);
            }
            for (int FireSourceEventIndex = 0; FireSourceEventIndex < this.FireSourceEvents.Count; FireSourceEventIndex++)
            {
                Events.Add(FireSourceEvents[FireSourceEventIndex]);
            }
            for (int ChangeFireSourceEventIndex = 0; ChangeFireSourceEventIndex < this.ChangeFireSourceEvents.Count; ChangeFireSourceEventIndex++)
            {
                Events.Add(ChangeFireSourceEvents[ChangeFireSourceEventIndex]);
            }
            for (int ClearFireEventIndex = 0; ClearFireEventIndex < this.ClearFireEvents.Count; ClearFireEventIndex++)
            {
                Events.Add(ClearFireEvents[ClearFireEventIndex]);
            }
            for (int ChangeTimeIncrementEventIndex = 0; ChangeTimeIncrementEventIndex < this.ChangeTimeIncrementEvents.Count; ChangeTimeIncrementEventIndex++)
            {
                Events.Add(ChangeTimeIncrementEvents[ChangeTimeIncrementEventIndex]);
            }
            for (int ChangeOutputTimeIntervalEventIndex = 0; ChangeOutputTimeIntervalEventIndex < this.ChangeOutputTimeIntervalEvents.Count; ChangeOutputTimeIntervalEventIndex++)
            {
                Events.Add(ChangeOutputTimeIntervalEvents[ChangeOutputTimeIntervalEventIndex]);
            }
            for (int ShowDetailedJunctionOutputEventIndex = 0; ShowDetailedJunctionOutputEventIndex < this.ShowDetailedJunctionOutputEvents.Count; ShowDetailedJunctionOutputEventIndex++)
            {
                Events.Add(ShowDetailedJunctionOutputEvents[ShowDetailedJunctionOutputEventIndex]);
            }
            for (int ChangeParameterEventIndex = 0; ChangeParameterEventIndex < this.ChangeParameterEvents.Count; ChangeParameterEventIndex++)
            {
                Events.Add(ChangeParameterEvents[ChangeParameterEventIndex]);
            }
            // General SimulationEvents are added last, after all the typed lists.
            for (int SimulationEventIndex = 0; SimulationEventIndex < this.SimulationEvents.Count; SimulationEventIndex++)
            {
                Events.Add(SimulationEvents[SimulationEventIndex]);
            }
        }
        #endregion Methods
    }
}
