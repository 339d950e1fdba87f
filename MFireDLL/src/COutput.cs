using MFireDLL;
namespace MFireDLL
{
    //Singleton
    public class COutput
    {
        //The Instance of this class
        private static COutput m_Instance;
        private static string m_DataReport;

        
        /// <summary>
        /// Private so the only way to get an object is Instance(), which keeps one shared hub for
        /// all listeners.
        /// </summary>
        private COutput() {        
            
        }
        public static COutput Instance()
        {
            // Created lazily on first use. There is no locking, so two threads calling this first
            // at the same time could each create one.
            if(m_Instance == null) {
                m_Instance = new COutput();
                // The report buffer is only set to empty when the singleton is first created and
                // nothing was added yet, so text added before that is kept.
                m_DataReport = m_DataReport ?? "";

            }
            return m_Instance;
        }


       

        //Events
        public event OutputEventHandler OnOutputReceived;

        protected void raise_OnOutputReceived(string value) {
            // A message sent while nobody is subscribed is dropped silently.
            if (OnOutputReceived != null) {
                OnOutputReceived(value);
            }
        }


        public event OutputEventHandler OnDataReportReceived;

        protected void raise_OnDataReportReceived(string value) {
            if (OnDataReportReceived != null) {
                OnDataReportReceived(value);
            }
        }

        public static void OutMsg(string message) {
            Instance().raise_OnOutputReceived(message);
        }
        public static void OutData(string message)
        {
            // Accumulates text until SendDataReport publishes it; listeners see nothing before
            // that.
            m_DataReport += message;
        }

        public static void ClearDataReport()
        {
            m_DataReport = "";
        }
        public static void SendDataReport()
        {
            CLogger.LogMsg(LogSeverityLevel.INFO, "Publishing data report");
            // Listeners receive the whole accumulated report as one string, which is empty if
            // nothing was added since the last send or clear.
            Instance().raise_OnDataReportReceived(m_DataReport);
            // Cleared after publishing, so each report is delivered once and the next one starts
            // empty.
            m_DataReport = "";
        }

    }
}
