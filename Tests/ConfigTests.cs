/*
 * Tests that drive MFireEngine and MFireConfig against a bundled example XML configuration. They
 * check saving and reloading, the changed flag, imperial and metric conversion, and the time order
 * of the event queue. Example finds files in an Examples folder beside the test assembly. TempCopy
 * gives a test its own copy in the temp folder, so saves never touch the shipped example. Tests
 * that write a file delete it at their end.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MFireDLL;
using MFireDLL.Events;
using Xunit;

namespace MFire.Tests
{
    /// <summary>
    /// XML configurations through the engine, as the TestApp loads, saves and converts them.
    /// </summary>
    public class ConfigTests
    {
        internal static string Example(string name)
        {
            // The path is taken from the built test assembly's directory, so the Examples folder
            // must be copied next to the test output.
            return Path.Combine(Path.GetDirectoryName(typeof(ConfigTests).Assembly.Location), "Examples", name);
        }

        internal static string TempCopy(string name)
        {
            // The "N" format gives 32 hex digits without hyphens, and the source extension is
            // kept, so example.xml becomes a name like <hex>.xml.
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + Path.GetExtension(name));
            // File.Copy throws if the target already exists; a fresh GUID per call keeps names
            // apart.
            File.Copy(Example(name), path);
            return path;
        }

        [Fact]
        public void SavedConfigLoadsAgainTheSameAndChangesAreSeen()
        {
            string path = TempCopy("example.xml");
            MFireEngine engine = new MFireEngine();
            Assert.True(engine.LoadConfig(path));
            // The flag is false right after loading, true once an event is added, and false again
            // after a save.
            Assert.False(engine.ConfigChanged());
            engine.AddAirwayNormalEvent(10, 4, 3.0);
            Assert.True(engine.ConfigChanged());
            Assert.True(engine.SaveConfig(path));
            Assert.False(engine.ConfigChanged());

            MFireEngine reloaded = new MFireEngine();
            Assert.True(reloaded.LoadConfig(path));
            // The example holds one airway normal event, so the one added above makes two.
            Assert.Equal(2, reloaded.GetConfig().AirwayNormalEvents.Count);
            Assert.Equal(engine.GetConfig().Airways[4].Length, reloaded.GetConfig().Airways[4].Length);

            // Saved during a run, when the engine is not STOPPED and the file is not reloaded, each event is written once.
            engine.AddAirwayNormalEvent(20, 3, 4.0);
            engine.SyncBeginSimulation();
            engine.SyncRunSimulation(15000);
            // The saved file is read straight through MFireConfig.LoadMFire rather than an engine,
            // and three events are expected: the example's own, the one added at time 10 and the
            // one added at time 20.
            Assert.True(engine.SaveConfig(path));
            EngineeringUnits units = EngineeringUnits.Imperial;
            Assert.Equal(3, MFireConfig.LoadMFire(path, units, ref units).AirwayNormalEvents.Count);
            File.Delete(path);
        }

        [Fact]
        public void XmlConvertsToMetricAndBack()
        {
            MFireConfig metric = MFireConfig.ConvertMFire(Example("example.xml"), EngineeringUnits.Imperial, EngineeringUnits.Metric);
            Assert.Equal(EngineeringUnits.Metric, metric.InputUnits);
            // 600 feet divided by METERS_TO_FEET is the metric length, compared to 6 decimal
            // places.
            Assert.Equal(600 / MFireConvert.METERS_TO_FEET, metric.Airways[0].Length, 6);
            Assert.Equal(MFireConvert.FarenheitToCelcius(60), metric.ReferenceTemperature, 6);
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".xml");
            Assert.True(metric.Save(path));

            // Naming imperial as the source of a file already saved as metric gives null, so the
            // declared source units must match the file.
            Assert.Null(MFireConfig.ConvertMFire(path, EngineeringUnits.Imperial, EngineeringUnits.Metric));
            MFireConfig imperial = MFireConfig.ConvertMFire(path, EngineeringUnits.Metric, EngineeringUnits.Imperial);
            Assert.Equal(EngineeringUnits.Imperial, imperial.InputUnits);
            Assert.Equal(600, imperial.Airways[0].Length, 6);
            Assert.Equal(4.5, imperial.Fans[0].Data[1].PressureData, 6);

            // A metric file loads into the model's imperial working units.
            MFireEngine engine = new MFireEngine();
            Assert.True(engine.LoadConfig(path));
            Assert.Equal(EngineeringUnits.Metric, engine.GetInputUnits());
            // The metric file's airway reads back as the original 600.
            Assert.Equal(600, engine.GetConfig().Airways[0].Length, 6);
            File.Delete(path);
        }

        [Fact]
        public void ChangeFireHeatIsConvertedLikeTheOtherFireFields()
        {
            string path = TempCopy("example.xml");
            MFireEngine engine = new MFireEngine();
            Assert.True(engine.LoadConfig(path));
            engine.AddChangeFireEvent(10, 2, 30000);
            Assert.True(engine.SaveConfig(path));

            MFireConfig metric = MFireConfig.ConvertMFire(path, EngineeringUnits.Imperial, EngineeringUnits.Metric);
            // 30000 in imperial units divided by WATTS_TO_BTU_PER_MINUTE, checked to 2 decimal
            // places, shows the heat input was converted rather than copied.
            Assert.Equal(30000 / MFireConvert.WATTS_TO_BTU_PER_MINUTE, metric.ChangeFireSourceEvents[0].HeatInput, 2);
            Assert.True(metric.Save(path));
            MFireEngine reloaded = new MFireEngine();
            Assert.True(reloaded.LoadConfig(path));
            // Reloading the metric file through the engine brings the heat input back to 30000.
            Assert.Equal(30000, reloaded.GetConfig().ChangeFireSourceEvents[0].HeatInput, 6);
            File.Delete(path);
        }

        [Fact]
        public void EventsQueueInTimeOrderWithinTheTimeSpan()
        {
            MFireEngine engine = new MFireEngine();
            Assert.True(engine.LoadConfig(Example("example.xml")));
            List<string> errors = new List<string>();
            // The handler on the logger singleton keeps only ERROR messages, and the finally block
            // removes it so later tests don't feed this list.
            LogEventHandler onLog = (level, message) => { if (level == LogSeverityLevel.ERROR) errors.Add(message); };
            CLogger.Instance().OnLogReceived += onLog;
            try
            {
                engine.AddClearFireEvent(45, 2);
                engine.AddChangeTimeIncrementEvent(30, 5);
                // Time 500 lies past the example's time span, so this call logs the error checked
                // below and queues nothing.
                engine.AddChangeOutputTimeIntervalEvent(500, 5);
            }
            finally
            {
                CLogger.Instance().OnLogReceived -= onLog;
            }
            Assert.Contains("Event timestamp is past the end of the simulation.", errors);
            List<double> times = engine.GetEventQueue().ConvertAll(e => e.TS);
            List<double> sorted = new List<double>(times);
            sorted.Sort();
            // The events were added at 45 and then 30, yet the queue reads in ascending time.
            Assert.Equal(sorted, times);
            Assert.DoesNotContain(500.0, times);
            Assert.Equal((int)EventType.CLEAR_FIRE, engine.GetEventQueue().Find(e => e.TS == 45).EventType);

            // In continuous mode the time-span limit no longer applies, so the same event at 500
            // is queued and, being latest, sits last.
            engine.SetContinuousMode(true);
            engine.AddChangeOutputTimeIntervalEvent(500, 5);
            Assert.Equal(500.0, engine.GetEventQueue()[engine.GetEventQueue().Count - 1].TS);
        }
    }
}
