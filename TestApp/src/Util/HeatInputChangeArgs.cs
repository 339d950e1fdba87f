namespace TestApp.Util
{
    /// <summary>
    /// A heat input change the fire editor hands to frmMain.SubmitChangeFireEvent.
    /// </summary>
    public class HeatInputChangeArgs
    {
        /// <summary>
        /// Event time in minutes; NaN means now.
        /// </summary>
        public double OccurredAt { get; set; } = double.NaN;
        public int Airway { get; set; }
        public double HeatInput_Btu { get; set; }
    }
}
