/*
 * Tests that load legacy text configurations built from the bundled example.txt, through an engine
 * file path, an engine string and MFireConfig.LoadMFire. Most variants come from string
 * replacements on the example text. Results are checked field by field or by serializing two
 * configs to XML and comparing the strings. Errors subscribes to the CLogger singleton for the
 * length of one action and gathers its ERROR messages, which the malformed-input and heat release
 * rate tests search. Heat release rate data and altered texts are written to GUID-named temp files
 * and deleted after loading.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using MFireDLL;
using Xunit;

namespace MFire.Tests
{
    /// <summary>
    /// Legacy .txt configurations and heat release rate files, as the TestApp loads and converts them.
    /// </summary>
    public class LegacyLoaderTests
    {
        private static string ExampleText()
        {
            // Variants depend on exact substrings of this text; if a find string stops matching,
            // string.Replace returns the text unchanged and the test loads the plain example
            // instead.
            return File.ReadAllText(ConfigTests.Example("example.txt"));
        }

        private static string TempFile(string text, string extension)
        {
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + extension);
            File.WriteAllText(path, text);
            return path;
        }

        private static string Xml(MFireConfig config)
        {
            StringWriter writer = new StringWriter();
            // Serializing a whole config makes two configs comparable as one string, so any
            // differing serialized field fails the comparison.
            new XmlSerializer(typeof(MFireConfig)).Serialize(writer, config);
            return writer.ToString();
        }

        private static MFireConfig LoadText(string text)
        {
            EngineeringUnits units = EngineeringUnits.Imperial;
            // The text itself is passed with ConfigType.Legacy, not a path, and the detected units
            // come back through the ref argument.
            return MFireConfig.LoadMFire(text, ConfigType.Legacy, EngineeringUnits.Imperial, ref units);
        }

        /// <summary>
        /// Runs the action and returns the ERROR messages logged meanwhile.
        /// </summary>
        internal static List<string> Errors(Action action)
        {
            List<string> errors = new List<string>();
            // Messages are added under a lock on the list, so handlers raised at the same time
            // can't corrupt it.
            LogEventHandler onLog = (level, message) => { if (level == LogSeverityLevel.ERROR) lock (errors) errors.Add(message); };
            CLogger.Instance().OnLogReceived += onLog;
            try
            {
                action();
            }
            finally
            {
                // Removing the handler in finally keeps it from outliving the action even when the
                // action throws.
                CLogger.Instance().OnLogReceived -= onLog;
            }
            return errors;
        }

        [Fact]
        public void ExampleTextLoadsThroughTheEngine()
        {
            MFireEngine engine = new MFireEngine();
            Assert.True(engine.LoadConfig(ConfigTests.Example("example.txt")));
            MFireConfig config = engine.GetConfig();
            Assert.True(config.ValidationSuccessful);
            Assert.Equal(new List<int> { 1, 2, 3, 4, 5, 6 }, engine.GetAirwayNumbers());
            // The example has five junctions, one fan and one fire.
            Assert.Equal(new[] { 5, 1, 1 }, new[] { config.Junctions.Count, config.NumOfFans, config.NumOfFires });
            Assert.Equal(1500, config.Airways[4].Length);
            Assert.Equal(380, config.Junctions[4].Elevation);
            Assert.Equal(3, config.Fans[0].DataCount);
            Assert.Equal(2.0, config.Fans[0].Data[2].PressureData);
            Assert.Equal(1, config.FanCurveBoundry);
            Assert.Equal(50000, config.Fires[0].HeatInput);
            Assert.Equal(10, config.Fires[0].TransitionTime);
            Assert.Equal(1000, config.AverageLength);
            Assert.Equal(5.0, config.AirwayNormalEvents[0].StandardResistance);
            Assert.Equal(3, config.AirwayNormalEvents[0].AirwayNo);
            Assert.Equal(90, config.ClearFireEvents[0].TS);
            // Two events in all: the airway normal event and the clear fire event at 90.
            Assert.Equal(2, config.Events.Count);
        }

        [Fact]
        public void ExampleTextLoadsTheSameFromAString()
        {
            MFireEngine fromFile = new MFireEngine();
            Assert.True(fromFile.LoadConfig(ConfigTests.Example("example.txt")));
            MFireEngine fromString = new MFireEngine();
            Assert.True(fromString.LoadConfigFromString(ExampleText(), ConfigType.Legacy));
            // Equal XML means the file and the string produced the same config in every serialized
            // field.
            Assert.Equal(Xml(fromFile.GetConfig()), Xml(fromString.GetConfig()));
            // No file holds what was loaded from a string.
            Assert.True(fromString.ConfigChanged());
        }

        [Fact]
        public void HeatReleaseRateDataFillsTheFireInBothConfigs()
        {
            EngineeringUnits units = EngineeringUnits.Imperial;
            MFireConfig configA = MFireConfig.LoadMFire(ConfigTests.Example("example.txt"), EngineeringUnits.Imperial, ref units);
            MFireConfig configB = MFireConfig.LoadMFire(ConfigTests.Example("example.txt"), EngineeringUnits.Imperial, ref units);
            // The data mixes a "$" header line with space, tab and space-comma-space separators,
            // and holds three points at 0, 60 and 300.
            string path = TempFile("$ time(s) kW\n0 0\n60\t250\n300 , 1000\n", ".txt");
            // Both configs get the same points for the fire selected by 2; the example's single
            // fire lies in airway 2.
            Assert.True(MFireConfig.LoadHeatReleaseRateData(path, 2, configA, configB));
            File.Delete(path);
            foreach (MFireConfig config in new[] { configA, configB })
            {
                Assert.Equal(new[] { 0, 60, 300 }, config.Fires[0].HeatReleaseData.ConvertAll(point => point.Time));
                Assert.Equal(1000, config.Fires[0].HeatReleaseData[2].Value);
            }
        }

        /// <summary>
        /// One row has a non-numeric value and one has no value at all; both must fail the load and
        /// log the parse error.
        /// </summary>
        [Theory]
        [InlineData("0 0\n60 x\n")]
        [InlineData("0 0\n60\n")]
        public void HeatReleaseRateDataRejectsABadFile(string text)
        {
            MFireEngine engine = new MFireEngine();
            Assert.True(engine.LoadConfig(ConfigTests.Example("example.txt")));
            string path = TempFile(text, ".txt");
            bool loaded = true;
            // loaded starts true, so the false asserted below proves the call ran and returned
            // false.
            List<string> errors = Errors(() => loaded = engine.LoadHeatReleaseRateData(path, 2));
            File.Delete(path);
            Assert.False(loaded);
            Assert.Contains("Error occurred while parsing heat release rate data file", errors);
        }

        /// <summary>
        /// Each case gives a substring of the example, its replacement and a fragment that must
        /// appear in some logged error.
        /// </summary>
        [Theory]
        [InlineData("5 4 5 0 2.5 52000 50 1500 100 40 0.04 1.5 0 0 65\n", "", "AIRWAY START JUNCTION 60 IS NOT DEFINED")]
        [InlineData("4 64 380 0\n", "", "AIRWAY END JUNCTION 4 IS NOT DEFINED")]
        [InlineData("60000 6.0 100000 4.5 140000 2.0", "60000 6.0 100000 4.5", "FAN LINE 1: the fan curve holds 2 of its 3 points")]
        [InlineData("1 1 2 0 1.5 110000 50 600 150 50 0.04 1.5 0 0 60", "1 1 2", "AIRWAY LINE 1: field 4 is missing")]
        [InlineData("6 1 1 0 0 60.0", "6 1 x 0 0 60.0", "CONTROL LINE 1: field 3 (x) is not an integer")]
        [InlineData("no list)\n1\n", "no list)\n2\n1\n9\n", "ATMOSPHERE JUNCTION 9 IS NOT DEFINED")]
        [InlineData("90 4 2", "90 11 2", "unknown event code 11")]
        public void MalformedTextGivesNoConfigAndLogsTheError(string find, string replace, string error)
        {
            string text = ExampleText().Replace(find, replace);
            MFireConfig config = new MFireConfig();
            // config starts as a new object, so the null check proves LoadText itself returned
            // null.
            List<string> errors = Errors(() => config = LoadText(text));
            Assert.Null(config);
            Assert.Contains("Error occurred while parsing legacy configuration file string", errors);
            // The general parsing message and the case's specific message are both expected.
            Assert.Contains(errors, message => message.Contains(error));
        }

        [Fact]
        public void FanCurveOverTwoLines()
        {
            // The fan header's point count goes from 3 to 7, and the seven pairs are split across
            // two lines.
            MFireConfig config = LoadText(ExampleText().Replace("6 3 0\n60000 6.0 100000 4.5 140000 2.0",
                "6 7 0\n40000 7 60000 6.0 80000 5.2 100000 4.5 120000 3.4\n140000 2.0 160000 0.5 180000 0.1"));
            Assert.Equal(7, config.Fans[0].Data.Count);
            // Index 6 is the seventh point, read from the second line.
            Assert.Equal(160000, config.Fans[0].Data[6].AirFlowData);
            Assert.Equal(0.5, config.Fans[0].Data[6].PressureData);
            Assert.Equal(1, config.FanCurveBoundry);
            // The fire line after the fan is still read correctly, so parsing resumes after the
            // second fan line.
            Assert.Equal(2, config.Fires[0].AirwayNo);
            Assert.True(config.ValidationSuccessful);
        }

        [Fact]
        public void FileEndingAtControlLineTwoLoads()
        {
            string text = ExampleText();
            // The text is cut just before "$ DIFF", and the first field of the control line
            // changes from 1 to 0; the shortened file still validates and holds no events.
            MFireConfig config = LoadText(text.Substring(0, text.IndexOf("$ DIFF")).Replace("\n1 1 60 720", "\n0 1 60 720"));
            Assert.True(config.ValidationSuccessful);
            Assert.Empty(config.Events);
        }

        [Fact]
        public void MissingOptionalFieldsAreZero()
        {
            // The airway line ends after its tenth field (perimeter 50), and the fields dropped
            // after it load as 0.
            MFireConfig config = LoadText(ExampleText().Replace("1 1 2 0 1.5 110000 50 600 150 50 0.04 1.5 0 0 60", "1 1 2 0 1.5 110000 50 600 150 50"));
            Assert.Equal(50, config.Airways[0].Perimeter);
            Assert.Equal(0, config.Airways[0].ThermalConductivity);
            Assert.Equal(0, config.Airways[0].RockTemperature);
            Assert.True(config.ValidationSuccessful);
        }

        [Fact]
        public void EveryTimeTableCodeGoesToItsEventList()
        {
            // One line is added for each of the codes 2 to 10 in the text; codes 9 and 10 take a
            // name before their numbers.
            MFireConfig config = LoadText(ExampleText().Replace("90 4 2\n", "90 4 2\n10 2 6 2 50000 5 150000 1\n20 3 4 100 50 1000 0 0 0 52000 5 0 2 0 0 500\n" +
                "40 5 10\n50 6 30\n60 7 3\n70 8 2 60000\n80 9 TimeSpan 200\n85 10 DataReport 1 15\n"));
            Assert.Equal(new[] { 1, 2, 3, 8, 4, 5, 6, 7, 9, 12 }, config.Events.ConvertAll(e => e.EventType).ToArray());
            Assert.Equal(150000, config.FanEvents[0].Data[1].AirFlowData);
            // The fan event keeps two curve points, the second with airflow 150000.
            Assert.Equal(2, config.FanEvents[0].Count);
            Assert.Equal(500, config.FireSourceEvents[0].Qmax);
            Assert.Equal(10, config.ChangeTimeIncrementEvents[0].TimeIncrement);
            Assert.Equal(30, config.ChangeOutputTimeIntervalEvents[0].TimeIntervalForReport);
            Assert.Equal(3, config.ShowDetailedJunctionOutputEvents[0].JunctionNo);
            Assert.Equal(60000, config.ChangeFireSourceEvents[0].HeatInput);
            Assert.Equal(SimulationParameter.TimeSpan, config.ChangeParameterEvents[0].Parameter);
            Assert.Equal(200, config.ChangeParameterEvents[0].Value);
            Assert.True(config.SimulationEvents[0].Periodic);
            // "10 DataReport 1 15" becomes a periodic simulation event with a recurring interval
            // of 15.
            Assert.Equal(15, config.SimulationEvents[0].RecurringInterval);
        }

        [Fact]
        public void AtmosphereJunctionsAreMarked()
        {
            // The atmosphere count goes from 1 to 2, listing junctions 1 and 5.
            MFireConfig config = LoadText(ExampleText().Replace("no list)\n1\n", "no list)\n2\n1\n5\n"));
            // Only the first and fifth junctions are flagged, matching the two listed numbers.
            Assert.Equal(new[] { true, false, false, false, true }, config.Junctions.ConvertAll(junction => junction.IsInAtmosphere).ToArray());
            Assert.True(config.ValidationSuccessful);
        }

        /// <summary>
        /// The cases add an apostrophe title line with blank, indented and apostrophe lines, switch
        /// to CRLF line endings, or widen each space to a space, comma and tab.
        /// </summary>
        [Theory]
        [InlineData("' MINE 'A', first line\n", "\n", "\n\n' note\n   \n")]
        [InlineData("", "\n", "\r\n")]
        [InlineData("", " ", " ,\t")]
        public void CommentsBlankLinesAndSeparatorsLoadTheSameConfig(string title, string find, string replace)
        {
            // The text goes to a temp file because this check runs the file-path loader.
            string path = TempFile(title + ExampleText().Replace(find, replace), ".txt");
            EngineeringUnits units = EngineeringUnits.Imperial;
            MFireConfig config = MFireConfig.LoadMFire(path, EngineeringUnits.Imperial, ref units);
            File.Delete(path);
            Assert.True(config.ValidationSuccessful);
            // Each variant must serialize the same as the unmodified example loaded from a string.
            Assert.Equal(Xml(LoadText(ExampleText())), Xml(config));
        }
    }
}
