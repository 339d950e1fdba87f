/*
 * Base for setting events, adding a generic Value and a SimulationParameter to SimulationEvent.
 * With no constructor of its own it sets no type, so EventType stays 0 unless a subclass sets it.
 */
using MFireDLL.Events;

namespace MFireDLL.Events.SettingEvents
{
    public class SimulationSettingEvent : SimulationEvent
    {
        public double Value;
        public SimulationParameter Parameter;


        #region Methods
        protected override void Dispose(bool disposing) {
                if (disposing) {
                    // Nothing of its own is released.
                    base.Dispose(true);
                    }
                else
                        base.Dispose(false);
            
        }
        #endregion 
    }
}
