/*
 * Sends log messages to the subscribers of OnLogReceived on one shared instance, which Instance()
 * creates on first use. Every static LogMsg overload ends in raise_OnLogReceived: exceptions are
 * logged as their ToString text, and the outputFlag overload also writes the message to
 * COutput.OutMsg after raising the event. With no subscriber, the message is dropped.
 */
using System;

namespace MFireDLL
{
    //Singleton
    public class CLogger
    {
        private static CLogger m_Instance;

        private CLogger()
        {
        }

        public static CLogger Instance()
        {
            if (m_Instance == null)
            {
                m_Instance = new CLogger();
            }
            return m_Instance;
        }

        public event LogEventHandler OnLogReceived;

        protected void raise_OnLogReceived(LogSeverityLevel severity, string message)
        {
            // The handler is copied first, so a subscriber removed between the null check and the
            // call cannot leave a null delegate to invoke.
            LogEventHandler handler = OnLogReceived;
            if (handler != null)
            {
                handler(severity, message);
            }
        }

        public static void LogMsg(LogSeverityLevel severity, string message)
        {
            Instance().raise_OnLogReceived(severity, message);
        }

        public static void LogMsg(LogSeverityLevel severity, Exception e)
        {
            LogMsg(severity, e.ToString());
        }

        /// <summary>
        /// A true outputFlag also writes the message to the simulation output.
        /// </summary>
        public static void LogMsg(LogSeverityLevel severity, string message, bool outputFlag)
        {
            LogMsg(severity, message);
            if (outputFlag)
            {
                COutput.OutMsg(message);
            }
        }
    }
}
