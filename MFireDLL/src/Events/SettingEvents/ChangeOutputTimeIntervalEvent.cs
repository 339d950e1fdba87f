/*
 * Setting event whose constructor stamps the Setting_ChgTimeInterval type and whose own field,
 * TimeIntervalForReport, holds the new report interval; the inherited Value and Parameter are not
 * set here.
 */
using MFireDLL.Events;

namespace MFireDLL.Events.SettingEvents
{
    public class ChangeOutputTimeIntervalEvent : SimulationSettingEvent
    {
        public double TimeIntervalForReport;


        public ChangeOutputTimeIntervalEvent() : base () {
            this.EventType = (int)EventTypes.Setting_ChgTimeInterval;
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
