/*
 * Setting event typed Setting_ShowDetailedJunctionOutput that names one junction by number in
 * JunctionNo; unlike the airway events it has no AirwayNo, and Dispose only forwards the flag to
 * the base class.
 */
using MFireDLL.Events;

namespace MFireDLL.Events.SettingEvents
{
    public class ShowDetailedJunctionOutputEvent : SimulationSettingEvent
    {
        public int JunctionNo;

        public ShowDetailedJunctionOutputEvent() : base () {
            this.EventType = (int)EventTypes.Setting_ShowDetailedJunctionOutput;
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
