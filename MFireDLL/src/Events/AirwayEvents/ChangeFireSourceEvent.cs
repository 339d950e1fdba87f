using MFireDLL.Events;

namespace MFireDLL.Events.AirwayEvents
{
    /// <summary>
    /// Changes only the heat input of a fire already in the given airway.
    /// </summary>
    public class ChangeFireSourceEvent : SimulationAirwayEvent
    {
        public double HeatInput;


        public ChangeFireSourceEvent() : base () {
            // If the constructor fails before the flag is set, the finally block disposes the base
            // class before the exception propagates.
            bool disposed = false;
            try
            {
                this.EventType = (int)EventTypes.Airway_ChgFire;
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
