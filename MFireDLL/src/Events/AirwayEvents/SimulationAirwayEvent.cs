/*
 * Base for events aimed at one airway, adding the airway number to SimulationEvent; it sets no
 * event type itself, leaving that to each subclass constructor.
 */
using MFireDLL.Events;
namespace MFireDLL.Events.AirwayEvents
{
    public class SimulationAirwayEvent : SimulationEvent
    {
        public int AirwayNo;
   
        public SimulationAirwayEvent() : base () {
           
        }
        
        protected override void Dispose(bool disposing) {
                if (disposing) {
                    base.Dispose(true);
                    }
                else
                        base.Dispose(false);
            
        }
   }
}
