using System;
using System.Windows.Forms;
using MFireDLL;

namespace TestApp.Controls.Events
{
    public partial class ClearAirwayEvent : UserControl
    {
        public ClearAirwayEvent()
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
            CommonFunctions.PrefillBoxOnNullOrEmpty(txtResistance, "0");

            try
            {
                int airwayNumber = Int32.Parse(cbAirwayNumber.Text);
                double standardResistance = Double.Parse(txtResistance.Text);

                try
                {
                    var timestamp = CommonFunctions.ParseMinutes(txtEventTimestamp.Text);

                    // Check that event goes into the valid time range
                    if (frmMain.Engine.IsContinuousMode() || timestamp <= frmMain.Engine.GetConfig().TimeSpan)
                    {
                        frmMain.Engine.AddAirwayNormalEvent(timestamp, airwayNumber, standardResistance);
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
            catch (FormatException ex)
            {
                MessageBox.Show(ex.Message, "Invalid Input Format");
            }
        }

        #endregion Events
        #region Support

        // Update the unit labels of this control when the units are changed
        public void UpdateLabelUnits(int units)
        {
            // 0 selects imperial labels, and any other value selects metric. Values already typed
            // in are not converted.
            if (units == (int)EngineeringUnits.Imperial)
            {
                label3.Text = "Std. Resistance (IN. W.G./cfm2):";
            }
            else
            {
                label3.Text = "Std. Resistance (N*sec2/m8):";
            }
        }
        #endregion Support
    }
}
