/*
 * Carries a standard resistance value for one airway and is tagged with the Airway_Update type;
 * its Dispose override adds nothing of its own and passes the disposing flag straight to the base
 * class.
 */
using MFireDLL.Events;

namespace MFireDLL.Events.AirwayEvents
{
    public class AirwayNormalEvent : SimulationAirwayEvent
    {
        public double StandardResistance;


        public AirwayNormalEvent() : base () {
            this.EventType = (int)EventTypes.Airway_Update;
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
