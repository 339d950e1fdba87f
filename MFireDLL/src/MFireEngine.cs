using System;
using System.Collections.Generic;
using System.Threading;
using System.IO;

using MFireDLL.Events;
using MFireDLL.Events.AirwayEvents;
using MFireDLL.Events.SettingEvents;

namespace MFireDLL
{
	/// <summary>
	/// Runs a mine fire simulation against two separately loaded configs. One runs MFire1A and
	/// MFire2 over time, and the other is swapped in after completion for MFire1B. Events are
	/// queued in timestamp order. Public methods may be called while the engine thread runs; the
	/// queue is changed and read only under m_QueueLock, and the state is shared without locks.
	/// </summary>
	public class MFireEngine : IDisposable
	{
		#region Events
		public event EngineEventQueueChangedHandler OnEngineEventQueueChanged;
		public event EngineTickHandler OnEngineTick;
		public event EngineModelPublishedHandler OnEngineModelPublished;
		public event EngineStateChangedHandler OnEngineStateChanged;
		public event EngineMonitorPublishedHandler OnEngineMonitorPublished;

		protected void raise_OnEngineEventQueueChanged()
		{
			// The delegate is copied to a local before the null check. A handler removed on
			// another thread between the check and the call then cannot cause a
			// NullReferenceException.
			EngineEventQueueChangedHandler handler = OnEngineEventQueueChanged;
			if (handler != null)
			{
				handler();
			}
		}

		protected void raise_OnEngineTick(double time)
		{
			EngineTickHandler handler = OnEngineTick;
			if (handler != null)
			{
				handler(time);
			}
		}

		protected void raise_OnEngineModelPublished(Dictionary<string, object> model)
		{
			EngineModelPublishedHandler handler = OnEngineModelPublished;
			if (handler != null)
			{
				handler(model);
			}
		}

		protected void raise_OnEngineStateChanged(EngineState state)
		{
			EngineStateChangedHandler handler = OnEngineStateChanged;
			if (handler != null)
			{
				handler(state);
			}
		}

		protected void raise_OnEngineMonitorPublished(Dictionary<string, object> model)
		{
			EngineMonitorPublishedHandler handler = OnEngineMonitorPublished;
			if (handler != null)
			{
				handler(model);
			}
		}
		#endregion
		#region Properties for private variables
		public static double MINIMUM_ENGINE_DELAY = 10000;
		private double m_CurrentTime;
		private double m_EngineScale;
		/// <summary>
		/// Set by a DataReport event and cleared after the next MFire2 step; in threaded mode the
		/// report is sent at that point.
		/// </summary>
		private bool m_DataReportPending;
		private EngineState m_CurrentState;
		private MFireConfig m_Config;
		private MFireConfig m_Config1B; //Kept a copy of this separate for storing model after termination.
		private List<SimulationEvent> m_PendingEvents;
		private readonly object m_QueueLock = new object();
		/// <summary>
		/// Legacy events handed to the run config during the run. They become the pending queue for
		/// MFire1B.
		/// </summary>
		private List<SimulationEvent> m_ProcessedLegacyEvents;
		//Keep a database of new updated events from outside, for export when save.
		private List<AirwayNormalEvent> m_UserAddedAirwayNormalEvents;
		private List<FanEvent> m_UserAddedFanEvents;
		private List<FireSourceEvent> m_UserAddedFireSourceEvents;
		private List<ChangeFireSourceEvent> m_UserAddedChangeFireSourceEvents;
		private List<ClearFireEvent> m_UserAddedClearFireEvents;
		private List<ChangeTimeIncrementEvent> m_UserAddedChangeTimeIncrementEvents;
		private List<ChangeOutputTimeIntervalEvent> m_UserAddedChangeOutputTimeIntervalEvents;
		private List<ShowDetailedJunctionOutputEvent> m_UserAddedShowDetailedJunctionOutputEvents;
		private List<ChangeParameterEvent> m_UserAddedChangeParameterEvents;
		private List<SimulationEvent> m_UserAddedSimulationEvents;

		private Thread m_EngineThread;
		private bool m_ContinuousMode;

		private string m_ConfigFile;
		private EngineeringUnits m_InputUnits;
		private EngineeringUnits m_OutputUnits;

		/// <summary>
		/// True while replaying up to m_ResumeTime; BuildEventQueue sets it and the
		/// ResumeAfterTermination event clears it.
		/// </summary>
		private bool m_ResumingSimulation;
		private double m_ResumeTime;
		#endregion

		#region Constructor/Destructor
		public MFireEngine()
		{
			//Update to default settings
			m_InputUnits = EngineeringUnits.Imperial;
			m_CurrentState = EngineState.STOPPED;
			m_EngineScale = 10000; //Default to real time
			m_DataReportPending = false;
			m_PendingEvents = new List<SimulationEvent>();
			m_ProcessedLegacyEvents = new List<SimulationEvent>();

			m_UserAddedAirwayNormalEvents = new List<AirwayNormalEvent>();
			m_UserAddedFanEvents = new List<FanEvent>();
			m_UserAddedFireSourceEvents = new List<FireSourceEvent>();
			m_UserAddedChangeFireSourceEvents = new List<ChangeFireSourceEvent>();
			m_UserAddedClearFireEvents = new List<ClearFireEvent>();
			m_UserAddedChangeTimeIncrementEvents = new List<ChangeTimeIncrementEvent>();
			m_UserAddedChangeOutputTimeIntervalEvents = new List<ChangeOutputTimeIntervalEvent>();
			m_UserAddedShowDetailedJunctionOutputEvents = new List<ShowDetailedJunctionOutputEvent>();
			m_UserAddedChangeParameterEvents = new List<ChangeParameterEvent>();
			m_UserAddedSimulationEvents = new List<SimulationEvent>();

			m_ContinuousMode = false;
		}
		#endregion

		#region Externally available functions
		public CLogger GetLogger()
		{
			return CLogger.Instance();
		}

		public COutput GetOutput()
		{
			return COutput.Instance();
		}

		/// <summary>
		/// In threaded mode this value multiplies wall-clock milliseconds into simulated
		/// milliseconds. It is read on every pass, so a change applies while running, except during
		/// a resume replay. Example: 60 makes one wall second worth one simulated minute, within
		/// the 1000 ms cap per pass.
		/// </summary>
		public void SetDelay(double scale)
		{
			CLogger.LogMsg(LogSeverityLevel.INFO, "Engine scale changed from " + m_EngineScale + " times to " + scale + " times");
			m_EngineScale = scale;
		}

		public void AddEvent(SimulationEvent e)
		{
			// Outside continuous mode, events past TimeSpan are dropped with an error. This check
			// reads m_Config, so a config must be loaded unless continuous mode is on.
			if(!m_ContinuousMode && e.TS > m_Config.TimeSpan)
			{
				CLogger.LogMsg(LogSeverityLevel.ERROR, "Event timestamp is past the end of the simulation.");
				return;
			}
			// The log lines below are written from a copy, outside the lock: a listener may wait
			// on a thread that is itself waiting for the lock.
			SimulationEvent[] queued;
			lock (m_QueueLock)
			{
				if (m_PendingEvents.Count == 0)
				{
					m_PendingEvents.Add(e);
				}
				else
				{
					bool inserted = false;
					SimulationEvent currentEvent = null;
					for (int i = 0; i < m_PendingEvents.Count; i++)
					{
						currentEvent = m_PendingEvents[i];
						// The event is inserted before the first event with a strictly later
						// timestamp. The queue stays sorted by TS, and events with equal TS keep
						// the order they were added. Example: in a queue of 0, 5, 5, 10, a new
						// event at 5 goes between the second 5 and the 10.
						if (currentEvent.TS > e.TS)
						{
							m_PendingEvents.Insert(i, e);
							inserted = true;
							break;
						}
					}

					if (!inserted)
					{
						m_PendingEvents.Add(e);
					}
				}
				queued = m_PendingEvents.ToArray();
			}
			CLogger.LogMsg(LogSeverityLevel.DEBUG,((EventType)e.EventType).ToString() + " event added (TS=" + e.TS.ToString("F3") + " min)");
			CLogger.LogMsg(LogSeverityLevel.DEBUG, "Event Queue:");
			for (int i = 0; i < queued.Length; i++)
			{
				CLogger.LogMsg(LogSeverityLevel.DEBUG, queued[i].TS.ToString("F3") + ": " + ((EventType)queued[i].EventType).ToString());
			}
			raise_OnEngineEventQueueChanged();
		}

		/// <summary>
		/// Returns a copy of the queue as it stands, as the engine thread changes it during a run.
		/// </summary>
		public List<SimulationEvent> GetEventQueue()
		{
			lock (m_QueueLock)
				return new List<SimulationEvent>(m_PendingEvents);
		}

		public double GetTime()
		{
			return m_CurrentTime;
		}

		public EngineState GetEngineState()
		{
			return m_CurrentState;
		}

		/// <summary>
		/// Loading is only allowed when STOPPED. config1A becomes the run config and config1B is
		/// held for MFire1B after completion. On any failure both are disposed here, so callers
		/// must not use them after a false return.
		/// </summary>
		public bool LoadConfig(MFireConfig config1A, MFireConfig config1B)
		{
			bool retVal = false;
			if (GetEngineState() == EngineState.STOPPED)
			{
				if (config1A.LegacyFormatLoadSuccessful && config1A.ValidationSuccessful)
				{
					m_Config = config1A;
					m_Config1B = config1B;
					BuildEventQueue();
					retVal = true;
				}
				else if (!config1A.ValidationSuccessful)
				{
					CLogger.LogMsg(LogSeverityLevel.ERROR, "Configuration validation failed.");
				}
				else if (!config1A.LegacyFormatLoadSuccessful)
				{
					CLogger.LogMsg(LogSeverityLevel.ERROR, "Legacy configuration format is invalid.");
				}
			}
			else
			{
				CLogger.LogMsg(LogSeverityLevel.ERROR, "Engine is running. Please end current simulation.");
			}

			if (!retVal)
			{
				config1A?.Dispose();
				config1B?.Dispose();
			}

			return retVal;
		}

		public bool LoadConfig(string filename)
		{
			MFireConfig config1A = null;
			MFireConfig config1B = null;
	
			EngineeringUnits units = EngineeringUnits.Imperial;//default to imperial
			// The file is parsed twice so the run config and the MFire1B copy are separate
			// objects. units is passed by ref and reports the units found; they become the input
			// units only if the load succeeds.
			config1A = MFireConfig.LoadMFire(filename, m_InputUnits, ref units);
			config1B = MFireConfig.LoadMFire(filename, m_InputUnits, ref units);
			if(config1A != null && config1B != null)
			{
				// Reloading the same file keeps the user-added events, which BuildEventQueue then
				// re-queues. Loading a different file discards them, but only while the engine is
				// STOPPED: otherwise the load below is refused and they still belong to the run.
				if (m_ConfigFile != filename && GetEngineState() == EngineState.STOPPED)
				{
					m_UserAddedAirwayNormalEvents.Clear();
					m_UserAddedFanEvents.Clear();
					m_UserAddedFireSourceEvents.Clear();
					m_UserAddedChangeFireSourceEvents.Clear();
					m_UserAddedClearFireEvents.Clear();
					m_UserAddedChangeTimeIncrementEvents.Clear();
					m_UserAddedChangeOutputTimeIntervalEvents.Clear();
					m_UserAddedShowDetailedJunctionOutputEvents.Clear();
					m_UserAddedChangeParameterEvents.Clear();
					m_UserAddedSimulationEvents.Clear();
				}

				if (LoadConfig(config1A, config1B))
				{
					m_InputUnits = units;
					m_ConfigFile = filename;
					raise_OnEngineModelPublished(GetSimulationSnapshot());
					m_CurrentTime = 0;
					return true;
				}
			}
			return false;
		}

		public bool LoadConfigFromString(string config, ConfigType type)
		{
			MFireConfig config1A = null;
			MFireConfig config1B = null;

			EngineeringUnits units = EngineeringUnits.Imperial;//default to imperial
			config1A = MFireConfig.LoadMFire(config, type, m_InputUnits, ref units);
			config1B = MFireConfig.LoadMFire(config, type, m_InputUnits, ref units);

			if (config1A != null && config1B != null)
			{
				// A string has no file name to compare against, so user-added events are always
				// discarded.
				m_UserAddedAirwayNormalEvents.Clear();
				m_UserAddedFanEvents.Clear();
				m_UserAddedFireSourceEvents.Clear();
				m_UserAddedChangeFireSourceEvents.Clear();
				m_UserAddedClearFireEvents.Clear();
				m_UserAddedChangeTimeIncrementEvents.Clear();
				m_UserAddedChangeOutputTimeIntervalEvents.Clear();
				m_UserAddedShowDetailedJunctionOutputEvents.Clear();
				m_UserAddedChangeParameterEvents.Clear();
				m_UserAddedSimulationEvents.Clear();

				if (LoadConfig(config1A, config1B))
				{
					m_InputUnits = units;
					m_ConfigFile = "";//Equal to blank since it is loaded from string.
					raise_OnEngineModelPublished(GetSimulationSnapshot());
					m_CurrentTime = 0;
					return true;
				}
			}

			return false;
		}

		public bool LoadHeatReleaseRateData(string filename, int AirwayNo)
		{
			// The data is loaded into both configs so the MFire1B copy matches the run config. The
			// snapshot is published whatever the result.
			var ret = MFireConfig.LoadHeatReleaseRateData(filename, AirwayNo, m_Config, m_Config1B);
			raise_OnEngineModelPublished(GetSimulationSnapshot());
			return ret;
		}

		public MFireConfig GetConfig()
		{
			return m_Config;
		}

		public bool SaveConfig(string filename)
		{
			if (m_Config == null)
			{
				CLogger.LogMsg(LogSeverityLevel.ERROR, "Configuration not loaded. Please load config.");
				return false;
			}
			MFireConfig config1A = null;
			MFireConfig config1B = null;
			// After a run, m_Config is the MFire1B copy and holds run results. The file is
			// therefore reloaded to get an unrun config, and the user-added events are put back
			// into it. A nonzero current time is what marks a run as having happened.
			if (m_CurrentTime != 0)//Reload the config file only after the simulation has run.
			{
				bool reloaded = false;
				EngineeringUnits units = EngineeringUnits.Imperial;//default to imperial
				config1A = MFireConfig.LoadMFire(m_ConfigFile, m_InputUnits, ref units);
				config1B = MFireConfig.LoadMFire(m_ConfigFile, m_InputUnits, ref units);
				if (config1A != null && config1B != null)
				{
					if (LoadConfig(config1A, config1B))
					{
						m_InputUnits = units;
						reloaded = true;
					}
				}
				//Load user-added events into the config; a config that was not reloaded (the
				//engine is not STOPPED) holds them already.
				if (reloaded)
				{
					for (int i = 0; i < m_UserAddedAirwayNormalEvents.Count; i++)
					{
						m_Config.AirwayNormalEvents.Add(m_UserAddedAirwayNormalEvents[i]);
					}
					for (int i = 0; i < m_UserAddedFanEvents.Count; i++)
					{
						m_Config.FanEvents.Add(m_UserAddedFanEvents[i]);
					}
					for (int i = 0; i < m_UserAddedFireSourceEvents.Count; i++)
					{
						m_Config.FireSourceEvents.Add(m_UserAddedFireSourceEvents[i]);
					}
					for (int i = 0; i < m_UserAddedChangeFireSourceEvents.Count; i++)
					{
						m_Config.ChangeFireSourceEvents.Add(m_UserAddedChangeFireSourceEvents[i]);
					}
					for (int i = 0; i < m_UserAddedClearFireEvents.Count; i++)
					{
						m_Config.ClearFireEvents.Add(m_UserAddedClearFireEvents[i]);
					}
					for (int i = 0; i < m_UserAddedChangeTimeIncrementEvents.Count; i++)
					{
						m_Config.ChangeTimeIncrementEvents.Add(m_UserAddedChangeTimeIncrementEvents[i]);
					}
					for (int i = 0; i < m_UserAddedChangeOutputTimeIntervalEvents.Count; i++)
					{
						m_Config.ChangeOutputTimeIntervalEvents.Add(m_UserAddedChangeOutputTimeIntervalEvents[i]);
					}
					for (int i = 0; i < m_UserAddedShowDetailedJunctionOutputEvents.Count; i++)
					{
						m_Config.ShowDetailedJunctionOutputEvents.Add(m_UserAddedShowDetailedJunctionOutputEvents[i]);
					}
					for (int i = 0; i < m_UserAddedChangeParameterEvents.Count; i++)
					{
						m_Config.ChangeParameterEvents.Add(m_UserAddedChangeParameterEvents[i]);
					}
				}
				//Handle simulation events
				if (m_CurrentTime < m_Config.TimeSpan || m_ContinuousMode) //Meaning that it stopped prematurely, need to set pause
				{
					//Remove existing pause and continue events.
					for (int i = 0; i < m_Config.SimulationEvents.Count; i++)
					{
						if (m_Config.SimulationEvents[i].EventType == (int)EventType.PauseSimulation || m_Config.SimulationEvents[i].EventType == (int)EventType.ContinueSimulation)
						{
							m_Config.SimulationEvents.Remove(m_Config.SimulationEvents[i]);
							// Step back after removing, so the element that moved into this index
							// is not skipped.
							i--;
						}
					}
					//Add pause event.
					AddPauseEvent(m_CurrentTime);
					//Add resume event.
					AddSimulationResumeEvent(m_CurrentTime);
				}
				else //Meaning It reached end of simulation time (don't allow add pause event)
				{
					// A completed run needs no resume point, so any ResumeAfterTermination is
					// dropped.
					for (int i = 0; i < m_Config.SimulationEvents.Count; i++)
					{
						if (m_Config.SimulationEvents[i].EventType == (int)EventType.ResumeAfterTermination)
						{
							m_Config.SimulationEvents.Remove(m_Config.SimulationEvents[i]);
							i--;
						}
					}
				}
			}
			if (m_Config.Save(filename))
			{
				m_ConfigFile = filename;
				// The saved file now holds the user-added events. The lists are cleared and time
				// is reset so the engine is treated as holding an unrun config.
				m_CurrentTime = 0;
				m_UserAddedAirwayNormalEvents.Clear();
				m_UserAddedFanEvents.Clear();
				m_UserAddedFireSourceEvents.Clear();
				m_UserAddedChangeFireSourceEvents.Clear();
				m_UserAddedClearFireEvents.Clear();
				m_UserAddedChangeTimeIncrementEvents.Clear();
				m_UserAddedChangeOutputTimeIntervalEvents.Clear();
				m_UserAddedShowDetailedJunctionOutputEvents.Clear();
				m_UserAddedChangeParameterEvents.Clear();
				m_UserAddedSimulationEvents.Clear();
				return true;
			}
			return false;
		}

		/// <summary>
		/// Compares the config file loaded into the engine with the saved config file.
		/// </summary>
		/// <returns></returns>
		public bool ConfigChanged()
		{
			// Compares by serialized text. The file is reloaded with the current input units, both
			// configs are saved to temp files, and any difference in the saved output counts as a
			// change. The temp files are deleted after reading.
			MFireConfig config = null;
			string tempConfigFile = null;
			string tempExportedConfigFile = null;
			string configFromFile = null;
			string configFromExport = null;
			if (m_Config == null)
			{
				CLogger.LogMsg(LogSeverityLevel.ERROR, "Configuration not loaded. Please load config.");
				return false;
			}
			EngineeringUnits units = EngineeringUnits.Imperial;//default to imperial
			config = MFireConfig.LoadMFire(m_ConfigFile, m_InputUnits, ref units);
			tempConfigFile = Path.GetTempFileName();
			// A config loaded from a string has no file to load (null); the empty temp file then
			// counts as the saved file, and the config in memory as changed.
			config?.Save(tempConfigFile);
			configFromFile = File.ReadAllText(tempConfigFile);
			File.Delete(tempConfigFile);
			config?.Dispose();
			config = null;
			tempExportedConfigFile = Path.GetTempFileName();
			m_Config.Save(tempExportedConfigFile);
			configFromExport = File.ReadAllText(tempExportedConfigFile);
			File.Delete(tempExportedConfigFile);
			return !(configFromExport.Equals(configFromFile));
		}

		public void RunSimulation()
		{
			if (m_Config == null)
			{
				CLogger.LogMsg(LogSeverityLevel.ERROR, "No config loaded");
				return;
			}
			else if(m_EngineThread != null && m_EngineThread.IsAlive)
			{
				CLogger.LogMsg(LogSeverityLevel.ERROR, "Engine thread already created.");
				return;
			}
			CLogger.LogMsg(LogSeverityLevel.INFO, "Run simulation");
			
			// The state must be RUNNING before the thread starts. DoMFire's loop exits on STOPPED,
			// which is the initial state, so starting first could skip the whole run.
			ChangeState(EngineState.RUNNING);
			m_EngineThread = new Thread(DoMFire);
			m_EngineThread.Start();
		}

		public void EndSimulation()
		{
			CLogger.LogMsg(LogSeverityLevel.WARNING, "End simulation");
			ChangeState(EngineState.STOPPED);

			// Setting STOPPED first is what makes DoMFire's loop exit. This method then polls
			// every 100 ms until the thread ends. Called from a handler raised on the engine
			// thread, it would wait forever, because that thread cannot finish while it waits
			// here.
			if (m_EngineThread != null && m_EngineThread.IsAlive)
			{
				while (m_EngineThread.IsAlive)
				{
					CLogger.LogMsg(LogSeverityLevel.DEBUG, "Waiting for engine thread to exit...");
					Thread.Sleep(100);
				}
				m_EngineThread = null;
			}

			CLogger.LogMsg(LogSeverityLevel.DEBUG, "Engine thread exited Successfully.");
			m_PendingEvents.Clear();
			raise_OnEngineEventQueueChanged();
		}

		/// <summary>
		/// Starts step mode without a thread: runs MFire1A, sends the first data report and
		/// prepares MFire2. Call this before SyncRunSimulation. On failure the state becomes
		/// FATAL_ERROR.
		/// </summary>
		public void SyncBeginSimulation()
		{
			m_Config.OutputUnits = m_OutputUnits;
			m_Config.InitMFire1A();
			if (!m_Config.DoMFire1a())
			{
				ChangeState(EngineState.FATAL_ERROR);
				CLogger.LogMsg(LogSeverityLevel.ERROR, "MFire1a was unsuccessful");
				return;
			}
			COutput.SendDataReport();
			m_Config.InitMFire2();
		}

		public void SyncRunSimulation(double timestep)
		{
			// Each step sets RUNNING first, so a pause from a previous step does not block it.
			// Events due now are applied before the step, and a Pause or ModelQuery among them
			// skips this step.
			ChangeState(EngineState.RUNNING);
			ProcessCurrentEvents();
			if (m_CurrentState == EngineState.RUNNING)
			{
				// timestep is in milliseconds. TimeIncrement takes seconds, and current time
				// advances in minutes. Example: 500 ms gives an increment of 0.5 s and adds about
				// 0.00833 minutes.
				m_Config.TimeIncrement = timestep / 1000.0;//Set time increment to timestep
				if (!m_Config.DoMFire2())
				{
					ChangeState(EngineState.FATAL_ERROR);
					CLogger.LogMsg(LogSeverityLevel.ERROR, "MFire2 was unsuccessful");
					return;
				}
				if (m_DataReportPending)
				{
					COutput.SendDataReport();
					m_DataReportPending = false;
				}
				m_CurrentTime += (timestep / 1000.0) / 60.0;//Convert current task time to minutes
				raise_OnEngineTick(m_CurrentTime);
				raise_OnEngineMonitorPublished(GetSimulationSnapshot());
			}
		}

		/// <summary>
		/// Prepares a Dictionary object containing properties and values to be sent to external listeners
		/// </summary>
		/// <returns>A Dictionary of type <string, object></returns>
		public Dictionary<string, object> GetSimulationSnapshot()
		{
			// The outer dictionaries are built new on each call, and a loaded config is required.
			// Keys come from airway, junction and fan numbers and from fire airway numbers.
			// Dictionary.Add throws on a duplicate key, for example two fires on the same airway
			// number. Meshes are keyed by position, starting at 1.
			Dictionary<string, object> records = null;
			records = new Dictionary<string, object>();

			records.Add("ReferenceTemperature", m_Config.ReferenceTemperature);
			records.Add("ReferenceDensity", m_Config.ReferenceDensity);
			records.Add("StartJunctionTemperature", m_Config.StartJunctionTemperature);
			records.Add("FumeCriteria", m_Config.FumeCriteria);
			records.Add("CH4Criteria", m_Config.CH4Criteria);
			records.Add("TemperatureCriteria", m_Config.TemperatureCriteria);
			records.Add("PressureDropWarningLimit", m_Config.PressureDropWarningLimit);
			records.Add("TemperatureLimit", m_Config.TemperatureLimit);
			records.Add("FumeWarningLimit", m_Config.FumeWarningLimit);
			records.Add("CH4WarningLimit", m_Config.CH4WarningLimit);
			records.Add("AveragePerimiter", m_Config.AveragePerimiter);
			records.Add("AverageCrossSection", m_Config.AverageCrossSection);
			records.Add("AverageDiffusivity", m_Config.AverageDiffusivity);
			records.Add("AverageConductivity", m_Config.AverageConductivity);
			records.Add("AverageFrictionFactor", m_Config.AverageFrictionFactor);

			Dictionary<string, object> airways = new Dictionary<string, object>();
			Airway currentAirway = null;
			for (int i = 0; i < m_Config.Airways.Count; i++)
			{
				currentAirway = m_Config.Airways[i];
				airways.Add("Airway_" + currentAirway.Number, MFireUtil.ToDictionary("", currentAirway));
			}
			records.Add("Airways", airways);

			Dictionary<string, object> junctions = new Dictionary<string, object>();
			Junction currentJunction = null;
			for (int i = 0; i < m_Config.Junctions.Count; i++)
			{
				currentJunction = m_Config.Junctions[i];
				junctions.Add("Junction_" + currentJunction.Number, MFireUtil.ToDictionary("", currentJunction));
			}
			records.Add("Junctions", junctions);

			Dictionary<string, object> fires = new Dictionary<string, object>();
			Fire currentFire = null;
			for (int i = 0; i < m_Config.Fires.Count; i++)
			{
				currentFire = m_Config.Fires[i];
				fires.Add("Fire_" + currentFire.AirwayNo, MFireUtil.ToDictionary("", currentFire));
			}
			records.Add("Fires", fires);

			Dictionary<string, object> fans = new Dictionary<string, object>();
			Fan currentFan = null;
			for (int i = 0; i < m_Config.Fans.Count; i++)
			{
				currentFan = m_Config.Fans[i];
				fans.Add("Fan_" + currentFan.AirwayNo, MFireUtil.ToDictionary("", currentFan));
			}
			records.Add("Fans", fans);

			Dictionary<string, object> meshes = new Dictionary<string, object>();
			Mesh currentMesh = null;
			for (int i = 0; i < m_Config.Meshes.Count; i++)
			{
				currentMesh = m_Config.Meshes[i];
				meshes.Add("Mesh_" + (i + 1), MFireUtil.ToDictionary("", currentMesh));
			}
			records.Add("Meshes", meshes);

			return records;
		}

		/// <summary>
		/// Retrieves a list of Airway ID's
		/// </summary>
		/// <returns>A list of Airway ID's</returns>
		public List<int> GetAirwayNumbers()
		{
			if(m_Config == null)
			{
				CLogger.LogMsg(LogSeverityLevel.ERROR, "Please load config.");
				return null;
			}
			List<int> airwayList = new List<int>();
			for (int i = 0; i < m_Config.Airways.Count; i++)
			{
				airwayList.Add(m_Config.Airways[i].Number);
			}
			return airwayList;
		}

		/// <summary>
		/// Retrieves a list of Fan data points (airflow) based on a specific airway ID
		/// </summary>
		/// <param name="airwayNumber"></param>
		/// <returns>A list of airflow data points</returns>
		public List<double> GetFanAirFlowData(int airwayNumber)
		{
			if(m_Config == null)
			{
				CLogger.LogMsg(LogSeverityLevel.ERROR, "Please load config.");
				return null;
			}
			List<double> data = new List<double>();
			data.Clear();
			// Only the first five fans are searched, and the first fan on the airway wins. No
			// match returns an empty list; no config returns null.
			for (int i = 0; (i < m_Config.Fans.Count) && (i < 5); i++)
			{
				if (m_Config.Fans[i].AirwayNo == airwayNumber)
				{
					for (int j = 0; j < m_Config.Fans[i].DataCount; j++)
						data.Add(m_Config.Fans[i].AirFlowData[j]);
					break;
				}
			}
			return data;
		}

		/// <summary>
		/// Retrieves a list of Fan data points (pressure) based on a specific airway ID
		/// </summary>
		/// <param name="airwayNumber"></param>
		/// <returns>A list of pressure data points</returns>
		public List<double> GetFanPressureData(int airwayNumber)
		{
			if (m_Config == null)
			{
				CLogger.LogMsg(LogSeverityLevel.ERROR, "Please load config.");
				return null;
			}
			List<double> data = new List<double>();
			data.Clear();
			for (int i = 0; (i < m_Config.Fans.Count) && (i < 5); i++)
			{
				if (m_Config.Fans[i].AirwayNo == airwayNumber)
				{
					for (int j = 0; j < m_Config.Fans[i].DataCount; j++)
						data.Add(m_Config.Fans[i].PressureData[j]);
					break;
				}
			}
			return data;
		}
		
		/// <summary>
		/// Retrieves a list of Junction ID's
		/// </summary>
		/// <returns>A list of Junction ID's</returns>
		public List<int> GetJunctionNumbers()
		{
			if (m_Config == null)
			{
				CLogger.LogMsg(LogSeverityLevel.ERROR, "Please load config.");
				return null;
			}
			List<int> junctionList = new List<int>();
			for (int i = 0; i < m_Config.Junctions.Count; i++)
			{
				junctionList.Add(m_Config.Junctions[i].Number);
			}
			return junctionList;
		}


		/// <summary>
		/// Add an AirwayNormalEvent to the event queue
		/// </summary>
		/// <param name="timestamp">Time the event will execute at</param>
		/// <param name="airwayNumber">Airway Number associated with event</param>
		/// <param name="standardResistance">New Air Flow resitance value</param>
		public void AddAirwayNormalEvent(double timestamp, int airwayNumber, double standardResistance)
		{
			if(m_Config == null)
			{
				CLogger.LogMsg(LogSeverityLevel.ERROR, "Please load config.");
				return;
			}
			AirwayNormalEvent e = new AirwayNormalEvent();
			e.TS = timestamp;
			e.AirwayNo = airwayNumber;
			e.StandardResistance = standardResistance;
			// As in the other Add methods, the event is kept both in the config, for saving, and
			// in the user-added list. BuildEventQueue can then re-queue it after a reload of the
			// same file, and SaveConfig can restore it after a run.
			m_Config.AirwayNormalEvents.Add(e);
			m_UserAddedAirwayNormalEvents.Add(e);
			AddEvent(e);
		}

		/// <summary>
		/// Add a FanEvent to the event queue
		/// </summary>
		/// <param name="timestamp">Time the event will execute at</param>
		/// <param name="airwayNumber">Airway Number associated with event</param>
		/// <param name="airFlowData">Air flow data list for the fan event</param>
		/// <param name="pressureData">Pressure data list for the fan event</param>
		public void AddFanEvent(double timestamp, int airwayNumber, List<double> airFlowData, List<double> pressureData)
		{
			if (m_Config == null)
			{
				CLogger.LogMsg(LogSeverityLevel.ERROR, "Please load config.");
				return;
			}
			FanEvent e = new FanEvent();
			e.TS = timestamp;
			e.AirwayNo = airwayNumber;
			// Points are paired by index, and extra entries in the longer list are ignored.
			// Example: 4 airflow and 3 pressure values give 3 points.
			for (int i = 0; i < airFlowData.Count && i < pressureData.Count; i++)
			{
				e.AddData(airFlowData[i], pressureData[i]);
			}
			e.Count = e.Data.Count;
			m_Config.FanEvents.Add(e);
			m_UserAddedFanEvents.Add(e);
			AddEvent(e);
		}

		/// <summary>
		/// Add a FireSourceEvent to the event queue
		/// </summary>
		/// <param name="timestamp">Time the event will execute at</param>
		/// <param name="airwayNumber">Airway Number associated with event</param>
		/// <param name="contamFlowRate">Contaminate flow rate value</param>
		/// <param name="contamConcentration">Contaminate concentration value</param>
		/// <param name="heatInput">Heat input value</param>
		/// <param name="o2ConcLeavingFire">O2 concentration value leaving the Fire</param>
		/// <param name="contamPerCuFtO2">Contaminate units per ft3 of O2 value</param>
		/// <param name="heatPerCuFtO2">Heat output per ft3 of O2 value</param>
		/// <param name="standardAirFlow">Air flow value</param>
		/// <param name="transitionTime">Transition time value</param>
		/// <param name="tlead">Lead time value</param>
		/// <param name="tmax">Ave time until maximum heat release time</param>
		/// <param name="tsteady">Ave time to max reat release</param>
		/// <param name="tdecay">Ave decay time</param>
		/// <param name="qmax">Max heat release rate</param>
		/// <param name="fumeproconstant">Fume production constant value</param>
		public void AddFireSourceEvent(double timestamp, int airwayNumber, double contamFlowRate, double contamConcentration, double heatInput, double o2ConcLeavingFire, double contamPerCuFtO2, double heatPerCuFtO2, double standardAirFlow, double transitionTime, double tlead, double tmax, double tsteady, double tdecay, double qmax, double fumeproconstant)
		{
			if (m_Config == null)
			{
				CLogger.LogMsg(LogSeverityLevel.ERROR, "Please load config.");
				return;
			}
			FireSourceEvent e = new FireSourceEvent();
			e.TS = timestamp;
			e.AirwayNo = airwayNumber;
			e.ContamFlowRate = contamFlowRate;
			e.ContamConcentration = contamConcentration;
			e.HeatInput = heatInput;
			e.O2ConcLeavingFire = o2ConcLeavingFire;
			e.ContamPerCuFtO2 = contamPerCuFtO2;
			e.HeatPerCuFtO2 = heatPerCuFtO2;
			e.StandardAirFlow = standardAirFlow;
			e.TransitionTime = transitionTime;
			e.Tlead = tlead;
			e.Tmax = tmax;
			e.Tsteady = tsteady;
			e.Tdecay = tdecay;
			e.Qmax = qmax;
			e.FumeProConstant = fumeproconstant;
			m_Config.FireSourceEvents.Add(e);
			m_UserAddedFireSourceEvents.Add(e);
			AddEvent(e);
		}

		/// <summary>
		/// Add a ChangeFireEvent to the event queue
		/// </summary>
		/// <param name="timestamp">Time the event will execute at</param>
		/// <param name="airwayNumber">Airway Number associated with event</param>
		/// <param name="heatInputBtu">Heat input value</param>
		public void AddChangeFireEvent(double timestamp, int airwayNumber, double heatInputBtu)
		{
			if (m_Config == null)
			{
				CLogger.LogMsg(LogSeverityLevel.ERROR, "Please load config.");
				return;
			}
			ChangeFireSourceEvent e = new ChangeFireSourceEvent();
			e.TS = timestamp;
			e.AirwayNo = airwayNumber;
			e.HeatInput = heatInputBtu;
			m_Config.ChangeFireSourceEvents.Add(e);
			m_UserAddedChangeFireSourceEvents.Add(e);
			AddEvent(e);
		}

		/// <summary>
		/// Add a ClearFireEvent to the event queue
		/// </summary>
		/// <param name="timestamp">Time the event will execute at</param>
		/// <param name="airwayNumber">Airway Number associated with event</param>
		public void AddClearFireEvent(double timestamp, int airwayNumber)
		{
			if (m_Config == null)
			{
				CLogger.LogMsg(LogSeverityLevel.ERROR, "Please load config.");
				return;
			}
			ClearFireEvent e = new ClearFireEvent();
			e.TS = timestamp;
			e.AirwayNo = airwayNumber;
			m_Config.ClearFireEvents.Add(e);
			m_UserAddedClearFireEvents.Add(e);
			AddEvent(e);
		}

		/// <summary>
		/// Add a ChangeTimeIncrementEvent to the event queue
		/// </summary>
		/// <param name="timestamp">Time the event will execute at</param>
		/// <param name="timeIncrement">Time Increment to update to</param>
		public void AddChangeTimeIncrementEvent(double timestamp, double timeIncrement)
		{
			if (m_Config == null)
			{
				CLogger.LogMsg(LogSeverityLevel.ERROR, "Please load config.");
				return;
			}
			ChangeTimeIncrementEvent e = new ChangeTimeIncrementEvent();
			e.TS = timestamp;
			e.TimeIncrement = timeIncrement;
			m_Config.ChangeTimeIncrementEvents.Add(e);
			m_UserAddedChangeTimeIncrementEvents.Add(e);
			AddEvent(e);
		}
		
		/// <summary>
		/// Add a ChangeOutputTimeIntervalEvent to the event queue
		/// </summary>
		/// <param name="timestamp">Time the event will execute at</param>
		/// <param name="outputTimeInterval">Time Interval for output to update to</param>
		public void AddChangeOutputTimeIntervalEvent(double timestamp, double outputTimeInterval)
		{
			if (m_Config == null)
			{
				CLogger.LogMsg(LogSeverityLevel.ERROR, "Please load config.");
				return;
			}
			ChangeOutputTimeIntervalEvent e = new ChangeOutputTimeIntervalEvent();
			e.TS = timestamp;
			e.TimeIntervalForReport = outputTimeInterval;
			m_Config.ChangeOutputTimeIntervalEvents.Add(e);
			m_UserAddedChangeOutputTimeIntervalEvents.Add(e);
			AddEvent(e);
		}

		/// <summary>
		/// Add a ShowDetailedJunctionOutputEvent to the event queue
		/// </summary>
		/// <param name="timestamp">Time the event will execute at</param>
		/// <param name="junctionNumber">Junction Number associated with event</param>
		public void AddShowDetailedJunctionOutputEvent(double timestamp, int junctionNumber)
		{
			if (m_Config == null)
			{
				CLogger.LogMsg(LogSeverityLevel.ERROR, "Please load config.");
				return;
			}
			ShowDetailedJunctionOutputEvent e = new ShowDetailedJunctionOutputEvent();
			e.TS = timestamp;
			e.JunctionNo = junctionNumber;
			m_Config.ShowDetailedJunctionOutputEvents.Add(e);
			m_UserAddedShowDetailedJunctionOutputEvents.Add(e);
			AddEvent(e);
		}

		/// <summary>
		/// Add a ChangeParameterEvent to the event queue
		/// </summary>
		/// <param name="timestamp">Time the event will execute at</param>
		/// <param name="parameter">SimulationParameter associated with event</param>
		/// <param name="value">Value to update the SimulationParameter</param>
		public void AddChangeParameterEvent(double timestamp, SimulationParameter parameter, double value)
		{
			if (m_Config == null)
			{
				CLogger.LogMsg(LogSeverityLevel.ERROR, "Please load config.");
				return;
			}
			ChangeParameterEvent e = new ChangeParameterEvent();
			e.TS = timestamp;
			e.Parameter = parameter;
			e.Value = value;
			m_Config.ChangeParameterEvents.Add(e);
			m_UserAddedChangeParameterEvents.Add(e);
			AddEvent(e);
		}

		/// <summary>
		/// Add a PauseEvent to the event queue
		/// </summary>
		/// <param name="timestamp">Time the event will execute at</param>
		public void AddPauseEvent(double timestamp)
		{
			if (m_Config == null)
			{
				CLogger.LogMsg(LogSeverityLevel.ERROR, "Please load config.");
				return;
			}
			SimulationEvent e = new SimulationEvent();
			e.EventType = (int)EventType.PauseSimulation;
			e.TS = timestamp;
			// Pause and continue events go to the config and the queue but not to a user-added
			// list; SaveConfig replaces them itself.
			m_Config.SimulationEvents.Add(e);
			AddEvent(e);
		}

		/// <summary>
		/// Add a ContinueEvent to the event queue
		/// </summary>
		/// <param name="timestamp">Time the event will execute at</param>
		public void AddContinueEvent(double timestamp)
		{
			if (m_Config == null)
			{
				CLogger.LogMsg(LogSeverityLevel.ERROR, "Please load config.");
				return;
			}
			SimulationEvent e = new SimulationEvent();
			e.EventType = (int)EventType.ContinueSimulation;
			e.TS = timestamp;
			m_Config.SimulationEvents.Add(e);
			AddEvent(e);
		}

		/// <summary>
		/// Add a ModelQueryEvent to the event queue
		/// </summary>
		/// <param name="timestamp">Time the event will execute at</param>
		/// <param name="interval">Time interval between events</param>
		public void AddModelQueryEvent(double timestamp, double interval)
		{
			SimulationEvent e = new SimulationEvent();
			e.EventType = (int)EventType.ModelQuery;
			e.TS = timestamp;
			e.RecurringInterval = interval;
			// An interval of 0 makes a one-shot query. A periodic event with interval 0 would be
			// re-queued at the same time and processed again in the same pass.
			if (e.RecurringInterval == 0)
			{
				e.Periodic = false;
			}
			else
			{
				e.Periodic = true;
			}
			m_Config.SimulationEvents.Add(e);
			m_UserAddedSimulationEvents.Add(e);
			AddEvent(e);
		}

		/// <summary>
		/// Add a ResumeAfterTerminationEvent to the config, replacing any existing one
		/// </summary>
		/// <param name="timestamp">Time the event will execute at</param>
		public void AddSimulationResumeEvent(double timestamp)
		{
			// This event is only written to the config, not to the pending queue; it takes effect
			// when the saved file is loaded and BuildEventQueue finds it. Any earlier one is
			// removed, so there is at most one. Requires a loaded config.
			SimulationEvent e = new SimulationEvent();
			e.EventType = (int)EventType.ResumeAfterTermination;
			e.TS = timestamp;
			e.RecurringInterval = 0;
			e.Periodic = false;
			for (int i = 0; i < m_Config.SimulationEvents.Count; i++)
			{
				if (m_Config.SimulationEvents[i].EventType == (int)EventType.ResumeAfterTermination)
				{
					m_Config.SimulationEvents.Remove(m_Config.SimulationEvents[i]);
					i--;
				}
			}
			m_Config.SimulationEvents.Add(e);
		}

		/// <summary>
		/// Register a LogEventHandler callback.
		/// </summary>
		/// <param name="handler">delegate pointer to a LogEventHandler</param>
		public void RegisterLoggerCallback(LogEventHandler handler)
		{
			CLogger.Instance().OnLogReceived += handler;
			CLogger.LogMsg(LogSeverityLevel.INFO, "OnLogReceived callback registered");
		}

		/// <summary>
		/// Register an OutputEventHandler callback.
		/// </summary>
		/// <param name="handler">delegate pointer to an OutputEventHandler</param>
		public void RegisterOutputCallback(OutputEventHandler handler)
		{
			COutput.Instance().OnOutputReceived += handler;
			CLogger.LogMsg(LogSeverityLevel.INFO, "OnOutputReceived callback registered");
		}

		/// <summary>
		/// Register an OutputEventHandler callback to receive data report events.
		/// </summary>
		/// <param name="handler">delegate pointer to an OutputEventHandler</param>
		public void RegisterDataReportCallback(OutputEventHandler handler)
		{
			COutput.Instance().OnDataReportReceived += handler;
			CLogger.LogMsg(LogSeverityLevel.INFO, "OnDataReportReceived callback registered");
		}

		/// <summary>
		/// Register an EngineTickHandler callback.
		/// </summary>
		/// <param name="handler">A delegate pointer to an EngineTickHandler</param>
		public void RegisterEngineTickCallback(EngineTickHandler handler)
		{
			OnEngineTick += handler;
			CLogger.LogMsg(LogSeverityLevel.INFO, "OnEngineTick callback registered");
		}

		/// <summary>
		/// Register an EngineEventQueueChangedHandler callback.
		/// </summary>
		/// <param name="handler">A delegate pointer to an EngineEventQueueChangedHandler</param>
		public void RegisterEngineEventQueueCallback(EngineEventQueueChangedHandler handler)
		{
			OnEngineEventQueueChanged += handler;
			CLogger.LogMsg(LogSeverityLevel.INFO, "OnEngineEventQueueChanged callback registered");
		}

		/// <summary>
		/// Register an EngineModelPublishedHandler callback.
		/// </summary>
		/// <param name="handler">A delegate pointer to an EngineModelPublishedHandler</param>
		public void RegisterEngineModelPublishedCallback(EngineModelPublishedHandler handler)
		{
			OnEngineModelPublished += handler;
			CLogger.LogMsg(LogSeverityLevel.INFO, "OnEngineModelPublished callback registered");
		}

		public void RegisterEngineStateChangedCallback(EngineStateChangedHandler handler)
		{
			OnEngineStateChanged += handler;
			CLogger.LogMsg(LogSeverityLevel.INFO, "OnEngineStateChanged callback registered");
		}

		public void RegisterEngineMonitorPublishedCallback(EngineMonitorPublishedHandler handler)
		{
			OnEngineMonitorPublished += handler;
			CLogger.LogMsg(LogSeverityLevel.INFO, "OnEngineMonitorPublished callback registered");
		}

		/// <summary>
		/// Unregister a LogEventHandler callback from the CLogger instance.
		/// </summary>
		/// <param name="handler">delegate pointer to a LogEventHanlder</param>
		public void UnregisterLoggerCallback(LogEventHandler handler)
		{
			CLogger.LogMsg(LogSeverityLevel.INFO, "OnLogReceived callback unregistered");
			CLogger.Instance().OnLogReceived -= handler;
		}

		/// <summary>
		/// Unregister an OutputEventHandler callback from the COutput instance.
		/// </summary>
		/// <param name="handler">delegate pointer to OutputEventHandler</param>
		public void UnregisterOutputCallback(OutputEventHandler handler)
		{
			CLogger.LogMsg(LogSeverityLevel.INFO, "OnOutputReceived callback unregistered");
			COutput.Instance().OnOutputReceived -= handler;
		}

		/// <summary>
		/// Unregister an OutputEventHandler callback to receive data report events from the COutput instance.
		/// </summary>
		/// <param name="handler">delegate pointer to OutputEventHandler</param>
		public void UnregisterDataReportCallback(OutputEventHandler handler)
		{
			CLogger.LogMsg(LogSeverityLevel.INFO, "OnDataReportReceived callback unregistered");
			COutput.Instance().OnDataReportReceived -= handler;
		}

		/// <summary>
		/// Unregister an EngineTickHandler callback from the event.
		/// </summary>
		/// <param name="handler">A delegate pointer to an EngineTickHandler</param>
		public void UnregisterEngineTickCallback(EngineTickHandler handler)
		{
			OnEngineTick -= handler;
			CLogger.LogMsg(LogSeverityLevel.INFO, "OnEngineTick callback unregistered");
		}

		/// <summary>
		/// Unregister an EngineEventQueueChangedHandler callback from the event.
		/// </summary>
		/// <param name="handler">A delegate pointer to an EngineEventQueueChangedHandler</param>
		public void UnregisterEngineEventQueueCallback(EngineEventQueueChangedHandler handler)
		{
			OnEngineEventQueueChanged -= handler;
			CLogger.LogMsg(LogSeverityLevel.INFO, "OnEngineEventQueueChanged callback unregistered");
		}

		/// <summary>
		/// Unregister an EngineModelPublishedHandler callback from the event.
		/// </summary>
		/// <param name="handler">A delegate pointer to an EngineModelPublishedHandler</param>
		public void UnregisterEngineModelPublishedCallback(EngineModelPublishedHandler handler)
		{
			OnEngineModelPublished -= handler;
			CLogger.LogMsg(LogSeverityLevel.INFO, "OnEngineModelPublished callback unregistered");
		}

		public void UnregisterEngineStateChangedCallback(EngineStateChangedHandler handler)
		{
			OnEngineStateChanged -= handler;
			CLogger.LogMsg(LogSeverityLevel.INFO, "OnEngineStateChanged callback unregistered");
		}

		public void UnregisterEngineMonitorPublishedCallback(EngineMonitorPublishedHandler handler)
		{
			OnEngineMonitorPublished -= handler;
			CLogger.LogMsg(LogSeverityLevel.INFO, "OnEngineMonitorPublished callback unregistered");
		}

		/// <summary>
		/// Used by the next load; a successful load then replaces it with the units the file
		/// reported.
		/// </summary>
		public void SetInputUnits(EngineeringUnits units)
		{
			m_InputUnits = units;
		}

		public EngineeringUnits GetInputUnits()
		{
			return m_InputUnits;
		}

		/// <summary>
		/// Applied to the config at the start of each run.
		/// </summary>
		public void SetOutputUnits(EngineeringUnits units)
		{
			m_OutputUnits = units;
		}

		public EngineeringUnits GetOutputUnits()
		{
			return m_OutputUnits;
		}

		/// <summary>
		/// In continuous mode AddEvent accepts any timestamp, periodic events keep rescheduling,
		/// and the run never reaches COMPLETED on its own.
		/// </summary>
		public void SetContinuousMode(bool continuous)
		{
			m_ContinuousMode = continuous;
			if(m_Config != null) m_Config.SetContinuousMode(m_ContinuousMode);
			string contModeAppend;
			if(m_ContinuousMode)
			{
				contModeAppend = " continuously.";
			}
			else
			{
				contModeAppend = " with fixed timespan.";
			}
			CLogger.LogMsg(LogSeverityLevel.INFO, "Engine set to run" + contModeAppend);
		}

		public bool IsContinuousMode()
		{
			return m_ContinuousMode;
		}

		public void ClearEvents()
		{
			// Only the pending queue is affected. The config and user-added lists keep their
			// events, and those return on the next BuildEventQueue.
			lock (m_QueueLock)
				m_PendingEvents.Clear();
		}

		public void RemoveEvent(SimulationEvent evt)
		{
			lock (m_QueueLock)
				m_PendingEvents.Remove(evt);
		}

		public bool IsResuming()
		{
			return m_ResumingSimulation;
		}

		public double GetResumeTime()
		{
			return m_ResumeTime;
		}
		#endregion

		#region Internal functions
		/// <summary>
		/// Processes the current events scheduled to execute at engine time.
		/// </summary>
		internal void ProcessCurrentEvents()
		{
			//See if any events are on queue scheduled for current time.
			if (m_PendingEvents.Count == 0)//no pending events
			{
				return;
			}
			else
			{
				SimulationEvent currentEvent = null;
				while(m_PendingEvents.Count > 0)
				{
					lock (m_QueueLock)
						currentEvent = m_PendingEvents.Count > 0 ? m_PendingEvents[0] : null;
					// Events at the head are handled while their TS is not later than the current
					// time. The first future event ends the pass, which relies on the sort order
					// AddEvent keeps.
					if (currentEvent != null && currentEvent.TS <= m_CurrentTime)//Timeframe for event, not exceeding current time
					{
						bool skipProcessing = false;
						EventType et = (EventType)currentEvent.EventType;
						CLogger.LogMsg(LogSeverityLevel.INFO, "Processing " + et.ToString() + " Event");
						switch(et)
						{
							// The snapshot is published before pausing. The loop does not check
							// state, so later events due at the same time are still processed in
							// this pass.
							case EventType.PauseSimulation:
								raise_OnEngineModelPublished(GetSimulationSnapshot());
								ChangeState(EngineState.PAUSED);
								break;
							case EventType.ContinueSimulation:
								ChangeState(EngineState.RUNNING);
								break;
							case EventType.ChangeParameter://change simulation parameters
								ProcessChangeParameterEvent((ChangeParameterEvent)currentEvent);
								break;
							case EventType.DataReport://report
								m_DataReportPending = true;
								break;
							case EventType.ModelQuery://publish model and pause
								raise_OnEngineModelPublished(GetSimulationSnapshot());
								ChangeState(EngineState.PAUSED);
								break;
							case EventType.ResumeAfterTermination:
								// This ends the fixed-scale replay; from here DoMFire uses the
								// scale set by SetDelay.
								m_ResumingSimulation = false;
								break;
							default:
								// Events the engine does not handle go to the config and are
								// collected for replay in MFire1B. They are never rescheduled,
								// even when marked periodic.
								skipProcessing = true;//handled by the config as a legacy event
								m_Config.ProcessLegacyEvent(currentEvent);
								m_ProcessedLegacyEvents.Add(currentEvent);
								break;
						}
						// The event is removed before rescheduling, so AddEvent places it by its
						// new TS. Example: a DataReport at TS 10 with interval 5 is re-queued at
						// 15, but only if 15 is within TimeSpan or continuous mode is on. It is
						// removed by reference, as an event added meanwhile may now be the head.
						lock (m_QueueLock)
							m_PendingEvents.Remove(currentEvent);
						if (!skipProcessing && currentEvent.Periodic)
						{
							//Reschedule periodic event
							currentEvent.TS += currentEvent.RecurringInterval;
							if (currentEvent.TS <= m_Config.TimeSpan || m_ContinuousMode)
							{
								AddEvent(currentEvent);
							}
						}
						raise_OnEngineEventQueueChanged();
					}
					else
					{
						break;
					}
				}//while(m_PendingEvents.Count > 0)
			}//else
		}//ProcessCurrentEvents

		/// <summary>
		/// Loads events into event queue within MFireConfig from type 4 events.
		/// </summary>
		private void BuildEventQueue()
		{
			// Rebuilds the pending queue in this order: the config's events, then the user-added
			// events kept across reloads, then system DataReport and ModelQuery events starting at
			// 0. A ResumeAfterTermination event in the config marks the run as a replay up to its
			// time. Clearing the processed legacy list keeps an earlier run's events out of
			// MFire1B.
			SimulationEvent currentEvent = null;
			SimulationEvent reportEvent = null;
			CLogger.LogMsg(LogSeverityLevel.INFO, "Building Event Queue");
			m_PendingEvents.Clear();
			m_ProcessedLegacyEvents.Clear();
			m_ResumingSimulation = false;
			m_ResumeTime = 0;
			for (int i = 0; i < m_Config.Events.Count; i++)
			{
				AddEvent(m_Config.Events[i]);
				if (m_Config.Events[i].EventType == (int)EventType.ResumeAfterTermination)
				{
					m_ResumingSimulation = true;
					m_ResumeTime = m_Config.Events[i].TS;
				}
			}
			//Load remaining user-added events to event queue
			for(int i = 0; i < m_UserAddedAirwayNormalEvents.Count; i++)
			{
				AddEvent(m_UserAddedAirwayNormalEvents[i]);
			}
			for (int i = 0; i < m_UserAddedFanEvents.Count; i++)
			{
				AddEvent(m_UserAddedFanEvents[i]);
			}
			for (int i = 0; i < m_UserAddedFireSourceEvents.Count; i++)
			{
				AddEvent(m_UserAddedFireSourceEvents[i]);
			}
			for (int i = 0; i < m_UserAddedChangeFireSourceEvents.Count; i++)
			{
				AddEvent(m_UserAddedChangeFireSourceEvents[i]);
			}
			for (int i = 0; i < m_UserAddedClearFireEvents.Count; i++)
			{
				AddEvent(m_UserAddedClearFireEvents[i]);
			}
			for (int i = 0; i < m_UserAddedChangeTimeIncrementEvents.Count; i++)
			{
				AddEvent(m_UserAddedChangeTimeIncrementEvents[i]);
			}
			for (int i = 0; i < m_UserAddedChangeOutputTimeIntervalEvents.Count; i++)
			{
				AddEvent(m_UserAddedChangeOutputTimeIntervalEvents[i]);
			}
			for (int i = 0; i < m_UserAddedShowDetailedJunctionOutputEvents.Count; i++)
			{
				AddEvent(m_UserAddedShowDetailedJunctionOutputEvents[i]);
			}
			for (int i = 0; i < m_UserAddedChangeParameterEvents.Count; i++)
			{
				AddEvent(m_UserAddedChangeParameterEvents[i]);
			}
			//Followings are added for system (end of user created events)
			//Data Reporting events
			reportEvent = new SimulationEvent();
			reportEvent.EventType = (int)EventType.DataReport;
			reportEvent.Periodic = true;
			reportEvent.TS = 0;
			reportEvent.RecurringInterval = m_Config.TimeIntervalForReport;
			AddEvent(reportEvent);
			//Model-query events
			if (m_Config.TimeIntervalForModelQuery > 0)
			{
				currentEvent = null;
				currentEvent = new SimulationEvent();
				currentEvent.EventType = (int)EventType.ModelQuery;
				currentEvent.Periodic = true;
				currentEvent.TS = 0;
				currentEvent.RecurringInterval = m_Config.TimeIntervalForModelQuery;
				AddEvent(currentEvent);
			}
		}

		/// <summary>
		/// Kicks off the MFire calculation engine. This should be called asynchronously.
		/// </summary>
		private void DoMFire()
		{
			CLogger.LogMsg(LogSeverityLevel.DEBUG, "Entering MFireEngine Thread");
			Dictionary<string, object> dataList = null;
			try
			{
				m_Config.OutputUnits = m_OutputUnits;
				m_Config.InitMFire1A();
				if (!m_Config.DoMFire1a())
				{
					ChangeState(EngineState.FATAL_ERROR);
					CLogger.LogMsg(LogSeverityLevel.ERROR, "MFire1a was unsuccessful");
					return;
				}
				COutput.SendDataReport();
				m_Config.InitMFire2();
				raise_OnEngineMonitorPublished(GetSimulationSnapshot());
				//Start timing the MFire calculation and event handling.
				double startms = 0;
				double currentms = 0;
				double lastms = 0;
				double diffms = 0;
				double deltaT = m_Config.TimeIncrement * 1000; //Timeframe of MFire2 in ms
				double maxMFire2ComputeTime = 1000;
				double engineScale = 1000;
				double timeSinceStep = 0;
				double deltaTime = 0;
				double timeElapsed = 0;
				startms = DateTime.Now.TimeOfDay.Milliseconds;
				currentms = startms;
				while (m_CurrentState != EngineState.COMPLETED && m_CurrentState != EngineState.STOPPED)
				{
					ProcessCurrentEvents();
					if (m_CurrentState == EngineState.RUNNING)
					{
						lastms = currentms;
						currentms = DateTime.Now.TimeOfDay.Milliseconds;
						// While a saved run is replayed up to its ResumeAfterTermination time, the
						// scale is held at 1000 whatever SetDelay set.
						if (m_ResumingSimulation)
						{
							engineScale = 1000;
						}
						else
						{
							engineScale = m_EngineScale;
						}

						// TimeOfDay.Milliseconds is only the 0–999 millisecond part of the clock.
						// When the clock passes into the next second the difference turns
						// negative, so 1000 is added back. Example: last 980 and current 15 give
						// 15 + 1000 - 980 = 35 ms.
						if (currentms >= lastms)
						{
							diffms = (currentms - lastms);
						}
						else
						{
							diffms = (currentms + 1000 - lastms);
						}
						// Simulated milliseconds for this pass are wall milliseconds times the
						// scale, capped at maxMFire2ComputeTime. Example: 12 ms of wall time at
						// scale 10000 gives 120000, which is cut to 1000 ms of simulated time.
						deltaTime = diffms;
						deltaTime *= engineScale;
						if (deltaTime >= maxMFire2ComputeTime)
						{
							deltaTime = maxMFire2ComputeTime;
						}

						timeElapsed += deltaTime;
						timeSinceStep += deltaTime; //(in ms).

						// MFire2 runs once per deltaT of accumulated simulated time. Time beyond
						// deltaT is carried into the next step rather than dropped. Example: with
						// deltaT 2000 and 1000 added per pass, MFire2 runs on every second pass.
						deltaT = m_Config.TimeIncrement * 1000; // follows a changed time increment
						if (timeSinceStep >= deltaT) //Compute MFire2
						{
							if (!m_Config.DoMFire2())
							{
								ChangeState(EngineState.FATAL_ERROR);
								CLogger.LogMsg(LogSeverityLevel.ERROR, "MFire2 was unsuccessful");
								return;
							}
							if (m_DataReportPending)
							{
								COutput.SendDataReport();
								m_DataReportPending = false;
							}
							// timeElapsed is in milliseconds. Dividing by 1000 and then by 60
							// gives minutes, the unit of event timestamps and TimeSpan. Example:
							// 90000 ms is 1.5 minutes.
							m_CurrentTime = timeElapsed / 1000.0 / 60.0;//Convert current task time to minutes
							raise_OnEngineTick(m_CurrentTime);
							// Once time reaches TimeSpan, no monitor snapshot is sent from here;
							// the final snapshot is published after MFire1B.
							if (m_CurrentTime < m_Config.TimeSpan)//Skip the last engine tick data
							{
								dataList = GetSimulationSnapshot();
								raise_OnEngineMonitorPublished(dataList);
							}
							timeSinceStep = timeSinceStep - deltaT; //Keep extra elapsed time after deltaT
							CLogger.LogMsg(LogSeverityLevel.DEBUG, "Sleeping MFire Task " + (m_Config.TimeIncrement / engineScale) + " sec");

						}//if(timeSinceStep >= deltaT)

						m_CurrentTime = timeElapsed / 1000.0 / 60.0;//Convert current task time to minutes
						raise_OnEngineTick(m_CurrentTime);

					}//if(m_CurrentState == EngineState.RUNNING)
					Thread.Sleep(10);
					// This is checked even while paused. Outside continuous mode, reaching
					// TimeSpan ends the loop with COMPLETED, and the post-run block below depends
					// on that state.
					if (m_CurrentTime >= m_Config.TimeSpan && !m_ContinuousMode)
					{
						ChangeState(EngineState.COMPLETED);
					}
				}//while(m_CurrentState != EngineState.COMPLETED)

				// The loop only exits on COMPLETED or STOPPED, and failures return or throw before
				// this point. This block therefore runs only on COMPLETED; a STOPPED from
				// EndSimulation skips MFire1B.
				if (m_CurrentState != EngineState.STOPPED)
				{
					// TimeAfterEvent is carried from the run config into the separately loaded
					// copy. The copy is then swapped in, so MFire1B works on a config that did not
					// go through MFire1A and MFire2.
					m_Config1B.TimeAfterEvent = m_Config.TimeAfterEvent;
					m_Config = m_Config1B;
					m_Config.OutputUnits = m_OutputUnits;
					//Restore Config infinite looping capabilities
					m_Config.SetContinuousMode(m_ContinuousMode);
					m_Config.InitMFire1B();
					// The legacy events handed to the run config become the pending queue before
					// DoMFire1b receives this engine. The processed list is then replaced with a
					// new one.
					lock (m_QueueLock)
						m_PendingEvents = m_ProcessedLegacyEvents;
					m_ProcessedLegacyEvents = new List<SimulationEvent>();
					m_Config.DoMFire1b(this);
					COutput.SendDataReport();
					dataList = GetSimulationSnapshot();
					raise_OnEngineModelPublished(dataList);
					raise_OnEngineMonitorPublished(dataList);
					ChangeState(EngineState.STOPPED);

					CLogger.LogMsg(LogSeverityLevel.DEBUG, "Engine stopped and user event queue cleared.");
					//Update event queue
					lock (m_QueueLock)
						m_PendingEvents.Clear();
					m_UserAddedAirwayNormalEvents.Clear();
					m_UserAddedFanEvents.Clear();
					m_UserAddedFireSourceEvents.Clear();
					m_UserAddedChangeFireSourceEvents.Clear();
					m_UserAddedClearFireEvents.Clear();
					m_UserAddedChangeTimeIncrementEvents.Clear();
					m_UserAddedChangeOutputTimeIntervalEvents.Clear();
					m_UserAddedShowDetailedJunctionOutputEvents.Clear();
					m_UserAddedChangeParameterEvents.Clear();
					m_UserAddedSimulationEvents.Clear();
					raise_OnEngineEventQueueChanged();
				}
			}
			catch (Exception ex)
			{
				ChangeState(EngineState.FATAL_ERROR);
				CLogger.LogMsg(LogSeverityLevel.ERROR, "MFire was unsuccessful");
				CLogger.LogMsg(LogSeverityLevel.ERROR, ex);
			}
			CLogger.LogMsg(LogSeverityLevel.DEBUG, "Exiting MFireEngine Thread");
		}

		private void ProcessChangeParameterEvent(ChangeParameterEvent currentEvent)
		{
			//Apply changes to the parameter
			SimulationParameter param = currentEvent.Parameter;
			switch (param)
			{
				case SimulationParameter.AutoStart:
					// Convert.ToBoolean treats any nonzero value as true. Convert.ToInt32 rounds
					// to the nearest integer with halves to even, so 2.5 becomes 2 and 3.5 becomes
					// 4.
					m_Config.AutoStart = Convert.ToBoolean(currentEvent.Value);
					break;
				case SimulationParameter.OmitJunctions:
					m_Config.OmitJunctions = Convert.ToInt32(currentEvent.Value);
					break;
				case SimulationParameter.NetworkOnly:
					m_Config.NetworkOnly = Convert.ToInt32(currentEvent.Value);
					break;
				case SimulationParameter.ReferenceTemperature:
					m_Config.ReferenceTemperature = currentEvent.Value;
					break;
				case SimulationParameter.MaxTemperatureIterations:
					m_Config.MaxTemperatureIterations = Convert.ToInt32(currentEvent.Value);
					break;
				case SimulationParameter.MaxDynamicIterations:
					m_Config.MaxDynamicIterations = Convert.ToInt32(currentEvent.Value);
					break;
				case SimulationParameter.TemperatureOnly:
					m_Config.TemperatureOnly = Convert.ToInt32(currentEvent.Value);
					break;
				case SimulationParameter.TimeIncrement:
					m_Config.TimeIncrement = currentEvent.Value;
					break;
				case SimulationParameter.TimeSpan:
					m_Config.TimeSpan = currentEvent.Value;
					break;
				case SimulationParameter.OutputDetail:
					m_Config.OutputDetail = Convert.ToInt32(currentEvent.Value);
					break;
				case SimulationParameter.TimeIntervalForReport:
					m_Config.TimeIntervalForReport = currentEvent.Value;
					break;
				case SimulationParameter.TransientState:
					m_Config.TransientState = Convert.ToInt32(currentEvent.Value);
					break;
				case SimulationParameter.ReferenceDensity:
					m_Config.ReferenceDensity = currentEvent.Value;
					break;
				case SimulationParameter.FanCurveBoundry:
					m_Config.FanCurveBoundry = Convert.ToInt32(currentEvent.Value);
					break;
				case SimulationParameter.StartJunction:
					m_Config.StartJunction = Convert.ToInt32(currentEvent.Value);
					break;
				case SimulationParameter.StartJunctionTemperature:
					m_Config.StartJunctionTemperature = currentEvent.Value;
					break;
				case SimulationParameter.TimeEquillibrium:
					m_Config.TimeEquillibrium = currentEvent.Value;
					break;
				case SimulationParameter.FumeCriteria:
					m_Config.FumeCriteria = currentEvent.Value;
					break;
				case SimulationParameter.CH4Criteria:
					m_Config.CH4Criteria = currentEvent.Value;
					break;
				case SimulationParameter.TemperatureCriteria:
					m_Config.TemperatureCriteria = currentEvent.Value;
					break;
				case SimulationParameter.PressureDropWarningLimit:
					m_Config.PressureDropWarningLimit = currentEvent.Value;
					break;
				case SimulationParameter.FumeWarningLimit:
					m_Config.FumeWarningLimit = currentEvent.Value;
					break;
				case SimulationParameter.CH4WarningLimit:
					m_Config.CH4WarningLimit = currentEvent.Value;
					break;
				case SimulationParameter.TemperatureLimit:
					m_Config.TemperatureLimit = currentEvent.Value;
					break;
				case SimulationParameter.AverageDiffusivity:
					m_Config.AverageDiffusivity = currentEvent.Value;
					break;
				case SimulationParameter.AverageConductivity:
					m_Config.AverageConductivity = currentEvent.Value;
					break;
				case SimulationParameter.AverageFrictionFactor:
					m_Config.AverageFrictionFactor = currentEvent.Value;
					break;
				case SimulationParameter.AverageLength:
					m_Config.AverageLength = currentEvent.Value;
					break;
				case SimulationParameter.AverageCrossSection:
					m_Config.AverageCrossSection = currentEvent.Value;
					break;
				case SimulationParameter.AveragePerimiter:
					m_Config.AveragePerimiter = currentEvent.Value;
					break;
				// Parameters not listed here are ignored.
				default:
					break;
			}
		}

		/// <summary>
		/// Handlers run synchronously on the calling thread. During a threaded run that is the
		/// engine thread, so UI listeners must marshal calls themselves.
		/// </summary>
		private void ChangeState(EngineState state)
		{
			CLogger.LogMsg(LogSeverityLevel.DEBUG, "Engine changed state: " + m_CurrentState.ToString() + " -> " + state.ToString());
			m_CurrentState = state;
			raise_OnEngineStateChanged(m_CurrentState);
		}
		#endregion

		#region IDisposable - Properly dispose variables and free memory
		/// <summary>
		/// Internal cleanup method called by Dispose()
		/// </summary>
		/// <param name="typeIsDisposing">true when called from Dispose()</param>
		protected virtual void Dispose(bool typeIsDisposing)
		{
			if(typeIsDisposing)
			{
				ReleaseManagedResources();
			}
		}

		/// <summary>
		/// Releases managed resources held by the engine.
		/// </summary>
		private void ReleaseManagedResources()
		{
		}

		/// <summary>
		/// Releases the engine's resources.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
		#endregion
	}
}
