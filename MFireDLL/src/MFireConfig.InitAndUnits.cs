/*
 * Prepares an MFireConfig's network model for simulation in two ways. PerformLegacyInit zeroes the
 * computed state on each junction, airway, fan and fire, copies each fan's data points into fixed
 * ten-slot arrays, refreshes the element counts and allocates the fixed-size work tables that the
 * run shares. The two ApplyEngineeringUnits overloads rewrite the stored input values in place,
 * field by field, and then record the new unit system in InputUnits, so a repeat call with the
 * same target changes nothing. Init copies fan data by value, so a unit conversion made after init
 * leaves the copied fan arrays in the old units.
 */
using System.Collections.Generic;
using MFireDLL.Events;
using MFireDLL.Events.AirwayEvents;

namespace MFireDLL
{
    using System;
    using System.Xml.Serialization;

    public partial class MFireConfig : IDisposable
    {
		/// <summary>
		///Remarks:
		///   This was INITL in MFIRE
		///   
		///</summary>
		public void PerformLegacyInit()
		{
			// Extra slots added beyond the airway count when the base junction and mesh tables are
			// sized further down.
			const int XLINE = 100;
			Airway workingAirway = null;
			Fan workingFan = null;
			Junction workingJunction = null;

			// Only derived and accumulated junction values are cleared here; Temperature and
			// Elevation, which the ApplyEngineeringUnits methods convert, are left untouched.
			for (var indexJunction = 0; indexJunction < Junctions.Count; indexJunction++)
			{
				workingJunction = Junctions[indexJunction];
				workingJunction.ContamConcentration = 0.0;
				workingJunction.CH4Concentration = 0.0;
				workingJunction.TotalAirFlow = 0.0;
				workingJunction.TotalContaminant = 0.0;
				workingJunction.TotalCH4 = 0.0;
				workingJunction.TotalHeat = 0.0;
				workingJunction.ContamConcentrationBkp = 0.0;
				workingJunction.CH4ConcentrationBkp = 0.0;
				workingJunction.TemperatureBkp = 0.0;
				workingJunction.TemperatureInter = 0.0;
				workingJunction.ConnectedAirway = 0;
				workingJunction.AtmosphereTemperature = 0.0;
				workingJunction.TimeIntervalIncrement = 0.0;
				workingJunction.ConditionChanged = false;
				// New empty lists are assigned rather than the old ones being cleared, so a list
				// taken from a previous run is no longer shared. Each count is zeroed next to its
				// list so the two start out matching.
				workingJunction.EnteringAirways = new List<int>();
				workingJunction.EnteringAirwayCount = 0;
				workingJunction.ExitingAirways = new List<int>();
				workingJunction.ExitingAirwayCount = 0;
			}

			// Input values such as Resistance, FlowRate, Length and RockTemperature survive this
			// loop; only working, backup and per-run counter fields are reset.
			for (var indexAirway = 0; indexAirway < Airways.Count; indexAirway++)
			{
				workingAirway = Airways[indexAirway];
				workingAirway.PressureLoss = 0.0;
				workingAirway.StandardResistance = 0.0;
				workingAirway.ElevationDifference = 0.0;
				workingAirway.TemperatureByElevation = 0.0;
				workingAirway.ElevationPerTemperature = 0.0;
				workingAirway.IntervalReversals = 0;
				workingAirway.SimulationReversals = 0;
				workingAirway.RoadEndCH4Conc = 0.0;
				workingAirway.RoadEndCH4ConcBkp = 0.0;
				workingAirway.RoadEndContamConc = 0.0;
				workingAirway.RoadEndContamConcBkp = 0.0;
				workingAirway.RoadBegTemperature = 0.0;
				workingAirway.RoadBegTemperatureInter = 0.0;
				workingAirway.RoadBegTemperatureBkp = 0.0;
				workingAirway.RoadEndTemperature = 0.0;
				workingAirway.RoadEndTemperatureInter = 0.0;
				workingAirway.RoadEndTemperatureBkp = 0.0;
				workingAirway.FlowRateInter = 0.0;
				workingAirway.AverageTemperature = 0.0;
				workingAirway.AverageTemperatureBkp = 0.0;
				workingAirway.ResistanceBkp = 0.0;
				workingAirway.TemperatureExponent = 0.0;
				workingAirway.CoeffOfAge = 0.0;
				workingAirway.FlowRateDamped = 0.0;
				workingAirway.FlowRateBkp = 0.0;
				// The backup is seeded with the live start junction rather than zero, so backup
				// and current value start out equal.
				workingAirway.StartJunctionBkp = workingAirway.StartJunction;
				workingAirway.Biot = 0.0;
				workingAirway.ResistanceXFlowRate = 0.0;
				workingAirway.FlowRateDelta = 0.0;
				workingAirway.AvgFlowRateAtReversal = 0.0;
				// The reset uses -1 rather than 0 because 0 is a valid array position.
				workingAirway.ControlVolumeDataIndex = -1;
				workingAirway.ControlVolumeDataFlag = 0;
				workingAirway.ControlVolumeDataFlagBkp = 0;
				workingAirway.ControlVolumeDataCount = 0;
				workingAirway.ControlVolumeDataCountBkp = 0;
				workingAirway.CollectDetailedData = false;
				// Each airway gets new ten-slot arrays on every init, which drops any values kept
				// from an earlier run.
				workingAirway.IterAvgTemp = new double[0xa];
				workingAirway.IterAvgFlowRate = new double[0xa];

				// New double arrays in C# are already zero-filled, so this loop writes zeros that
				// are already there.
				for (var indexIter = 0; indexIter < 0xa; indexIter++)
				{
					workingAirway.IterAvgTemp[indexIter] = 0.0;
					workingAirway.IterAvgFlowRate[indexIter] = 0.0;
				}
			}

			for (var indexFan = 0; indexFan < Fans.Count; indexFan++)
			{
				workingFan = Fans[indexFan];
				// The flow and pressure arrays are reallocated with ten slots each time, and the
				// least-squares array with fifteen (0xf).
				workingFan.AirFlowData = new double[0xa];
				workingFan.PressureData = new double[0xa];
				workingFan.LeastSquareCoeff = new double[0xf];

				// A fan must have at most ten data points: with twelve points the write at index
				// 10 throws IndexOutOfRangeException. With fewer points, the remaining slots stay
				// 0.0.
				for (var indexData = 0; indexData < workingFan.Data.Count; indexData++)
				{
					// Fans[indexFan] is the same object as workingFan. The values are copied as
					// doubles, so later changes to Data do not reach these arrays.
					var workingDataPoint = Fans[indexFan].Data[indexData];
					workingFan.PressureData[indexData] = workingDataPoint.PressureData;
					workingFan.AirFlowData[indexData] = workingDataPoint.AirFlowData;
				}

				// This is a jagged table of ten rows with four terms each. Every row is a separate
				// array, and the inner loop zeroes entries that are already zero.
				workingFan.PolynomialCoeff = new double[0xa][];

				for (var indexPoly = 0; indexPoly < 0xa; indexPoly++)
				{
					workingFan.PolynomialCoeff[indexPoly] = new double[4];

					for (var indexTerm = 0; indexTerm < 4; indexTerm++)
					{
						workingFan.PolynomialCoeff[indexPoly][indexTerm] = 0.0;
					}
				}

				// The integer flags and counters start again at zero. The spline, interpolation
				// and coefficient arrays below are new ten-slot arrays, so nothing from a previous
				// fit carries over.
				workingFan.FanCharacteristic = 0;
				workingFan.Slope = 0.0;
				workingFan.CharacteristicsExceeded = 0;
				workingFan.CurveFittingDone = 0;
				workingFan.FlowReversal = 0;
				workingFan.CoeffCount = 0;
				workingFan.LeastSquareDegree = 0;
				workingFan.SplineParm1 = new double[0xa];
				workingFan.SplineParm2 = new double[0xa];
				workingFan.SplineParm3 = new double[0xa];
				workingFan.InterpolatedAirFlow = new double[0xa];
				workingFan.FanCoefficient = new double[0xa];

			}

			// Only these three fire values are reset; input values such as HeatInput and Qmax are
			// kept.
			for (var indexFire = 0; indexFire < Fires.Count; indexFire++)
			{
				var workingFire = Fires[indexFire];
				workingFire.TemperatureBehindFire = 0.0;
				workingFire.O2BehindFire = 0.0;
				workingFire.ReducedHeatInput = 0.0;
			}

			// The counts are taken from the lists at this point. Adding or removing a junction,
			// airway, fan or fire later leaves them stale until init runs again.
			NumOfAirways = Airways.Count;
			NumOfFans = Fans.Count;
			NumOfFires = Fires.Count;
			NumOfJunctions = Junctions.Count;

			// The three base tables are sized as the airway count plus XLINE. For example, 250
			// airways give 350 entries in each table.
			BaseStartJunctions = new int[NumOfAirways + XLINE];
			BaseEndJunctions = new int[NumOfAirways + XLINE];
			BaseAirways = new MeshEntry[NumOfAirways + XLINE];

			// Every slot, including the XLINE extras, gets its own MeshEntry, so no entry in
			// BaseAirways is null.
			for (var indexBaseAirway = 0; indexBaseAirway < BaseAirways.Length; indexBaseAirway++)
			{
				BaseAirways[indexBaseAirway] = new MeshEntry();
			}

			// IterNVPVariation has fifteen slots (0xf). DataTransfer has ten, and each one is
			// filled with a distinct object below.
			IterNVPVariation = new double[0xf];
			DataTransfer = new ControlVolumeIterationData[0xa];

			for (var indexTransferData = 0; indexTransferData < 0xa; indexTransferData++)
			{
				DataTransfer[indexTransferData] = new ControlVolumeIterationData();
			}

			// 0x1f5 is 501, and the loop bound of <= 500 fills every index from 0 through 500.
			ControlVolumes = new ControlVolumeData[0x1f5];

			for (var indexVectorData = 0; indexVectorData <= 500; indexVectorData++)
			{
				ControlVolumes[indexVectorData] = new ControlVolumeData();
				// Every control volume owns ten Iteration and ten IterationBkp objects of its own.
				// No two volumes share one, which makes 501 × 20 = 10,020 iteration objects in
				// all.
				ControlVolumes[indexVectorData].Iteration = new ControlVolumeIterationData[10];
				ControlVolumes[indexVectorData].IterationBkp = new ControlVolumeIterationData[10];
				for (var indexVectorIterationData = 0; indexVectorIterationData < 10; indexVectorIterationData++)
				{
					ControlVolumes[indexVectorData].Iteration[indexVectorIterationData] = new ControlVolumeIterationData();
					ControlVolumes[indexVectorData].IterationBkp[indexVectorIterationData] = new ControlVolumeIterationData();
				}
			}

			// 0x33 is 51, so the <= 50 bound covers indices 0 through 50. The explicit zeroing
			// repeats the array's default.
			ITITLE = new int[0x33];

			for (var indexITITLEData = 0; indexITITLEData <= 50; indexITITLEData++)
			{
				ITITLE[indexITITLEData] = 0;
			}

			//EngInit Data
			NCOMT1 = 0;
			NCOMTS = 0;
			NCOMT2 = 0;
			LLINE = 0;

			// 0x10 is 16, and the <= 15 bound fills all sixteen slots with distinct objects.
			AirwaysOmitted = new OmittedAirwayData[0x10];
			for (int indexOmittedAirway = 0; indexOmittedAirway <= 15; indexOmittedAirway++)
			{
				AirwaysOmitted[indexOmittedAirway] = new OmittedAirwayData();
			}
			// The mesh and event counters and the running sums start at zero.
			OmittedAirwayIndex = 0;
			NumOfMeshes = 0;
			TimeAfterEvent = 0.0;
			SumOfNVPCorrection = 0.0;
			MaxJunctionNumber = 0;
			NumOfNonStartAtmosJuncts = 0;
			NumOfFanCoefficients = 0;
			MeshReformFlag = 0;
		}

		/// <summary>
		/// Converts all stored input values to TargetUnits with ConvertUnits and then records
		/// TargetUnits in InputUnits. If the model is already in TargetUnits, nothing is changed.
		/// </summary>
		public void ApplyEngineeringUnits(EngineeringUnits TargetUnits)
		{
			Airway tempAirway = null;
			FireSourceEvent tempFireSource;
			Fire tempFire = null;
			int indexPoints;

			FanEvent tempFanEvent = null;
			AirwayNormalEvent tempNormalEvent = null;

			FanDataPoint tempDataPoint = null;
			Junction tempJunction = null;

			// This guard keeps a value from being converted twice: after one pass InputUnits
			// equals TargetUnits, so a second call with the same target does nothing.
			if (InputUnits != TargetUnits)
			{
				//config changes
				ReferenceTemperature = ConvertUnits(TargetUnits, ConversionType.Temperature, ReferenceTemperature);
				ReferenceDensity = ConvertUnits(TargetUnits, ConversionType.Density, ReferenceDensity);
				StartJunctionTemperature = ConvertUnits(TargetUnits, ConversionType.Temperature, StartJunctionTemperature);
				PressureDropWarningLimit = ConvertUnits(TargetUnits, ConversionType.Pressure, PressureDropWarningLimit);
				TemperatureLimit = ConvertUnits(TargetUnits, ConversionType.Temperature, TemperatureLimit);
				AverageLength = ConvertUnits(TargetUnits, ConversionType.Length, AverageLength);
				AveragePerimiter = ConvertUnits(TargetUnits, ConversionType.Length, AveragePerimiter);
				AverageCrossSection = ConvertUnits(TargetUnits, ConversionType.Area, AverageCrossSection);
				AverageDiffusivity = ConvertUnits(TargetUnits, ConversionType.ThermalDiffusivity, AverageDiffusivity);
				AverageConductivity = ConvertUnits(TargetUnits, ConversionType.ThermalConductivity, AverageConductivity);
				AverageFrictionFactor = ConvertUnits(TargetUnits, ConversionType.FrictionFactor, AverageFrictionFactor);

				// Only input fields are converted here. Fields that PerformLegacyInit resets, such
				// as PressureLoss and StandardResistance on the airway, are not touched.
				for (var indexAirways = 0; indexAirways < Airways.Count; indexAirways++)
				{
					tempAirway = Airways[indexAirways];
					tempAirway.Resistance = ConvertUnits(TargetUnits, ConversionType.Resistance, tempAirway.Resistance);
					tempAirway.FlowRate = ConvertUnits(TargetUnits, ConversionType.Airflow, tempAirway.FlowRate);
					tempAirway.FrictionFactor = ConvertUnits(TargetUnits, ConversionType.FrictionFactor, tempAirway.FrictionFactor);
					tempAirway.Length = ConvertUnits(TargetUnits, ConversionType.Length, tempAirway.Length);
					tempAirway.CrossSectionalArea = ConvertUnits(TargetUnits, ConversionType.Area, tempAirway.CrossSectionalArea);
					tempAirway.Perimeter = ConvertUnits(TargetUnits, ConversionType.Length, tempAirway.Perimeter);
					tempAirway.ThermalDefusivity = ConvertUnits(TargetUnits, ConversionType.ThermalDiffusivity, tempAirway.ThermalDefusivity);
					tempAirway.ThermalConductivity = ConvertUnits(TargetUnits, ConversionType.ThermalConductivity, tempAirway.ThermalConductivity);
					tempAirway.CH4EmissionRateAirway = ConvertUnits(TargetUnits, ConversionType.CH4Production, tempAirway.CH4EmissionRateAirway);
					tempAirway.CH4EmissionRateSurfArea = ConvertUnits(TargetUnits, ConversionType.CH4EmissionRateSurfArea, tempAirway.CH4EmissionRateSurfArea);
					tempAirway.RockTemperature = ConvertUnits(TargetUnits, ConversionType.Temperature, tempAirway.RockTemperature);
				}

				for(var indexJunctions = 0; indexJunctions < Junctions.Count; indexJunctions++)
				{
					tempJunction = Junctions[indexJunctions];
					tempJunction.Temperature = ConvertUnits(TargetUnits, ConversionType.Temperature, tempJunction.Temperature);
					tempJunction.Elevation = ConvertUnits(TargetUnits, ConversionType.Length, tempJunction.Elevation);
				}

				// Only the points in fan.Data are converted. The AirFlowData and PressureData
				// arrays that PerformLegacyInit copied onto the fan keep the values they held when
				// they were copied.
				for(var indexFans = 0; indexFans < Fans.Count; indexFans++)
				{
					var tempFan = Fans[indexFans];

					for(var indexData = 0; indexData < tempFan.Data.Count; indexData++)
					{
						tempDataPoint = tempFan.Data[indexData];
						tempDataPoint.AirFlowData = ConvertUnits(TargetUnits, ConversionType.Airflow, tempDataPoint.AirFlowData);
						tempDataPoint.PressureData = ConvertUnits(TargetUnits, ConversionType.Pressure, tempDataPoint.PressureData);
					}
				}

				for (var indexFires = 0; indexFires < Fires.Count; indexFires++)
				{
					tempFire = Fires[indexFires];
					tempFire.ContamFlowRate = ConvertUnits(TargetUnits, ConversionType.Airflow, tempFire.ContamFlowRate);
					tempFire.HeatInput = ConvertUnits(TargetUnits, ConversionType.HeatInput, tempFire.HeatInput);
					tempFire.ContamPerCuFtO2 = ConvertUnits(TargetUnits, ConversionType.ContamPerCuFtO2, tempFire.ContamPerCuFtO2);
					tempFire.HeatPerCuFtO2 = ConvertUnits(TargetUnits, ConversionType.HeatPerCuFtO2, tempFire.HeatPerCuFtO2);
					tempFire.StandardAirFlow = ConvertUnits(TargetUnits, ConversionType.Airflow, tempFire.StandardAirFlow);
					tempFire.Qmax = ConvertUnits(TargetUnits, ConversionType.Qmax, tempFire.Qmax);
				}

				// For an airway normal event, only StandardResistance is converted.
				if (AirwayNormalEvents.Count > 0)
				{
					for (var indexNormalEvents = 0; indexNormalEvents < AirwayNormalEvents.Count; indexNormalEvents++)
					{
						tempNormalEvent = AirwayNormalEvents[indexNormalEvents];
						tempNormalEvent.StandardResistance = ConvertUnits(TargetUnits, ConversionType.Resistance, tempNormalEvent.StandardResistance);
					}
				}

				if (FanEvents.Count > 0)
				{
					for (var indexFanEvents = 0; indexFanEvents < FanEvents.Count; indexFanEvents++)
					{
						tempFanEvent = FanEvents[indexFanEvents];

						// The loop bound is tempFanEvent.Count while the elements come from
						// tempFanEvent.Data. The two must agree for every point to be converted.
						for (indexPoints = 0; indexPoints < tempFanEvent.Count; indexPoints++)
						{
							tempFanEvent.Data[indexPoints].AirFlowData = ConvertUnits(TargetUnits, ConversionType.Airflow, tempFanEvent.Data[indexPoints].AirFlowData);
							tempFanEvent.Data[indexPoints].PressureData = ConvertUnits(TargetUnits, ConversionType.Pressure, tempFanEvent.Data[indexPoints].PressureData);
						}
					}
				}

				// A fire source event gets the same six conversions as a Fire above, field for
				// field.
				if (FireSourceEvents.Count > 0)
				{
					for (var indexFireSourceEvents = 0; indexFireSourceEvents < FireSourceEvents.Count; indexFireSourceEvents++)
					{
						tempFireSource = FireSourceEvents[indexFireSourceEvents];

						tempFireSource.ContamFlowRate = ConvertUnits(TargetUnits, ConversionType.Airflow, tempFireSource.ContamFlowRate);
						tempFireSource.HeatInput = ConvertUnits(TargetUnits, ConversionType.HeatInput, tempFireSource.HeatInput);
						tempFireSource.ContamPerCuFtO2 = ConvertUnits(TargetUnits, ConversionType.ContamPerCuFtO2, tempFireSource.ContamPerCuFtO2);
						tempFireSource.HeatPerCuFtO2 = ConvertUnits(TargetUnits, ConversionType.HeatPerCuFtO2, tempFireSource.HeatPerCuFtO2);
						tempFireSource.StandardAirFlow = ConvertUnits(TargetUnits, ConversionType.Airflow, tempFireSource.StandardAirFlow);
						tempFireSource.Qmax = ConvertUnits(TargetUnits, ConversionType.Qmax, tempFireSource.Qmax);
					}
				}

				// For a change-fire event, only HeatInput is converted. This loop has no Count > 0
				// check, but with an empty list it runs zero times.
				for (var indexChangeFireEvents = 0; indexChangeFireEvents < ChangeFireSourceEvents.Count; indexChangeFireEvents++)
					ChangeFireSourceEvents[indexChangeFireEvents].HeatInput = ConvertUnits(TargetUnits, ConversionType.HeatInput, ChangeFireSourceEvents[indexChangeFireEvents].HeatInput);

				// InputUnits is updated only after every field has been converted, so each
				// ConvertUnits call in this pass runs while InputUnits still holds the source
				// units.
				InputUnits = TargetUnits;
			}
		}


		/// <summary>
		/// Converts every stored input value to imperial units with ConvertInputUnits, which takes
		/// no target argument. It covers the same fields, in the same order, as the overload above.
		/// </summary>
		public void ApplyEngineeringUnits()
		{
			Airway tempAirway = null;
			FireSourceEvent tempFireSource;
			Fire tempFire = null;
			int indexPoints;

			FanEvent tempFanEvent = null;
			AirwayNormalEvent tempNormalEvent = null;

			FanDataPoint tempDataPoint = null;
			Junction tempJunction = null;

			// Any unit system other than Imperial triggers conversion. The INFO log entry is
			// written before the first field is changed.
			if (InputUnits != EngineeringUnits.Imperial)
			{
				CLogger.LogMsg(LogSeverityLevel.INFO, "Converting metric units to imperial units");
				ReferenceTemperature = ConvertInputUnits(ConversionType.Temperature, ReferenceTemperature);
				ReferenceDensity = ConvertInputUnits(ConversionType.Density, ReferenceDensity);
				StartJunctionTemperature = ConvertInputUnits(ConversionType.Temperature, StartJunctionTemperature);
				PressureDropWarningLimit = ConvertInputUnits(ConversionType.Pressure, PressureDropWarningLimit);
				TemperatureLimit = ConvertInputUnits(ConversionType.Temperature, TemperatureLimit);
				AverageLength = ConvertInputUnits(ConversionType.Length, AverageLength);
				AveragePerimiter = ConvertInputUnits(ConversionType.Length, AveragePerimiter);
				AverageCrossSection = ConvertInputUnits(ConversionType.Area, AverageCrossSection);
				AverageDiffusivity = ConvertInputUnits(ConversionType.ThermalDiffusivity, AverageDiffusivity);
				AverageConductivity = ConvertInputUnits(ConversionType.ThermalConductivity, AverageConductivity);
				AverageFrictionFactor = ConvertInputUnits(ConversionType.FrictionFactor, AverageFrictionFactor);

				for (var indexAirways = 0; indexAirways < Airways.Count; indexAirways++)
				{
					tempAirway = Airways[indexAirways];
					tempAirway.Resistance = ConvertInputUnits(ConversionType.Resistance, tempAirway.Resistance);
					tempAirway.FlowRate = ConvertInputUnits(ConversionType.Airflow, tempAirway.FlowRate);
					tempAirway.FrictionFactor = ConvertInputUnits(ConversionType.FrictionFactor, tempAirway.FrictionFactor);
					tempAirway.Length = ConvertInputUnits(ConversionType.Length, tempAirway.Length);
					tempAirway.CrossSectionalArea = ConvertInputUnits(ConversionType.Area, tempAirway.CrossSectionalArea);
					tempAirway.Perimeter = ConvertInputUnits(ConversionType.Length, tempAirway.Perimeter);
					tempAirway.ThermalDefusivity = ConvertInputUnits(ConversionType.ThermalDiffusivity, tempAirway.ThermalDefusivity);
					tempAirway.ThermalConductivity = ConvertInputUnits(ConversionType.ThermalConductivity, tempAirway.ThermalConductivity);
					tempAirway.CH4EmissionRateAirway = ConvertInputUnits(ConversionType.CH4Production, tempAirway.CH4EmissionRateAirway);
					tempAirway.CH4EmissionRateSurfArea = ConvertInputUnits(ConversionType.CH4EmissionRateSurfArea, tempAirway.CH4EmissionRateSurfArea);
					tempAirway.RockTemperature = ConvertInputUnits(ConversionType.Temperature, tempAirway.RockTemperature);
				}

				for (var indexJunctions = 0; indexJunctions < Junctions.Count; indexJunctions++)
				{
					tempJunction = Junctions[indexJunctions];
					tempJunction.Temperature = ConvertInputUnits(ConversionType.Temperature, tempJunction.Temperature);
					tempJunction.Elevation = ConvertInputUnits(ConversionType.Length, tempJunction.Elevation);
				}

				for (var indexFans = 0; indexFans < Fans.Count; indexFans++)
				{
					var tempFan = Fans[indexFans];

					for (var indexData = 0; indexData < tempFan.Data.Count; indexData++)
					{
						tempDataPoint = tempFan.Data[indexData];
						tempDataPoint.AirFlowData = ConvertInputUnits(ConversionType.Airflow, tempDataPoint.AirFlowData);
						tempDataPoint.PressureData = ConvertInputUnits(ConversionType.Pressure, tempDataPoint.PressureData);
					}
				}

				for (var indexFires = 0; indexFires < Fires.Count; indexFires++)
				{
					tempFire = Fires[indexFires];
					tempFire.ContamFlowRate = ConvertInputUnits(ConversionType.Airflow, tempFire.ContamFlowRate);
					tempFire.HeatInput = ConvertInputUnits(ConversionType.HeatInput, tempFire.HeatInput);
					tempFire.ContamPerCuFtO2 = ConvertInputUnits(ConversionType.ContamPerCuFtO2, tempFire.ContamPerCuFtO2);
					tempFire.HeatPerCuFtO2 = ConvertInputUnits(ConversionType.HeatPerCuFtO2, tempFire.HeatPerCuFtO2);
					tempFire.StandardAirFlow = ConvertInputUnits(ConversionType.Airflow, tempFire.StandardAirFlow);
					tempFire.Qmax = ConvertInputUnits(ConversionType.Qmax, tempFire.Qmax);
				}

				if (AirwayNormalEvents.Count > 0)
				{
					for (var indexNormalEvents = 0; indexNormalEvents < AirwayNormalEvents.Count; indexNormalEvents++)
					{
						tempNormalEvent = AirwayNormalEvents[indexNormalEvents];
						tempNormalEvent.StandardResistance = ConvertInputUnits(ConversionType.Resistance, tempNormalEvent.StandardResistance);
					}
				}

				if (FanEvents.Count > 0)
				{
					for (var indexFanEvents = 0; indexFanEvents < FanEvents.Count; indexFanEvents++)
					{
						tempFanEvent = FanEvents[indexFanEvents];

						for (indexPoints = 0; indexPoints < tempFanEvent.Count; indexPoints++)
						{
							tempFanEvent.Data[indexPoints].AirFlowData = ConvertInputUnits(ConversionType.Airflow, tempFanEvent.Data[indexPoints].AirFlowData);
							tempFanEvent.Data[indexPoints].PressureData = ConvertInputUnits(ConversionType.Pressure, tempFanEvent.Data[indexPoints].PressureData);
						}
					}
				}

				if (FireSourceEvents.Count > 0)
				{
					for (var indexFireSourceEvents = 0; indexFireSourceEvents < FireSourceEvents.Count; indexFireSourceEvents++)
					{
						tempFireSource = FireSourceEvents[indexFireSourceEvents];

						tempFireSource.ContamFlowRate = ConvertInputUnits(ConversionType.Airflow, tempFireSource.ContamFlowRate);
						tempFireSource.HeatInput = ConvertInputUnits(ConversionType.HeatInput, tempFireSource.HeatInput);
						tempFireSource.ContamPerCuFtO2 = ConvertInputUnits(ConversionType.ContamPerCuFtO2, tempFireSource.ContamPerCuFtO2);
						tempFireSource.HeatPerCuFtO2 = ConvertInputUnits(ConversionType.HeatPerCuFtO2, tempFireSource.HeatPerCuFtO2);
						tempFireSource.StandardAirFlow = ConvertInputUnits(ConversionType.Airflow, tempFireSource.StandardAirFlow);
						tempFireSource.Qmax = ConvertInputUnits(ConversionType.Qmax, tempFireSource.Qmax);
					}
				}

				for (var indexChangeFireEvents = 0; indexChangeFireEvents < ChangeFireSourceEvents.Count; indexChangeFireEvents++)
					ChangeFireSourceEvents[indexChangeFireEvents].HeatInput = ConvertInputUnits(ConversionType.HeatInput, ChangeFireSourceEvents[indexChangeFireEvents].HeatInput);

				// The target is fixed to Imperial after the pass, so calling this again, or
				// calling the other overload with Imperial, does nothing.
				InputUnits = EngineeringUnits.Imperial;
			}
		}
    }
}
