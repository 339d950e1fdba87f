namespace MFireDLL
{
    using System;
    using System.Globalization;
    using MFireDLL.Events;
    using MFireDLL.Events.AirwayEvents;
    using MFireDLL.Events.SettingEvents;

    /// <summary>
    /// Line loaders for the legacy text configuration read by LoadValuesFromTextFile, and for the
    /// heat release rate file read by LoadHeatReleaseRateData. Every loader stores the numbers as
    /// written; ApplyEngineeringUnits converts them afterwards.
    /// </summary>
    public partial class MFireConfig
    {
        #region Legacy line loaders

        /// <summary>
        /// Fields on a line are separated by commas (the pre-pass turns spaces into commas) or
        /// tabs. Empty fields are dropped, so "1,,2" holds two fields.
        /// </summary>
        private static readonly char[] LegacyFieldSeparators = new char[] { ',', '\t' };

        /// <summary>
        /// Control line 1, in declaration order: NumOfAirways, NumOfFans, NumOfFires, OmitJunctions,
        /// NetworkOnly, ReferenceTemperature, MaxTemperatureIterations, MaxDynamicIterations,
        /// TemperatureOnly, TimeIncrement, TimeSpan, OutputDetail, TimeIntervalForReport,
        /// TimeIntervalForVerboseReport, TimeIntervalForModelQuery, TransientState and
        /// ReferenceDensity. The three counts are required; a missing value is 0 and is defaulted
        /// by Validate.
        /// </summary>
        private void LoadControlLine1Values(string line)
        {
            string[] fields = this.SplitLegacyLine(line);

            this.NumOfAirways = this.GetRequiredInteger(fields, 1, "CONTROL LINE 1");
            this.NumOfFans = this.GetRequiredInteger(fields, 2, "CONTROL LINE 1");
            this.NumOfFires = this.GetRequiredInteger(fields, 3, "CONTROL LINE 1");
            this.OmitJunctions = this.GetInteger(fields, 4);
            this.NetworkOnly = this.GetInteger(fields, 5);
            this.ReferenceTemperature = this.GetDouble(fields, 6);
            this.MaxTemperatureIterations = this.GetInteger(fields, 7);
            this.MaxDynamicIterations = this.GetInteger(fields, 8);
            this.TemperatureOnly = this.GetInteger(fields, 9);
            this.TimeIncrement = this.GetDouble(fields, 10);
            this.TimeSpan = this.GetDouble(fields, 11);
            this.OutputDetail = this.GetInteger(fields, 12);
            this.TimeIntervalForReport = this.GetDouble(fields, 13);
            this.TimeIntervalForVerboseReport = this.GetDouble(fields, 14);
            this.TimeIntervalForModelQuery = this.GetDouble(fields, 15);
            this.TransientState = this.GetInteger(fields, 16);
            this.ReferenceDensity = this.GetDouble(fields, 17);
        }

        /// <summary>
        /// One airway in Airway field order: Number, StartJunction, EndJunction and Type
        /// (required), then Resistance, FlowRate, FrictionFactor, Length, CrossSectionalArea,
        /// Perimeter, ThermalDefusivity, ThermalConductivity, CH4EmissionRateAirway,
        /// CH4EmissionRateSurfArea and RockTemperature. The airway is added to Airways.
        /// </summary>
        private void LoadAirwayLine(int position, string line)
        {
            string[] fields = this.SplitLegacyLine(line);
            string lineName = "AIRWAY LINE " + position;
            Airway airway = this.CreateAirway();

            airway.Number = this.GetRequiredInteger(fields, 1, lineName);
            airway.StartJunction = this.GetRequiredInteger(fields, 2, lineName);
            airway.EndJunction = this.GetRequiredInteger(fields, 3, lineName);
            airway.Type = this.GetRequiredInteger(fields, 4, lineName);
            airway.Resistance = this.GetDouble(fields, 5);
            airway.FlowRate = this.GetDouble(fields, 6);
            airway.FrictionFactor = this.GetDouble(fields, 7);
            airway.Length = this.GetDouble(fields, 8);
            airway.CrossSectionalArea = this.GetDouble(fields, 9);
            airway.Perimeter = this.GetDouble(fields, 10);
            airway.ThermalDefusivity = this.GetDouble(fields, 11);
            airway.ThermalConductivity = this.GetDouble(fields, 12);
            airway.CH4EmissionRateAirway = this.GetDouble(fields, 13);
            airway.CH4EmissionRateSurfArea = this.GetDouble(fields, 14);
            airway.RockTemperature = this.GetDouble(fields, 15);

            this.Airways.Add(airway);
        }

        /// <summary>
        /// One junction: Number (required), Temperature, Elevation, CH4InitialConc, XCoordinate and
        /// YCoordinate. The junction is added to Junctions.
        /// </summary>
        private void LoadJunctionLine(int position, string line)
        {
            string[] fields = this.SplitLegacyLine(line);
            Junction junction = this.CreateJunction();

            junction.Number = this.GetRequiredInteger(fields, 1, "JUNCTION LINE " + position);
            junction.Temperature = this.GetDouble(fields, 2);
            junction.Elevation = this.GetDouble(fields, 3);
            junction.CH4InitialConc = this.GetDouble(fields, 4);
            junction.XCoordinate = this.GetDouble(fields, 5);
            junction.YCoordinate = this.GetDouble(fields, 6);

            this.Junctions.Add(junction);
        }

        /// <summary>
        /// Marks the junction whose Number is the line's first field as open to the atmosphere.
        /// An unknown number is logged and thrown, as CheckAirwayJunctions does.
        /// </summary>
        private void UpdateAtmosphereJunction(int position, string line)
        {
            string[] fields = this.SplitLegacyLine(line);
            int number = this.GetRequiredInteger(fields, 1, "ATMOSPHERE JUNCTION LINE " + position);

            for (int junctionIndex = 0; junctionIndex < this.Junctions.Count; junctionIndex++)
            {
                if (this.Junctions[junctionIndex].Number == number)
                {
                    this.Junctions[junctionIndex].IsInAtmosphere = true;
                    return;
                }
            }

            CLogger.LogMsg(LogSeverityLevel.ERROR, "\r\n * ERROR *  ATMOSPHERE JUNCTION " + number + " IS NOT DEFINED\r\n", true);
            throw new ArgumentException("Atmosphere junction does not exist");
        }

        /// <summary>
        /// The main line of a fan: AirwayNo and DataCount (required), then CurveFittingMethod. The
        /// caller adds the fan to Fans.
        /// </summary>
        private Fan LoadFan(int position, string line)
        {
            string[] fields = this.SplitLegacyLine(line);
            string lineName = "FAN LINE " + position;
            Fan fan = new Fan();

            fan.AirwayNo = this.GetRequiredInteger(fields, 1, lineName);
            fan.DataCount = this.GetRequiredInteger(fields, 2, lineName);
            fan.CurveFittingMethod = this.GetInteger(fields, 3);

            return fan;
        }

        /// <summary>
        /// A fan curve line of Q,P pairs. The first line holds points 1 to 5 and the second line
        /// points 6 to DataCount; pairs past that are ignored. A line that leaves the curve short
        /// of its points throws, since Validate reads all DataCount points.
        /// </summary>
        private Fan AddFanData(int position, Fan fan, string line)
        {
            string[] fields = this.SplitLegacyLine(line);
            int lastPoint = (fan.Data.Count == 0) ? Math.Min(5, fan.DataCount) : fan.DataCount;

            for (int fieldIndex = 1; fieldIndex + 1 <= fields.Length && fan.Data.Count < lastPoint; fieldIndex += 2)
            {
                fan.AddData(this.GetDouble(fields, fieldIndex), this.GetDouble(fields, fieldIndex + 1));
            }

            if (fan.Data.Count < lastPoint)
            {
                throw new FormatException("FAN LINE " + position + ": the fan curve holds " + fan.Data.Count + " of its " + lastPoint + " points");
            }

            return fan;
        }

        /// <summary>
        /// One fire in Fire field order: AirwayNo (required), ContamFlowRate, ContamConcentration,
        /// HeatInput, O2ConcLeavingFire, ContamPerCuFtO2, HeatPerCuFtO2, StandardAirFlow,
        /// TransitionTime, FireType, Tlead, Tmax, Tsteady, Tdecay, Qmax and FumeProConstant. A fire
        /// without a FireType is a t-squared fire when Tmax, Tsteady or Qmax is given, as
        /// ProcessLegacyEvent decides for a new fire. The fire is added to Fires.
        /// </summary>
        private Fire LoadFireLine(int position, string line)
        {
            string[] fields = this.SplitLegacyLine(line);
            Fire fire = new Fire();

            fire.AirwayNo = this.GetRequiredInteger(fields, 1, "FIRE LINE " + position);
            fire.ContamFlowRate = this.GetDouble(fields, 2);
            fire.ContamConcentration = this.GetDouble(fields, 3);
            fire.HeatInput = this.GetDouble(fields, 4);
            fire.O2ConcLeavingFire = this.GetDouble(fields, 5);
            fire.ContamPerCuFtO2 = this.GetDouble(fields, 6);
            fire.HeatPerCuFtO2 = this.GetDouble(fields, 7);
            fire.StandardAirFlow = this.GetDouble(fields, 8);
            fire.TransitionTime = this.GetDouble(fields, 9);
            fire.FireType = this.GetInteger(fields, 10);
            fire.Tlead = this.GetDouble(fields, 11);
            fire.Tmax = this.GetDouble(fields, 12);
            fire.Tsteady = this.GetDouble(fields, 13);
            fire.Tdecay = this.GetDouble(fields, 14);
            fire.Qmax = this.GetDouble(fields, 15);
            fire.FumeProConstant = this.GetDouble(fields, 16);

            if (fire.FireType == FireType.Constant && (fire.Tmax > 0 || fire.Tsteady > 0 || fire.Qmax > 0))
            {
                fire.FireType = FireType.TSquaredFire;
            }

            this.Fires.Add(fire);
            return fire;
        }

        /// <summary>
        /// Control line 2: AvgValueDataPresent, StartJunction (required), StartJunctionTemperature,
        /// TimeEquillibrium, FumeCriteria, CH4Criteria, TemperatureCriteria,
        /// PressureDropWarningLimit, FumeWarningLimit, CH4WarningLimit and TemperatureLimit. The
        /// start junction is open to the atmosphere; when it is not defined, Validate reports it.
        /// </summary>
        private void LoadControlLine2Values(string line)
        {
            string[] fields = this.SplitLegacyLine(line);

            this.AvgValueDataPresent = this.GetInteger(fields, 1);
            this.StartJunction = this.GetRequiredInteger(fields, 2, "CONTROL LINE 2");
            this.StartJunctionTemperature = this.GetDouble(fields, 3);
            this.TimeEquillibrium = this.GetDouble(fields, 4);
            this.FumeCriteria = this.GetDouble(fields, 5);
            this.CH4Criteria = this.GetDouble(fields, 6);
            this.TemperatureCriteria = this.GetDouble(fields, 7);
            this.PressureDropWarningLimit = this.GetDouble(fields, 8);
            this.FumeWarningLimit = this.GetDouble(fields, 9);
            this.CH4WarningLimit = this.GetDouble(fields, 10);
            this.TemperatureLimit = this.GetDouble(fields, 11);

            for (int junctionIndex = 0; junctionIndex < this.Junctions.Count; junctionIndex++)
            {
                if (this.Junctions[junctionIndex].Number == this.StartJunction)
                {
                    this.Junctions[junctionIndex].IsInAtmosphere = true;
                }
            }
        }

        /// <summary>
        /// The averages line: AverageDiffusivity, AverageConductivity, AverageFrictionFactor,
        /// AverageLength, AverageCrossSection and AveragePerimiter.
        /// </summary>
        private void LoadAverageValues(string line)
        {
            string[] fields = this.SplitLegacyLine(line);

            this.AverageDiffusivity = this.GetDouble(fields, 1);
            this.AverageConductivity = this.GetDouble(fields, 2);
            this.AverageFrictionFactor = this.GetDouble(fields, 3);
            this.AverageLength = this.GetDouble(fields, 4);
            this.AverageCrossSection = this.GetDouble(fields, 5);
            this.AveragePerimiter = this.GetDouble(fields, 6);
        }

        /// <summary>
        /// The time table, one event per line: TS (minutes after the start), the event code, then
        /// the event's fields. A negative TS ends the table; blank lines and lines starting with an
        /// apostrophe are skipped. Codes 1 to 9 are the EventTypes values, 10 a SimulationEvent.
        /// Each event goes to its typed list; LoadMFire combines them afterwards.
        /// </summary>
        private void LoadTimeTableEvents(string text)
        {
            string[] lines = text.Split(new string[] { Environment.NewLine }, StringSplitOptions.None);

            for (int lineIndex = 0; lineIndex < lines.Length; lineIndex++)
            {
                string line = lines[lineIndex].Trim();
                if (line.Length == 0 || line.StartsWith("'"))
                {
                    continue;
                }

                string[] fields = this.SplitLegacyLine(line);
                string lineName = "TIME TABLE LINE " + (lineIndex + 1);
                double time = this.GetRequiredDouble(fields, 1, lineName);
                if (time < 0.0)
                {
                    break;
                }

                int code = this.GetRequiredInteger(fields, 2, lineName);
                switch (code)
                {
                    case (int)EventTypes.Airway_Update:
                        {
                            AirwayNormalEvent airwayEvent = new AirwayNormalEvent();
                            airwayEvent.TS = time;
                            airwayEvent.AirwayNo = this.GetRequiredInteger(fields, 3, lineName);
                            airwayEvent.StandardResistance = this.GetDouble(fields, 4);
                            this.AirwayNormalEvents.Add(airwayEvent);
                            break;
                        }

                    case (int)EventTypes.Airway_Fan:
                        {
                            FanEvent fanEvent = new FanEvent();
                            fanEvent.TS = time;
                            fanEvent.AirwayNo = this.GetRequiredInteger(fields, 3, lineName);
                            int pointCount = this.GetRequiredInteger(fields, 4, lineName);
                            for (int pointIndex = 0; pointIndex < pointCount && 6 + 2 * pointIndex <= fields.Length; pointIndex++)
                            {
                                fanEvent.AddData(this.GetDouble(fields, 5 + 2 * pointIndex), this.GetDouble(fields, 6 + 2 * pointIndex));
                            }

                            fanEvent.Count = fanEvent.Data.Count;
                            this.FanEvents.Add(fanEvent);
                            break;
                        }

                    case (int)EventTypes.Airway_Fire:
                        {
                            FireSourceEvent fireEvent = new FireSourceEvent();
                            fireEvent.TS = time;
                            fireEvent.AirwayNo = this.GetRequiredInteger(fields, 3, lineName);
                            fireEvent.ContamFlowRate = this.GetDouble(fields, 4);
                            fireEvent.ContamConcentration = this.GetDouble(fields, 5);
                            fireEvent.HeatInput = this.GetDouble(fields, 6);
                            fireEvent.O2ConcLeavingFire = this.GetDouble(fields, 7);
                            fireEvent.ContamPerCuFtO2 = this.GetDouble(fields, 8);
                            fireEvent.HeatPerCuFtO2 = this.GetDouble(fields, 9);
                            fireEvent.StandardAirFlow = this.GetDouble(fields, 10);
                            fireEvent.TransitionTime = this.GetDouble(fields, 11);
                            fireEvent.Tlead = this.GetDouble(fields, 12);
                            fireEvent.Tmax = this.GetDouble(fields, 13);
                            fireEvent.Tsteady = this.GetDouble(fields, 14);
                            fireEvent.Tdecay = this.GetDouble(fields, 15);
                            fireEvent.Qmax = this.GetDouble(fields, 16);
                            fireEvent.FumeProConstant = this.GetDouble(fields, 17);
                            this.FireSourceEvents.Add(fireEvent);
                            break;
                        }

                    case (int)EventTypes.Airway_ClearFire:
                        {
                            ClearFireEvent clearEvent = new ClearFireEvent();
                            clearEvent.TS = time;
                            clearEvent.AirwayNo = this.GetRequiredInteger(fields, 3, lineName);
                            this.ClearFireEvents.Add(clearEvent);
                            break;
                        }

                    case (int)EventTypes.Setting_ChgTimeStep:
                        {
                            ChangeTimeIncrementEvent stepEvent = new ChangeTimeIncrementEvent();
                            stepEvent.TS = time;
                            stepEvent.TimeIncrement = this.GetDouble(fields, 3);
                            this.ChangeTimeIncrementEvents.Add(stepEvent);
                            break;
                        }

                    case (int)EventTypes.Setting_ChgTimeInterval:
                        {
                            ChangeOutputTimeIntervalEvent intervalEvent = new ChangeOutputTimeIntervalEvent();
                            intervalEvent.TS = time;
                            intervalEvent.TimeIntervalForReport = this.GetDouble(fields, 3);
                            this.ChangeOutputTimeIntervalEvents.Add(intervalEvent);
                            break;
                        }

                    case (int)EventTypes.Setting_ShowDetailedJunctionOutput:
                        {
                            ShowDetailedJunctionOutputEvent junctionEvent = new ShowDetailedJunctionOutputEvent();
                            junctionEvent.TS = time;
                            junctionEvent.JunctionNo = this.GetRequiredInteger(fields, 3, lineName);
                            this.ShowDetailedJunctionOutputEvents.Add(junctionEvent);
                            break;
                        }

                    case (int)EventTypes.Airway_ChgFire:
                        {
                            ChangeFireSourceEvent changeFireEvent = new ChangeFireSourceEvent();
                            changeFireEvent.TS = time;
                            changeFireEvent.AirwayNo = this.GetRequiredInteger(fields, 3, lineName);
                            changeFireEvent.HeatInput = this.GetDouble(fields, 4);
                            this.ChangeFireSourceEvents.Add(changeFireEvent);
                            break;
                        }

                    case (int)EventTypes.Setting_ChangeParameter:
                        {
                            ChangeParameterEvent parameterEvent = new ChangeParameterEvent();
                            parameterEvent.TS = time;
                            parameterEvent.Parameter = (SimulationParameter)Enum.Parse(typeof(SimulationParameter), this.GetRequiredField(fields, 3, lineName), true);
                            parameterEvent.Value = this.GetDouble(fields, 4);
                            this.ChangeParameterEvents.Add(parameterEvent);
                            break;
                        }

                    case 10:
                        {
                            SimulationEvent simulationEvent = new SimulationEvent();
                            simulationEvent.TS = time;
                            simulationEvent.EventType = (int)(EventType)Enum.Parse(typeof(EventType), this.GetRequiredField(fields, 3, lineName), true);
                            simulationEvent.Periodic = this.GetInteger(fields, 4) != 0;
                            simulationEvent.RecurringInterval = this.GetDouble(fields, 5);
                            this.SimulationEvents.Add(simulationEvent);
                            break;
                        }

                    default:
                        throw new FormatException(lineName + ": unknown event code " + code);
                }
            }
        }

        /// <summary>
        /// Fills the fire's heat release data from the whole heat release rate file, one "time,
        /// value" point per line (time in seconds, value in kW). Earlier data is replaced. A
        /// malformed line throws; so does the null fire that the caller passes when no fire is in
        /// the airway.
        /// </summary>
        private void LoadHRRRecordLine(Fire fire, string text)
        {
            string[] lines = text.Split(new string[] { Environment.NewLine }, StringSplitOptions.None);
            fire.HeatReleaseData.Clear();

            for (int lineIndex = 0; lineIndex < lines.Length; lineIndex++)
            {
                if (lines[lineIndex].Trim().Length == 0)
                {
                    continue;
                }

                string[] fields = this.SplitLegacyLine(lines[lineIndex]);
                string lineName = "HEAT RELEASE RATE LINE " + (lineIndex + 1);
                int time = this.GetRequiredInteger(fields, 1, lineName);
                double value = this.GetRequiredDouble(fields, 2, lineName);

                fire.AddHRRData(time, value);
            }
        }

        /// <summary>
        /// Parses a number as a double. A Fortran "D" exponent is read as "E". Blank or
        /// unreadable text gives the fallback; this never throws.
        /// </summary>
        private double ParseFloat(string text, double fallback)
        {
            double value;

            if (text == null || text.Trim().Length == 0)
            {
                return fallback;
            }

            if (double.TryParse(text.Trim().Replace('D', 'E').Replace('d', 'e'), NumberStyles.Float, CultureInfo.InvariantCulture, out value))
            {
                return value;
            }

            return fallback;
        }

        #endregion

        #region Legacy field helpers

        private string[] SplitLegacyLine(string line)
        {
            return line.Split(LegacyFieldSeparators, StringSplitOptions.RemoveEmptyEntries);
        }

        /// <summary>
        /// Returns field number 'field' (counted from 1), or throws FormatException naming the line
        /// when the line is too short.
        /// </summary>
        private string GetRequiredField(string[] fields, int field, string lineName)
        {
            if (field > fields.Length)
            {
                throw new FormatException(lineName + ": field " + field + " is missing");
            }

            return fields[field - 1].Trim();
        }

        private int GetRequiredInteger(string[] fields, int field, string lineName)
        {
            int value;
            string text = this.GetRequiredField(fields, field, lineName);

            if (!int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out value))
            {
                throw new FormatException(lineName + ": field " + field + " (" + text + ") is not an integer");
            }

            return value;
        }

        private double GetRequiredDouble(string[] fields, int field, string lineName)
        {
            double value;
            string text = this.GetRequiredField(fields, field, lineName);

            if (!double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value))
            {
                throw new FormatException(lineName + ": field " + field + " (" + text + ") is not a number");
            }

            return value;
        }

        /// <summary>
        /// An optional number: a missing or unreadable field is 0.
        /// </summary>
        private double GetDouble(string[] fields, int field)
        {
            if (field > fields.Length)
            {
                return 0.0;
            }

            return this.ParseFloat(fields[field - 1], 0.0);
        }

        private int GetInteger(string[] fields, int field)
        {
            return Convert.ToInt32(this.GetDouble(fields, field));
        }

        #endregion
    }
}
