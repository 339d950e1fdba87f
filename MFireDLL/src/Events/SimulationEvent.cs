/*
 * Root of all event classes here, holding the type code, firing time TS and recurrence settings
 * (Periodic starts false), plus the Dispose pattern each subclass overrides.
 */
using System;

namespace MFireDLL.Events
{
    public class SimulationEvent : IDisposable
    {

        

        public int EventType;
        
        public bool Periodic;
        public double RecurringInterval;
        public double TS; //When the airway Event is fired
        public SimulationEvent()
        {
            this.Periodic = false;
        }

        protected virtual void Dispose(bool disposing)
        {
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        

    }
}
