/*
 * Holds a new heat input for the fire in one airway and stamps itself with the Airway_ChgFire
 * type; disposal releases nothing here and forwards the flag to the base class.
 */
using MFireDLL.Events;

namespace MFireDLL.Events.AirwayEvents
{
    public class ChangeFireSourceEvent : SimulationAirwayEvent
    {
        public double HeatInput;


        public ChangeFireSourceEvent() : base () {
            this.EventType = (int)EventTypes.Airway_ChgFire;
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
