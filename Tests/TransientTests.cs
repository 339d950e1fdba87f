/*
 * Runs the engine's transient fire simulation and checks the reported output and the live
 * configuration objects. A nested Run wraps one engine, loads an XML configuration and collects
 * every callback into lists that the tests read afterwards. Configurations come from the example
 * file, with its time span and report intervals rewritten by text replacement, or from a generated
 * five-junction network with optional fires. A test either runs the engine threaded with
 * RunSimulation and polls its state, or begins it synchronously and steps it 15 s at a time,
 * checking airways and junctions between steps. Events are queued on the engine before the run
 * begins, except the continue event, which is added while the run is paused.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using MFireDLL;
using Xunit;

namespace MFire.Tests
{
    /// <summary>
    /// The fire over time (DoMFire2 and the events of a run) through the engine, threaded and in
    /// steps, on the example network and on a small level network of airways 1000 ft long and
    /// 100 ft2 in section, all at 60 F.
    /// </summary>
    public class TransientTests
    {
        /// <summary>An engine with everything it reports collected.</summary>
        private sealed class Run : IDisposable
        {
            public readonly MFireEngine Engine = new MFireEngine();
            public readonly StringBuilder Output = new StringBuilder();
            public readonly StringBuilder Data = new StringBuilder();
            /// <summary>
            /// Ticks and States are appended from their callbacks without a lock, unlike the two
            /// text builders.
            /// </summary>
            public readonly List<double> Ticks = new List<double>();
            public readonly List<EngineState> States = new List<EngineState>();
            public readonly List<Dictionary<string, object>> Monitors = new List<Dictionary<string, object>>();
            /// <summary>
            /// Engine time in minutes at each monitor publication, kept index for index with
            /// Monitors so a test can pick out the snapshot published at a given time.
            /// </summary>
            public readonly List<double> MonitorTimes = new List<double>();
            /// <summary>
            /// Counts model publications; the pause test expects it to rise by one at the model
            /// query.
            /// </summary>
            public int Models;
            /// <summary>
            /// The text handlers are kept in fields so that Dispose can unregister the same
            /// delegate instances that were registered.
            /// </summary>
            private readonly OutputEventHandler onOutput;
            private readonly OutputEventHandler onData;

            public Run(string xml)
            {
                // Each append locks the builder itself, since a threaded run can raise these
                // callbacks off the test thread.
                onOutput = text => { lock (Output) Output.Append(text); };
                onData = text => { lock (Data) Data.Append(text); };
                Engine.RegisterOutputCallback(onOutput);
                Engine.RegisterDataReportCallback(onData);
                Engine.RegisterEngineTickCallback(time => Ticks.Add(time));
                Engine.RegisterEngineStateChangedCallback(state => States.Add(state));
                // GetTime is read inside the callback, so each snapshot is paired with the engine
                // time at which it was published.
                Engine.RegisterEngineMonitorPublishedCallback(model => { Monitors.Add(model); MonitorTimes.Add(Engine.GetTime()); });
                Engine.RegisterEngineModelPublishedCallback(model => Models++);
                // A configuration that fails to load fails the test here, at construction.
                Assert.True(Engine.LoadConfigFromString(xml, ConfigType.XML));
            }

            /// <summary>
            /// Tests keep Airway objects taken from this across steps and see their values change,
            /// so the engine updates these objects in place.
            /// </summary>
            public MFireConfig Config { get { return Engine.GetConfig(); } }

            /// <summary>
            /// List.Find gives null when no junction has the number.
            /// </summary>
            public Junction Junction(int number) { return Config.Junctions.Find(junction => junction.Number == number); }

            public Airway Airway(int number) { return Config.Airways.Find(airway => airway.Number == number); }

            /// <summary>Steps of 15 s up to the time (min), calling after each step.</summary>
            public void StepTo(double minutes, Action afterStep = null)
            {
                // The 1e-9 tolerance stops a time such as 0.7499999 from forcing an extra step,
                // and a time already reached takes no step. From 0, StepTo(0.75) takes three 15 s
                // steps.
                while (Engine.GetTime() < minutes - 1.0E-9)
                {
                    Engine.SyncRunSimulation(15000);
                    afterStep?.Invoke();
                }
            }

            public void WaitFor(EngineState state)
            {
                // Polls every 20 ms for up to 60 s, then asserts, so a state that is never reached
                // fails with the actual state instead of hanging.
                DateTime deadline = DateTime.Now.AddSeconds(60);
                while (Engine.GetEngineState() != state && DateTime.Now < deadline) Thread.Sleep(20);
                Assert.Equal(state, Engine.GetEngineState());
            }

            public void Dispose()
            {
                // Ends any run still going; the tick, state and publish handlers stay registered.
                Engine.EndSimulation();
                Engine.UnregisterOutputCallback(onOutput);
                Engine.UnregisterDataReportCallback(onData);
            }
        }

        /// <summary>The example with a shorter time span and report intervals.</summary>
        private static string Example(double timeSpan, double reportInterval)
        {
            // Each Replace only acts where the example holds exactly these elements; Example(2,
            // 0.5) turns TimeSpan 120.0 into 2 and both report intervals into 0.5.
            return File.ReadAllText(ConfigTests.Example("example.xml"))
                .Replace("<TimeSpan>120.0</TimeSpan>", "<TimeSpan>" + timeSpan + "</TimeSpan>")
                .Replace("<TimeIntervalForReport>15.0</TimeIntervalForReport>", "<TimeIntervalForReport>" + reportInterval + "</TimeIntervalForReport>")
                .Replace("<TimeIntervalForVerboseReport>15.0</TimeIntervalForVerboseReport>", "<TimeIntervalForVerboseReport>" + reportInterval + "</TimeIntervalForVerboseReport>");
        }

        /// <summary>
        /// Level network, all at 60 F: intake 1 (1->2), 2 (2->3), 3 (2->4), crosscut 6 (3->4), 4 (3->5),
        /// 5 (4->5) and the main fan 7 (5->1); fires (airway: heat, transition, extra XML) optional.
        /// </summary>
        private static string Network(string fires = "", double resistance2 = 1.0)
        {
            // Each row is number, start junction, end junction and resistance; resistance2 sets
            // airway 2 so a test can slow the air past a fire there. Fan airway 7 has resistance
            // 0.
            double[][] airways =
            {
                new double[] { 1, 1, 2, 1 }, new double[] { 2, 2, 3, resistance2 }, new double[] { 3, 2, 4, 2 }, new double[] { 4, 3, 5, 2 },
                new double[] { 5, 4, 5, 1 }, new double[] { 6, 3, 4, 4 }, new double[] { 7, 5, 1, 0 }
            };
            string xml = "<?xml version=\"1.0\" encoding=\"utf-8\"?><MFireConfig><Airways>";
            foreach (double[] airway in airways)
            {
                // Airway 7 alone gets Type 1, the fan; every airway shares the same length, area,
                // perimeter, thermal data and 60 F rock.
                xml += "<Airway><Number>" + airway[0] + "</Number><StartJunction>" + airway[1] + "</StartJunction><EndJunction>" + airway[2] + "</EndJunction><Type>" +
                    (airway[0] == 7 ? 1 : 0) + "</Type><Resistance>" + airway[3] + "</Resistance><FlowRate>50000</FlowRate><FrictionFactor>50</FrictionFactor><Length>1000</Length>" +
                    "<CrossSectionalArea>100</CrossSectionalArea><Perimeter>40</Perimeter><ThermalDefusivity>0.04</ThermalDefusivity><ThermalConductivity>1.5</ThermalConductivity>" +
                    "<CH4EmissionRateAirway>0</CH4EmissionRateAirway><CH4EmissionRateSurfArea>0</CH4EmissionRateSurfArea><RockTemperature>60</RockTemperature></Airway>";
            }
            xml += "</Airways><Junctions>";
            // Junction 1 alone is open to the atmosphere and is the StartJunction below, where fan
            // airway 7 returns the air.
            for (int number = 1; number <= 5; number++)
            {
                xml += "<Junction><Number>" + number + "</Number><Temperature>60</Temperature><Elevation>0</Elevation><CH4InitialConc>0</CH4InitialConc><IsInAtmosphere>" +
                    (number == 1 ? "true" : "false") + "</IsInAtmosphere></Junction>";
            }
            // The fan curve has three points of flow and pressure. TimeIncrement 15 and report
            // intervals of 0.5 min line up with StepTo's 15 s steps and the report times the tests
            // look for, and TimeSpan 10 is longer than any test steps.
            return xml + "</Junctions><Fans><Fan><AirwayNo>7</AirwayNo><DataCount>3</DataCount><Data>" +
                "<FanDataPoint><AirFlowData>50000</AirFlowData><PressureData>8</PressureData></FanDataPoint>" +
                "<FanDataPoint><AirFlowData>100000</AirFlowData><PressureData>6</PressureData></FanDataPoint>" +
                "<FanDataPoint><AirFlowData>150000</AirFlowData><PressureData>3</PressureData></FanDataPoint></Data></Fan></Fans><Fires>" + fires + "</Fires>" +
                "<InputUnits>Imperial</InputUnits><ReferenceTemperature>60</ReferenceTemperature><MaxTemperatureIterations>10</MaxTemperatureIterations>" +
                "<MaxDynamicIterations>10</MaxDynamicIterations><TimeIncrement>15</TimeIncrement><TimeSpan>10</TimeSpan><OutputDetail>0</OutputDetail>" +
                "<TimeIntervalForReport>0.5</TimeIntervalForReport><TimeIntervalForVerboseReport>0.5</TimeIntervalForVerboseReport><FanCurveBoundry>1</FanCurveBoundry>" +
                "<StartJunction>1</StartJunction><StartJunctionTemperature>60</StartJunctionTemperature><TimeEquillibrium>720</TimeEquillibrium>" +
                "<FumeCriteria>0.001</FumeCriteria><CH4Criteria>0.001</CH4Criteria><TemperatureCriteria>0.01</TemperatureCriteria>" +
                "<PressureDropWarningLimit>0.01</PressureDropWarningLimit><FumeWarningLimit>0.01</FumeWarningLimit><CH4WarningLimit>1.0</CH4WarningLimit>" +
                "<TemperatureLimit>120</TemperatureLimit></MFireConfig>";
        }

        /// <summary>
        /// Builds one fire; extra adds kind-specific elements inside the Fire element. With
        /// TransitionTime 2, a plain fire of 50000 is at 37500 after 1.5 min.
        /// </summary>
        private static string Fire(int airway, double heat, string extra = "")
        {
            return "<Fire><AirwayNo>" + airway + "</AirwayNo><ContamFlowRate>100</ContamFlowRate><ContamConcentration>50</ContamConcentration><HeatInput>" + heat +
                "</HeatInput><StandardAirFlow>50000</StandardAirFlow><TransitionTime>2</TransitionTime>" + extra + "</Fire>";
        }

        /// <summary>
        /// Reads model[table][key][field] from a nested snapshot, such as Junctions, Junction_3,
        /// Temperature; a missing key throws KeyNotFoundException and a wrong type throws
        /// InvalidCastException.
        /// </summary>
        private static double Value(Dictionary<string, object> model, string table, string key, string field)
        {
            return Convert.ToDouble(((Dictionary<string, object>)((Dictionary<string, object>)model[table])[key])[field]);
        }

        [Fact]
        public void ExampleRunsToCompletionAndEndsInTheFinalSteadyState()
        {
            using (Run run = new Run(Example(2, 0.5)))
            {
                run.Engine.SetDelay(1000);
                // Metric output units are what make the final table head its flows Q(M3/S).
                run.Engine.SetOutputUnits(EngineeringUnits.Metric);
                // A shorter step from 1 min: the run's time after event keeps up with the engine.
                run.Engine.AddChangeTimeIncrementEvent(1.0, 5);
                run.Engine.RunSimulation();
                run.WaitFor(EngineState.STOPPED);

                // The state callback sees exactly RUNNING, COMPLETED and STOPPED, in that order,
                // so completing the time span is a state of its own before stopping.
                Assert.Equal(new[] { EngineState.RUNNING, EngineState.COMPLETED, EngineState.STOPPED }, run.States.ToArray());
                Assert.True(run.Ticks.Count > 0 && run.Ticks.Last() >= 2.0);
                // At least one monitor per step: four 15 s steps to 1 min, twelve 5 s steps to 2
                // min, and one more.
                Assert.True(run.Monitors.Count >= 4 + 12 + 1);
                string output = run.Output.ToString();
                string data = run.Data.ToString();
                Assert.Contains("NON-STEADY STATE SIMULATION OUTPUT", data);
                Assert.Contains("\"0.50 MIN. AFTER EVENT\"", data);
                Assert.Contains("1.50 MIN. AFTER EVENT: ", output);
                Assert.Contains("SIMULATION STEP WAS CHANGED", output);
                // Only the text after the final steady state heading is searched, so Q(M3/S) must
                // be in that table; a missing heading gives IndexOf -1 and Substring throws.
                Assert.Contains("Q(M3/S)", output.Substring(output.IndexOf("FINAL STEADY STATE AT 2.00 MIN. AFTER EVENT")));

                // The engine now holds the final steady state: the fire at full power downstream.
                MFireConfig final = run.Config;
                Assert.Equal(2.0, final.TimeAfterEvent, 6);
                // Junction 3 is the fire airway's end and junction 2 its start, so smoke must
                // reach the one and never the other.
                Assert.True(run.Junction(3).ContamConcentration > 0.0008);
                Assert.Equal(0.0, run.Junction(2).ContamConcentration);
                // Every queued event, including the step change at 1 min, has been consumed by the
                // end.
                Assert.Empty(run.Engine.GetEventQueue());
            }
        }

        /// <summary>
        /// Parcel transport on the example: the fire's smoke and heat reach its end junction (3) after
        /// A L / Q of airway 2 and never the junctions upstream; each airway's parcels hold its air;
        /// every junction gets exactly the mix of what enters it.
        /// </summary>
        [Fact]
        public void SmokeTravelsWithTheAirAndJunctionsBalance()
        {
            // A 15 min report interval puts no report inside the 6 min run.
            using (Run run = new Run(Example(6, 15)))
            {
                run.Engine.SyncBeginSimulation();
                // Junction 3's temperature before any step, the baseline for detecting the arrival
                // of the heat.
                double before = run.Junction(3).Temperature;
                Airway fireAirway = run.Airway(2);
                // Travel time A L / Q in minutes, with Q in cfm; 100 ft2 times 1000 ft over 50000
                // cfm, for instance, gives 2 min.
                double travel = fireAirway.CrossSectionalArea * fireAirway.Length / fireAirway.FlowRate;
                double arrival = double.NaN;
                run.StepTo(6, () =>
                {
                    MFireConfig config = run.Config;
                    Assert.Equal(0.0, run.Junction(2).ContamConcentration);
                    // Junction 2, upstream of the fire, must hold the same temperature after every
                    // step, to 3 decimals.
                    Assert.Equal(63.1672, run.Junction(2).Temperature, 3);
                    // arrival keeps the time of the first step after which junction 3 has any
                    // contaminant, and by then its temperature must be more than 0.5 degrees above
                    // the baseline.
                    if (double.IsNaN(arrival) && run.Junction(3).ContamConcentration > 0)
                    {
                        arrival = run.Engine.GetTime();
                        Assert.True(run.Junction(3).Temperature > before + 0.5);
                    }

                    // Each junction other than the start junction must pass flow out equal to flow
                    // in and must mix by flow weight. Two airways of 30000 and 20000 cfm arriving
                    // at 0.001 and 0, for instance, give 0.0006 at the junction.
                    foreach (Junction junction in config.Junctions.Where(junction => junction.Number != config.StartJunction))
                    {
                        List<Airway> entering = config.Airways.FindAll(airway => airway.EndJunction == junction.Number);
                        double flow = entering.Sum(airway => airway.FlowRate);
                        Assert.Equal(flow, config.Airways.FindAll(airway => airway.StartJunction == junction.Number).Sum(airway => airway.FlowRate), 6);
                        Assert.Equal(junction.ContamConcentration * flow, entering.Sum(airway => airway.FlowRate * airway.RoadEndContamConc), 9);
                        Assert.Equal(junction.Temperature * flow, entering.Sum(airway => airway.FlowRate * airway.RoadEndTemperature), 3);
                    }

                    // Only airways with control volume data, an index of 0 or more, have parcels
                    // to check.
                    foreach (Airway airway in config.Airways.Where(airway => airway.ControlVolumeDataIndex >= 0))
                    {
                        ControlVolumeData volume = config.ControlVolumes[airway.ControlVolumeDataIndex];
                        // The airway's air mass is its first segment plus its first
                        // ControlVolumeDataCount parcels in Iteration.
                        double mass = volume.AirMassFirstSegment + volume.Iteration.Take(airway.ControlVolumeDataCount).Sum(slice => slice.AirMass);
                        // Ideal gas mass of the airway's volume, A L p / (R T), with 2116.8
                        // lbf/ft2 standard pressure, 53.34 ft lbf/(lb R) for air and the average
                        // temperature in Rankine; the parcels must hold it within 1 percent.
                        double expected = airway.CrossSectionalArea * airway.Length * 2116.8 / (53.34 * (airway.AverageTemperature + 460.0));
                        Assert.InRange(mass / expected, 0.99, 1.01);
                        // The slot just past the last parcel has zero length, which marks where
                        // the airway's parcels end.
                        Assert.Equal(0.0, volume.Iteration[airway.ControlVolumeDataCount].Length);
                    }
                });
                // Smoke must arrive no sooner than the travel time and within one 0.25 min step
                // after it; if it never arrives, arrival stays NaN and InRange fails.
                Assert.InRange(arrival, travel, travel + 0.25);
            }
        }

        [Fact]
        public void StepsGiveTheStateOfTheThreadedRunAtTheSameTime()
        {
            Dictionary<string, object> threaded;
            // Both runs load Example(1, 15), so they start from the same configuration.
            using (Run run = new Run(Example(1, 15)))
            {
                run.Engine.SetDelay(1000);
                run.Engine.RunSimulation();
                run.WaitFor(EngineState.STOPPED);
                // IndexOf(0.75) needs a monitor published at exactly 0.75 min; if there is none it
                // returns -1 and the indexer throws.
                threaded = run.Monitors[run.MonitorTimes.IndexOf(0.75)];
            }
            using (Run run = new Run(Example(1, 15)))
            {
                run.Engine.SyncBeginSimulation();
                // The second run takes three 15 s steps to reach the same time.
                run.StepTo(0.75);
                Dictionary<string, object> stepped = run.Engine.GetSimulationSnapshot();
                foreach (string junction in new[] { "Junction_3", "Junction_5" })
                {
                    // Temperatures must agree to 9 decimals and concentrations to 12, so the
                    // threaded and stepped paths compute the same numbers.
                    Assert.Equal(Value(threaded, "Junctions", junction, "Temperature"), Value(stepped, "Junctions", junction, "Temperature"), 9);
                    Assert.Equal(Value(threaded, "Junctions", junction, "ContamConcentration"), Value(stepped, "Junctions", junction, "ContamConcentration"), 12);
                }
                Assert.Equal(Value(threaded, "Airways", "Airway_2", "FlowRate"), Value(stepped, "Airways", "Airway_2", "FlowRate"), 6);
                // The air entering fire airway 2 is more than 3 degrees warmer than junction 2, so
                // the fire is already heating it at 0.75 min.
                Assert.True(Value(stepped, "Airways", "Airway_2", "RoadBegTemperature") > Value(stepped, "Junctions", "Junction_2", "Temperature") + 3);
            }
        }

        [Fact]
        public void StepsSendTheDataReportAtEachReportInterval()
        {
            using (Run run = new Run(Example(2, 0.5)))
            {
                run.Engine.SyncBeginSimulation();
                // Each table goes out with the step after its report time.
                run.StepTo(1.25);
                Assert.Contains("\"0.50 MIN. AFTER EVENT\"", run.Data.ToString());
                Assert.Contains("\"1.00 MIN. AFTER EVENT\"", run.Data.ToString());
                // The 1.50 table is now due but would only go out with a later step, which this
                // run never takes before Dispose ends it.
                run.StepTo(1.5);
            }
            // The next run's first report holds only its own steady state, not the 1.50 table.
            using (Run run = new Run(Example(2, 0.5)))
            {
                run.Engine.SyncBeginSimulation();
                // Beginning the simulation alone sends the initial report, and none of its tables
                // is an AFTER EVENT table carried over from the previous engine.
                Assert.DoesNotContain("AFTER EVENT", run.Data.ToString());
            }
        }

        /// <summary>
        /// Raising airway 2's resistance turns crosscut 6 (3->4) round: it then runs 4->3, the smoke
        /// it held comes back out at junction 3 newest first, then the clean air of junction 4.
        /// </summary>
        [Fact]
        public void ReversedAirwaySendsItsAirBackInTurn()
        {
            using (Run run = new Run(Network(Fire(2, 50000))))
            {
                // Queued before the run begins: at 2 min airway 2's resistance becomes 10.
                run.Engine.AddAirwayNormalEvent(2.0, 2, 10.0);
                run.Engine.SyncBeginSimulation();
                run.StepTo(2.0);
                Airway crosscut = run.Airway(6);
                double newest = run.Junction(3).ContamConcentration;
                // Junction 3 is smoky at 2 min while the crosscut's outflow is clean, so any smoke
                // that later leaves it toward 3 is air it already held.
                Assert.True(newest > 0 && crosscut.RoadEndContamConc == 0);

                List<double> leaving = new List<double>();
                // Records the crosscut's outflow concentration after each step from the same
                // Airway object, which the engine updates.
                run.StepTo(4.0, () => leaving.Add(crosscut.RoadEndContamConc));
                // After the reversal, start and end are swapped to 4->3 and SimulationReversals
                // counts one.
                Assert.Equal(new[] { 4, 3, 1 }, new[] { crosscut.StartJunction, crosscut.EndJunction, crosscut.SimulationReversals });
                // The flow stays positive; the change of direction is kept by the swapped
                // junctions, not by a negative flow.
                Assert.True(crosscut.FlowRate > 0);
                // The first parcel out is the last one in, equal to junction 3's value when the
                // event came.
                Assert.Equal(newest, leaving[0], 9);
                // Later steps give out older, cleaner air, ending with the clean air of junction
                // 4.
                for (int step = 1; step < leaving.Count; step++) Assert.True(leaving[step] <= leaving[step - 1]);
                Assert.Equal(0.0, leaving.Last());
            }
        }

        /// <summary>
        /// The heat of the fire at 1.5 min, and the contaminant in that share of the full heat:
        /// plain (HeatInput over TransitionTime), t-squared, heat release data (s, kW) and, short of
        /// oxygen, fuel-rich (heat and contaminant as the oxygen allows).
        /// </summary>
        [Theory]
        [InlineData("", 37500.0, 50000.0)]
        [InlineData("<FireType>1</FireType><Tlead>0.5</Tlead><Tmax>2.5</Tmax><Tsteady>3</Tsteady><Tdecay>4</Tdecay><Qmax>40000</Qmax>", 10000.0, 40000.0)]
        [InlineData("<FireType>2</FireType><HeatReleaseData><HeatRelease><Time>0</Time><Value>0</Value></HeatRelease><HeatRelease><Time>60</Time><Value>300</Value></HeatRelease>" +
            "<HeatRelease><Time>120</Time><Value>600</Value></HeatRelease><HeatRelease><Time>180</Time><Value>600</Value></HeatRelease></HeatReleaseData>", 450.0 * 56.87, 600.0 * 56.87)]
        [InlineData("<HeatPerCuFtO2>100</HeatPerCuFtO2><O2ConcLeavingFire>20.9</O2ConcLeavingFire><ContamPerCuFtO2>2</ContamPerCuFtO2>", double.NaN, double.NaN)]
        public void FireGrowsAsItsKindSays(string kind, double heat, double fullHeat)
        {
            // The InlineData values trace as follows. Plain: 50000 x 1.5 / 2 = 37500. T-squared:
            // 40000 x ((1.5 - 0.5) / (2.5 - 0.5))^2 = 10000. Heat release data: halfway between
            // 300 kW at 60 s and 600 kW at 120 s is 450 kW at 90 s, times 56.87 Btu/min per kW.
            using (Run run = new Run(Network(Fire(2, 50000, kind))))
            {
                run.Engine.SyncBeginSimulation();
                run.StepTo(1.5);
                Fire fire = run.Config.Fires[0];
                Airway airway = run.Airway(2);
                // Oxygen the fire can use: the damped flow times the drop from 0.2095 in fresh air
                // to 0.209, the 20.9 percent given as O2ConcLeavingFire.
                double oxygen = airway.FlowRateDamped * (0.2095 - 0.209);
                // A fuel-rich fire makes 2 of contaminant and 100 of heat per unit of oxygen, from
                // ContamPerCuFtO2 and HeatPerCuFtO2. Any other fire makes ContamConcentration 50
                // times its share of full heat, so 50 x 37500 / 50000 = 37.5 for the plain fire.
                double fouling = double.IsNaN(heat) ? oxygen * 2.0 : 50.0 * heat / fullHeat;
                heat = double.IsNaN(heat) ? oxygen * 100.0 : heat;
                Assert.InRange(fire.ReducedHeatInput / heat, 0.999, 1.001);
                // O2 behind the fire is 20.9 when oxygen limits the fire and 20.95 otherwise.
                Assert.Equal(double.IsNaN(fullHeat) ? 20.9 : 20.95, fire.O2BehindFire, 2);
                // Expected temperature where air enters the fire airway, from the reduced heat,
                // the damped flow and the reference density; it is compared to 1 decimal.
                double behind = -9900.0 + Math.Sqrt(Math.Pow(9960.0, 2) + 2.0 * heat / (airway.FlowRateDamped * run.Config.ReferenceDensity * 2.4E-5));
                Assert.Equal(behind, airway.RoadBegTemperature, 1);
                ControlVolumeData volume = run.Config.ControlVolumes[airway.ControlVolumeDataIndex];
                // The last parcel's fume concentration times the damped flow must give the
                // expected contaminant within 0.1 percent.
                Assert.InRange(volume.Iteration[airway.ControlVolumeDataCount - 1].FumeConc * airway.FlowRateDamped / fouling, 0.999, 1.001);
            }
        }
    
        /// <summary>
        /// Air at about 2 m/s (airway 2 at R = 10) past a fire of 200000 Btu/min (3516 kW), whose critical
        /// velocity is about 3 m/s in this airway, lets the smoke roll back.
        /// </summary>
        [Fact]
        public void SlowAirPastAFireLetsTheSmokeRollBack()
        {
            // A resistance of 10 on airway 2 slows its air, and the fire is four times the size
            // used elsewhere.
            using (Run run = new Run(Network(Fire(2, 200000), 10.0)))
            {
                run.Engine.SyncBeginSimulation();
                // Two steps are enough for rollback to be flagged on the fire and written to the
                // output.
                run.StepTo(0.5);
                Assert.True(run.Config.Fires[0].HasSmokeRollback);
                Assert.Contains("SMOKE ROLLBACK OCCURRED", run.Output.ToString());
            }
        }

        /// <summary>
        /// Airway events during a run: a stronger fan curve, a new heat input for the fire, the fire
        /// cleared, a fire started in airway 3 (growing from its time) and a fixed-pressure fan (one
        /// point) in place of the curve.
        /// </summary>
        [Fact]
        public void AirwayEventsChangeTheRun()
        {
            using (Run run = new Run(Network(Fire(2, 50000))))
            {
                // At 0.5 min the fan curve is replaced by one with more pressure at each of the
                // same three flows.
                run.Engine.AddFanEvent(0.5, 7, new List<double> { 50000, 100000, 150000 }, new List<double> { 10, 8, 5 });
                run.Engine.AddChangeFireEvent(1.0, 2, 80000);
                run.Engine.AddClearFireEvent(1.5, 2);
                // A new fire of 30000 in airway 3 at 2.0 min; the assert below shows it grows over
                // 1 min, 30000 x 0.25 at 2.25.
                run.Engine.AddFireSourceEvent(2.0, 3, 100, 50, 30000, 0, 0, 0, 50000, 1.0, 0, 0, 0, 0, 0, 0);
                // A one-point curve, flow 0 and pressure 4; the asserts below show it becomes a
                // fixed pressure of 4 with the fan list emptied.
                run.Engine.AddFanEvent(2.5, 7, new List<double> { 0 }, new List<double> { 4 });
                run.Engine.SyncBeginSimulation();
                Airway fan = run.Airway(7);
                Airway fireAirway = run.Airway(2);

                run.StepTo(0.5);
                double before = fan.FlowRate;
                run.StepTo(1.0);
                // The fan flow at 1.0 min, after the stronger curve, must be more than 5 percent
                // above the flow at 0.5 min.
                Assert.True(fan.FlowRate > 1.05 * before);

                run.StepTo(1.25);
                Assert.Equal(80000.0, run.Config.Fires[0].HeatInput);
                Assert.Equal(100.0, run.Config.Fires[0].ContamFlowRate);
                // The changed fire keeps growing on the clock from the run start, so 1.25 of 2 min
                // gives 80000 x 0.625 = 50000.
                Assert.Equal(80000.0 * 1.25 / 2.0, run.Config.Fires[0].ReducedHeatInput, 3);

                run.StepTo(1.75);
                // Clearing the fire returns airway 2 to type 0, 60 degree air at its start and a
                // clean last parcel.
                Assert.Equal(0, fireAirway.Type);
                Assert.Equal(60.0, fireAirway.RoadBegTemperature, 6);
                Assert.Equal(0.0, ((ControlVolumeData)run.Config.ControlVolumes[fireAirway.ControlVolumeDataIndex]).Iteration[fireAirway.ControlVolumeDataCount - 1].FumeConc);

                run.StepTo(2.25);
                // Single requires that the cleared fire is gone and only the new one remains.
                Fire fire = run.Config.Fires.Single();
                Assert.Equal(3, fire.AirwayNo);
                // Airway 3 now carries type 10, set by the fire event.
                Assert.Equal(10, run.Airway(3).Type);
                Assert.Equal(30000.0 * 0.25, fire.ReducedHeatInput, 3);

                run.StepTo(3.0);
                Assert.Empty(run.Config.Fans);
                Assert.Equal(1, fan.Type);
                Assert.Equal(4.0, fan.Resistance);
                Airway intake = run.Airway(1);
                // The fixed fan pressure of 4 must equal R Q^2 x 1e-10 summed over airways 1, 3
                // and 5, the path from junction 1 through 2 and 4 to 5, to 2 decimals; R 1 at
                // 100000 cfm, for instance, gives 1.
                Assert.Equal(4.0, intake.Resistance * intake.FlowRate * intake.FlowRate * 1.0E-10 + run.Airway(3).Resistance * run.Airway(3).FlowRate * run.Airway(3).FlowRate * 1.0E-10 +
                    run.Airway(5).Resistance * run.Airway(5).FlowRate * run.Airway(5).FlowRate * 1.0E-10, 2);
            }
        }

        /// <summary>
        /// Setting events during a run: a shorter report interval, the detail of junction 3 and a
        /// warmer start junction, whose air reaches junction 2 after A L / Q of airway 1.
        /// </summary>
        [Fact]
        public void SettingEventsChangeTheRun()
        {
            using (Run run = new Run(Network()))
            {
                // All three setting events come at 1.0 min.
                run.Engine.AddChangeOutputTimeIntervalEvent(1.0, 0.25);
                run.Engine.AddShowDetailedJunctionOutputEvent(1.0, 3);
                run.Engine.AddChangeParameterEvent(1.0, SimulationParameter.StartJunctionTemperature, 80);
                run.Engine.SyncBeginSimulation();
                Airway intake = run.Airway(1);
                double travel = intake.CrossSectionalArea * intake.Length / intake.FlowRate;
                double arrival = double.NaN;
                run.StepTo(2.0, () =>
                {
                    // Arrival is the first time junction 2 warms past 60.01.
                    if (double.IsNaN(arrival) && run.Junction(2).Temperature > 60.01) arrival = run.Engine.GetTime();
                });

                // The start junction takes its new 80 degrees directly.
                Assert.Equal(80.0, run.Junction(1).Temperature);
                // Warm air reaches junction 2 one travel time after 1.0 min, within one 0.25 min
                // step.
                Assert.InRange(arrival, 1.0 + travel, 1.25 + travel);
                string output = run.Output.ToString();
                // Reports come at 0.5 and 1.0 min on the 0.5 interval, then at 1.25 and 1.5 min on
                // the new 0.25 interval; 0.75 never comes, since the shorter interval only starts
                // at 1.0. The trailing CRLF matches only the heading form that ends its line.
                string[] reports = { "0.50 MIN. AFTER EVENT\r\n", "1.00 MIN. AFTER EVENT\r\n", "1.25 MIN. AFTER EVENT\r\n", "1.50 MIN. AFTER EVENT\r\n" };
                Assert.All(reports, report => Assert.Contains(report, output));
                Assert.DoesNotContain("0.75 MIN. AFTER EVENT\r\n", output);
                int detail = output.IndexOf("DETAILED OUTPUT FOR JUNCTION 3");
                // The junction 3 detail first appears after the 1.00 report, when its event came.
                Assert.True(detail > output.IndexOf("1.00 MIN. AFTER EVENT\r\n"));
            }
        }

        /// <summary>
        /// A pause stops the engine's time until a continue event; a model query publishes the model
        /// and pauses; EndSimulation stops the run without the final steady state.
        /// </summary>
        [Fact]
        public void PauseContinueQueryAndEndControlTheThreadedRun()
        {
            using (Run run = new Run(Network(Fire(2, 50000))))
            {
                run.Engine.SetDelay(1000);
                // A pause at 0.5 min and a model query at 1.0 min.
                run.Engine.AddPauseEvent(0.5);
                run.Engine.AddModelQueryEvent(1.0, 0);
                run.Engine.RunSimulation();
                run.WaitFor(EngineState.PAUSED);
                double paused = run.Engine.GetTime();
                Thread.Sleep(200);
                // Time is frozen while paused, checked across 200 ms, and the pause came within
                // 0.02 min of 0.5.
                Assert.Equal(paused, run.Engine.GetTime());
                Assert.InRange(paused, 0.5, 0.52);
                // Two model publications have arrived by the first pause; the query adds a third
                // below.
                Assert.Equal(2, run.Models);

                // A continue event at the paused time resumes the run.
                run.Engine.AddContinueEvent(paused);
                DateTime deadline = DateTime.Now.AddSeconds(60);
                while (run.Engine.GetTime() < 1.0 && DateTime.Now < deadline) Thread.Sleep(20);
                run.WaitFor(EngineState.PAUSED);
                Assert.Equal(3, run.Models);

                // EndSimulation returns with the engine already STOPPED and its event queue empty.
                run.Engine.EndSimulation();
                Assert.Equal(EngineState.STOPPED, run.Engine.GetEngineState());
                Assert.Empty(run.Engine.GetEventQueue());
                // RUNNING, then PAUSED by the pause event, RUNNING after continue, PAUSED by the
                // query, and STOPPED by the end.
                Assert.Equal(new[] { EngineState.RUNNING, EngineState.PAUSED, EngineState.RUNNING, EngineState.PAUSED, EngineState.STOPPED }, run.States.ToArray());
                // Ending early gives no final steady state report.
                Assert.DoesNotContain("FINAL STEADY STATE", run.Output.ToString());
            }
        }
    }
}
