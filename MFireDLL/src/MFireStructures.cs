/*
 * Defines the data objects of an airway and junction network model: airways, junctions, fans,
 * fires, meshes, per-airway estimates and control volume cells. Fields without XmlIgnore make up
 * the description that XmlSerializer reads and writes; the XmlIgnore fields are working values
 * that serialization skips, so after loading they hold their defaults until other code sets them.
 * Fan and Fire fill their serialized lists through AddData and AddHRRData, which append in call
 * order. The Dispose methods clear lists or drop array references, and most do nothing at all.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace MFireDLL
{
    /// <summary>
    /// One fan curve sample pairing an air flow with a pressure; the public parameterless
    /// constructor is what lets XmlSerializer rebuild the items of Fan.Data.
    /// </summary>
    public class FanDataPoint : IDisposable
    {
        public double AirFlowData;
        public double PressureData;

        public FanDataPoint()
        {

        }

        /// <summary>
        /// This empty virtual Dispose(bool) with a public Dispose() that calls it with true recurs
        /// in most classes here; GC.SuppressFinalize has no effect on them, since none of these
        /// classes declares a finalizer.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
        }

        public void Dispose()
       {
           Dispose(true);
           GC.SuppressFinalize(this);
       }

        
    }

    /// <summary>
    /// One sample of a fire's heat release table, an integer Time with a Value; Fire.AddHRRData
    /// creates these and XmlSerializer rebuilds them for Fire.HeatReleaseData.
    /// </summary>
    public class HeatRelease : IDisposable
    {
        public int Time;
        public double Value;

        public HeatRelease()
        {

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


    /// <summary>
    /// One airway between StartJunction and EndJunction, identified by Number; the fields up to
    /// RockTemperature are serialized input, and every field from PressureLoss on is XmlIgnore.
    /// </summary>
    public class Airway : IDisposable 
    {

        public int Number;
        public int StartJunction;
        public int EndJunction;
        public int Type;
        public double Resistance;
        public double FlowRate;
        public double FrictionFactor;
        public double Length;
        public double CrossSectionalArea;
        public double Perimeter;
        public double ThermalDefusivity;
        public double ThermalConductivity;
        public double CH4EmissionRateAirway;
        public double CH4EmissionRateSurfArea;
        public double RockTemperature;
        [XmlIgnore]
        public double PressureLoss;
        [XmlIgnore]
        public double StandardResistance;
        [XmlIgnore]
        public double ElevationDifference;
        [XmlIgnore]
        public double TemperatureByElevation;
        [XmlIgnore]
        public double ElevationPerTemperature;
        [XmlIgnore]
        public int IntervalReversals;
        [XmlIgnore]
        public int SimulationReversals;
        [XmlIgnore]
        public double RoadEndCH4Conc;
        /// <summary>
        /// Several fields here come in pairs with a Bkp suffix, such as RoadEndCH4Conc and
        /// RoadEndCH4ConcBkp or FlowRate and FlowRateBkp; nothing in this class copies between
        /// them, so keeping each pair in step is left to the code that uses them.
        /// </summary>
        [XmlIgnore]
        public double RoadEndCH4ConcBkp;
        [XmlIgnore]
        public double RoadEndContamConc;
        [XmlIgnore]
        public double RoadEndContamConcBkp;
        [XmlIgnore]
        public double RoadBegTemperature;
        [XmlIgnore]
        public double RoadBegTemperatureInter;
        [XmlIgnore]
        public double RoadBegTemperatureBkp;
        [XmlIgnore]
        public double RoadEndTemperature;
        [XmlIgnore]
        public double RoadEndTemperatureInter;
        [XmlIgnore]
        public double RoadEndTemperatureBkp;
        [XmlIgnore]
        public double FlowRateInter;
        [XmlIgnore]
        public double AverageTemperature;
        [XmlIgnore]
        public double AverageTemperatureBkp;
        [XmlIgnore]
        public double ResistanceBkp;
        [XmlIgnore]
        public double TemperatureExponent;
        [XmlIgnore]
        public double CoeffOfAge;
        [XmlIgnore]
        public double FlowRateDamped;
        [XmlIgnore]
        public double AvgFlowRateAtReversal;
        [XmlIgnore]
        public double FlowRateDelta;
        [XmlIgnore]
        public double FlowRateBkp;
        [XmlIgnore]
        public int StartJunctionBkp;
        [XmlIgnore]
        public double Biot;
        [XmlIgnore]
        public double ResistanceXFlowRate;
        [XmlIgnore]
        public int ControlVolumeDataIndex;
        [XmlIgnore]
        public int ControlVolumeDataFlag;
        [XmlIgnore]
        public int ControlVolumeDataCount;
        [XmlIgnore]
        public int ControlVolumeDataFlagBkp;
        [XmlIgnore]
        public int ControlVolumeDataCountBkp;
        [XmlIgnore]
        public bool CollectDetailedData;
        /// <summary>
        /// Both arrays are left null by the constructor and skipped by serialization, so they must
        /// be allocated, at a size the caller chooses, before any element is written.
        /// </summary>
        [XmlIgnore]
        public double[] IterAvgTemp;
        [XmlIgnore]
        public double[] IterAvgFlowRate;
        public Airway()
        {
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

    /// <summary>
    /// One network junction identified by Number; its serialized input runs from Number to
    /// YCoordinate, and the fields after that, including the airway lists, are XmlIgnore.
    /// </summary>
    public class Junction : IDisposable 
    {

        public int Number;
        public double Temperature;
        public double Elevation;
        public double CH4InitialConc;
        public bool IsInAtmosphere;
        /// <summary>
        /// 1 - An Intake RV 
        /// 2 - An Exhaust RV
        /// 3 - A Minor Leak from/to Surface
        /// 4 - A Fissure Area
        /// Junctions can only be one of these type when in the Atmosphere.
        /// The Atmosphere Junction Type is verified/determined 
        /// during the monitoring of the fresh air column.
        /// </summary>
        public int AtmosphereJuncType;  
        public double XCoordinate;
        public double YCoordinate;

        [XmlIgnore]
        public double ContamConcentration;
        [XmlIgnore]
        public double CH4Concentration;
        [XmlIgnore]
        public double TotalAirFlow; //Summation of air flow rate of airways entering the junction
        [XmlIgnore]
        public double TotalContaminant; //Summgation of contaminant emission rate of airways entering the junction
        [XmlIgnore]
        public double TotalCH4; //Summation of methane emission rate of airways entering the junction
        [XmlIgnore]
        public double TotalHeat;
        [XmlIgnore]
        public double ContamConcentrationBkp;
        [XmlIgnore]
        public double CH4ConcentrationBkp;
        [XmlIgnore]
        public double TemperatureBkp;
        [XmlIgnore]
        public double TemperatureInter;
        [XmlIgnore]
        public int ConnectedAirway;
        [XmlIgnore]
        public double AtmosphereTemperature;
        [XmlIgnore]
        public double TimeIntervalIncrement;
        [XmlIgnore]
        public bool ConditionChanged;
        /// <summary>
        /// Left null by the constructor and never loaded from XML, so it is null until other code
        /// assigns a list; EnteringAirwayCount and ExitingAirwayCount are separate fields that
        /// nothing here keeps equal to the lists' Count.
        /// </summary>
        [XmlIgnore]
        public List<int> EnteringAirways;
        [XmlIgnore]
        public int EnteringAirwayCount;
        [XmlIgnore]
        public List<int> ExitingAirways;
        [XmlIgnore]
        public int ExitingAirwayCount;
       

    
        public Junction()
        {

        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Each list is null-checked before Clear, so disposing a Junction whose lists were
                // never created does not throw; since List<int> does not implement IDisposable,
                // the Dispose calls below run only if a derived list type that does was assigned.
                if (EnteringAirways != null)
                    EnteringAirways.Clear();
                if (EnteringAirways is IDisposable)
                    (EnteringAirways as IDisposable).Dispose();
                if (ExitingAirways != null)
                    ExitingAirways.Clear();
                if (ExitingAirways is IDisposable)
                    (ExitingAirways as IDisposable).Dispose();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        
    }

    /// <summary>
    /// Fan data for the fan in airway AirwayNo; the serialized curve is the Data list, while the
    /// AirFlowData and PressureData arrays are XmlIgnore and nothing here fills them from Data.
    /// </summary>
    public class Fan : IDisposable
    {

                
        public int AirwayNo;
        /// <summary>
        /// Stored apart from Data.Count; AddData does not update it, so the two can differ.
        /// </summary>
        public int DataCount;
        public int CurveFittingMethod;
        [XmlIgnore]
        public double[] AirFlowData;
        [XmlIgnore]
        public double[] PressureData;
        [XmlIgnore]
        public int FanCharacteristic;
        [XmlIgnore]
        public double Slope;
        [XmlIgnore]
        public int CharacteristicsExceeded;
        [XmlIgnore]
        public int CurveFittingDone;
        [XmlIgnore]
        public int FlowReversal;
        [XmlIgnore]
        public double[] LeastSquareCoeff;
        [XmlIgnore]
        public int CoeffCount;
        [XmlIgnore]
        public int LeastSquareDegree;
        [XmlIgnore]
        public double[] SplineParm1;
        [XmlIgnore]
        public double[] SplineParm2;
        [XmlIgnore]
        public double[] SplineParm3;
        [XmlIgnore]
        public double[] InterpolatedAirFlow;
        [XmlIgnore]
        public double[] FanCoefficient;
        public List<FanDataPoint> Data;
        [XmlIgnore]
        public double[][] PolynomialCoeff;

        /// <summary>
        /// Creating Data here lets AddData append without a null check.
        /// </summary>
        public Fan()
        {
            Data = new List<FanDataPoint>();
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Only the list is emptied; the FanDataPoint items are not disposed, which loses
                // nothing since their Dispose does no work.
                if (Data != null)
                    Data.Clear();
                if (Data is IDisposable)
                    (Data as IDisposable).Dispose();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Appends one point at the end with no sorting or duplicate check, so curve order is call
        /// order: AddData(0, 5.2) then AddData(100, 4.8) leaves Data[0].AirFlowData at 0 and
        /// Data[1].AirFlowData at 100.
        /// </summary>
        public void AddData(double airFlowData, double pressureData)
        {
            FanDataPoint data = new FanDataPoint();

            data.AirFlowData = airFlowData;
            data.PressureData = pressureData;
            this.Data.Add(data);
        }


        

    }

    /// <summary>
    /// A fire in airway AirwayNo; its scalar inputs, FireType, the HeatReleaseData table and the
    /// rollback settings are serialized, while the last three fields are XmlIgnore working values.
    /// </summary>
    public class Fire : IDisposable
    {
        public int AirwayNo;
        public double ContamFlowRate;
        public double ContamConcentration;
        public double HeatInput;
        public double O2ConcLeavingFire;
        public double ContamPerCuFtO2;
        public double HeatPerCuFtO2;
        public double StandardAirFlow;
        public double TransitionTime;
        public int FireType;
        public double Tlead;
        public double Tmax;
        public double Tsteady;
        public double Tdecay;
        public double Qmax;
        public double FumeProConstant;
        public List<HeatRelease> HeatReleaseData;
        public bool HasSmokeRollback;
        public double LengthOfRollback;
        [XmlIgnore]
        public double TemperatureBehindFire;
        [XmlIgnore]
        public double O2BehindFire;
        [XmlIgnore]
        public double ReducedHeatInput;

        public Fire()
        {
            HeatReleaseData = new List<HeatRelease>();
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (HeatReleaseData != null)
                    HeatReleaseData.Clear();
                if (HeatReleaseData is IDisposable)
                    (HeatReleaseData as IDisposable).Dispose();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }


        /// <summary>
        /// Appends one sample at the end of HeatReleaseData with no sort or duplicate check; Time
        /// is an int, so AddHRRData(60, 500.0) stores Time 60 and Value 500.0, and fractional times
        /// cannot be passed.
        /// </summary>
        public void AddHRRData(int time, double val)
        {

            HeatRelease hr = null;
            hr = new HeatRelease();


            hr.Time = time;
            hr.Value = val;
            this.HeatReleaseData.Add(hr);
        }
    }

    /// <summary>
    /// One entry of a mesh: the airway at AirwayIndex with an integer FlowDirection.
    /// </summary>
    public class MeshEntry
    {
        public int AirwayIndex;
        public int FlowDirection;
        public MeshEntry() { 
        }

        
    }

    /// <summary>
    /// A numbered list of MeshEntry items with an AccumulatedNVP value; the constructor creates an
    /// empty list and zeroes the rest, and MeshListCount is a separate field not tied to
    /// MeshList.Count.
    /// </summary>
    public class Mesh : IDisposable
    {
        public int Number;
        public List<MeshEntry> MeshList;
        public int MeshListCount;
        public double AccumulatedNVP;
        public Mesh() { 
            MeshList = new List<MeshEntry>();
            this.Number = 0;
            this.AccumulatedNVP = 0;
            this.MeshListCount = 0;
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (MeshList != null)
                    MeshList.Clear();
                if (MeshList is IDisposable)
                    (MeshList as IDisposable).Dispose();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }



    /// <summary>
    /// Holds three estimated values, two concentrations and a temperature, for airway AirwayNo;
    /// unlike most classes here it has no Dispose.
    /// </summary>
    public class Estimate
    {
        //each estimate has a structure
        public int AirwayNo;
        public double EstimatedRecircConc;
        public double EstimatedCH4Conc;
        public double EstimatedTemperature;

        public Estimate() {

        }
    }

    /// <summary>
    /// Temperature, fume and CH4 concentration values kept for one airway by number, with no
    /// Dispose.
    /// </summary>
    public class OmittedAirwayData
    {
        public int AirwayNo;
        public double Temperature;
        public double FumeConc;
        public double CH4Conc;

        public OmittedAirwayData() {

        }
    }

    /// <summary>
    /// One control volume cell; the constructor sets all five values to 0.0, the same values the
    /// fields would hold without it.
    /// </summary>
    public class ControlVolumeIterationData : IDisposable
    {
        public double Length;
        public double Temperature;
        public double FumeConc;
        public double CH4Conc;
        public double AirMass;

        public ControlVolumeIterationData()
        {
            Length = 0.0;
            Temperature = 0.0;
            FumeConc = 0.0;
            CH4Conc = 0.0;
            AirMass = 0.0;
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

    /// <summary>
    /// Holds the cell arrays for one airway. The constructor sizes each array at 10 but creates no
    /// ControlVolumeIterationData objects, so Iteration[i] and IterationBkp[i] stay null until
    /// filled, valid indexes are 0 to 9, and more cells need new, larger arrays.
    /// </summary>
    public class ControlVolumeData : IDisposable
    {
        public ControlVolumeIterationData[] Iteration;   // Dynamically allocated array of ControlVolumeCells.
        // Normally dimensioned at 10. Indexed by integer for each segment in the airway +1
        public ControlVolumeIterationData[] IterationBkp;   // Dynamically allocated array of ControlVolumeCells.
        // Normally dimensioned at 10. Indexed by integer for each segment in the airway +1
        public double[] AirTempRearSegment;
        public double[] AirTempRearSegmentBkp;
        public double AirTempFirstSegment;
        public double AirTempFirstSegmentBkp;
        public double AirMassFirstSegment;

        public ControlVolumeData()
        {
            Iteration = new ControlVolumeIterationData[10];
            IterationBkp = new ControlVolumeIterationData[10];
            AirTempRearSegment = new double[10];
            AirTempRearSegmentBkp = new double[10];
            AirTempFirstSegment = 0.0;
            AirTempFirstSegmentBkp = 0.0;
            AirMassFirstSegment = 0.0;
        }

        /// <summary>
        /// Drops the array references rather than disposing the cells they hold, so after Dispose
        /// any indexing through these four fields throws NullReferenceException.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                Iteration = null;
                IterationBkp = null;
                AirTempRearSegment = null;
                AirTempRearSegmentBkp = null;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

}
