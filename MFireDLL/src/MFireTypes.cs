/*
 * Shared enums, integer constants, delegate signatures and version numbers for the MFireDLL engine
 * and its callers. EventTypes holds the numeric event codes; EventConstants and the first nine
 * EventType members are built from those codes, so the three stay equal as long as EventTypes is
 * the only place the numbers are set. FireType does the same for FireTypes. The delegates fix the
 * signatures used for log, output, tick, queue-change, model, monitor and state notifications.
 */
using System.Collections.Generic;

namespace MFireDLL
{
    /// <summary>
    /// Unit system of the values in a configuration or of the simulation output.
    /// </summary>
    public enum EngineeringUnits
    {
        /// <summary>
        /// The explicit values fix the integer each unit system converts to, whatever order the
        /// members are listed in.
        /// </summary>
        Imperial = 0,
        Metric = 1
    }

    public enum EngineState
    {
        STOPPED,
        RUNNING,
        PAUSED,
        COMPLETED,
        FATAL_ERROR
    }

    /// <summary>
    /// Values run 0 (DEBUG) to 4 (FATAL) in declared order, so a numeric comparison against a level
    /// follows this order.
    /// </summary>
    public enum LogSeverityLevel
    {
        DEBUG,
        INFO,
        WARNING,
        ERROR,
        FATAL
    }

    public enum ConfigType
    {
        XML,
        Legacy
    }

    /// <summary>
    /// Implicit values follow listing order, so MFire2 is 2 and MFire1B is 3.
    /// </summary>
    public enum MFirePhase
    {
        MFireIdle,
        MFire1A,
        MFire2,
        MFire1B
    }

    /// <summary>
    /// Codes stored in SimulationEvent.EventType by the event classes.
    /// </summary>
    public enum EventTypes
    {
        /// <summary>
        /// Codes start at 1, so default(EventTypes), which is 0, matches no named member.
        /// </summary>
        Airway_Update = 1,
        Airway_Fan = 2,
        Airway_Fire = 3,
        Airway_ClearFire = 4,
        Setting_ChgTimeStep = 5,
        Setting_ChgTimeInterval = 6,
        Setting_ShowDetailedJunctionOutput = 7,
        Airway_ChgFire = 8,
        Setting_ChangeParameter = 9
    }

    /// <summary>
    /// The same codes as EventTypes, as constants for ProcessLegacyEvent's case labels.
    /// </summary>
    public static class EventConstants
    {
        /// <summary>
        /// Each constant is cast from EventTypes, so renumbering an EventTypes member moves its
        /// constant too; const int gives the compile-time values a case label needs.
        /// </summary>
        public const int ChangeAirwayProperties = (int)EventTypes.Airway_Update;
        public const int ActivateFan = (int)EventTypes.Airway_Fan;
        public const int StartFire = (int)EventTypes.Airway_Fire;
        public const int EndFire = (int)EventTypes.Airway_ClearFire;
        public const int ChangeTimeIncrement = (int)EventTypes.Setting_ChgTimeStep;
        public const int ChangeOutputTimeInterval = (int)EventTypes.Setting_ChgTimeInterval;
        /// <summary>
        /// The name differs, but the value is 7, the same as Setting_ShowDetailedJunctionOutput and
        /// EventType.DETAILED_JUNCTION_OUTPUT.
        /// </summary>
        public const int ChangeJunctionProperties = (int)EventTypes.Setting_ShowDetailedJunctionOutput;
        public const int ChangeFire = (int)EventTypes.Airway_ChgFire;
    }

    /// <summary>
    /// Event codes as the engine and the TestApp name them; the shared values are the EventTypes codes.
    /// </summary>
    public enum EventType
    {
        CLEAR_AIRWAY = EventTypes.Airway_Update,
        DFAN = EventTypes.Airway_Fan,
        StartFire = EventTypes.Airway_Fire,
        CLEAR_FIRE = EventTypes.Airway_ClearFire,
        TIME_INCREMENT = EventTypes.Setting_ChgTimeStep,
        OUTPUT_INTERVAL = EventTypes.Setting_ChgTimeInterval,
        DETAILED_JUNCTION_OUTPUT = EventTypes.Setting_ShowDetailedJunctionOutput,
        DFIRE = EventTypes.Airway_ChgFire,
        ChangeParameter = EventTypes.Setting_ChangeParameter,
        /// <summary>
        /// An alias with value 9: a switch cannot list both ChangeParameter and DPARAMETER, and
        /// ToString on 9 may return either name.
        /// </summary>
        DPARAMETER = ChangeParameter,
        /// <summary>
        /// Codes 10 to 15 have no EventTypes counterpart and continue the numbering after 9.
        /// </summary>
        PauseSimulation = 10,
        ContinueSimulation = 11,
        DataReport = 12,
        ModelQuery = 13,
        /// <summary>
        /// An alias with value 13, like ModelQuery.
        /// </summary>
        QUERY_SIMULATION_MODEL = ModelQuery,
        ResumeAfterTermination = 14,
        EVENT_TICK = 15
    }

    /// <summary>
    /// Values of Fire.FireType.
    /// </summary>
    public enum FireTypes
    {
        Constant = 0,
        TSquaredFire = 1,
        File = 2
    }

    public static class FireType
    {
        /// <summary>
        /// Cast from FireTypes so these ints stay equal to the enum, for places that compare a
        /// plain int fire type.
        /// </summary>
        public const int Constant = (int)FireTypes.Constant;
        public const int TSquaredFire = (int)FireTypes.TSquaredFire;
        public const int File = (int)FireTypes.File;
    }

    /// <summary>
    /// No explicit values, so Pressure is 0 and Qmax is 18; inserting a member shifts every later
    /// value.
    /// </summary>
    public enum ConversionType
    {
        Pressure,
        Length,
        Area,
        Volume,
        Mass,
        Density,
        Airflow,
        Temperature,
        Resistance,
        FrictionFactor,
        ThermalDiffusivity,
        ThermalConductivity,
        Concentration,
        HeatInput,
        ContamPerCuFtO2,
        HeatPerCuFtO2,
        CH4EmissionRateSurfArea,
        CH4Production,
        Qmax
    }

    /// <summary>
    /// Implicit numbering runs from AutoStart at 0 to AveragePerimiter at 29, so reordering changes
    /// the stored integer of later members.
    /// </summary>
    public enum SimulationParameter
    {
        AutoStart,
        OmitJunctions,
        NetworkOnly,
        ReferenceTemperature,
        MaxTemperatureIterations,
        MaxDynamicIterations,
        TemperatureOnly,
        TimeIncrement,
        TimeSpan,
        OutputDetail,
        TimeIntervalForReport,
        TransientState,
        ReferenceDensity,
        FanCurveBoundry,
        StartJunction,
        StartJunctionTemperature,
        TimeEquillibrium,
        FumeCriteria,
        CH4Criteria,
        TemperatureCriteria,
        PressureDropWarningLimit,
        FumeWarningLimit,
        CH4WarningLimit,
        TemperatureLimit,
        AverageDiffusivity,
        AverageConductivity,
        AverageFrictionFactor,
        AverageLength,
        AverageCrossSection,
        AveragePerimiter
    }

    public delegate void LogEventHandler(LogSeverityLevel severity, string message);
    public delegate void OutputEventHandler(string message);
    public delegate void EngineTickHandler(double time);
    public delegate void EngineEventQueueChangedHandler();
    /// <summary>
    /// The model reaches subscribers as a dictionary of values keyed by name.
    /// </summary>
    public delegate void EngineModelPublishedHandler(Dictionary<string, object> model);
    public delegate void EngineMonitorPublishedHandler(Dictionary<string, object> model);
    public delegate void EngineStateChangedHandler(EngineState state);

    public static class VersionInfo
    {
        /// <summary>
        /// Const values are copied into any assembly that reads them when that assembly is
        /// compiled, so changing them needs callers rebuilt.
        /// </summary>
        public const int iVersionMajor = 1;
        public const int iVersionMinor = 0;
        public const int iVersionRevision = 0;
    }
}
