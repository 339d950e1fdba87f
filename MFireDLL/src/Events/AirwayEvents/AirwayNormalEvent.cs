using MFireDLL.Events;

namespace MFireDLL.Events.AirwayEvents
{
    /// <summary>
    /// Updates an airway's standard resistance while the simulation is running.
    /// </summary>
    public class AirwayNormalEvent : SimulationAirwayEvent
    {
        public double StandardResistance;


        public AirwayNormalEvent() : base () {
            // If setting the event type throws, the flag stays false and the finally block
            // disposes the base class before the exception escapes.
            bool disposed = false;
            try
            {
                // Marks the event type so the simulation routes the event as an airway update.
                this.EventType = (int)EventTypes.Airway_Update;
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
