using MFireDLL.Events;

namespace MFireDLL.Events.SettingEvents
{
    /// <summary>
    /// Changes one simulation parameter. The parameter and its new value come from Parameter and
    /// Value in the base class.
    /// </summary>
    public class ChangeParameterEvent : SimulationSettingEvent
    {

        public ChangeParameterEvent()
            : base()
        {
            // If the constructor fails before the flag is set, the base class is disposed in the
            // finally block.
            bool disposed = false;
            try
            {
                this.EventType = (int)EventTypes.Setting_ChangeParameter;
                disposed = true;
            }
            finally
            {
                if (!disposed)
                    base.Dispose(true);
            }
        }



        #region Methods
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try { }

                finally
                {
                    base.Dispose(true);
                }
            }
            else
                base.Dispose(false);

        }
        #endregion 
        
    }
}
