/*
 * Drives a simulation engine from the main window: loading a configuration file, starting, pausing
 * and ending runs, and choosing run modes and unit systems. LoadConfigFile handles loading. It
 * ends any active run, clears the views and the model tree, and loads through Engine. It then
 * resets the event editors and labels, and asks for heat release rate files for file-type fires.
 * Starting a run compares the config box with _previousSimulationConfigFile to decide whether to
 * reload from disk first, and offers to save a modified configuration. The mode handlers keep the
 * legacy and new menu checks, the scale choices, the event editors and the engine's continuous
 * flag in step through UpdateRunMode. PopulateModelTree merges published model dictionaries into a
 * tree with changed-value markers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using TestApp.Controls;
using TestApp.Util;
using MFireDLL;
using MFireDLL.Events;
using Newtonsoft.Json;
using System.Xml;

namespace TestApp
{
    public partial class frmMain : Form
    {
        #region Event Handlers
        //==========================================================================================
        // Event Handlers
        //==========================================================================================

        private void btnRunSimulation_Click(object sender, EventArgs e)
        {
            // Verify the configuration loaded
            if (Engine.GetConfig() == null)
            {
                ShowErrorMessage(ErrorMessages.ConfigNotLoaded);
            }
            else
            {
                // _previousSimulationConfigFile holds the path used by the last run, and the
                // browse handlers clear it. When the box still shows that path, the file is loaded
                // again from disk before the run, and a failed load abandons the run. A freshly
                // browsed file is not loaded a second time.
                if (_previousSimulationConfigFile.Equals(txtConfigFile.Text))
                {
                    if (!LoadConfigFile(txtConfigFile.Text))
                        return;
                }

                // Offer to save modified configuration before starting the simulation
                if (Engine.ConfigChanged())
                {
                    // ConfigChanged reports an in-memory configuration that differs from the file.
                    // Yes opens a save dialog, No runs the in-memory configuration unsaved, and
                    // Cancel abandons the run.
                    DialogResult result = MessageBox.Show(this, "Configuration in memory does not match the configuration in the filesystem." +
                                                        "\nWould you like to save the loaded configuration now?",
                                                        "Configuration Modified",
                                                        MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);

                    if (result == DialogResult.Yes)
                    {
                        saveFileDialog1.Title = "Save XML Configuration...";
                        saveFileDialog1.DefaultExt = ".xml";
                        saveFileDialog1.Filter = "XML files|*.xml";
                        // Dismissing this save dialog does not stop the run: control falls through
                        // and the simulation starts with the unsaved configuration. Only a failed
                        // save returns early.
                        if (saveFileDialog1.ShowDialog(this) == DialogResult.OK)
                        {
                            // Save the configuration file
                            if (Engine.SaveConfig(saveFileDialog1.FileName))
                            {
                                // After saving, the box and window title point at the new file, so
                                // the next Run compares against this path.
                                txtConfigFile.Text = saveFileDialog1.FileName;
                                this.Text = string.Format("MFire - {0}", txtConfigFile.Text);
                                MessageBox.Show(this, "Configuration saved.", "MFire");
                            }
                            else
                            {
                                MessageBox.Show(this, "Unable to save configuration.", "MFire");
                                return;
                            }
                        }
                    }
                    else if (result == DialogResult.Cancel)
                    {
                        return;
                    }
                }

                // Clear the log views, event queues, and summary view
                txtElapsedTime.Text = "00:00:00";
                // Logs and capture views are emptied so the new run's output is not mixed with the
                // previous run's.
                txtLogAll.Clear(); txtLogDebug.Clear(); txtLogWarning.Clear();
                txtLogError.Clear(); txtLogFatal.Clear(); txtLogInfo.Clear();
                txtData.Clear();
                txtVerboseData.Clear();
                txtMonitor.Clear();

                // Run a simulation and change the button labels
                Engine.RunSimulation();
                // Gives the engine a short pause to leave the STOPPED state before it is checked.
                // If it is still STOPPED after 100 ms the status label stays hidden, but the end
                // controls are enabled either way.
                Thread.Sleep(100);
                if (Engine.GetEngineState() != EngineState.STOPPED)
                {
                    lblModelStatus.Visible = true;
                }
                btnEndSimulation.Enabled = true;
                endToolStripMenuItem.Enabled = true;	
                // While a run is active, browsing for a new file and the options menu are
                // disabled. btnEndSimulation_Click re-enables the browse button.
                btnBrowseForConfig.Enabled = false;
                optionsToolStripMenuItem.Enabled = false;

                // Remember the previously loaded config file
                _previousSimulationConfigFile = txtConfigFile.Text;
            }
        }

        /// <summary>
        /// Shows msg in a modal box owned by this form, with an OK button and the information icon.
        /// </summary>
        private void ShowErrorMessage(string msg)
        {
            MessageBox.Show(this, msg, "MFire", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// Engine.EndSimulation waits for the engine thread, and that thread may itself be waiting in
        /// Invoke for this UI thread (a log line, a tick). The wait therefore runs on another thread
        /// while this one keeps handling messages.
        /// </summary>
        private void EndSimulation()
        {
            // Engine.EndSimulation is the thread's start routine. Join(10) returns false every 10
            // ms while it is still running, and each time Application.DoEvents processes pending
            // messages, so Invoke calls from the engine thread can complete. DoEvents also lets
            // other handlers of this form run during the wait.
            Thread ending = new Thread(Engine.EndSimulation);
            ending.Start();
            while (!ending.Join(10))
                Application.DoEvents();
        }

        /// <summary>
        /// Ends the run and returns the controls to the stopped layout. The status label is cleared
        /// and hidden, the end controls are disabled and browsing is enabled again.
        /// </summary>
        private void btnEndSimulation_Click(object sender, EventArgs e)
        {
            // End the simulation
            EndSimulation();

            lblModelStatus.Text = "";
            lblModelStatus.Visible = false;
            btnEndSimulation.Enabled = false;	
            endToolStripMenuItem.Enabled = false;	
            btnBrowseForConfig.Enabled = true;
        }
        
        /// <summary>
        /// EndSimulation comes first, so the engine thread has finished before the callbacks are
        /// removed and before _simulationWriter is closed. If a help viewer was started and is
        /// still running, it is asked to close its main window and the Process handle is released.
        /// </summary>
        private void Form1_FormClosed(object sender, FormClosedEventArgs e)
        {
            EndSimulation();
            Engine.UnregisterLoggerCallback(OnLogReceived);
            Engine.UnregisterOutputCallback(OnOutputReceived);
            Engine.UnregisterDataReportCallback(OnDataReportReceived);
            Engine.UnregisterEngineTickCallback(OnEngineTickReceived);
            Engine.UnregisterEngineEventQueueCallback(OnEngineEventQueueChanged);
            Engine.UnregisterEngineModelPublishedCallback(OnEngineModelPublished);
            Engine.UnregisterEngineStateChangedCallback(OnEngineStateChanged);
            Engine.UnregisterEngineMonitorPublishedCallback(OnEngineMonitorPublished);
            
            _simulationWriter.Close();
            if (helpProcess != null)
            {
                if (!helpProcess.HasExited)
                {
                    helpProcess.CloseMainWindow();
                    helpProcess.Close();
                }
            }
        }

        /// <summary>
        /// Toggles pausing: a RUNNING engine gets a pause event, and any other state, STOPPED
        /// included, gets a continue event. Both are queued with the same argument of 0.
        /// </summary>
        private void btnPause_Click(object sender, EventArgs e)
        {
            if (Engine.GetEngineState() == EngineState.RUNNING)
                Engine.AddPauseEvent(0);
            else
                Engine.AddContinueEvent(0);
        }

        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void btnClearLog_Click(object sender, EventArgs e)
        {
            txtLogAll.Clear();
            txtLogDebug.Clear();
            txtLogWarning.Clear();
            txtLogError.Clear();
            txtLogFatal.Clear();
            txtLogInfo.Clear();
        }

        private void cbEvents_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Item text maps to the enum by replacing spaces with underscores, so "CLEAR AIRWAY"
            // parses as EventType.CLEAR_AIRWAY. Text with no matching name makes Enum.Parse throw.
            // The comparisons below then show at most one editor and hide the rest.
            EventType evt = (EventType)(Enum.Parse(typeof(EventType), cbEvents.SelectedItem.ToString().Replace(" ", "_")));

            querySimulationModelEvent1.Visible = (evt == EventType.QUERY_SIMULATION_MODEL);
            clearAirwayEvent1.Visible = (evt == EventType.CLEAR_AIRWAY);
            clearFireEvent1.Visible = (evt == EventType.CLEAR_FIRE);
            fanEvent1.Visible = (evt == EventType.DFAN);
            fireEvent1.Visible = (evt == EventType.DFIRE);
            changeOutputTimeIntervalEvent1.Visible = (evt == EventType.OUTPUT_INTERVAL);
            changeTimeIncrementEvent1.Visible = (evt == EventType.TIME_INCREMENT);
            showDetailedJunctionOutputEvent1.Visible = (evt == EventType.DETAILED_JUNCTION_OUTPUT);
            changeParameter1.Visible = (evt == EventType.DPARAMETER);
        }

        private void btnClearVerboseData_Click(object sender, EventArgs e)
        {
            txtVerboseData.Clear();
        }

        private void cbLogMode_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The selected item's text is the key into _loggingLists.
            string logMode = cbLogMode.SelectedItem.ToString();

            // Hide the other logging RichTextBoxes
            RichTextBox rtb = null;
            // Every log box first loses its tab stop, so only the selected one can be reached with
            // Tab.
            foreach (string key in _loggingLists.Keys)
            {
                rtb = (RichTextBox)_loggingLists[key];
                rtb.TabStop = false;
            }

            // Show the selected logging RichTextBox
            rtb = (RichTextBox)_loggingLists[logMode];
            if (rtb != null)
            {
                // BringToFront raises the chosen box above its siblings in z-order.
                rtb.BringToFront();
                rtb.TabStop = true;
            }
        }
       
        private void btnBrowseForConfig_Click(object sender, EventArgs e)
		{
            if (openFileDialog1.ShowDialog(this) == DialogResult.OK)
            {
                // Clearing the remembered path means the next Run uses this freshly loaded file
                // without loading it again. The monitor list is emptied whether or not the load
                // succeeded.
                _previousSimulationConfigFile = String.Empty;
                LoadConfigFile(openFileDialog1.FileName);
                MonitorList.Clear();
            }
        }
       
        /// <summary>
        /// Same steps as btnBrowseForConfig_Click, reached from the menu.
        /// </summary>
        private void loadConfigToolStripMenuItem_Click(object sender, EventArgs e)
		{
            if (openFileDialog1.ShowDialog(this) == DialogResult.OK)
			{
                _previousSimulationConfigFile = String.Empty;
                LoadConfigFile(openFileDialog1.FileName);
                MonitorList.Clear();
			}
        }

        private void openExampleFileToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The dialog opens in the example folder beneath the 32-bit program files directory.
            // Only its starting directory is set, so the user may still browse elsewhere.
            string pfx86 = ProgramFilesx86();
            String example_path = @"NORBETOR\MFire\ExampleFiles";
            string example_dir = Path.Combine(pfx86, example_path);
            openFileDialog1.InitialDirectory = example_dir;

            if (openFileDialog1.ShowDialog(this) == DialogResult.OK)
            {
                _previousSimulationConfigFile = String.Empty;
                LoadConfigFile(openFileDialog1.FileName);
                MonitorList.Clear();
            }
        }

        /// <summary>
        /// An 8-byte IntPtr means a 64-bit process, and PROCESSOR_ARCHITEW6432 is set for a 32-bit
        /// process on 64-bit Windows. Either case returns ProgramFiles(x86); otherwise ProgramFiles
        /// is returned, which on 32-bit Windows is the only such folder.
        /// </summary>
        private static string ProgramFilesx86()
        {
            if (8 == IntPtr.Size || (!string.IsNullOrEmpty(Environment.GetEnvironmentVariable("PROCESSOR_ARCHITEW6432"))))
            {
                return Environment.GetEnvironmentVariable("ProgramFiles(x86)");
            }

            return Environment.GetEnvironmentVariable("ProgramFiles");
        }

        /// <summary>
        /// Rebuilds _eventQueue from the engine's queue on each call instead of editing rows in
        /// place. Each row holds the elapsed-time string of the event's TS, the EventType value and
        /// the SimulationEvent itself. btnRemoveEvent_Click reads that event back from the
        /// EventObject column.
        /// </summary>
        private void PopulateEventQueue()
        {
            _eventQueue.Clear();
            foreach (SimulationEvent simEvent in Engine.GetEventQueue())
            {
                // Hide these event types from the debugging event queue list
                if (simEvent.EventType == (int)EventType.EVENT_TICK)
                    continue;

                DataRow row = _eventQueue.NewRow();
                row.ItemArray = new object[] { CommonFunctions.ToElapsedTimeString(simEvent.TS, true), (EventType)simEvent.EventType, simEvent };
                _eventQueue.Rows.Add(row);
            }
        }

        /// <summary>
        /// Returns false only when Engine.LoadConfig fails. A skipped or failed heat release rate
        /// file only shows a message and still returns true. A running or paused engine is ended
        /// first, and the views and model tree are cleared before the load, so they stay empty
        /// after a failed load too.
        /// </summary>
        private bool LoadConfigFile(string configFile)
        {
            if (Engine.GetEngineState() != EngineState.STOPPED)
            {
                EndSimulation();
            }

            // Clear the log views, event queues, and summary view
            txtElapsedTime.Text = "00:00:00";
            txtLogAll.Clear(); txtLogDebug.Clear(); txtLogWarning.Clear();
            txtLogError.Clear(); txtLogFatal.Clear(); txtLogInfo.Clear();
            txtData.Clear();
            txtVerboseData.Clear();
            txtMonitor.Clear();

            // Clear the model tree
            ClearModelTreeNodes();

            // Load the configuration file
            if (Engine.LoadConfig(configFile))
            {
                // Initialize the event GUI controls
                querySimulationModelEvent1.InitControl();
                changeOutputTimeIntervalEvent1.InitControl();
                changeTimeIncrementEvent1.InitControl();
                clearAirwayEvent1.InitControl();
                clearFireEvent1.InitControl();
                fanEvent1.InitControl();
                fireEvent1.InitControl();
                showDetailedJunctionOutputEvent1.InitControl();
                changeParameter1.InitControl(); 
				// The event editors are initialised after a successful load, then the list is
				// reset to its first entry. The legacy and continuation blocks below run later, so
				// their hiding takes precedence.
				cbEvents.SelectedIndex = 0;

                // Legacy mode disables the event list and hides the editors listed here. New mode
                // enables the list and shows the fire editor.
                if (legacyModeToolStripMenuItem.Checked)
                {
                    // Hide these events if in Legacy Mode
                    cbEvents.Enabled = false;

                    querySimulationModelEvent1.Visible = false;	
	                clearAirwayEvent1.Visible = false;
                    clearFireEvent1.Visible = false;			
                    fanEvent1.Visible = false;					
                    fireEvent1.Visible = false;				
                    changeOutputTimeIntervalEvent1.Visible = false;	
                    changeTimeIncrementEvent1.Visible = false;	
                }
                else
                {
                    cbEvents.Enabled = true;
                    fireEvent1.Visible = true;
                }
				
				tabControl1.Enabled = true;

                // Change simulation buttons and combo box selections
                btnRunSimulation.Enabled = true;    
                runToolStripMenuItem.Enabled = true;    

                // Update the GUI labels
                UpdateInputUnits(Engine.GetInputUnits());
                // Input units are taken from the engine after the load. The run-mode label and the
                // engine's continuous flag are then refreshed, and UpdateRunMode now finds a
                // configuration for the total simulation time.
                UpdateRunMode();
                txtConfigFile.Text = configFile;
                this.Text = string.Format("MFire - {0}", configFile);

                // Update the run mode toggles
                continuousModeToolStripMenuItem.Checked = Engine.IsContinuousMode();

                // A continuation file runs to a fixed resume time. The scale and event editors are
                // locked for it and noUpdate is set. Any other file clears noUpdate and unlocks the
                // scale where the mode lets it change.
                if (Engine.IsResuming())
                {
                    noUpdate = true;
                    scaleComboBox.Enabled = false;
                    cbEvents.Enabled = false;

                    querySimulationModelEvent1.Visible = false;
                    clearAirwayEvent1.Visible = false;
                    clearFireEvent1.Visible = false;
                    fanEvent1.Visible = false;
                    fireEvent1.Visible = false;
                    changeOutputTimeIntervalEvent1.Visible = false;
                    changeTimeIncrementEvent1.Visible = false;

                    MessageBox.Show(this, "Loaded configuration is a continuation, run to " +
                                        CommonFunctions.ToElapsedTimeString(Engine.GetResumeTime(), true) + ".",
                                        "MFire");
                }
                else
                {
                    noUpdate = false;
                    // The scale stays editable only in new mode with real time off, the same rule
                    // realTimeModeToolStripMenuItem_Click applies.
                    scaleComboBox.Enabled = newModeToolStripMenuItem.Checked && !realTimeModeToolStripMenuItem.Checked;
                }


                // Check for the presence of any fire records of type File
				if (Engine.GetConfig().Fires.Any())
                {
					foreach (Fire fire in Engine.GetConfig().Fires)
                    {
						// Each fire of type File needs heat release rate data from a separate text
						// file, loaded against that fire's airway number. With two such fires the
						// user is asked twice. Cancelling one only shows a notice, and loading
						// continues.
						if (fire.FireType == (int)FireTypes.File)
                        {
                            // Open a File Dialog to to get a Heat Release Rate data file and save the entry and data point values
                            OpenFileDialog hrrDataDlg = new OpenFileDialog();
                            hrrDataDlg.Filter = "Text files|*.txt";
                            hrrDataDlg.Title = "Select Heat Release Rate Data File";
                            if (hrrDataDlg.ShowDialog(this) == DialogResult.OK)
                            {
                                bool loadSuccessfull = Engine.LoadHeatReleaseRateData(hrrDataDlg.FileName, fire.AirwayNo);
                                if (!loadSuccessfull)
                                {
                                    MessageBox.Show(this, "Error loading heat release data. Please refer to log for more detail.");
                                }
                            } else
                            {
                                MessageBox.Show(this, "No HRR data loaded for the fire in airway " + fire.AirwayNo);
                            }
                            // A new dialog is created for each fire, so each one is disposed once
                            // its fire is handled.
                            hrrDataDlg.Dispose();
                        }
                    }
                }
            }
            else
            {
                MessageBox.Show(this, "Error loading configuration. Please refer to log for more detail.");
                return false;
            }

            return true;
        }

        private void mFireReferenceManualToolStripMenuItem_Click(object sender, EventArgs e)
		{
            // The help file is expected next to the executable. The started Process is kept in
            // helpProcess so closing the form can close the viewer, and opening it again replaces
            // the stored reference.
            string helpDoc = Path.GetDirectoryName(Application.ExecutablePath) + "\\MFireDLL.chm";

            if (File.Exists(helpDoc))
            {
                helpProcess = System.Diagnostics.Process.Start(helpDoc);
            }
            else
            {
                MessageBox.Show(this, "Could not locate help file.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void btnSaveData_Click(object sender, EventArgs e)
        {
            SaveCapture(txtData.Text);
        }

        private void btnSaveVerboseData_Click(object sender, EventArgs e)
        {
            SaveCapture(txtVerboseData.Text);
        }

        private void btnSaveLog_Click(object sender, EventArgs e)
        {
            SaveCapture(txtLogAll.Text);
        }

        private void btnClearData_Click(object sender, EventArgs e)
        {
            txtData.Clear();
        }

        /// <summary>
        /// Writes text with trailing whitespace removed. A name that does not end in lowercase .txt
        /// has its last extension replaced, so "run.log" becomes "run.txt" and "run.TXT" becomes
        /// "run.txt".
        /// </summary>
        private void SaveCapture(string text)
        {
            saveFileDialog1.Title = "Save Output...";
            saveFileDialog1.DefaultExt = ".txt";
            saveFileDialog1.Filter = "Text files|*.txt";
            if (saveFileDialog1.ShowDialog(this) == DialogResult.OK)
            {
                string fileName = saveFileDialog1.FileName;
                if (!fileName.EndsWith(".txt"))
                {
                    fileName = fileName.Substring(0, fileName.LastIndexOf(".")) + ".txt";
                }

                File.WriteAllText(fileName, text.TrimEnd());
            }
        }

        /// <summary>
        /// The model root is looked up by its Name among top-level nodes only. Its children are
        /// removed, but the root itself stays for PopulateModelTree to fill.
        /// </summary>
        private void ClearModelTreeNodes()
        {
            TreeNode[] modelTreeNodes = tvModel.Nodes.Find("ModelRootNode", false);
            TreeNode modelTreeNode = modelTreeNodes[0];
            modelTreeNode.Nodes.Clear();
            lblModelUpdated.Text = "Last Updated:";
        }

        /// <summary>
        /// Merges model into parentNode's subtree and reports whether any value below it changed
        /// since the previous merge. Existing nodes are found by Name and reused, and new keys get
        /// new nodes with the parent's font. Nodes whose keys are absent from model are left in
        /// place. Image index 1 marks a changed node and 0 an unchanged one.
        /// </summary>
        private bool PopulateModelTree(TreeNode parentNode, Dictionary<string, object> model)
        {
            TreeNode node = null;
            bool nodeValueChanged = false;
            foreach (string key in model.Keys)
            {
                object treeNodeValue = model[key];

                // Only the direct children of parentNode are searched, so a key nested under a
                // sibling is not taken for this level's.
                TreeNode[] nodes = parentNode.Nodes.Find(key, false);
                if (nodes.Length > 0)
                {
                    node = nodes[0];
                }
                else
                {
                    node = new TreeNode(key);
                    node.NodeFont = parentNode.NodeFont;
                    node.Name = key;
                    parentNode.Nodes.Add(node);
                }

                // Nested dictionaries recurse. The recursive call is evaluated first, so the whole
                // subtree is always updated. Its result marks this node and bubbles up only when
                // the node has no Tag and is not the node named Model. A node with a Tag shows
                // index 0 and stops the change from reaching its ancestors.
                if (treeNodeValue.GetType().Name.StartsWith("Dictionary"))
                {
                    if (PopulateModelTree(node, (Dictionary<string, object>)treeNodeValue) && node.Tag == null)
                    {
                        if (node.Text != "Model")
                        {
                            node.ImageIndex = 1;
                            node.SelectedImageIndex = 1;
                            nodeValueChanged = true;
                        }
                    }
                    else
                    {
                        node.ImageIndex = 0;
                        node.SelectedImageIndex = 0;
                    }
                }
                else
                {
                    // A leaf key keeps its value as the text of a single child node. The old text
                    // is read before that child is replaced, so a change from "20.5" to "21.0"
                    // sets index 1 and returns true. A key seen for the first time has no previous
                    // value and counts as unchanged.
                    string previousValue = null;
                    if (node.Nodes.Count > 0)
                    {
                        previousValue = node.Nodes[0].Text;
                    }

                    node.Nodes.Clear();

                    TreeNode leaf = new TreeNode(treeNodeValue.ToString());
                    leaf.NodeFont = parentNode.NodeFont;
                    node.Nodes.Add(leaf);

                    if (previousValue != null && previousValue != leaf.Text)
                    {
                        node.ImageIndex = 1;
                        node.SelectedImageIndex = 1;
                        nodeValueChanged = true;
                    }
                    else
                    {
                        node.ImageIndex = 0;
                        node.SelectedImageIndex = 0;
                    }
                }
            }

            return nodeValueChanged;
        }

        private void WriteModelToFile(Dictionary<string, object> model)
        {
            // Wrapping the model under one Model key gives the JSON a single root property, which
            // JsonConvert.DeserializeXmlNode needs to build the XML document element. The file
            // goes under the Personal folder, in MFIRE and MODEL_SNAPSHOTS_FOLDER. It is named
            // Model_ followed by the local date and time to the second.
            Dictionary<string, object> modelRootNode = new Dictionary<string, object>();
            modelRootNode.Add("Model", model);
            string xmlPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + @"\MFIRE\" + MODEL_SNAPSHOTS_FOLDER + @"\Model_" + DateTime.Now.ToString("yyyyMMdd_HHmmss") + ".xml";

            string json = JsonConvert.SerializeObject(modelRootNode);
            XmlDocument doc = JsonConvert.DeserializeXmlNode(json);
            doc.Save(xmlPath);
        }

        private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            frmAbout aboutForm = new frmAbout();
            aboutForm.ShowDialog(this);
        }
       
        /// <summary>
        /// Clears both the engine's queue and the local table, so the grid and the engine agree
        /// without calling PopulateEventQueue.
        /// </summary>
        private void btnClearEventQueue_Click(object sender, EventArgs e)
        {
            Engine.ClearEvents();
            _eventQueue.Clear();
        }

        private void showUnitConversionsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            frmConversionUnits convUnitDlg = new frmConversionUnits();
            convUnitDlg.ShowDialog(this);
        }

        private void inputImperialToolStripMenuItem_Click(object sender, EventArgs e)
        {
            UpdateInputUnits(EngineeringUnits.Imperial);
        }

        private void inputMetricToolStripMenuItem_Click(object sender, EventArgs e)
        {
            UpdateInputUnits(EngineeringUnits.Metric);
        }

        private void outputImperialToolStripMenuItem_Click(object sender, EventArgs e)
        {
            UpdateOutputUnits(EngineeringUnits.Imperial);
        }

        private void outputMetricToolStripMenuItem_Click(object sender, EventArgs e)
        {
            UpdateOutputUnits(EngineeringUnits.Metric);
        }

        /// <summary>
        /// Enter loads the typed path only when the file exists. Unlike the browse handlers, this
        /// keeps _previousSimulationConfigFile, so a path equal to the last run's is loaded again
        /// when Run is pressed.
        /// </summary>
        private void txtConfigFile_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                if (File.Exists(txtConfigFile.Text))
                {
                    LoadConfigFile(txtConfigFile.Text);
                    MonitorList.Clear();
                }
            }
        }

        private void realTimeModeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The check state is toggled by hand here. The scale list is rebuilt from newModeList
            // with 1.00 selected and typed in, and editing is allowed only while real time is off.
            realTimeModeToolStripMenuItem.Checked = !realTimeModeToolStripMenuItem.Checked;
            scaleComboBox.Items.Clear();
            scaleComboBox.Items.AddRange(newModeList);
            // Switching real time resets the scale to 1.00. The scale can be edited only while
            // real time is off.
            scaleComboBox.SelectedIndex = scaleComboBox.Items.IndexOf("1.00");
            scaleComboBox.Text = "1.00";
            scaleComboBox.Enabled = !realTimeModeToolStripMenuItem.Checked;
            UpdateRunMode();
        }

        private void continuousModeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            continuousModeToolStripMenuItem.Checked = !continuousModeToolStripMenuItem.Checked;
            UpdateRunMode();
        }

        private void legacyModeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Legacy and new mode are kept mutually exclusive: legacy is checked, new is unchecked
            // and its options menu is disabled. The scale list switches to legacyModeList at its
            // first entry and is locked.
            legacyModeToolStripMenuItem.Checked = true;
            newModeToolStripMenuItem.Checked = !legacyModeToolStripMenuItem.Checked;
            newModeOptionsToolStripMenuItem.Enabled = !legacyModeToolStripMenuItem.Checked;
            scaleComboBox.Items.Clear();
            scaleComboBox.Items.AddRange(legacyModeList);
            scaleComboBox.SelectedIndex = 0;
            scaleComboBox.Text = "10000.0";
            scaleComboBox.Enabled = false;
            cbEvents.Enabled = false;

            // Every event editor is hidden, and with cbEvents disabled above, none can be
            // reselected.
            querySimulationModelEvent1.Visible = false;
            clearAirwayEvent1.Visible = false;
            clearFireEvent1.Visible = false;
            fanEvent1.Visible = false;
            fireEvent1.Visible = false;
            changeOutputTimeIntervalEvent1.Visible = false;
            changeTimeIncrementEvent1.Visible = false;
            showDetailedJunctionOutputEvent1.Visible = false;
            changeParameter1.Visible = false;

            // UpdateRunMode then disables the real-time and continuous menus and turns the
            // engine's continuous mode off.
            UpdateRunMode();

            // Clear the monitor list when changed to Legacy Mode
            clearAllFromMonitorToolStripMenuItem_Click(sender, e);
        }

        /// <summary>
        /// This reverses legacyModeToolStripMenuItem_Click. New mode is checked and its options are
        /// enabled. The scale list returns to newModeList at 1.00 and becomes editable, and the
        /// event list goes back to its first entry with the fire editor shown.
        /// </summary>
        private void newModeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            newModeToolStripMenuItem.Checked = true;
            newModeOptionsToolStripMenuItem.Enabled = true;
            legacyModeToolStripMenuItem.Checked = !newModeToolStripMenuItem.Checked;
            scaleComboBox.Items.Clear();
            scaleComboBox.Items.AddRange(newModeList);
            scaleComboBox.SelectedIndex = scaleComboBox.Items.IndexOf("1.00");
            scaleComboBox.Text = "1.00";
            scaleComboBox.Enabled = true;
            cbEvents.SelectedIndex = 0;
            cbEvents.Enabled = true;
            fireEvent1.Visible = true;

            UpdateRunMode();
        }

        /// <summary>
        /// Syncs the run-mode label, the mode menus and the engine's continuous flag with the menu
        /// check states. Both branches call Engine.SetContinuousMode, so the engine follows the
        /// continuous check. In new mode with real time off and continuous on, the label reads "Run
        /// Mode: New (Delayed, Continuous)".
        /// </summary>
        private void UpdateRunMode()
        {
            if (legacyModeToolStripMenuItem.Checked)
            {
                realTimeModeToolStripMenuItem.Enabled = false;
                continuousModeToolStripMenuItem.Enabled = false;

                lblRunMode.Text = "Run Mode: Legacy";
                Engine.SetContinuousMode(false);
            }
            else
            {
                realTimeModeToolStripMenuItem.Enabled = true;
                continuousModeToolStripMenuItem.Enabled = true;

                lblRunMode.Text = string.Format("Run Mode: New ({0}, {1})", realTimeModeToolStripMenuItem.Checked ? "Real-time" : "Delayed",
                                                                         continuousModeToolStripMenuItem.Checked ? "Continuous" : "Fixed Timespan");

                // Real-time operation is only allowed if a model was loaded first
                if (realTimeModeToolStripMenuItem.Checked)
                {
                    // Real time needs a loaded configuration; without one the user is told and the
                    // check is cleared.
                    if (Engine.GetConfig() == null)
                    {
                        MessageBox.Show(this, "Real-time mode requires a configuration to be loaded first.", "MFire", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        realTimeModeToolStripMenuItem.Checked = false;
                    }
                }

                // Update the Total Simulation Time label to indicate CONTINUOUS mode
                if (continuousModeToolStripMenuItem.Checked)
                {
                    lblTotalSimulationTime1.Text = "Total Simulation Time:  CONTINUOUS";
                    lblTotalSimulationTime2.Text = lblTotalSimulationTime1.Text;
                }
                else if (Engine.GetConfig() != null)
                {
                    // With a configuration and a fixed timespan, both labels show the
                    // configuration's TimeSpan as hh:mm:ss. Without a configuration the time is
                    // left blank. Both paths leave continuous unchecked.
                    lblTotalSimulationTime1.Text = string.Format("Total Simulation Time:  {0} (hh:mm:ss)", CommonFunctions.ToElapsedTimeString(Engine.GetConfig().TimeSpan));
                    lblTotalSimulationTime2.Text = lblTotalSimulationTime1.Text;
                    continuousModeToolStripMenuItem.Checked = false;
                }
                else
                {
                    lblTotalSimulationTime1.Text = "Total Simulation Time:";
                    lblTotalSimulationTime2.Text = lblTotalSimulationTime1.Text;
                    continuousModeToolStripMenuItem.Checked = false;
                }

                Engine.SetContinuousMode(continuousModeToolStripMenuItem.Checked);
            }
        }

        /// <summary>
        /// Pushes the unit system to the engine, caches it for the label and moves the menu check.
        /// The label combines both cached systems, for example "Units: IN=Metric, OUT=Imperial"
        /// after choosing metric input with imperial output. Only the fan, fire and clear-airway
        /// editors receive the new units, passed as an int.
        /// </summary>
        private void UpdateInputUnits(EngineeringUnits units)
        {
            // Set the unit system of the DLL
            Engine.SetInputUnits(units);

            // Cache the selected input unit system
            _selectedInputUnits = units;

            // Toggle the check states of the menu items
            inputImperialToolStripMenuItem.Checked = (units == EngineeringUnits.Imperial);
            inputMetricToolStripMenuItem.Checked = (units == EngineeringUnits.Metric);

            // Update the units label
            lblUnits.Text = string.Format("Units: IN={0}, OUT={1}", _selectedInputUnits, _selectedOutputUnits);

            // Update the units label on other controls that use it
            fanEvent1.UpdateLabelUnits((int)units);
            fireEvent1.UpdateLabelUnits((int)units);
            clearAirwayEvent1.UpdateLabelUnits((int)units);
        }

        /// <summary>
        /// Same steps as UpdateInputUnits for output units, except that no event editor labels
        /// change.
        /// </summary>
        private void UpdateOutputUnits(EngineeringUnits units)
        {
            // Set the unit system of the DLL
            Engine.SetOutputUnits(units);
            
            // Cache the selected output unit system
            _selectedOutputUnits = units;

            // Toggle the check states of the menu items
            outputImperialToolStripMenuItem.Checked = (units == EngineeringUnits.Imperial);
            outputMetricToolStripMenuItem.Checked = (units == EngineeringUnits.Metric);
            
            // Update the units label
            lblUnits.Text = string.Format("Units: IN={0}, OUT={1}", _selectedInputUnits, _selectedOutputUnits);
        }
        #endregion

        #region Event Queue
        //==========================================================================================
        // Event Queue
        //==========================================================================================

        private void btnRemoveEvent_Click(object sender, EventArgs e)
        {
            // Delete the queued event
            foreach (DataGridViewRow row in dgEventQueue.SelectedRows)
            {
                // Each selected grid row is bound to a DataRowView of the bound table. Its
                // EventObject column holds the SimulationEvent that is removed from the engine.
                // The table is then rebuilt from the engine, so the grid shows what the engine
                // still holds.
                SimulationEvent simEvent = (SimulationEvent)((DataRowView)row.DataBoundItem).Row["EventObject"];
                Engine.RemoveEvent(simEvent);
            }

            // Repopulate the event queue
            PopulateEventQueue();
        }
        #endregion

        #region Configuration Save and Conversion
        //==========================================================================================
        // Configuration Save and Conversion
        //==========================================================================================

		// Save Current Configuration as XML
        private void saveCurrentConfigToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // validate whether the configuration was loaded
            if (Engine.GetConfig() == null)
            {
                MessageBox.Show(this, "Please load configuration.", "MFire");
                return;
            }
            else
            {
                // check whether the loaded config file is a txt
                if (txtConfigFile.Text.EndsWith(".txt"))
                {
                    // A .txt source is saved under a new XML path, after which the box and title
                    // point at that file. An .xml source is overwritten in place. Any other ending
                    // saves nothing, and both checks are case-sensitive.
                    saveFileDialog1.Title = "Save Current Configuration as XML";
                    saveFileDialog1.DefaultExt = ".xml";
                    saveFileDialog1.Filter = "XML files|*.xml";
                    if (saveFileDialog1.ShowDialog(this) == DialogResult.OK)
                    {
                        // Save the configuration file
                        if (Engine.SaveConfig(saveFileDialog1.FileName))
                        {
                            txtConfigFile.Text = saveFileDialog1.FileName;
                            this.Text = string.Format("MFire - {0}", txtConfigFile.Text);
                            MessageBox.Show(this, "Current configuration saved.", "MFire");
                        }
                        else
                        {
                            MessageBox.Show(this, "Unable to save current configuration.", "MFire");
                            return;
                        }
                    }
                }

                else if (txtConfigFile.Text.EndsWith(".xml"))
                {
                    // Save the configuration file
                    if (Engine.SaveConfig(txtConfigFile.Text))
                    {
                        MessageBox.Show(this, "Current configuration saved.", "MFire");
                    }
                    else
                    {
                        MessageBox.Show(this, "Unable to save current configuration.", "MFire");
                        return;
                    }
                }
            }
        }

		// convert Legacy imperial to XML imper
        private void toImperialXMLToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Converts a legacy imperial text file to an XML configuration in imperial units.
            // ConvertMFire returns null when conversion fails, with details in the log. The saved
            // file is shown in the box and title but is not loaded into the engine; loading it is
            // a separate step.
            openFileDialog2.Title = "Legacy Imperial Source Config File";
            openFileDialog2.DefaultExt = ".txt";
            openFileDialog2.Filter = "Legacy files (.txt)|*.txt";
            if (openFileDialog2.ShowDialog(this) == DialogResult.OK)
            {
                MFireDLL.MFireConfig model = MFireDLL.MFireConfig.ConvertMFire(openFileDialog2.FileName, MFireDLL.EngineeringUnits.Imperial, MFireDLL.EngineeringUnits.Imperial);

                if (model == null)
                {
                    MessageBox.Show("Error occured during engineering units conversion process.  Check log display for error messages.");
                }
                else
                {
                    saveFileDialog2.Title = "Save XML Configuration (Imperial Units)";
                    saveFileDialog2.DefaultExt = ".xml";
                    saveFileDialog2.Filter = "XML files|*.xml";

                    if (saveFileDialog2.ShowDialog(this) == DialogResult.OK)
                    {
                        // Save the configuration file
                        if (model.Save(saveFileDialog2.FileName, true))
                        {
                            txtConfigFile.Text = saveFileDialog2.FileName;
                            this.Text = string.Format("MFire - {0}", txtConfigFile.Text);
                            MessageBox.Show(this, "Configuration (Imperial Units) saved.", "MFire");
                        }
                        else
                        {
                            MessageBox.Show(this, "Unable to save configuration (Imperial Units).", "MFire");
                            return;
                        }
                    }
                }

            }
        }

		// convert Legacy imperial to XML metric
        private void toMeticXMLToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Same flow as toImperialXMLToolStripMenuItem_Click, with metric passed as the target
            // unit system. The saved file is likewise shown in the box and title without being
            // loaded into the engine.
            openFileDialog2.Title = "Legacy Imperial Source Config File";
            openFileDialog2.DefaultExt = ".txt";
            openFileDialog2.Filter = "Legacy files (.txt)|*.txt";
            if (openFileDialog2.ShowDialog(this) == DialogResult.OK)
            {
                MFireDLL.MFireConfig model = MFireDLL.MFireConfig.ConvertMFire(openFileDialog2.FileName, MFireDLL.EngineeringUnits.Imperial, MFireDLL.EngineeringUnits.Metric);

                if (model == null)
                {
                    MessageBox.Show("Error occured during engineering units conversion process.  Check log display for error messages.");
                }
                else
                {
                    saveFileDialog2.Title = "Save XML Configuration (Metric Units)";
                    saveFileDialog2.DefaultExt = ".xml";
                    saveFileDialog2.Filter = "XML files|*.xml";

                    if (saveFileDialog2.ShowDialog(this) == DialogResult.OK)
                    {
                        // Save the configuration file
                        if (model.Save(saveFileDialog2.FileName, true))
                        {
                            txtConfigFile.Text = saveFileDialog2.FileName;
                            this.Text = string.Format("MFire - {0}", txtConfigFile.Text);
                            MessageBox.Show(this, "Configuration (Metric Units) saved.", "MFire");
                        }
                        else
                        {
                            MessageBox.Show(this, "Unable to save configuration (Metric Units).", "MFire");
                            return;
                        }
                    }
                }
            }
        }
        #endregion
    }
}
