using System;
using System.Linq;
using System.Windows.Forms;

namespace TestApp.Controls.Events
{
    public partial class ClearFireEvent : UserControl
    {
        public ClearFireEvent()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Initializes the control
        /// </summary>
        public void InitControl()
        {
            // Only airways that hold a fire in the loaded configuration can be cleared.
            this.cbAirwayNumber.DataSource = frmMain.Engine.GetConfig().Fires.Select(fire => fire.AirwayNo).ToList();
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

            try
            {
                int airwayNumber = Int32.Parse(cbAirwayNumber.Text);

                try
                {
                    var timestamp = CommonFunctions.ParseMinutes(txtEventTimestamp.Text);

                    // Check that event goes into the valid time range
                    if (frmMain.Engine.IsContinuousMode() || timestamp <= frmMain.Engine.GetConfig().TimeSpan)
                    {
                        frmMain.Engine.AddClearFireEvent(timestamp, airwayNumber);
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
