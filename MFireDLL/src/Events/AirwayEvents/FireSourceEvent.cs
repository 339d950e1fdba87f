/*
 * Carries the fire parameters for one airway, tagged Airway_Fire; it has the scalar inputs of Fire
 * in MFireStructures, with AirwayNo inherited, but lacks FireType, the heat release table and the
 * rollback settings. Dispose only forwards to the base class.
 */
using MFireDLL.Events;

namespace MFireDLL.Events.AirwayEvents
{
    public class FireSourceEvent : SimulationAirwayEvent
    {
        public double ContamFlowRate;
        public double ContamConcentration;
        public double HeatInput;
        public double O2ConcLeavingFire;
        public double ContamPerCuFtO2;
        public double HeatPerCuFtO2;
        public double StandardAirFlow;
        public double TransitionTime;
        public double Tlead;
        public double Tmax;
        public double Tsteady;
        public double Tdecay;
        public double Qmax;
        public double FumeProConstant;

        public FireSourceEvent() : base () {
            this.EventType = (int)EventTypes.Airway_Fire;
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
