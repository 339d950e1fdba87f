namespace MFireDLL
{
    using System;
    using System.Collections.Generic;

    public partial class MFireConfig
    {
        /// <summary>
        /// Minutes after the event at which the fire in each airway (by airway number) started: 0
        /// for the fires of the configuration, the first step after it was seen for a fire event.
        /// The fire's growth (transition time, t-squared times, heat release data) counts from it.
        /// </summary>
        private Dictionary<int, double> FireStartTimes = new Dictionary<int, double>();

        /// <summary>
        /// One step of TimeIncrement seconds between the two steady states. The air of each airway
        /// whose inflow has changed moves as parcels (ControlVolumes): each step the mass
        /// ReferenceDensity * Q * dt enters at the start junction (heated and fouled there by a fire
        /// in the airway) and leaves at the end; the junctions mix what arrives; the flows follow
        /// the new temperatures (resistance and natural ventilation) by the mesh balance. The step
        /// is iterated up to MaxDynamicIterations times from the state at its start. False on a
        /// mesh error, a mesh flow that cannot be balanced or too many airways with parcels.
        /// </summary>
        internal unsafe bool DoMFire2()
        {
            double pressure = 0.0;
            double factor = 0.0;
            double specificHeat = 0.0;
            int reversal = 0;
            double stepMinutes = TimeIncrement / 60.0;
            bool converged = false;

            // A fan event or a flow reversal asks for new meshes and for the new fan curves.
            if (MeshReformFlag != 0)
            {
                if (!FormMeshes(1))
                {
                    return false;
                }
                for (int fanIndex = 0; fanIndex < NumOfFans; fanIndex++)
                {
                    if (Fans[fanIndex].CurveFittingDone == 0)
                    {
                        MF_LSFAN(fanIndex, 0.0, &pressure, ReferenceTemperature, 0, 0);
                    }
                }
                MeshReformFlag = 0;
            }

            MF2_INIT(0);
            for (int airwayIndex = 0; airwayIndex < NumOfAirways; airwayIndex++)
            {
                BackUpParcels(Airways[airwayIndex]);
            }
            foreach (Fire fire in Fires)
            {
                if (!FireStartTimes.ContainsKey(fire.AirwayNo)) FireStartTimes[fire.AirwayNo] = TimeAfterEvent;
            }
            foreach (int airwayNumber in new List<int>(FireStartTimes.Keys))
            {
                if (!Fires.Exists(fire => fire.AirwayNo == airwayNumber)) FireStartTimes.Remove(airwayNumber);
            }

            double[] temperatures = new double[NumOfJunctions];
            double[] concentrations = new double[NumOfJunctions];
            DynamicIterationCounter = 0;
            while (!converged && DynamicIterationCounter < MaxDynamicIterations)
            {
                DynamicIterationCounter++;

                // An averaged flow turned negative: the airway and its parcels at the start of
                // the step are turned round.
                reversal = 0;
                MF2_DTTR(&reversal, 0);
                if (reversal != 0)
                {
                    if (!FormMeshes(1))
                    {
                        return false;
                    }
                    MF2_FWCTA();
                }

                for (int airwayIndex = 0; airwayIndex < NumOfAirways; airwayIndex++)
                {
                    Airway airway = Airways[airwayIndex];
                    RestoreParcels(airway);
                    Junction inlet = Junctions[GetJunctionIndex(airway.StartJunction)];
                    // The rock has been exposed to the present air for TimeEquillibrium hours,
                    // or since the inflow of the junction changed.
                    double elapsed = inlet.ConditionChanged ? inlet.TimeIntervalIncrement + TimeIncrement : TimeEquillibrium * 3600.0;
                    MF2_KALPHA(elapsed, airway.AverageTemperature, &factor, &specificHeat, airwayIndex);
                    // A zero coefficient would make MF2_COLUMN divide zero by zero.
                    airway.CoeffOfAge = Math.Max(airway.Biot * (1.0 - factor), 1.0E-9);
                }

                for (int airwayIndex = 0; airwayIndex < NumOfAirways; airwayIndex++)
                {
                    if (!MoveAir(airwayIndex))
                    {
                        return false;
                    }
                }

                bool junctionsSettled = true;
                for (int junctionIndex = 0; junctionIndex < NumOfJunctions; junctionIndex++)
                {
                    Junction junction = Junctions[junctionIndex];
                    temperatures[junctionIndex] = junction.Temperature;
                    concentrations[junctionIndex] = junction.ContamConcentration;
                    MixJunction(junctionIndex);
                    junctionsSettled &= Math.Abs(junction.Temperature - temperatures[junctionIndex]) <= TemperatureCriteria &&
                        Math.Abs(junction.ContamConcentration - concentrations[junctionIndex]) <= FumeCriteria / 100.0;
                }

                MF2_PARAM();
                MF_NVP2();
                for (int airwayIndex = 0; airwayIndex < NumOfAirways; airwayIndex++)
                {
                    Airways[airwayIndex].FlowRateDelta = Airways[airwayIndex].FlowRate;
                }
                // TransientState 1 keeps the flows of the steady state (concentrations only).
                if (TransientState != 1 && !BalanceMeshes(true))
                {
                    return false;
                }

                converged = junctionsSettled && SumOfNVPCorrection <= 0.0002 * NumOfMeshes;
                for (int airwayIndex = 0; airwayIndex < NumOfAirways; airwayIndex++)
                {
                    Airway airway = Airways[airwayIndex];
                    airway.FlowRateDelta = airway.FlowRate - airway.FlowRateDelta;
                    airway.FlowRateDamped = (airway.FlowRateBkp + airway.FlowRate) / 2.0;
                    converged &= Math.Abs(airway.FlowRateDelta) <= Math.Max(1.0, 0.001 * Math.Abs(airway.FlowRate));
                }
                if (double.IsNaN(SumOfNVPCorrection))
                {
                    CLogger.LogMsg(LogSeverityLevel.ERROR, "\r\n * ERROR *  THE DYNAMIC ITERATION BROKE DOWN AT " + TimeAfterEvent.ToString("0.00") + " MIN. AFTER EVENT.\r\n", true);
                    return false;
                }
            }
            if (!converged)
            {
                CLogger.LogMsg(LogSeverityLevel.WARNING, "\r\n * WARNING *  THE STEP AT " + TimeAfterEvent.ToString("0.00") + " MIN. AFTER EVENT DID NOT CONVERGE WITHIN " + MaxDynamicIterations.ToString("0") + " DYNAMIC ITERATIONS.\r\n");
            }

            // The mass of each front parcel, for MF2_DTTR when the airway turns round.
            for (int airwayIndex = 0; airwayIndex < NumOfAirways; airwayIndex++)
            {
                Airway airway = Airways[airwayIndex];
                if (airway.ControlVolumeDataIndex < 0) continue;
                ControlVolumeData volume = ControlVolumes[airway.ControlVolumeDataIndex];
                bool whole = airway.ControlVolumeDataCount == 0;
                volume.AirMassFirstSegment = ParcelMass(airwayIndex, whole ? airway.RoadBegTemperature : volume.AirTempFirstSegment,
                    airway.Length - (whole ? 0.0 : volume.Iteration[0].Length));
            }

            reversal = 0;
            MF2_DTTR(&reversal, 1);
            if (reversal != 0)
            {
                MF2_FWCTA();
                MeshReformFlag = 1;
            }
            for (int junctionIndex = 0; junctionIndex < NumOfJunctions; junctionIndex++)
            {
                MixJunction(junctionIndex);
            }
            if (NumOfFires > 0)
            {
                SmokeRollback();
            }

            TimeAfterEvent += stepMinutes;
            foreach (Junction junction in Junctions)
            {
                if (junction.ConditionChanged) junction.TimeIntervalIncrement += TimeIncrement;
            }

            DynamicIterationAccumulatedTime += stepMinutes;
            if (DynamicIterationAccumulatedTime >= TimeIntervalForReport - 1.0E-6)
            {
                DynamicIterationAccumulatedTime -= TimeIntervalForReport;
                // A shorter interval set during the run starts afresh.
                if (DynamicIterationAccumulatedTime >= TimeIntervalForReport) DynamicIterationAccumulatedTime = 0.0;
                ReportState(TimeAfterEvent.ToString("0.00") + " MIN. AFTER EVENT");
                ReportDetailedJunctions();
            }
            if (Math.Floor(TimeAfterEvent / TimeIntervalForVerboseReport + 1.0E-6) > Math.Floor((TimeAfterEvent - stepMinutes) / TimeIntervalForVerboseReport + 1.0E-6))
            {
                ReportStep(converged);
            }
            return true;
        }

        /// <summary>
        /// Moves the air of one airway by one step (see DoMFire2). The parcels run from the front
        /// one, [Iteration[0].Length, L] with mass AirMassFirstSegment, rear temperature
        /// AirTempFirstSegment and the RoadEnd values, back to the start; parcel k + 1 lies behind
        /// interface k: [Iteration[k + 1].Length, Iteration[k].Length] with Iteration[k]'s mass,
        /// concentrations and front temperature and rear temperature AirTempRearSegment[k];
        /// Iteration[ControlVolumeDataCount].Length is 0. Along a parcel the air cools or warms
        /// towards the rock as MF2_COLUMN takes it, Tr + (T0 - Tr) e^(Zx). An airway gets its slot of
        /// ControlVolumes when its inflow first differs from the air in it; until then it holds
        /// the air of the steady state, as ControlVolumeDataFlag 1 says of the front parcel.
        /// False when more than NMZ airways need a slot.
        /// </summary>
        private unsafe bool MoveAir(int airwayIndex)
        {
            Airway airway = Airways[airwayIndex];
            Junction inlet = Junctions[GetJunctionIndex(airway.StartJunction)];
            double flow = airway.FlowRateDamped;
            double temperature = inlet.Temperature;
            double contaminant = inlet.ContamConcentration;
            double methane = inlet.CH4Concentration;
            double emission = airway.CH4EmissionRateAirway + airway.CH4EmissionRateSurfArea * airway.Perimeter * airway.Length;
            double length = 0.0;

            Fire fire = Fires.Find(candidate => candidate.AirwayNo == airway.Number);
            if (fire != null)
            {
                BurnInflow(fire, flow, ref temperature, ref contaminant);
            }

            if (airway.ControlVolumeDataIndex < 0)
            {
                if (Math.Abs(temperature - airway.RoadBegTemperature) <= TemperatureCriteria &&
                    Math.Abs(contaminant - airway.RoadEndContamConc) <= FumeCriteria / 100.0 &&
                    Math.Abs(methane + emission / flow - airway.RoadEndCH4Conc) <= CH4Criteria / 100.0)
                {
                    return true;
                }
                if (LastControlVolumeIndex >= NMZ)
                {
                    CLogger.LogMsg(LogSeverityLevel.ERROR, "\r\n * ERROR *  MORE THAN " + NMZ.ToString("0") + " AIRWAYS NEED CONTROL VOLUMES.\r\n", true);
                    return false;
                }
                airway.ControlVolumeDataIndex = LastControlVolumeIndex++;
                airway.ControlVolumeDataCount = airway.ControlVolumeDataCountBkp = 0;
                airway.ControlVolumeDataFlag = airway.ControlVolumeDataFlagBkp = 1;
                ControlVolumes[airway.ControlVolumeDataIndex].Iteration[0].Length = ControlVolumes[airway.ControlVolumeDataIndex].IterationBkp[0].Length = 0.0;
                if (!inlet.ConditionChanged)
                {
                    inlet.ConditionChanged = true;
                    inlet.TimeIntervalIncrement = 0.0;
                }
            }

            ControlVolumeData volume = ControlVolumes[airway.ControlVolumeDataIndex];
            int count = airway.ControlVolumeDataCount;
            double specificHeat = 0.2376 + 0.000024 * airway.AverageTemperature;
            double exponent = -airway.ThermalConductivity * airway.CoeffOfAge * airway.Perimeter * airway.Perimeter /
                (ReferenceDensity * flow * specificHeat * 120.0 * airway.CrossSectionalArea);
            bool steady = airway.ControlVolumeDataFlag == 1;

            // The parcels from the front (0) to the start, with their rear positions before the step.
            int parcels = count + 1;
            double[] mass = new double[12];
            double[] fume = new double[12];
            double[] gas = new double[12];
            double[] rear = new double[12];
            double[] position = new double[12];
            rear[0] = count > 0 ? volume.AirTempFirstSegment : airway.RoadBegTemperature;
            position[0] = count > 0 ? volume.Iteration[0].Length : 0.0;
            mass[0] = ParcelMass(airwayIndex, rear[0], airway.Length - position[0]);
            fume[0] = airway.RoadEndContamConc;
            gas[0] = airway.RoadEndCH4Conc;
            for (int parcel = 1; parcel < parcels; parcel++)
            {
                mass[parcel] = volume.Iteration[parcel - 1].AirMass;
                fume[parcel] = volume.Iteration[parcel - 1].FumeConc;
                gas[parcel] = volume.Iteration[parcel - 1].CH4Conc;
                rear[parcel] = volume.AirTempRearSegment[parcel - 1];
                position[parcel] = volume.Iteration[parcel].Length;
            }
            // Methane from the walls: each parcel gains its share over the step (the steady air
            // at the front already holds it).
            for (int parcel = steady ? 1 : 0; parcel < parcels; parcel++)
            {
                gas[parcel] += emission * TimeIncrement / (60.0 * airway.CrossSectionalArea * airway.Length);
            }

            // The mass of the step leaves at the front ...
            double moved = ReferenceDensity * flow * TimeIncrement / 60.0;
            double left = moved;
            int gone = 0;
            while (gone < parcels && mass[gone] <= left)
            {
                left -= mass[gone];
                gone++;
            }
            if (gone < parcels) mass[gone] -= left;
            if (gone > 0) steady = false;
            parcels -= gone;
            ShiftParcels(gone, parcels, mass, fume, gas, rear, position);

            // ... and enters at the start.
            mass[parcels] = moved;
            fume[parcels] = contaminant;
            gas[parcels] = methane;
            rear[parcels] = temperature;
            position[parcels] = 0.0;
            parcels++;

            // At most 10 parcels (9 interfaces and the 0 at the start): the neighbours of least
            // mass are joined, those of the same air first.
            while (parcels > 10)
            {
                int join = 0;
                double best = double.MaxValue;
                for (int parcel = 0; parcel < parcels - 1; parcel++)
                {
                    double cost = mass[parcel] + mass[parcel + 1];
                    if (Math.Abs(fume[parcel] - fume[parcel + 1]) > FumeCriteria / 100.0 || Math.Abs(gas[parcel] - gas[parcel + 1]) > CH4Criteria / 100.0) cost += 1.0E30;
                    if (cost < best)
                    {
                        best = cost;
                        join = parcel;
                    }
                }
                double total = mass[join] + mass[join + 1];
                fume[join] = (fume[join] * mass[join] + fume[join + 1] * mass[join + 1]) / total;
                gas[join] = (gas[join] * mass[join] + gas[join + 1] * mass[join + 1]) / total;
                rear[join] = (rear[join] * mass[join] + rear[join + 1] * mass[join + 1]) / total;
                position[join] = position[join + 1];
                mass[join] = total;
                if (join == 0) steady = false;
                ShiftParcels(0, join + 1, mass, fume, gas, rear, position);
                parcels--;
            }

            // The parcels are laid out from the start; the one that reaches the end is the new
            // front parcel, those ahead of it have left the airway.
            double at = 0.0;
            int front = 0;
            for (int parcel = parcels - 1; parcel >= 0; parcel--)
            {
                rear[parcel] = Relax(airway, rear[parcel], exponent * Math.Max(0.0, at - position[parcel]));
                position[parcel] = at;
                if (parcel == 0) break;
                volume.Iteration[parcel - 1].AirMass = mass[parcel];
                MF2_COLUMN(rear[parcel], &length, airwayIndex, airway.ControlVolumeDataIndex, parcel - 1);
                if (at + length >= airway.Length)
                {
                    front = parcel;
                    steady = false;
                    break;
                }
                at += length;
            }

            int interfaces = parcels - 1 - front;
            for (int parcel = front + 1; parcel < parcels; parcel++)
            {
                ControlVolumeIterationData slice = volume.Iteration[parcel - front - 1];
                slice.AirMass = mass[parcel];
                slice.FumeConc = fume[parcel];
                slice.CH4Conc = gas[parcel];
                slice.Length = position[parcel - 1];
                slice.Temperature = Relax(airway, rear[parcel], exponent * (position[parcel - 1] - position[parcel]));
                volume.AirTempRearSegment[parcel - front - 1] = rear[parcel];
            }
            volume.Iteration[interfaces].Length = 0.0;
            volume.AirTempFirstSegment = rear[front];
            if (!steady)
            {
                airway.RoadEndTemperature = Relax(airway, rear[front], exponent * (airway.Length - position[front]));
            }
            airway.RoadEndContamConc = fume[front];
            airway.RoadEndCH4Conc = gas[front];
            airway.RoadBegTemperature = temperature;
            airway.ControlVolumeDataCount = interfaces;
            airway.ControlVolumeDataFlag = steady ? 1 : 0;
            return true;
        }

        /// <summary>
        /// Drops the first parcels of the lists (from start) so that the count parcels after them
        /// move to the front.
        /// </summary>
        private static void ShiftParcels(int start, int count, double[] mass, double[] fume, double[] gas, double[] rear, double[] position)
        {
            if (start == 0) return;
            foreach (double[] values in new double[][] { mass, fume, gas, rear, position })
            {
                Array.Copy(values, start, values, 0, count);
            }
        }

        /// <summary>
        /// Temperature of air that started at temperature and went on x with the exponent zx (the
        /// product of MF2_COLUMN's Z and x): Tr + (T - Tr) e^(zx), no change left beyond zx = -25.
        /// </summary>
        private static double Relax(Airway airway, double temperature, double zx)
        {
            return airway.RockTemperature + (temperature - airway.RockTemperature) * (zx > -25.0 ? Math.Exp(zx) : 0.0);
        }

        /// <summary>
        /// Mass of the air over length of the airway behind the rear temperature, as MF2_COLUMN
        /// lays it out: density 2116.8 / (53.34 (T + 460)) along Tr + (T0 - Tr) e^(Zx).
        /// </summary>
        private double ParcelMass(int airwayIndex, double temperature, double length)
        {
            Airway airway = Airways[airwayIndex];
            double specificHeat = 0.2376 + 0.000024 * airway.AverageTemperature;
            double exponent = -airway.ThermalConductivity * airway.CoeffOfAge * airway.Perimeter * airway.Perimeter /
                (ReferenceDensity * airway.FlowRateDamped * specificHeat * 120.0 * airway.CrossSectionalArea);
            double rock = airway.RockTemperature + 460.0;
            double ratio = (rock + (Relax(airway, temperature, exponent * length) - airway.RockTemperature)) / (rock + temperature - airway.RockTemperature);
            double integral = length / rock - (Math.Abs(ratio - 1.0) > 0.0001 ? Math.Log(ratio) / (rock * exponent) : 0.0);
            return integral * 2116.8 * airway.CrossSectionalArea / 53.34;
        }

        /// <summary>
        /// The fire at the start of its airway at the end of this step: its heat (plain: HeatInput
        /// reached over TransitionTime; t-squared: TsquareFire; heat release data: LocateHRR, the
        /// times in seconds) heats the air by the enthalpy balance with cp = 0.2376 + 2.4E-5 T, and
        /// its contaminant (ContamFlowRate at ContamConcentration, in the share of its full heat)
        /// fouls it. When the oxygen the heat needs (HeatPerCuFtO2) is more than the air can give
        /// down to O2ConcLeavingFire, the fire is fuel-rich: heat and contaminant follow the oxygen.
        /// </summary>
        private void BurnInflow(Fire fire, double flow, ref double temperature, ref double contaminant)
        {
            double minutes = TimeAfterEvent + TimeIncrement / 60.0 - FireStartTimes[fire.AirwayNo];
            double heat;
            double fullHeat = 0.0;
            if (fire.FireType == FireType.TSquaredFire)
            {
                heat = TsquareFire(minutes, fire);
                fullHeat = fire.Qmax;
            }
            else if (fire.HeatReleaseData.Count > 0)
            {
                heat = LocateHRR((float)(minutes * 60.0), fire);
                foreach (HeatRelease record in fire.HeatReleaseData) fullHeat = Math.Max(fullHeat, record.Value * 56.87);
            }
            else
            {
                heat = fire.HeatInput * Math.Min(1.0, minutes / fire.TransitionTime);
                fullHeat = fire.HeatInput;
            }
            double fouling = fire.ContamFlowRate * fire.ContamConcentration / 100.0 * (fullHeat != 0.0 ? heat / fullHeat : 0.0);

            fire.O2BehindFire = 20.95;
            if (fire.HeatPerCuFtO2 > 0.0)
            {
                double oxygen = Math.Max(0.0, flow * (0.2095 - fire.O2ConcLeavingFire / 100.0));
                if (heat / fire.HeatPerCuFtO2 > oxygen)
                {
                    heat = oxygen * fire.HeatPerCuFtO2;
                    fouling = oxygen * fire.ContamPerCuFtO2;
                }
                fire.O2BehindFire -= heat / fire.HeatPerCuFtO2 / flow * 100.0;
            }
            fire.ReducedHeatInput = heat;
            temperature = -9900.0 + Math.Sqrt(Math.Pow(9900.0 + temperature, 2) + 2.0 * heat / (flow * ReferenceDensity * 2.4E-5));
            contaminant += fouling / flow;
            fire.TemperatureBehindFire = temperature;
        }

        /// <summary>
        /// Copies the parcels of the airway at the start of the step into the Bkp set.
        /// </summary>
        private void BackUpParcels(Airway airway)
        {
            if (airway.ControlVolumeDataIndex < 0) return;
            ControlVolumeData volume = ControlVolumes[airway.ControlVolumeDataIndex];
            airway.ControlVolumeDataCountBkp = airway.ControlVolumeDataCount;
            airway.ControlVolumeDataFlagBkp = airway.ControlVolumeDataFlag;
            volume.AirTempFirstSegmentBkp = volume.AirTempFirstSegment;
            for (int slice = 0; slice < volume.Iteration.Length; slice++)
            {
                CopySlice(volume.Iteration[slice], volume.IterationBkp[slice]);
                volume.AirTempRearSegmentBkp[slice] = volume.AirTempRearSegment[slice];
            }
        }

        /// <summary>
        /// Each dynamic iteration starts again from the airway's state at the start of the step.
        /// </summary>
        private void RestoreParcels(Airway airway)
        {
            airway.RoadBegTemperature = airway.RoadBegTemperatureBkp;
            airway.RoadEndTemperature = airway.RoadEndTemperatureBkp;
            airway.RoadEndContamConc = airway.RoadEndContamConcBkp;
            airway.RoadEndCH4Conc = airway.RoadEndCH4ConcBkp;
            if (airway.ControlVolumeDataIndex < 0) return;
            ControlVolumeData volume = ControlVolumes[airway.ControlVolumeDataIndex];
            airway.ControlVolumeDataCount = airway.ControlVolumeDataCountBkp;
            airway.ControlVolumeDataFlag = airway.ControlVolumeDataFlagBkp;
            volume.AirTempFirstSegment = volume.AirTempFirstSegmentBkp;
            for (int slice = 0; slice < volume.Iteration.Length; slice++)
            {
                CopySlice(volume.IterationBkp[slice], volume.Iteration[slice]);
                volume.AirTempRearSegment[slice] = volume.AirTempRearSegmentBkp[slice];
            }
        }

        private static void CopySlice(ControlVolumeIterationData source, ControlVolumeIterationData target)
        {
            target.Length = source.Length;
            target.Temperature = source.Temperature;
            target.FumeConc = source.FumeConc;
            target.CH4Conc = source.CH4Conc;
            target.AirMass = source.AirMass;
        }

        /// <summary>
        /// The detail of each junction asked for by a ShowDetailedJunctionOutputEvent (the airways
        /// entering it carry CollectDetailedData): the air each entering airway brings and what
        /// the junction makes of it.
        /// </summary>
        private void ReportDetailedJunctions()
        {
            foreach (Junction junction in Junctions)
            {
                List<Airway> entering = Airways.FindAll(airway => airway.EndJunction == junction.Number);
                if (!entering.Exists(airway => airway.CollectDetailedData)) continue;
                string heading = "DETAILED OUTPUT FOR JUNCTION " + junction.Number.ToString("0") + ": T = " + ConvertOutputUnits(ConversionType.Temperature, junction.Temperature).ToString("0.00") +
                    ", FUME = " + (junction.ContamConcentration * 100.0).ToString("0.00000") + " %, CH4 = " + (junction.CH4Concentration * 100.0).ToString("0.00000") +
                    " %, Q = " + ConvertOutputUnits(ConversionType.Airflow, junction.TotalAirFlow).ToString("0.0");
                COutput.OutMsg("\r\n " + heading + "\r\n   ENTERING AIRWAY           Q      T-END   FUME(%)    CH4(%)\r\n");
                COutput.OutData("\"" + heading + "\"\r\n");
                foreach (Airway airway in entering)
                {
                    double[] values =
                    {
                        ConvertOutputUnits(ConversionType.Airflow, airway.FlowRate),
                        ConvertOutputUnits(ConversionType.Temperature, airway.RoadEndTemperature),
                        airway.RoadEndContamConc * 100.0,
                        airway.RoadEndCH4Conc * 100.0
                    };
                    COutput.OutMsg(RJ(airway.Number.ToString("0"), 18) + RJ(values[0].ToString("0.0"), 12) + RJ(values[1].ToString("0.00"), 11) + RJ(values[2].ToString("0.00000"), 10) + RJ(values[3].ToString("0.00000"), 10) + "\r\n");
                    COutput.OutData(junction.Number.ToString("0") + "," + airway.Number.ToString("0") + "," + string.Join(",", Array.ConvertAll(values, value => value.ToString("G8"))) + "\r\n");
                }
            }
        }

        /// <summary>
        /// The verbose report of a step: the dynamic iterations and the fires.
        /// </summary>
        private void ReportStep(bool converged)
        {
            COutput.OutMsg("\r\n " + TimeAfterEvent.ToString("0.00") + " MIN. AFTER EVENT: " + DynamicIterationCounter.ToString("0") + " DYNAMIC ITERATION(S)" +
                (converged ? "" : " (NOT CONVERGED)") + ", NVP CORRECTION " + SumOfNVPCorrection.ToString("0.000000") + "\r\n");
            foreach (Fire fire in Fires)
            {
                COutput.OutMsg("   FIRE IN AIRWAY " + fire.AirwayNo.ToString("0") + ": HEAT " + ConvertOutputUnits(ConversionType.HeatInput, fire.ReducedHeatInput).ToString("0.000E+00") +
                    ", TEMPERATURE BEHIND FIRE " + ConvertOutputUnits(ConversionType.Temperature, fire.TemperatureBehindFire).ToString("0.00") +
                    ", O2 BEHIND FIRE " + fire.O2BehindFire.ToString("0.00") + " %" + (fire.HasSmokeRollback ? ", SMOKE ROLLBACK " + fire.LengthOfRollback.ToString("0.00") : "") + "\r\n");
            }
        }
    }
}
