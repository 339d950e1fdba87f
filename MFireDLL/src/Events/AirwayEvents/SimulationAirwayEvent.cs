using MFireDLL.Events;
namespace MFireDLL.Events.AirwayEvents
{
    /// <summary>
    /// Base class for events that target a single airway, which is identified by AirwayNo.
    /// </summary>
    public class SimulationAirwayEvent : SimulationEvent
    {
        public int AirwayNo;
   
        public SimulationAirwayEvent() : base () {
           
        }
        
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected override void Dispose(bool disposing) {
                if (disposing) {
                    // The empty try leaves room for cleanup. The finally block ensures the base
                    // Dispose always runs.
                    try { }
                            
                        finally {
                            base.Dispose(true);
                        }
                    }
                else
                        base.Dispose(false);
            
        }
   }
}
