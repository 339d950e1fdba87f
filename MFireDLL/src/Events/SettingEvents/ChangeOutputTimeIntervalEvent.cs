using MFireDLL.Events;

namespace MFireDLL.Events.SettingEvents
{
    /// <summary>
    /// Changes the spacing between output reports to TimeIntervalForReport.
    /// </summary>
    public class ChangeOutputTimeIntervalEvent : SimulationSettingEvent
    {
        public double TimeIntervalForReport;


        public ChangeOutputTimeIntervalEvent() : base () {
            // If assigning EventType throws, the flag stays false and the base class is disposed
            // before the exception leaves.
            bool disposed = false;
            try
            {
                // Routes the event as a report interval change.
                this.EventType = (int)EventTypes.Setting_ChgTimeInterval;
                disposed = true;
            }
            finally
            {
                if (!disposed)
                    base.Dispose(true);
            }
        }



        #region Methods
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected override void Dispose(bool disposing) {
                if (disposing) {
                    try { }
                            
                        finally {
                            base.Dispose(true);
                        }
                    }
                else
                        base.Dispose(false);
            
        }
        #endregion 

   }
}
