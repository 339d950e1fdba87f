/*
 * Setting event typed Setting_ChgTimeStep that carries its new TimeIncrement in its own field; it
 * needs no using directive because its namespace sits inside MFireDLL.Events.
 */
namespace MFireDLL.Events.SettingEvents
{
    public class ChangeTimeIncrementEvent : SimulationSettingEvent
    {

        public double TimeIncrement;


        public ChangeTimeIncrementEvent() : base () {
            this.EventType = (int)EventTypes.Setting_ChgTimeStep;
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
