/*
 * Event handlers for the main form cover unit-conversion menu commands, hotkeys, the simulation
 * speed box, a watch list of model tree nodes, and heat-input changes sent to the engine. Each
 * conversion handler passes the chosen file to MFireConfig.ConvertMFire, saves the returned model
 * through a second dialog, and then makes the saved file the form's current configuration.
 * Right-clicking the tree adds the paths of parent nodes to MonitorList. Engine snapshots arrive
 * as nested dictionaries on a non-UI thread, are marshalled onto the UI thread, and each listed
 * path is then looked up and appended to txtMonitor. Fire changes are queued on Engine, and a
 * snapshot is then forced so the view updates at once.
 */
using MFireDLL;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;


namespace TestApp
{
    public partial class frmMain : Form
    {
        /// <summary>
        /// Reads a legacy text file as metric and converts it to imperial. Cancelling either dialog
        /// leaves the form unchanged, and a null model ends the flow before the save dialog opens.
        /// Only after Save returns true do txtConfigFile and the window title switch to the new
        /// file.
        /// </summary>
        private void toXMLImperialToolStripMenuItem_Click(object sender, EventArgs e)
        {
            openFileDialog2.Title = "Legacy Metric Source Config File";
            openFileDialog2.DefaultExt = ".txt";
            openFileDialog2.Filter = "Legacy files (.txt)|*.txt";
            if (openFileDialog2.ShowDialog(this) == DialogResult.OK)
            {
                // A null result means the conversion failed; details go to the log display rather
                // than to this method.
                var model = MFireConfig.ConvertMFire(openFileDialog2.FileName, EngineeringUnits.Metric, EngineeringUnits.Imperial);
                if (model == null)
                    MessageBox.Show("Error occured during engineering units conversion process.  Check log display for error messages.");
                else
                {
                    saveFileDialog2.Title = "Save XML Configuration (Imperial Units)";
                    saveFileDialog2.DefaultExt = ".xml";
                    saveFileDialog2.Filter = "XML files|*.xml";
                    if (saveFileDialog2.ShowDialog(this) == DialogResult.OK)
                    {
                        if (model.Save(saveFileDialog2.FileName, true))
                        {
                            txtConfigFile.Text = saveFileDialog2.FileName;
                            this.Text = $"MFire - {txtConfigFile.Text}";

                            MessageBox.Show(this, "Configuration (Imperial Units) saved.", "MFire");
                        }
                        else
                            MessageBox.Show(this, "Unable to save configuration (Imperial Units).", "MFire");
                    }

                }
            }
        }

        /// <summary>
        /// Metric in and metric out, so only the file format changes from legacy text to XML; the
        /// save flow matches the imperial case.
        /// </summary>
        private void toXMLMetricToolStripMenuItem_Click(object sender, EventArgs e)
        {
            openFileDialog2.Title = "Legacy Metric Source Config File";
            openFileDialog2.DefaultExt = ".txt";
            openFileDialog2.Filter = "Legacy files (.txt)|*.txt";
            if (openFileDialog2.ShowDialog(this) == DialogResult.OK)
            {
                var model = MFireConfig.ConvertMFire(openFileDialog2.FileName, EngineeringUnits.Metric, EngineeringUnits.Metric);
                if (model == null)
                    MessageBox.Show("Error occured during engineering units conversion process.  Check log display for error messages.");
                else
                {
                    saveFileDialog2.Title = "Save XML Configuration (Metric Units)";
                    saveFileDialog2.DefaultExt = ".xml";
                    saveFileDialog2.Filter = "XML files|*.xml";
                    if (saveFileDialog2.ShowDialog(this) == DialogResult.OK)
                    {
                        if (model.Save(saveFileDialog2.FileName, true))
                        {
                            txtConfigFile.Text = saveFileDialog2.FileName;
                            this.Text = $"MFire - {txtConfigFile.Text}";

                            MessageBox.Show(this, "Configuration (Metric Units) saved.", "MFire");
                        }
                        else
                            MessageBox.Show(this, "Unable to save configuration (Metric Units).", "MFire");
                    }
                }
            }
        }

        /// <summary>
        /// Reads an XML file as imperial and writes a metric XML file, following the same cancel,
        /// null and save rules as the legacy converters.
        /// </summary>
        private void fromXMlImperialToXMLMetricToolStripMenuItem_Click(object sender, EventArgs e)
        {
            openFileDialog2.Title = "XML Imperial Source Config File";
            openFileDialog2.DefaultExt = ".xml";
            openFileDialog2.Filter = "XML files|*.xml";
            if (openFileDialog2.ShowDialog(this) == DialogResult.OK)
            {
                var model = MFireConfig.ConvertMFire(openFileDialog2.FileName, EngineeringUnits.Imperial, EngineeringUnits.Metric);
                if (model == null)
                    MessageBox.Show("Error occured during engineering units conversion process.  Check log display for error messages.");
                else
                {
                    saveFileDialog2.Title = "Save XML Configuration (Metric Units)";
                    saveFileDialog2.DefaultExt = ".xml";
                    saveFileDialog2.Filter = "XML files|*.xml";
                    if (saveFileDialog2.ShowDialog(this) == DialogResult.OK)
                    {
                        if (model.Save(saveFileDialog2.FileName, true))
                        {
                            txtConfigFile.Text = saveFileDialog2.FileName;
                            this.Text = $"MFire - {txtConfigFile.Text}";

                            MessageBox.Show(this, "Configuration (Metric Units) saved.", "MFire");
                        }
                        else
                            MessageBox.Show(this, "Unable to save configuration (Metric Units).", "MFire");
                    }
                }
            }            
        }

        /// <summary>
        /// Only .xml files can be picked here; ConvertMFire receives the path with metric as the
        /// source units and imperial as the target.
        /// </summary>
        private void fromXMLMetricToXMLImperialToolStripMenuItem_Click(object sender, EventArgs e)
        {
            openFileDialog2.Title = "XML Metric Source Config File";
            openFileDialog2.DefaultExt = ".xml";
            openFileDialog2.Filter = "XML files|*.xml";
            if (openFileDialog2.ShowDialog(this) == DialogResult.OK)
            {
                var model = MFireConfig.ConvertMFire(openFileDialog2.FileName, EngineeringUnits.Metric, EngineeringUnits.Imperial);
                if (model == null)
                    MessageBox.Show("Error occured during engineering units conversion process.  Check log display for error messages.");
                else
                {
                    saveFileDialog2.Title = "Save XML Configuration (Imperial Units)";
                    saveFileDialog2.DefaultExt = ".xml";
                    saveFileDialog2.Filter = "XML files|*.xml";
                    if (saveFileDialog2.ShowDialog(this) == DialogResult.OK)
                    {
                        if (model.Save(saveFileDialog2.FileName, true))
                        {
                            txtConfigFile.Text = saveFileDialog2.FileName;
                            this.Text = $"MFire - {txtConfigFile.Text}";

                            MessageBox.Show(this, "Configuration (Imperial Units) saved.", "MFire");
                        }
                        else
                            MessageBox.Show(this, "Unable to save configuration (Imperial Units).", "MFire");
                    }

                }
            }
        }


        /// <summary>
        /// Ctrl+R and Ctrl+G both start the run, and Ctrl+E ends it. PerformClick goes through the
        /// buttons, so the buttons' own Click handlers do the work.
        /// </summary>
        private void frmMain_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Control && (e.KeyCode == Keys.R || e.KeyCode == Keys.G))      //Hotkeys - Run
                btnRunSimulation.PerformClick();
            else if (e.Control && e.KeyCode == Keys.E)      //Hotkeys - End
                btnEndSimulation.PerformClick();
        }

        /// <summary>
        /// Saves whatever configuration the engine holds now, not the file named in txtConfigFile,
        /// and then treats the saved file as the current one.
        /// </summary>
        private void saveCurrentConfigAsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Without a loaded configuration there is nothing to save, so the dialog is never
            // shown.
            if (Engine.GetConfig() == null)
            {
                MessageBox.Show(this, "Please load configuration.", "MFire");
                return;
            }

            saveFileDialog1.Title = "Save Current Configuration as";
            saveFileDialog1.DefaultExt = ".xml";
            saveFileDialog1.Filter = "XML files|*.xml";
            if (saveFileDialog1.ShowDialog(this) == DialogResult.OK)
            {
                if (Engine.SaveConfig(saveFileDialog1.FileName))
                {
                    txtConfigFile.Text = saveFileDialog1.FileName;
                    this.Text = $"MFire - {txtConfigFile.Text}";

                    MessageBox.Show(this, "Current configuration saved.", "MFire");
                }
                else
                    MessageBox.Show(this, "Unable to save current configuration.", "MFire");
            }
        }

        /// <summary>
        /// Menu entries call the button handlers directly instead of using PerformClick, so a
        /// button's Enabled state is not checked on this path.
        /// </summary>
        private void runToolStripMenuItem_Click(object sender, EventArgs e)
        {
            btnRunSimulation_Click(sender, e);
        }

        private void pauseToolStripMenuItem_Click(object sender, EventArgs e)
        {
            btnPause_Click(sender, e);
        }

        private void endToolStripMenuItem_Click(object sender, EventArgs e)
        {
            btnEndSimulation_Click(sender, e);
        }

        private void scaleComboBox_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                double scale;
                // Any scale below 0.1, or text that does not parse as a number (with a point,
                // whatever the culture), falls back to "1.00". The delay handler then runs in
                // every case, so a corrected value takes effect at once.
                if (!double.TryParse(scaleComboBox.Text, NumberStyles.Float, CultureInfo.InvariantCulture, out scale) || scale < 0.1)
                {
                    MessageBox.Show(this, "Invalid Scale entered, resetting to default.", "MFire");
                    // If "1.00" is not among the items, IndexOf gives -1 and the selection is
                    // cleared; the next line sets the text so the box shows 1.00 in either case.
                    scaleComboBox.SelectedIndex = scaleComboBox.Items.IndexOf("1.00");
                    scaleComboBox.Text = "1.00";
                }

                scaleComboBox_SelectedValueChanged(sender, e);
            }
        }

        /// <summary>
        /// Keeps at most two digits after the point by truncating, not rounding, and passes the
        /// result to Engine.SetDelay. For "1.2345", IndexOf('.') is 1, 1 + 3 = 4 &lt; 6, and
        /// Remove(4) leaves "1.23"; "0.999" becomes "0.99"; "1.2" and "2" are passed unchanged.
        /// </summary>
        private void scaleComboBox_SelectedValueChanged(object sender, EventArgs e)
        {
            string scaleText = scaleComboBox.Text;
            if (scaleComboBox.Text.Contains('.') && (scaleComboBox.Text.IndexOf('.') + 3) < scaleComboBox.Text.Length)
                scaleText = scaleComboBox.Text.Remove(scaleComboBox.Text.IndexOf('.') + 3);
            // double.Parse throws on text that is not a number. The Return key path resets bad
            // input first, but a change that arrives only through SelectedValueChanged gets no
            // such check. The point is the decimal separator whatever the culture.
            Engine.SetDelay(double.Parse(scaleText, CultureInfo.InvariantCulture));
            // Focus leaves the combo box, so later keystrokes are not typed into it.
            panel5.Focus();
        }

        /// <summary>
        /// The watch list is keyed by the FullPath of the selected node's parent, so this needs a
        /// selected node that has a parent; tvModel_MouseUp only opens the menu for such nodes. Add
        /// and Remove are always in opposite states, and Clear is enabled only while the list has
        /// entries.
        /// </summary>
        private void monitorContextMenu_Opening(object sender, CancelEventArgs e)
        {
            if (MonitorList.Contains(tvModel.SelectedNode.Parent.FullPath))
            {
                addToMonitorToolStripMenuItem.Enabled = false;
                removeFromMonitorToolStripMenuItem.Enabled = true;
            }
            else
            {
                addToMonitorToolStripMenuItem.Enabled = true;
                removeFromMonitorToolStripMenuItem.Enabled = false;
            }

            clearAllFromMonitorToolStripMenuItem.Enabled = MonitorList.Count > 0;
        }

        private void addToMonitorToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // No duplicate check is made here; the Opening handler disables this item when the
            // path is already listed.
            MonitorList.Add(tvModel.SelectedNode.Parent.FullPath);
        }

        private void removeFromMonitorToolStripMenuItem_Click(object sender, EventArgs e)
        {
            MonitorList.Remove(tvModel.SelectedNode.Parent.FullPath);
        }

        private void clearAllFromMonitorToolStripMenuItem_Click(object sender, EventArgs e)
        {
            MonitorList.Clear();
        }

        /// <summary>
        /// Works only in new mode and on a right click. A right click does not select a tree node
        /// by itself, so the node under the cursor is selected explicitly before the menu reads
        /// SelectedNode. The menu appears only for a node that has a parent and is the last of its
        /// siblings; clicks elsewhere do nothing.
        /// </summary>
        private void tvModel_MouseUp(object sender, MouseEventArgs e)
        {
            if (newModeToolStripMenuItem.Checked)
                if (e.Button == MouseButtons.Right)
                {
                    Point ClickPoint = new System.Drawing.Point(e.X, e.Y);
                    TreeNode CurrentNode = tvModel.GetNodeAt(ClickPoint);
                    if (CurrentNode != null)
                    {
                        tvModel.SelectedNode = CurrentNode;
                        if (CurrentNode.Parent != null)
                            if (CurrentNode.NextNode == null)
                                monitorContextMenu.Show(tvModel, ClickPoint);
                    }
                }        
        }

        private void btnSaveMonitorData_Click(object sender, EventArgs e)
        {
            // Saves the monitor text exactly as it is shown, including the elapsed-time headers
            // and blank separator lines.
            SaveCapture(txtMonitor.Text);
        }

        private void btnClearMonitor_Click(object sender, EventArgs e)
        {
            txtMonitor.Clear();
        }

        /// <summary>
        /// Called by the engine with a snapshot of the simulation model as nested dictionaries.
        /// </summary>
        private void OnEngineMonitorPublished(System.Collections.Generic.Dictionary<string, object> model)
        {
            if (Disposing || IsDisposed) return;                  //this is here because of some rare race condition where the engine persists messages being sent from the worker while shutting down.

            // Invoke blocks the engine thread until the UI thread has handled the snapshot. The
            // check above only narrows the shutdown window; Invoke can still be called on a form
            // that is being torn down.
            this.Invoke(new EngineModelPublishedHandler(MonitorPublishedUISafeHandler), new object[] { model });            
        }                

        /// <summary>
        /// Runs on the UI thread and appends one block per snapshot: an elapsed-time header, one
        /// line per watched path, and a blank line. Nothing is appended while MonitorList is empty.
        /// </summary>
        private void MonitorPublishedUISafeHandler(System.Collections.Generic.Dictionary<string, object> model)
        {
            string monitorText = "";
            // This empty dictionary is replaced by the snapshot root before each path is walked.
            Dictionary<string, object> workingModel = new Dictionary<string, object>();

            if (MonitorList.Count() > 0)
            {
                // The time comes from the text box, so it shows whatever the UI last displayed,
                // not a value taken from this snapshot.
                monitorText += "Elapsed Time:  " + txtElapsedTime.Text + "\r\n";

                for (int i = 0; i < MonitorList.Count(); i++)
                {
                    // Each path is walked from the snapshot root, so one entry's descent does not
                    // carry over to the next.
                    workingModel = model;
                    // Segment 0 is the root node's name and is not a key; the walk starts at
                    // segment 1. For "Model\Airways\12", "Airways" must lead to a dictionary, and
                    // "12" is then looked up inside it.
                    string[] path = MonitorList[i].Split('\\');
                    // Stays "ERROR!" when the path ends on a dictionary or no segment leads to a
                    // plain value.
                    object leafValue = "ERROR!";
                    // A missing key does not stop the walk; the next segment is tried at the same
                    // level. The first value that is not a dictionary becomes the leaf and ends
                    // the walk.
                    for (int j = 1; j < path.Count(); j++)
                        if (workingModel.ContainsKey(path[j]))
                            if (workingModel[path[j]].GetType().Name.StartsWith("Dictionary"))
                                workingModel = (Dictionary<string, object>)workingModel[path[j]];
                            else
                            {
                                leafValue = workingModel[path[j]];
                                break;
                            }

                    // leafValue?.ToString() writes an empty value when the leaf itself is null,
                    // rather than throwing.
                    monitorText += "   " + MonitorList[i].Replace("\\", ".") + ":  " + leafValue?.ToString() + "\r\n";
                }
                monitorText += "\r\n";

                // AppendText adds to the existing text, so the log keeps growing until Clear is
                // pressed.
                txtMonitor.AppendText(monitorText);
            }
        }

        private void moreNORBETORMiningResourcesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Each click opens a new non-modal window; windows already open are left as they are.
            MoreNORBETORResources resourcesForm = new MoreNORBETORResources();
            resourcesForm.Show();
        }

        private void openAMSMonitorToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The monitor is a Windows program; where it cannot be started, say so.
            try
            {
                AMSIntegration.LaunchAMSMonitor();
            }
            catch (Win32Exception ex)
            {
                MessageBox.Show(this, "Unable to open the AMS Monitor: " + ex.Message, "MFire", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void tabPage1_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Checks are made in order: a loaded configuration, new mode, then at least one fire in
        /// the configuration. Each failure shows its own message and queues nothing. After that, a
        /// change is queued either as a timed heat change or as a replacement of the primary fire
        /// at time zero.
        /// </summary>
        public void SubmitChangeFireEvent(Util.HeatInputChangeArgs item)
        {
            var CurrentConfig = Engine.GetConfig();
            if (CurrentConfig == null)
            {
                ShowErrorMessage(Util.ErrorMessages.ConfigNotLoaded);
                return;
            }
            else if (!newModeToolStripMenuItem.Checked)
            {
                ShowErrorMessage(Util.ErrorMessages.NotInNewMode);
                return;
            }
            else if (CurrentConfig.Fires.Count < 1)
            {
                ShowErrorMessage(Util.ErrorMessages.MissingFireParams);
                return;
            }
            
            // NaN > 0 is false, so an unspecified time can reach this branch only while the engine
            // is running or paused. A positive time reaches it in any engine state.
            if ( Engine.GetEngineState() == EngineState.RUNNING || Engine.GetEngineState() == EngineState.PAUSED || item.OccurredAt > 0 )
            {
                double TimeForEvent = 0;

                // NaN means "now": with the engine paused at 120, the event is queued at 120. With
                // OccurredAt = 30 and the engine stopped, it is queued at 30.
                if (double.IsNaN(item.OccurredAt))
                {
                    TimeForEvent = Engine.GetTime();
                }
                else
                {
                    TimeForEvent = item.OccurredAt;
                }

                // Changes the heat on item.Airway at TimeForEvent without touching the
                // configuration's fire list.
                Engine.AddChangeFireEvent(TimeForEvent, item.Airway, item.HeatInput_Btu);

                LogReceivedUISafeHandler(LogSeverityLevel.INFO, Util.LogFormatter.Format(LogSeverityLevel.INFO, $"An AddChangeFireEvent was added with Time: {TimeForEvent} Airway: {item.Airway} HeatInput_Btu: {item.HeatInput_Btu}"));
            }                                                                                                        //I cloned the primary fire from the Config and modified the heatinput to run the set fire event

            else
            {       //Determine if you need to remove an existing fire, add a new fire or both.
                //ClonedFirePrimary is a clone of the primary fire in the config with the new heat value.  We need this in order to add a new fire event with all the proper fire params for the fire strength.  All the original values are always held in the Config.

                var ClonedFirePrimary = new MFireDLL.Fire
                {
                    AirwayNo = CurrentConfig.Fires[0].AirwayNo,
                    ContamConcentration = CurrentConfig.Fires[0].ContamConcentration,
                    ContamFlowRate = CurrentConfig.Fires[0].ContamFlowRate,
                    ContamPerCuFtO2 = CurrentConfig.Fires[0].ContamPerCuFtO2,
                    HeatInput = CurrentConfig.Fires[0].HeatInput,
                    HeatPerCuFtO2 = CurrentConfig.Fires[0].HeatPerCuFtO2,
                    O2ConcLeavingFire = CurrentConfig.Fires[0].O2ConcLeavingFire,
                    StandardAirFlow = CurrentConfig.Fires[0].StandardAirFlow,
                    TransitionTime = CurrentConfig.Fires[0].TransitionTime
                };

                // Reached only when the engine is neither running nor paused and the time is zero,
                // negative or NaN. The primary fire is cleared from its own airway at time 0.
                Engine.AddClearFireEvent(0, ClonedFirePrimary.AirwayNo);
                // The new fire goes on item.Airway with the submitted heat input; every other fire
                // parameter is copied from the configuration's first fire. The clone's own
                // HeatInput is used only in the log message below.
                Engine.AddFireSourceEvent(0,  item.Airway, ClonedFirePrimary.ContamFlowRate, ClonedFirePrimary.ContamConcentration, item.HeatInput_Btu, ClonedFirePrimary.O2ConcLeavingFire, ClonedFirePrimary.ContamPerCuFtO2, ClonedFirePrimary.HeatPerCuFtO2, ClonedFirePrimary.StandardAirFlow, ClonedFirePrimary.TransitionTime, 0, 0, 0, 0, 0, 0);

                LogReceivedUISafeHandler(LogSeverityLevel.INFO, Util.LogFormatter.Format(LogSeverityLevel.INFO, $"An event to remove a Fire on Airway {ClonedFirePrimary.AirwayNo} with HeatInput {ClonedFirePrimary.HeatInput} was added and a new AddFire event was added for Airway {item.Airway} with HeatInput_Btu: {item.HeatInput_Btu} at {item.OccurredAt}"));
            }


            // This runs on both branches.
            OnEngineModelPublished(Engine.GetSimulationSnapshot());                         //Because the engine takes 1s to refresh (when paused), you need to force a refresh here so we can immediately see the changes until the next refresh.
        }

        private void fanEvent1_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Disposes the designer-created components container when called from Dispose(), then
        /// always lets the base Form release its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
