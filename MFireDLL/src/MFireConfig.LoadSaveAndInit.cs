/*
 * Loads a simulation configuration in one of two ways: by deserializing XML, or by turning a text
 * file into comma-delimited lines that LoadValuesFromTextFile parses. On success LoadMFire then
 * applies engineering units, combines events, runs the legacy init and validates, always in that
 * order. ConvertMFire reads a file the same way but only applies a target unit system.
 * LoadHeatReleaseRateData feeds one normalized text file to the fire on a given airway in two
 * configurations. Save writes the object back as XML. The Init methods set the phase markers,
 * flags and junction links that each simulation phase reads.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using MFireDLL.Events;
using MFireDLL.Events.AirwayEvents;
using MFireDLL.Events.SettingEvents;

namespace MFireDLL
{
    public partial class MFireConfig : IDisposable
    {

        #region Public methods
        /// <summary>
        /// Loads XML MFire configuration from file, supports only XML (V3), TXT (V4) formats
        /// </summary>
        /// <param name="filename">XML/TXT file to load.</param>
        /// <returns>Deserialized MFireConfig object, or null if an error occurs. Performs minimal validation.</returns>
        public static MFireConfig LoadMFire(string filename, EngineeringUnits forceUnits, ref EngineeringUnits resultUnits)
        {
            string line;
            MFireConfig retConfig = null;
            XmlSerializer xSerializer = null;
            FileStream fs = null;
            StreamReader sr = null;
            StringBuilder sb = null;
            line = null;
            retConfig = null;

            // A null or missing file only logs, so retConfig stays null and the post-processing
            // below is skipped. The extension tests are case-sensitive, so a name ending in ".XML"
            // or ".TXT" falls through to the unsupported-type branch.
            if (filename == null || !File.Exists(filename))
            {
                CLogger.LogMsg(LogSeverityLevel.ERROR, "Invalid filename");
            }
            else if (filename.EndsWith(".xml"))
            {
                // New XML (V3)
                try
                {
                    xSerializer = new XmlSerializer(typeof(MFireConfig));

                    // FileMode.Open needs an existing file. The stream is not in a using block, so
                    // the success path and the catch each close it themselves.
                    fs = new FileStream(filename, FileMode.Open);
                    // The reader prohibits DTDs and has no resolver, so the document cannot pull
                    // in a DTD or outside resources. If the root does not deserialize to
                    // MFireConfig, the as-cast yields null, the next line throws, and control
                    // reaches the catch.
                    retConfig = xSerializer.Deserialize(XmlReader.Create(fs, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null })) as MFireConfig;

                    // The constructor leaves this flag false; the XML path sets it here as soon as
                    // deserialization returns an object.
                    retConfig.LegacyFormatLoadSuccessful = true;

                    // On success fs is closed here; if deserialization throws, the catch closes it.
                    fs.Close();

                    // For XML the units stored in the file decide the outcome: forceUnits is
                    // ignored, and resultUnits reports the file's own InputUnits to the caller.
                    resultUnits = retConfig.InputUnits;
                }
                catch (Exception ex)
                {
                    CLogger.LogMsg(LogSeverityLevel.ERROR, "Error occurred while deserializing XML configuration");
                    CLogger.LogMsg(LogSeverityLevel.ERROR, ex);
                    // Any failure, including a null cast result, discards the object so the caller
                    // receives null and the post-processing is skipped.
                    retConfig = null;
                    fs?.Close();
                }
            }
            else if (filename.EndsWith(".txt"))
            {
                // The reader is created before the try, so an exception while opening the file is
                // not caught by this method's handler and goes to the caller.
                sr = new StreamReader(filename);
                sb = new StringBuilder();
                try
                {
                    line = null;

                    // Remove comments (lines starting with $)
                    // Reformat numbers separated by spaces into comma-delimited format
                    while (true)
                    {
                        line = sr.ReadLine();
                        if (line == null)
                            break;
                        // The $ test runs before trimming, so a line with leading spaces before
                        // its $ is kept and parsed as data.
                        if (!line.StartsWith("$"))
                        {
                            // Worked example: "  1   2 , 3" trims to "1   2 , 3". Collapsing
                            // double spaces gives "1 2 , 3", removing " ," gives "1 2, 3",
                            // removing ", " gives "1 2,3", and the last Replace yields "1,2,3".
                            line = line.Trim();
                            // Each while repeats its Replace until no match is left, because one
                            // Replace over a run of spaces only shortens it. Three spaces become
                            // two on the first pass and one on the second.
                            while (line.Contains("  "))
                                line = line.Replace("  ", " ");
                            while (line.Contains(" ,"))
                                line = line.Replace(" ,", ",");
                            while (line.Contains(", "))
                                line = line.Replace(", ", ",");
                            line = line.Replace(" ", ",");
                            // An empty line survives as an empty line in the builder. Tabs are not
                            // converted on this path, unlike in LoadHeatReleaseRateData.
                            sb.AppendLine(line);
                        }
                    }
                    sr.Close();

                    retConfig = new MFireConfig();
                    // InputUnits is set from forceUnits before LoadValuesFromTextFile runs, so
                    // that call already sees the caller's units. For text files resultUnits simply
                    // echoes forceUnits.
                    retConfig.InputUnits = forceUnits;
                    retConfig.LoadValuesFromTextFile(sb.ToString());

                    resultUnits = forceUnits;
                }
                catch (Exception exLegacy)
                {
                    CLogger.LogMsg(LogSeverityLevel.ERROR, "Error occurred while parsing legacy configuration file");
                    CLogger.LogMsg(LogSeverityLevel.ERROR, exLegacy);
                    // A partly filled config is disposed and dropped, so nothing half-parsed
                    // reaches the caller. The finally disposes the reader on both paths, even
                    // after the Close above.
                    if (retConfig != null) retConfig.Dispose();
                    retConfig = null;
                }
                finally
                {
                    if (sr != null) sr.Dispose();
                }

            }
            else
            {
                CLogger.LogMsg(LogSeverityLevel.ERROR, "Unsupported configuration file type");
            }

            // Apply engineering units
            if (retConfig != null)
            {
                // This runs only on a loaded config, in a fixed order: units, then CombineEvents,
                // PerformLegacyInit and Validate. The config is returned as it is, whatever
                // Validate finds.
                retConfig.ApplyEngineeringUnits();
                retConfig.CombineEvents();
                retConfig.PerformLegacyInit();
                retConfig.Validate();
            }

            return retConfig;
        }

        /// <summary>
        /// Loads XML MFire configuration from file, supports only XML (V3), TXT (V4) formats,
        /// with conversion from <paramref name="SourceUnits"/> to <paramref name="TargetUnits"/>
        /// </summary>
        /// <param name="filename">XML/TXT file to load.</param>
        /// <returns>Deserialized MFireConfig object, or null if an error occurs. Performs minimal validation.</returns>
        public static MFireConfig ConvertMFire(string filename, EngineeringUnits SourceUnits, EngineeringUnits TargetUnits)
        {
            string line;
            MFireConfig retConfig = null;
            XmlSerializer xSerializer = null;
            FileStream fs = null;
            StreamReader sr = null;
            StringBuilder sb = null;
            line = null;
            retConfig = null;

            // Reading matches LoadMFire, but the result only has
            // ApplyEngineeringUnits(TargetUnits) applied. Events are not combined, no legacy init
            // runs and nothing is validated.
            if (filename == null || !File.Exists(filename))
            {
                CLogger.LogMsg(LogSeverityLevel.ERROR, "Invalid filename or file not found");
            }
            else if (filename.EndsWith(".xml"))
            {
                // New XML (V3)
                try
                {
                    xSerializer = new XmlSerializer(typeof(MFireConfig));

                    fs = new FileStream(filename, FileMode.Open);
                    retConfig = xSerializer.Deserialize(XmlReader.Create(fs, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null })) as MFireConfig;

                    retConfig.LegacyFormatLoadSuccessful = true;

                    fs.Close();

                    // Only the XML path makes this check: asking for the units the file already
                    // holds yields null. SourceUnits is unused for XML.
                    if (retConfig.InputUnits == TargetUnits)
                    {
                        CLogger.LogMsg(LogSeverityLevel.ERROR, "The source XML configuration file is already in the requested engineering units");
                        retConfig = null;
                    }
                }
                catch (Exception ex)
                {
                    CLogger.LogMsg(LogSeverityLevel.ERROR, "Error occurred while deserializing XML configuration");
                    CLogger.LogMsg(LogSeverityLevel.ERROR, ex);
                    retConfig = null;
                    fs?.Close();
                }
            }
            else if (filename.EndsWith(".txt"))
            {
                sr = new StreamReader(filename);
                sb = new StringBuilder();
                try
                {
                    line = null;
                    // Legacy/native TXT (V4)

                    // Remove comments (lines starting with $)
                    // Reformat numbers separated by spaces into comma-delimited format
                    while (true)
                    {
                        line = sr.ReadLine();
                        if (line == null)
                            break;
                        if (!line.StartsWith("$"))
                        {
                            line = line.Trim();
                            while (line.Contains("  "))
                                line = line.Replace("  ", " ");
                            while (line.Contains(" ,"))
                                line = line.Replace(" ,", ",");
                            while (line.Contains(", "))
                                line = line.Replace(", ", ",");
                            line = line.Replace(" ", ",");
                            sb.AppendLine(line);
                        }
                    }
                    sr.Close();

                    retConfig = new MFireConfig();
                    // A text file is taken to be in SourceUnits, with no check against
                    // TargetUnits, so the same units on both sides still produce a config.
                    retConfig.InputUnits = SourceUnits;
                    retConfig.LoadValuesFromTextFile(sb.ToString());
                }
                catch (Exception exLegacy)
                {
                    CLogger.LogMsg(LogSeverityLevel.ERROR, "Error occurred while parsing legacy configuration file");
                    CLogger.LogMsg(LogSeverityLevel.ERROR, exLegacy);
                    if (retConfig != null) retConfig.Dispose();
                    retConfig = null;
                }
                finally
                {
                    if (sr != null) sr.Dispose();
                }

            }
            else
            {
                CLogger.LogMsg(LogSeverityLevel.ERROR, "Unsupported configuration file type");
            }

            // Apply engineering units
            if (retConfig != null)
            {
                // The target units are passed explicitly here, while LoadMFire calls the
                // parameterless overload.
                retConfig.ApplyEngineeringUnits(TargetUnits);
            }

            return retConfig;
        }


        /// <summary>
        /// Uses exact same loading parameters as legacy function to ensure identical compatibility
        /// </summary>
        /// <param name="filename"></param>
        /// <param name="AirwayNo"></param>
        /// <param name="configA"></param>
        /// <param name="configB"></param>
        public static bool LoadHeatReleaseRateData(string filename, int AirwayNo, MFireConfig configA, MFireConfig configB)
        {
            string line;

            StreamReader sr = null;
            StringBuilder sb = null;
            line = null;

            // Starts true and is cleared by each failure path: a missing file, a non-.txt
            // extension, or any exception while reading or loading.
            bool success = true;

            if (filename == null || !File.Exists(filename))
            {
                CLogger.LogMsg(LogSeverityLevel.ERROR, "Invalid filename");
                success = false;
            }
            else if (filename.EndsWith(".txt"))
            {
                sr = new StreamReader(filename);
                sb = new StringBuilder();
                try
                {
                    line = null;

                    // Remove comments (lines starting with $)
                    // Reformat numbers separated by spaces into comma-delimited format
                    while (true)
                    {
                        line = sr.ReadLine();
                        if (line == null)
                            break;
                        if (!line.StartsWith("$"))
                        {
                            // Lines go through the same $ filter and space collapsing as in
                            // LoadMFire, plus tab conversion, so the record text is normalized the
                            // same way before LoadHRRRecordLine sees it.
                            line = line.Trim();
                            // Tabs become spaces before the passes below, so a tab beside a comma
                            // or another tab collapses like a space. For example, "1\t,2" becomes
                            // "1 ,2" and then "1,2".
                            while (line.Contains("\t"))
                                line = line.Replace("\t", " ");
                            while (line.Contains("  "))
                                line = line.Replace("  ", " ");
                            while (line.Contains(" ,"))
                                line = line.Replace(" ,", ",");
                            while (line.Contains(", "))
                                line = line.Replace(", ", ",");
                            line = line.Replace(" ", ",");
                            sb.AppendLine(line);
                        }
                    }
                    sr.Close();

                    // Both configurations receive identical normalized text, taken from one
                    // builder.
                    string textA = sb.ToString();
                    string textB = sb.ToString();

                    Fire firecfgA = null;
                    Fire firecfgB = null;

                    // The loop does not stop at a match, so if several fires share AirwayNo the
                    // last one wins. With no match firecfgA stays null and is passed to
                    // LoadHRRRecordLine as null.
                    for (int i = 0; i < configA.Fires.Count; i++)
                    {
                        if (configA.Fires[i].AirwayNo == AirwayNo)
                        {
                            firecfgA = configA.Fires[i];
                        }
                    }

                    for (int i = 0; i < configB.Fires.Count; i++)
                    {
                        if (configB.Fires[i].AirwayNo == AirwayNo)
                        {
                            firecfgB = configB.Fires[i];
                        }
                    }


                    // configA is loaded before configB. An exception from A skips B and returns
                    // false, possibly after A has already been changed.
                    configA.LoadHRRRecordLine(firecfgA, textA);
                    configB.LoadHRRRecordLine(firecfgB, textB);
                }
                catch (Exception exLegacy)
                {
                    CLogger.LogMsg(LogSeverityLevel.ERROR, "Error occurred while parsing heat release rate data file");
                    CLogger.LogMsg(LogSeverityLevel.ERROR, exLegacy);
                    success = false;
                }
                finally
                {
                    if (sr != null) sr.Dispose();
                }

            }
            else
            {
                CLogger.LogMsg(LogSeverityLevel.ERROR, "Unsupported heat release rate data file type");
                success = false;
            }

            return success;
        }


        /// <summary>
        /// Writes the configuration as XML to filename. Returns false on any failure, which is
        /// logged unless suppresslogmessage is set.
        /// </summary>
        public bool Save(string filename, bool suppresslogmessage)
        {
            TextWriter writer = null;
            XmlSerializer xSerializer = null;

            try
            {
                // A new serializer is built on each call. Serializing this instance writes the
                // same type that LoadMFire deserializes, so a saved file can be read back through
                // its .xml branch.
                xSerializer = new XmlSerializer(typeof(MFireConfig));

                // StreamWriter overwrites an existing file. If Serialize throws, the catch closes
                // the writer, and the file may be left partly written.
                writer = new StreamWriter(filename);
                xSerializer.Serialize(writer, this);

                // Closing flushes the writer, so true is returned only after the whole document
                // has been written to the file.
                writer.Close();
                if (!suppresslogmessage)
                    CLogger.LogMsg(LogSeverityLevel.INFO, "Configuration saved as XML: " + filename);
                return true;
            }
            catch (Exception ex)
            {
                writer?.Close();
                if (!suppresslogmessage)
                    CLogger.LogMsg(LogSeverityLevel.ERROR, ex);
            }
            return false;
        }

        /// <summary>
        /// Logs both success and failure, since suppression is off.
        /// </summary>
        public bool Save(string filename)
        {
            return Save(filename, false);
        }

        #endregion                

        public MFireConfig()
        {
            // Defaults are the idle phase, zero iterations and Imperial units for both input and
            // output. The text loaders overwrite InputUnits right after construction.
            ActivePhase = MFirePhase.MFireIdle;
            DynamicIterationCounter = 0;
            InputUnits = EngineeringUnits.Imperial;
            OutputUnits = EngineeringUnits.Imperial;

            // Both flags start false; of the two, only LegacyFormatLoadSuccessful is set by the
            // loaders in this file.
            LegacyFormatLoadSuccessful = false;
            ValidationSuccessful = false;

            #region Initialization of lists

            // Every list, including SimulationEvents, starts empty and non-null, so code that adds
            // components or events needs no null check.
            Airways = new List<Airway>();
            Junctions = new List<Junction>();

            Fans = new List<Fan>();
            Fires = new List<Fire>();
            Meshes = new List<Mesh>();

            AirwayNormalEvents = new List<AirwayNormalEvent>();
            FanEvents = new List<FanEvent>();
            FireSourceEvents = new List<FireSourceEvent>();
            ClearFireEvents = new List<ClearFireEvent>();
            ChangeFireSourceEvents = new List<ChangeFireSourceEvent>();
            ChangeTimeIncrementEvents = new List<ChangeTimeIncrementEvent>();
            ChangeOutputTimeIntervalEvents = new List<ChangeOutputTimeIntervalEvent>();
            ShowDetailedJunctionOutputEvents = new List<ShowDetailedJunctionOutputEvent>();
            ChangeParameterEvents = new List<ChangeParameterEvent>();
            SimulationEvents = new List<SimulationEvent>();
            #endregion

        }

        #region Legacy auxiliary (private) initialization functions
        /// <summary>
        /// Empties the component and event lists in place and skips any that are null, so the same
        /// list instances stay referenced.
        /// </summary>
        private void ClearLists()
        {
            if (Airways != null) Airways.Clear();
            if (Junctions != null) Junctions.Clear();
            if (Fans != null) Fans.Clear();
            if (Fires != null) Fires.Clear();
            if (Meshes != null) Meshes.Clear();

            if (ChangeParameterEvents != null) ChangeParameterEvents.Clear();
            if (ShowDetailedJunctionOutputEvents != null) ShowDetailedJunctionOutputEvents.Clear();
            if (ChangeOutputTimeIntervalEvents != null) ChangeOutputTimeIntervalEvents.Clear();
            if (ChangeTimeIncrementEvents != null) ChangeTimeIncrementEvents.Clear();
            if (ChangeFireSourceEvents != null) ChangeFireSourceEvents.Clear();
            if (ClearFireEvents != null) ClearFireEvents.Clear();
            if (FireSourceEvents != null) FireSourceEvents.Clear();
            if (FanEvents != null) FanEvents.Clear();
            if (AirwayNormalEvents != null) AirwayNormalEvents.Clear();
        }
        #endregion

        #region Public methods (continued)
        /// <summary>
        /// Enables or disables continuous mode of operation - See command line options
        /// </summary>
        /// <param name="continuous"></param>
        public void SetContinuousMode(bool continuous)
        {
            // Only stores the flag; other code reads it back through GetContinuousMode.
            continuousMode = continuous;
        }

        public bool GetContinuousMode()
        {
            return continuousMode;
        }
        #endregion

        #region Legacy Initialization of configuration
        internal void InitMFire1A()
        {
            // INIT_MFIRE1 START
            MARKY = 0;

            // A new run's data report starts empty: what an earlier run wrote after its last send
            // is not carried into it.
            COutput.ClearDataReport();

            // Differs from InitMFire1B only in MARKY being 0 and in the data report being cleared.
            // Both validate with outputFlag raised, so validation output goes out during this
            // phase only.
            ActivePhase = MFirePhase.MFire1A;

            // Impose flag to output data in this phase
            outputFlag = true;

            // Validate config prior to processing
            Validate();

            // Remove flag
            outputFlag = false;

            // INIT_MFIRE1 END
        }

        internal void InitMFire2()
        {
            int i, j, k, m, J;
            int junctionNum;

            MARKY = 0;

            // The phase is switched before the counters are reset and MF2_INIT runs, so code that
            // checks ActivePhase already sees the dynamic phase.
            ActivePhase = MFirePhase.MFire2;

            // Resets the dynamic-phase bookkeeping: the iteration count, accumulated time and last
            // control-volume index go to zero, and MARKX and the omitted-output flag go to 1.
            DynamicIterationCounter = 0;
            MARKX = 1;
            MARKY = 0;
            DynamicIterationOutputOmittedFlag = 1;
            DynamicIterationAccumulatedTime = 0;
            LastControlVolumeIndex = 0;

            CLogger.LogMsg(LogSeverityLevel.INFO, "ENTERING DYNAMIC SIMULATION PART OF THE PROGRAM.");
            CLogger.LogMsg(LogSeverityLevel.INFO, "PREFIXED ACCURACY CRITERION = 0.0002 IN.W.G. PER MESH.");

            // Get all airway flows into the intermediate variables so they can be reverted at a later point
            for (i = 0; i < NumOfAirways; i++)
            {
                // The snapshots are taken only when TransientState is 1. Otherwise the Inter
                // fields keep whatever values they held before this call.
                if (TransientState == 1)
                {
                    // ORIG: FLOWIN(I)   = FLOW(I)
                    Airways[i].FlowRateInter = Airways[i].FlowRate;
                    // ORIG: EWTIME(I,1) = EBTIME(I,1)
                    Airways[i].RoadEndTemperatureInter = Airways[i].RoadEndTemperature;
                    // ORIG: EWTIME(I,2) = EBTIME(I,2)
                    Airways[i].RoadBegTemperatureInter = Airways[i].RoadBegTemperature;
                }
            }

            // Get all junction temperatures into the intermediate variables so they can be reverted at a later point
            for (J = 0; J < NumOfJunctions; J++)
            {
                // Like the airway snapshot above, a junction's saved temperature is refreshed only
                // in transient state 1.
                if (TransientState == 1)
                {
                    // ORIG: JTIN(J) = JT(J)
                    Junctions[J].TemperatureInter = Junctions[J].Temperature;
                }
            }

            // ORIG: ***FOR PRESSURE DROP
            MeshReformFlag = 0;

            // Set time to zero precisely to behave like legacy code
            TimeAfterEvent = 0;

            // Initialize output
            COutput.OutMsg("\r\n\r\n\r\n");
            COutput.OutMsg("\r\n ***********************************************************************");
            COutput.OutMsg("\r\n\r\n\r\n\r\n                  NON-STEADY STATE SIMULATION OUTPUT\r\n");
            COutput.OutData("\"NON-STEADY STATE SIMULATION OUTPUT\"\r\n");
            // The concentration-only notice is printed under the same TransientState test that
            // controlled the snapshots above.
            if (TransientState == 1)
            {
                COutput.OutMsg("\r\n               ---FOR CONCENTRATION CALCULATION ONLY---");
            }

            // Run initial section
            MF2_INIT(1); // Informs about SS temperature reuse during INIT phase

            // Do junction forward connection
            // For all junctions...
            for (J = 0; J < Junctions.Count; J++)
            {
                // Both lists are cleared first, so running this phase again rebuilds the links
                // instead of appending duplicates.
                Junctions[J].EnteringAirways.Clear();
                Junctions[J].ExitingAirways.Clear();
            }

            // For all airways
            for (i = 0; i < Airways.Count; i++)
            {
                // Airways are matched to junctions by junction Number, not list position, and
                // stored by their own index in Airways. Example: the airway at index 0 with
                // StartJunction 5 and EndJunction 7 is added to ExitingAirways of junction number
                // 5 and EnteringAirways of junction number 7.
                int startJunction = Airways[i].StartJunction;
                int endJunction = Airways[i].EndJunction;

                for (j = 0; j < Junctions.Count; j++)
                {
                    // The inner loop does not break, so every junction carrying a matching Number
                    // gets the link. An airway whose start equals its end lands in both lists of
                    // the same junction.
                    junctionNum = Junctions[j].Number;
                    if (junctionNum == startJunction)
                    {
                        // Entering junction
                        Junctions[j].ExitingAirways.Add(i);
                    }
                    if (junctionNum == endJunction)
                    {
                        // Exiting junction
                        Junctions[j].EnteringAirways.Add(i);
                    }
                }
            }

            // The chart turns the stored airway indices back into airway Numbers for display.
            // These loops run to NumOfJunctions rather than Junctions.Count.
            string chartWrite = " INIT:: NGOUT:\r\n";

            // For all junctions
            for (k = 0; k < NumOfJunctions; k++)
            {
                int JointJuncNum = Junctions[k].Number;
                chartWrite += (JointJuncNum.ToString("0") + ": ");

                // For all junctions' exiting airways
                for (i = 0; i < Junctions[k].ExitingAirways.Count; i++)
                {
                    int AirwaysNum = Airways[Junctions[k].ExitingAirways[i]].Number;
                    chartWrite += (AirwaysNum.ToString("0") + " ");
                }
                chartWrite += "\r\n";
            }

            // The assignment starts a new string, so only the NGIN chart built below remains in
            // chartWrite.
            chartWrite = " INIT:: NGIN:\r\n";

            // For all junctions
            for (m = 0; m < NumOfJunctions; m++)
            {
                int EnteringJuncNum = Junctions[m].Number;
                chartWrite += (EnteringJuncNum.ToString("0") + ": ");
                // For all junctions' entering airways
                for (j = 0; j < Junctions[m].EnteringAirways.Count; j++)
                {
                    int AirwaysNum = Airways[Junctions[m].EnteringAirways[j]].Number;
                    chartWrite += (AirwaysNum.ToString("0") + " ");
                }
                chartWrite += "\r\n";
            }

            // When report for criterion PASSED in MFire1A
            if (MARKR == 0)
            {
                // The closing separator is printed only when MARKR is 0.
                COutput.OutMsg("\r\n\r\n\r\n ***********************************************************************\r\n\r\n\r\n");
            }

            // TimeSpanIncrement = TimeIncrement
            TimeSpanIncrement = TimeIncrement;
        }
        #endregion
        internal void InitMFire1B()
        {
            // Runs the same sequence as InitMFire1A, but sets MARKY to 1 and does not clear the
            // data report, so earlier report data carries into this phase.
            MARKY = 1;
            ActivePhase = MFirePhase.MFire1B;

            // Impose flag to output data in this phase
            outputFlag = true;

            // Validate config prior to processing
            Validate();

            // Remove flag
            outputFlag = false;
        }
    }
}
