/*
 * Setting event with no fields of its own, so any parameter and value it carries go in the
 * inherited Parameter and Value fields; the constructor stamps the Setting_ChangeParameter type.
 */
using MFireDLL.Events;

namespace MFireDLL.Events.SettingEvents
{
    public class ChangeParameterEvent : SimulationSettingEvent
    {

        public ChangeParameterEvent()
            : base()
        {
            this.EventType = (int)EventTypes.Setting_ChangeParameter;
        }



        #region Methods
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                base.Dispose(true);
            }
            else
                base.Dispose(false);

        }
        #endregion 
        
    }
}
