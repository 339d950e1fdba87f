using System;
using System.Windows.Forms;

namespace TestApp.Controls.Events
{
    public partial class QuerySimulationModelEvent : UserControl
    {
        public QuerySimulationModelEvent()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Initializes the control
        /// </summary>
        public void InitControl()
        {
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
            CommonFunctions.PrefillBoxOnNullOrEmpty(txtInterval, "0");

            try
            {
                double interval = Double.Parse(txtInterval.Text);

                try
                {
                    var timestamp = CommonFunctions.ParseMinutes(txtEventTimestamp.Text);

                    // Check that event goes into the valid time range
                    if (frmMain.Engine.IsContinuousMode() || timestamp <= frmMain.Engine.GetConfig().TimeSpan)
                    {
                        // An interval of 0 queries the model once.
                        frmMain.Engine.AddModelQueryEvent(timestamp, interval);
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
    }
}
