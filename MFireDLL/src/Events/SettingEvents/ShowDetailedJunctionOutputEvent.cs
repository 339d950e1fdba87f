using MFireDLL.Events;

namespace MFireDLL.Events.SettingEvents
{
    /// <summary>
    /// Turns on detailed output for the junction given by JunctionNo.
    /// </summary>
    public class ShowDetailedJunctionOutputEvent : SimulationSettingEvent
    {
        public int JunctionNo;

        public ShowDetailedJunctionOutputEvent() : base () {
            // The flag is set only after a successful assignment, so the base class is disposed
            // only when construction fails.
            bool disposed = false;
            try
            {
                // Routes the event as a request for detailed junction output.
                this.EventType = (int)EventTypes.Setting_ShowDetailedJunctionOutput;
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
