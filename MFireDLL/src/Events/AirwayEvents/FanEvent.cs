/*
 * Describes a fan curve for one airway as a list of flow and pressure points, built by calling
 * AddData once per point after construction, with the type fixed to Airway_Fan. Dispose empties
 * the list first, and the finally block makes base disposal run even if clearing throws.
 */
using System;
using System.Collections.Generic;

using MFireDLL.Events;

namespace MFireDLL.Events.AirwayEvents
{
    public class FanEvent : SimulationAirwayEvent
    {
        /// <summary>
        /// Count is separate from Data.Count; AddData does not update it.
        /// </summary>
        public int Count;
        public List<FanDataPoint> Data;


        public FanEvent() : base () {
            this.EventType = (int)EventTypes.Airway_Fan;
            // Created here so AddData works right away.
            this.Data = new List<FanDataPoint>();
        }



        #region Methods
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    if (Data != null)
                        Data.Clear();
                    if (Data is IDisposable)
                        (Data as IDisposable).Dispose();
                }

                finally
                {
                    base.Dispose(true);
                }
            }
            else
                base.Dispose(false);

        }



        public void AddData(double airFlowData, double pressureData)
        {
            FanDataPoint data = new FanDataPoint();

            data.AirFlowData = airFlowData;
            data.PressureData = pressureData;
            this.Data.Add(data);
        }
        #endregion 

   }
}
