using MFireDLL.Events;
namespace MFireDLL.Events.AirwayEvents
{
    /// <summary>
    /// Removes the fire from the airway named by AirwayNo. It carries no other data.
    /// </summary>
    public class ClearFireEvent : SimulationAirwayEvent
    {
      

        public ClearFireEvent() : base () {
            // The flag pattern disposes the base class if assigning EventType throws.
            bool disposed = false;
            try
            {
                // The event type alone tells the simulation to clear the fire.
                this.EventType = (int)EventTypes.Airway_ClearFire;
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
