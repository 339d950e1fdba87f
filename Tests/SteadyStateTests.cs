using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using MFireDLL;
using Xunit;

// The engine's logger, output and MFireConfig's static fields are process-wide, and the loaders open files exclusively:
// tests that drive engines must not run in parallel.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MFire.Tests
{
    /// <summary>
    /// The steady state (DoMFire1a through SyncBeginSimulation, DoMFire1b) on the example network and
    /// on small networks whose answers follow by hand.
    /// </summary>
    public class SteadyStateTests
    {
        /// <summary>Output, data report and log of one engine, collected while it runs.</summary>
        private sealed class Run : IDisposable
        {
            public readonly MFireEngine Engine = new MFireEngine();
            public readonly StringBuilder Output = new StringBuilder();
            public readonly StringBuilder Data = new StringBuilder();
            public readonly StringBuilder Log = new StringBuilder();
            private readonly OutputEventHandler onOutput;
            private readonly OutputEventHandler onData;
            private readonly LogEventHandler onLog;

            public Run(string xml)
            {
                onOutput = text => Output.Append(text);
                onData = text => Data.Append(text);
                onLog = (level, text) => Log.AppendLine(level + ": " + text);
                Engine.RegisterOutputCallback(onOutput);
                Engine.RegisterDataReportCallback(onData);
                Engine.RegisterLoggerCallback(onLog);
                Assert.True(Engine.LoadConfigFromString(xml, ConfigType.XML));
            }

            public MFireConfig Config { get { return Engine.GetConfig(); } }

            public void Dispose()
            {
                Engine.UnregisterOutputCallback(onOutput);
                Engine.UnregisterDataReportCallback(onData);
                Engine.UnregisterLoggerCallback(onLog);
            }
        }

        private static string Airway(int number, int start, int end, int type, double resistance, double flow, double ch4 = 0)
        {
            return "<Airway><Number>" + number + "</Number><StartJunction>" + start + "</StartJunction><EndJunction>" + end + "</EndJunction><Type>" + type +
                "</Type><Resistance>" + resistance + "</Resistance><FlowRate>" + flow + "</FlowRate><FrictionFactor>50</FrictionFactor><Length>1000</Length>" +
                "<CrossSectionalArea>100</CrossSectionalArea><Perimeter>40</Perimeter><ThermalDefusivity>0.04</ThermalDefusivity><ThermalConductivity>1.5</ThermalConductivity>" +
                "<CH4EmissionRateAirway>" + ch4 + "</CH4EmissionRateAirway><CH4EmissionRateSurfArea>0</CH4EmissionRateSurfArea><RockTemperature>60</RockTemperature></Airway>";
        }

        /// <summary>A level network at 60 F throughout (air, rock, reference): no heat transfer, no natural ventilation.</summary>
        private static string Network(int junctions, string airways, string fans = "", bool lastJunctionFirst = false)
        {
            string junctionList = string.Concat((lastJunctionFirst ? Enumerable.Range(1, junctions).Reverse() : Enumerable.Range(1, junctions)).Select(number =>
                "<Junction><Number>" + number + "</Number><Temperature>60</Temperature><Elevation>0</Elevation><CH4InitialConc>0</CH4InitialConc><IsInAtmosphere>" +
                (number == 1 ? "true" : "false") + "</IsInAtmosphere></Junction>"));
            return "<?xml version=\"1.0\" encoding=\"utf-8\"?><MFireConfig><Airways>" + airways + "</Airways><Junctions>" + junctionList + "</Junctions><Fans>" + fans +
                "</Fans><InputUnits>Imperial</InputUnits><ReferenceTemperature>60</ReferenceTemperature><MaxTemperatureIterations>10</MaxTemperatureIterations>" +
                "<MaxDynamicIterations>10</MaxDynamicIterations><TimeIncrement>15</TimeIncrement><TimeSpan>120</TimeSpan><OutputDetail>0</OutputDetail>" +
                "<TimeIntervalForReport>15</TimeIntervalForReport><TimeIntervalForVerboseReport>15</TimeIntervalForVerboseReport><FanCurveBoundry>1</FanCurveBoundry>" +
                "<StartJunction>1</StartJunction><StartJunctionTemperature>60</StartJunctionTemperature><TimeEquillibrium>720</TimeEquillibrium>" +
                "<FumeCriteria>0.001</FumeCriteria><CH4Criteria>0.001</CH4Criteria><TemperatureCriteria>0.01</TemperatureCriteria>" +
                "<PressureDropWarningLimit>0.01</PressureDropWarningLimit><FumeWarningLimit>0.01</FumeWarningLimit><CH4WarningLimit>1.0</CH4WarningLimit>" +
                "<TemperatureLimit>120</TemperatureLimit></MFireConfig>";
        }

        /// <summary>
        /// Fan airway 1 (1->2, curve p = 7.5 - 1E-5 Q) drives three parallel returns 2->1: R = 1 and R = 4, and airway 4 fixed at
        /// 50000 cfm. With h the pressure across them, 7.5 - 1E-5 (50000 + 1E5 sqrt(h) + 0.5E5 sqrt(h)) = h gives h = 4: Q = 350000,
        /// 200000, 100000, 50000, and airway 4 needs R = 4 / (50000^2 1E-10) = 16.
        /// </summary>
        private static readonly string FanNetwork = Network(2,
            Airway(1, 1, 2, 1, 0, 300000) + Airway(2, 2, 1, 0, 1.0, 150000) + Airway(3, 2, 1, 0, 4.0, 150000) + Airway(4, 2, 1, -1, 0, 50000),
            "<Fan><AirwayNo>1</AirwayNo><DataCount>2</DataCount><CurveFittingMethod>0</CurveFittingMethod><Data>" +
            "<FanDataPoint><AirFlowData>100000</AirFlowData><PressureData>6.5</PressureData></FanDataPoint>" +
            "<FanDataPoint><AirFlowData>400000</AirFlowData><PressureData>3.5</PressureData></FanDataPoint></Data></Fan>");

        private static double Loss(Airway airway)
        {
            return airway.Type == 1 ? -airway.Resistance : airway.Resistance * airway.FlowRate * Math.Abs(airway.FlowRate) * 1.0E-10;
        }

        /// <summary>Flows balance at every junction and every mesh's pressure residual is within 0.0002 in. w.g.</summary>
        private static void AssertBalanced(MFireConfig config)
        {
            foreach (Junction junction in config.Junctions)
            {
                double inflow = config.Airways.Where(airway => Math.Abs(airway.EndJunction) == junction.Number).Sum(airway => airway.FlowRate);
                double outflow = config.Airways.Where(airway => airway.StartJunction == junction.Number).Sum(airway => airway.FlowRate);
                Assert.True(Math.Abs(inflow - outflow) < 1e-6 * inflow, "junction " + junction.Number);
            }
            foreach (Mesh mesh in config.Meshes)
            {
                double residual = mesh.MeshList.Sum(entry => entry.FlowDirection * Loss(config.Airways[entry.AirwayIndex])) - mesh.AccumulatedNVP;
                Assert.True(Math.Abs(residual) <= 0.0002, "mesh " + mesh.Number + " residual " + residual);
            }
        }

        [Fact]
        public void ExampleSteadyStateIsSolvedAndReported()
        {
            using (Run run = new Run(File.ReadAllText(ConfigTests.Example("example.xml"))))
            {
                run.Engine.SyncBeginSimulation();
                Assert.Equal(EngineState.STOPPED, run.Engine.GetEngineState());
                MFireConfig config = run.Config;
                AssertBalanced(config);
                Assert.All(config.Airways, airway => Assert.True(airway.FlowRate > 0));

                // The fan (airway 6) works on its fitted curve.
                Airway fanAirway = config.Airways.Single(airway => airway.Number == 6);
                Fan fan = config.Fans[0];
                double curve = fan.LeastSquareCoeff.Take(fan.LeastSquareDegree + 1).Select((coefficient, power) => coefficient * Math.Pow(fanAirway.FlowRate, power)).Sum();
                Assert.Equal(curve, fanAirway.Resistance, 6);

                // Junction temperatures follow their inflows; the start junction keeps its own. Air going down 600 ft warms.
                foreach (Junction junction in config.Junctions.Where(junction => junction.Number != config.StartJunction))
                {
                    Airway[] inflows = config.Airways.Where(airway => Math.Abs(airway.EndJunction) == junction.Number).ToArray();
                    Assert.Equal(inflows.Sum(airway => airway.FlowRate * airway.RoadEndTemperature) / inflows.Sum(airway => airway.FlowRate), junction.Temperature, 6);
                }
                Assert.Equal(60.0, config.Junctions[0].Temperature);
                Assert.InRange(config.Junctions[1].Temperature, 61.0, 65.0);

                Assert.Contains("STEADY STATE BEFORE THE EVENT", run.Output.ToString());
                Assert.Contains(" AIRWAY  FROM    TO TYPE", run.Output.ToString());
                string data = run.Data.ToString();
                Assert.Contains("\"STEADY STATE BEFORE THE EVENT\"", data);
                Assert.Contains("\"JUNCTION\",\"T (F)\"", data);
                Assert.Contains("\r\n6,5,1,1,", data);
            }
        }

        [Fact]
        public void FanCurveAndFixedFlowAirwayGiveTheHandSolution()
        {
            using (Run run = new Run(FanNetwork))
            {
                run.Engine.SyncBeginSimulation();
                MFireConfig config = run.Config;
                AssertBalanced(config);
                double[] expected = { 350000, 200000, 100000, 50000 };
                for (int airwayIndex = 0; airwayIndex < 4; airwayIndex++)
                {
                    Assert.Equal(expected[airwayIndex], config.Airways[airwayIndex].FlowRate, expected[airwayIndex] * 1e-4);
                }
                Assert.Equal(4.0, config.Airways[0].Resistance, 3);
                Assert.Equal(50000.0, config.Airways[3].FlowRate);
                // MF1_RGLT has turned the fixed-flow airway into the resistance that keeps its flow.
                Assert.Equal(0, config.Airways[3].Type);
                Assert.Equal(16.0, config.Airways[3].Resistance, 2);
                Assert.Contains("PREVIOUSLY FIXED-Q AIRWAY", run.Output.ToString());
                Assert.All(config.Junctions, junction => Assert.Equal(60.0, junction.Temperature, 6));
            }

            // Below its first point the curve goes on as its line: R = 28 meets 7.5 - 1E-5 Q at Q = 50000.
            string fanOnly = FanNetwork.Substring(0, FanNetwork.IndexOf("<Airway><Number>2<")) + Airway(2, 2, 1, 0, 28.0, 80000) + FanNetwork.Substring(FanNetwork.IndexOf("</Airways>"));
            using (Run run = new Run(fanOnly))
            {
                run.Engine.SyncBeginSimulation();
                Assert.Equal(50000.0, run.Config.Airways[1].FlowRate, 5.0);
            }
        }

        /// <summary>
        /// Main fan 4 (3->1, 5 in. w.g.) and booster 3 (3->2, 4 in. w.g.) with R = 1 in airways 1 (1->2) and 2 (2->3): the booster
        /// gives Q2 = 200000, the main fan Q1 = 100000, so 100000 cfm recirculates through 3. Airway 2 emits 1000 cfm CH4: junction 2
        /// mixes 100000 fresh with 100000 at m3 = m2 + 1000/200000, so m2 = 0.005 and m3 = 0.01. With airway 5 (3->4, R = 1) in the
        /// loop, the fans leave from 4 and the loop of three of the five airways carries Q2 = sqrt(4 / 2E-10); m3 = 1000/Q1 still.
        /// </summary>
        [Theory]
        [InlineData(false, false)]
        [InlineData(true, false)]
        [InlineData(false, true)]
        public void RecirculationIsResolvedByEstimates(bool longLoop, bool lastJunctionFirst)
        {
            int fanJunction = longLoop ? 4 : 3;
            string xml = Network(fanJunction, Airway(1, 1, 2, 0, 1.0, 150000) + Airway(2, 2, 3, 0, 1.0, 150000, 1000) + (longLoop ? Airway(5, 3, 4, 0, 1.0, 150000) : "") +
                Airway(3, fanJunction, 2, 1, 4.0, 50000) + Airway(4, fanJunction, 1, 1, 5.0, 150000), "", lastJunctionFirst);
            double loopFlow = Math.Sqrt(4.0E10 / (fanJunction - 2));
            using (Run run = new Run(xml))
            {
                run.Engine.SyncBeginSimulation();
                MFireConfig config = run.Config;
                AssertBalanced(config);
                Assert.Equal(100000.0, config.Airways[0].FlowRate, 10.0);
                Assert.Equal(loopFlow, config.Airways[1].FlowRate, 20.0);
                // The estimates are good to CH4Criteria (0.001 %).
                Assert.Equal(0.01 - 1000 / loopFlow, config.Junctions.Single(junction => junction.Number == 2).CH4Concentration, 4);
                Assert.Equal(0.01, config.Junctions.Single(junction => junction.Number == 3).CH4Concentration, 4);
                Assert.Equal(0.01, config.Airways.Single(airway => airway.Number == 3).RoadEndCH4Conc, 4);
                Assert.Contains("\"RECIRCULATION PATH   1", run.Data.ToString());
                Assert.DoesNotContain("DID NOT CONVERGE", run.Log.ToString());
            }
        }

        /// <summary>A configuration that fails validation, or whose network falls apart (here into a second loop of its own, which
        /// the mesh count alone would not reveal), ends the engine in FATAL_ERROR with the error logged.</summary>
        [Theory]
        [InlineData(false, "'FumeCriteria'")]
        [InlineData(true, "NOT CONNECTED")]
        public void BrokenConfigurationEndsInFatalError(bool disconnected, string error)
        {
            string xml = disconnected ? FanNetwork.Replace("</Airways>", Airway(5, 3, 4, 0, 1.0, 1000) + Airway(6, 4, 3, 0, 1.0, 1000) + "</Airways>")
                .Replace("</Junctions>", "<Junction><Number>3</Number><Temperature>60</Temperature></Junction><Junction><Number>4</Number><Temperature>60</Temperature></Junction></Junctions>")
                : FanNetwork;
            using (Run run = new Run(xml))
            {
                if (!disconnected)
                {
                    run.Config.FumeCriteria = 5.0;
                }
                run.Engine.SyncBeginSimulation();
                Assert.Equal(EngineState.FATAL_ERROR, run.Engine.GetEngineState());
                Assert.Contains(error, run.Log.ToString());
            }
        }

        /// <summary>In a network without fan curves, a fixed-pressure fan below zero fails validation and the engine refuses it.</summary>
        [Fact]
        public void FixedPressureFanBelowZeroIsRefused()
        {
            bool loaded = true;
            string xml = Network(2, Airway(1, 1, 2, 1, -2.0, 100000) + Airway(2, 2, 1, 0, 1.0, 100000));
            List<string> errors = LegacyLoaderTests.Errors(() => loaded = new MFireEngine().LoadConfigFromString(xml, ConfigType.XML));
            Assert.False(loaded);
            Assert.Contains(errors, message => message.Contains("ILLEGAL NEGATIVE PRESSURE"));
        }

        /// <summary>
        /// A fire started by an event (queued on the engine, as the run hands its processed events over) burns in the final steady
        /// state: airway 2 leaves at the enthalpy-balance temperature and carries the fire's contaminant; the report is published.
        /// </summary>
        [Fact]
        public void FinalSteadyStateAppliesTheRunsEvents()
        {
            using (Run run = new Run(FanNetwork))
            {
                run.Engine.AddFireSourceEvent(10, 2, 100, 50, 40000, 0, 0, 0, 200000, 10, 0, 0, 0, 0, 0, 0);
                EngineeringUnits units = EngineeringUnits.Imperial;
                MFireConfig final = MFireConfig.LoadMFire(FanNetwork, ConfigType.XML, units, ref units);
                final.InitMFire1B();
                final.DoMFire1b(run.Engine);
                COutput.SendDataReport();

                Airway burning = final.Airways[1];
                Assert.Equal(10, burning.Type);
                AssertBalanced(final);
                double flow = burning.FlowRate;
                Assert.Equal(-9900 + Math.Sqrt(9960.0 * 9960.0 + 2 * 40000 / (flow * final.ReferenceDensity * 2.4E-5)), burning.RoadEndTemperature, 6);
                Assert.Equal(100 * 0.5 / flow, burning.RoadEndContamConc, 9);
                Assert.Contains("\"FINAL STEADY STATE AT", run.Data.ToString());
            }
        }
    }
}
