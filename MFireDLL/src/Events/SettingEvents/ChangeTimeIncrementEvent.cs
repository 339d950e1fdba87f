namespace MFireDLL.Events.SettingEvents
{
    /// <summary>
    /// Changes the simulation time step to TimeIncrement while the run continues.
    /// </summary>
    public class ChangeTimeIncrementEvent : SimulationSettingEvent
    {

        public double TimeIncrement;


        public ChangeTimeIncrementEvent() : base () {
            // The base class is disposed in the finally block only if the assignment below fails
            // before the flag is set.
            bool disposed = false;
            try
            {
                // Routes the event as a time step change.
                this.EventType = (int)EventTypes.Setting_ChgTimeStep;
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
