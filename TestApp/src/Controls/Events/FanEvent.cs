using System;
using System.Collections.Generic;
using System.Windows.Forms;
using MFireDLL;

namespace TestApp.Controls.Events
{
    public partial class FanEvent : UserControl
    {
        public FanEvent()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Initializes the control
        /// </summary>
        public void InitControl()
        {
            this.cbAirwayNumber.DataSource = frmMain.Engine.GetAirwayNumbers();
        }

        #region Events

        /// <summary>
        /// Event fired when the "Add" button is pressed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnAddEvent_Click(object sender, EventArgs e)
        {
            // Make sure that all textboxes have text
            CommonFunctions.PrefillBoxOnNullOrEmpty(txtEventTimestamp, "0");

            List<double> airFlowData = new List<double>();
            List<double> pressureData = new List<double>();

            //setup the data
            try
            {
                // Data sets are read as a chain: a set counts only if every set before it is
                // checked too, so a checked box after an unchecked one is ignored. Sets 1 and 2
                // start checked and disabled in the designer, so at least two points are normally
                // sent.
                if (cbDataSet1.Checked)
                {
                    CommonFunctions.PrefillBoxOnNullOrEmpty(txtAirFlow1, "0");
                    CommonFunctions.PrefillBoxOnNullOrEmpty(txtPressure1, "0");
                    // Blank boxes were filled with "0" above, so an empty field becomes a zero
                    // point. Text that is not a number throws FormatException, which the outer
                    // catch reports. No event is added, and the lists are thrown away.
                    airFlowData.Add(Double.Parse(txtAirFlow1.Text));
                    pressureData.Add(Double.Parse(txtPressure1.Text));
                    if (cbDataSet2.Checked)
                    {
                        CommonFunctions.PrefillBoxOnNullOrEmpty(txtAirFlow2, "0");
                        CommonFunctions.PrefillBoxOnNullOrEmpty(txtPressure2, "0");
                        airFlowData.Add(Double.Parse(txtAirFlow2.Text));
                        pressureData.Add(Double.Parse(txtPressure2.Text));
                        if(cbDataSet3.Checked)
                        {
                            CommonFunctions.PrefillBoxOnNullOrEmpty(txtAirFlow3, "0");
                            CommonFunctions.PrefillBoxOnNullOrEmpty(txtPressure3, "0");
                            airFlowData.Add(Double.Parse(txtAirFlow3.Text));
                            pressureData.Add(Double.Parse(txtPressure3.Text));
                            if (cbDataSet4.Checked)
                            {
                                CommonFunctions.PrefillBoxOnNullOrEmpty(txtAirFlow4, "0");
                                CommonFunctions.PrefillBoxOnNullOrEmpty(txtPressure4, "0");
                                airFlowData.Add(Double.Parse(txtAirFlow4.Text));
                                pressureData.Add(Double.Parse(txtPressure4.Text));
                                if (cbDataSet5.Checked)
                                {
                                    CommonFunctions.PrefillBoxOnNullOrEmpty(txtAirFlow5, "0");
                                    CommonFunctions.PrefillBoxOnNullOrEmpty(txtPressure5, "0");
                                    airFlowData.Add(Double.Parse(txtAirFlow5.Text));
                                    pressureData.Add(Double.Parse(txtPressure5.Text));
                                }
                            }
                        }
                    }
                }

                //create fan event
                try
                {
                    // ParseMinutes errors are caught as ArgumentException below. FormatException
                    // does not derive from ArgumentException, so a FormatException thrown here
                    // reaches the outer handler and is reported as "Invalid Input Format".
                    var timestamp = CommonFunctions.ParseMinutes(txtEventTimestamp.Text);

                    // Check that event goes into the valid time range
                    if (frmMain.Engine.IsContinuousMode() || timestamp <= frmMain.Engine.GetConfig().TimeSpan)
                    {
                        // The airflow and pressure lists always have the same length, because each
                        // checked set adds one value to each list.
                        frmMain.Engine.AddFanEvent(timestamp, Int32.Parse(cbAirwayNumber.Text), airFlowData, pressureData);
                    }
                    else // Alert the user.
                    {
                        MessageBox.Show("Event timestamp is past the end of the simulation.", "Invalid Event Timestamp");
                    }

                }
                catch (ArgumentException ex)
                {
                    MessageBox.Show(ex.Message, "Invalid Time Format");
                }
            }
            catch(FormatException ex)
            {
                MessageBox.Show(ex.Message, "Invalid Input Format");
            }
        }

        /// <summary>
        /// Event fired when the checkbox for data set 1 is changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cbDataSet1_CheckedChanged(object sender, EventArgs e)
        {
            // Disabling pnlSubChkN also disables every deeper set, because each panel holds the
            // next data set and the next panel. Unchecking set 3 greys out sets 4 and 5 without
            // changing their Checked state.
            bool enabled = ((CheckBox)sender).Checked;
            this.txtAirFlow1.Enabled = enabled;
            this.txtPressure1.Enabled = enabled;
            this.pnlSubChk1.Enabled = enabled;
        }

        /// <summary>
        /// Event fired when the checkbox for data set 2 is changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cbDataSet2_CheckedChanged(object sender, EventArgs e)
        {
            bool enabled = ((CheckBox)sender).Checked;
            this.txtAirFlow2.Enabled = enabled;
            this.txtPressure2.Enabled = enabled;
            this.pnlSubChk2.Enabled = enabled;
        }

        /// <summary>
        /// Event fired when the checkbox for data set 3 is changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cbDataSet3_CheckedChanged(object sender, EventArgs e)
        {
            bool enabled = ((CheckBox)sender).Checked;
            this.txtAirFlow3.Enabled = enabled;
            this.txtPressure3.Enabled = enabled;
            this.pnlSubChk3.Enabled = enabled;
        }

        /// <summary>
        /// Event fired when the checkbox for data set 4 is changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cbDataSet4_CheckedChanged(object sender, EventArgs e)
        {
            bool enabled = ((CheckBox)sender).Checked;
            this.txtAirFlow4.Enabled = enabled;
            this.txtPressure4.Enabled = enabled;
            this.pnlSubChk4.Enabled = enabled;
        }

        /// <summary>
        /// Event fired when the checkbox for data set 5 is changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cbDataSet5_CheckedChanged(object sender, EventArgs e)
        {
            // Set 5 has no nested panel, so only its two text boxes are toggled.
            bool enabled = ((CheckBox)sender).Checked;
            this.txtAirFlow5.Enabled = enabled;
            this.txtPressure5.Enabled = enabled;
        }

        #endregion Events
        #region Support

        // Update the unit labels of this control when the units are changed
        public void UpdateLabelUnits(int units)
        {
            // 0 selects imperial labels, and any other value selects metric. Only the label text
            // changes; values already typed in are not converted.
            if (units == (int)EngineeringUnits.Imperial)
            {
                label2.Text = "Air Flow (ft3/min):";
                label10.Text = "Pressure (IN. W.G.):";

                label4.Text = "Air Flow (ft3/min):";
                label3.Text = "Pressure (IN. W.G.):";

                label7.Text = "Air Flow (ft3/min):";
                label6.Text = "Pressure (IN. W.G.):";

                label9.Text = "Air Flow (ft3/min):";
                label8.Text = "Pressure (IN. W.G.):";

                label12.Text = "Air Flow (ft3/min):";
                label11.Text = "Pressure (IN. W.G.):";
            }
            else
            {
                label2.Text = "Air Flow (m3/sec):";
                label10.Text = "Pressure (Pascals):";

                label4.Text = "Air Flow (m3/sec):";
                label3.Text = "Pressure (Pascals):";

                label7.Text = "Air Flow (m3/sec):";
                label6.Text = "Pressure (Pascals):";

                label9.Text = "Air Flow (m3/sec):";
                label8.Text = "Pressure (Pascals):";

                label12.Text = "Air Flow (m3/sec):";
                label11.Text = "Pressure (Pascals):";
            }
        }
        #endregion Support

        /// <summary>
        /// Prefills the boxes from the selected airway's existing fan data. This also runs when the
        /// DataSource is set in InitControl.
        /// </summary>
        private void cbAirwayNumber_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Disable default subpanels subpanel 3 and 4
            this.pnlSubChk3.Enabled = false;
            this.pnlSubChk4.Enabled = false;
            // Sets 3 to 5 are unchecked from the deepest level upward, and each handler disables
            // its own boxes and panel. A set the previous airway's fan used is therefore not added
            // for this one; the prefill below checks the sets this fan has. Sets 1 and 2 stay
            // checked.
            this.cbDataSet5.Checked = false;
            this.cbDataSet4.Checked = false;
            this.cbDataSet3.Checked = false;

            List<double> airFlows = new List<double>();
            List<double> pressures = new List<double>();

            // The combo box is a DropDownList bound to airway numbers, so its text is expected to
            // parse as Int32.
            airFlows = frmMain.Engine.GetFanAirFlowData(Int32.Parse(this.cbAirwayNumber.Text));
            pressures = frmMain.Engine.GetFanPressureData(Int32.Parse(this.cbAirwayNumber.Text));

            // Prefill only happens when both lists are non-empty and the same length. Otherwise
            // every box is reset to "0" and the optional sets 3 to 5 are unchecked.
            if (airFlows.Count > 0 && airFlows.Count == pressures.Count)
            {
                this.txtAirFlow1.Text = airFlows[0].ToString();

                if (airFlows.Count > 1)
                {
                    this.txtAirFlow2.Text = airFlows[1].ToString();
                    if (airFlows.Count > 2)
                    {
                        // Checking set 3 here also fires its CheckedChanged handler, which enables
                        // its boxes and pnlSubChk3. The explicit Enabled assignments repeat that
                        // work.
                        this.cbDataSet3.Checked = true;
                        this.txtAirFlow3.Enabled = true;
                        this.txtAirFlow3.Text = airFlows[2].ToString();
                        if (airFlows.Count > 3)
                        {
                            // pnlSubChk3 must be enabled before set 4 can be used, because
                            // cbDataSet4 sits inside it.
                            this.pnlSubChk3.Enabled = true;
                            this.cbDataSet4.Enabled = true;

                            this.cbDataSet4.Checked = true;
                            this.txtAirFlow4.Enabled = true;
                            this.txtAirFlow4.Text = airFlows[3].ToString();
                            // A fan with more than five points fills only the first five boxes;
                            // the extra points are not shown.
                            if (airFlows.Count > 4)
                            {
                                this.pnlSubChk4.Enabled = true;
                                this.cbDataSet5.Enabled = true;

                                this.cbDataSet5.Checked = true;
                                this.txtAirFlow5.Enabled = true;
                                this.txtAirFlow5.Text = airFlows[4].ToString();
                            }
                        }

                    }
                }

                // Pressures are filled in a separate pass, using the same index for each point as
                // the airflow boxes above.
                this.txtPressure1.Text = pressures[0].ToString();
                if (pressures.Count > 1)
                {
                    this.txtPressure2.Text = pressures[1].ToString();
                    if (pressures.Count > 2)
                    {
                        this.txtPressure3.Enabled = true;
                        this.txtPressure3.Text = pressures[2].ToString();
                        if (pressures.Count > 3)
                        {
                            this.txtPressure4.Enabled = true;
                            this.txtPressure4.Text = pressures[3].ToString();

                            if (pressures.Count > 4)
                            {
                                this.txtPressure5.Enabled = true;
                                this.txtPressure5.Text = pressures[4].ToString();
                            }
                        }
                    }
                }

            }
            else //disable everything
            {
                // Sets 3 to 5 were unchecked above; the boxes are reset to "0".
                this.txtAirFlow1.Text = "0";
                this.txtPressure1.Text = "0";

                this.txtAirFlow2.Text = "0";
                this.txtPressure2.Text = "0";

                this.txtAirFlow3.Text = "0";
                this.txtPressure3.Text = "0";

                this.txtAirFlow4.Text = "0";
                this.txtPressure4.Text = "0";

                this.txtAirFlow5.Text = "0";
                this.txtPressure5.Text = "0";
            }
        }
    }
}
