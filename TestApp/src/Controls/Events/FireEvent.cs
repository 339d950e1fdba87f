using System;
using System.Windows.Forms;
using MFireDLL;
using TestApp.Util;

namespace TestApp.Controls.Events
{
    public partial class FireEvent : UserControl
    {
        public FireEvent()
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
            CommonFunctions.PrefillBoxOnNullOrEmpty(txtHeatInput, "0");

            try
            {
                HeatInputChangeArgs item = new HeatInputChangeArgs();
                item.Airway = Int32.Parse(cbAirwayNumber.Text);
                item.HeatInput_Btu = Double.Parse(txtHeatInput.Text);

                try
                {
                    // A blank time leaves OccurredAt at NaN, which means now.
                    if (!string.IsNullOrEmpty(txtEventTimestamp.Text))
                        item.OccurredAt = CommonFunctions.ParseMinutes(txtEventTimestamp.Text);

                    // Check that event goes into the valid time range
                    if (double.IsNaN(item.OccurredAt) || frmMain.Engine.IsContinuousMode() || item.OccurredAt <= frmMain.Engine.GetConfig().TimeSpan)
                    {
                        ((frmMain)FindForm()).SubmitChangeFireEvent(item);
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
                label3.Text = "Heat Input (Btu/min):";
            }
            else
            {
                label3.Text = "Heat Input (W):";
            }
        }
        #endregion Support
    }
}
