using System;
using System.Windows.Forms;

namespace TestApp.Controls.Events
{
    public partial class ChangeTimeIncrementEvent : UserControl
    {
        public ChangeTimeIncrementEvent()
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
            CommonFunctions.PrefillBoxOnNullOrEmpty(txtTimeIncrement, "0");

            try
            {
                double timeIncrement = Double.Parse(txtTimeIncrement.Text);

                try
                {
                    var timestamp = CommonFunctions.ParseMinutes(txtEventTimestamp.Text);

                    // Check that event goes into the valid time range
                    if (frmMain.Engine.IsContinuousMode() || timestamp <= frmMain.Engine.GetConfig().TimeSpan)
                    {
                        frmMain.Engine.AddChangeTimeIncrementEvent(timestamp, timeIncrement);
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
