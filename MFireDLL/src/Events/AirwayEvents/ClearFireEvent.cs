/*
 * An airway event with no data beyond the airway number it inherits; the constructor only stamps
 * the Airway_ClearFire type, and Dispose just defers to the base class.
 */
using MFireDLL.Events;
namespace MFireDLL.Events.AirwayEvents
{
    public class ClearFireEvent : SimulationAirwayEvent
    {
      

        public ClearFireEvent() : base () {
            this.EventType = (int)EventTypes.Airway_ClearFire;
        }



        #region Methods
        protected override void Dispose(bool disposing) {
                if (disposing) {
                    base.Dispose(true);
                    }
                else
                        base.Dispose(false);
            
        }
        #endregion 

   }
}
