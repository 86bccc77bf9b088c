// Stand-in for the instrument's middle tier (enumerations), which can't be had here.
//
// Each enum holds only the members that the bridge sources use. Where ConversionFunctions.cs
// maps a client number to a member (or back), the members are declared in the order of that
// number, so the declaration order follows the client numbering. The bridge always goes through
// those switch tables, so the numeric values themselves are not relied on, except where a
// comment below says otherwise.

namespace AC_MiddleTierPublic.MTEnum
{
    /// <summary>Progress codes of the automatic (AC module) RF calibration.</summary>
    public enum ACEnum
    {
        ExternalIsolation,
        TrueThruExternal,
        ErrorBadData,
        ErrorCalAbort,
        ErrorInconsistentConnectorStyle,
        ErrorMoreInfoNeeded,
        ErrorMotionCommsEventOccured,
        ErrorNoMotionDetected,
        ErrorValidation,
        ErrorUserDropout,
        AdapterInsertRemoval,
        Port2Installed,
        Done,
        UserAbort
    }

    /// <summary>What an RF calibration measurement measured.</summary>
    public enum CalMeasurementType
    {
        IntTerminationMatch,
        Open,
        Short,
        SlidingLoad1,
        SlidingLoad2,
        SlidingLoad3,
        SlidingLoad4,
        SlidingLoad5,
        SlidingLoad6,
        Device1Line,
        Device2Line,
        Device3Line,
        Device4Line,
        Device1Match,
        Device2Match,
        Device3Match,
        Device4Match,
        ThroughReciprocal,
        Through,
        Isolation
    }

    /// <summary>Calibration standard model. Mechanical..Customer are client codes 0..2.</summary>
    public enum CalStandardModel
    {
        Mechanical,
        ElectronicSOL,
        Customer,
        DirectMatch,
        Open,
        Short,
        SlidingLoad1,
        SlidingLoad2,
        SlidingLoad3,
        SlidingLoad4,
        SlidingLoad5,
        SlidingLoad6
    }

    /// <summary>
    /// Outcome of a calibration or test. Fail comes first so that the default value (nothing
    /// performed yet) does not read as a pass.
    /// </summary>
    public enum CalStatus
    {
        Fail,
        Pass,
        Abort
    }

    /// <summary>Only used as the second type argument of the power meter error event.</summary>
    public enum DisplayInfoType
    {
    }

    public enum LRXDeviceType
    {
        Line,
        Match
    }

    public enum LRXDevicesNum
    {
        Device1,
        Device2,
        Device3,
        Device4
    }

    /// <summary>Equation group of a multiple-source band.</summary>
    public enum MSEqnSrc
    {
        MSEqn_S1,
        MSEqn_S2
    }

    public enum MeasChannelEnum
    {
        Reference
    }

    /// <summary>
    /// Test port. Port1 and Port2 carry their port numbers. NVNA_Unassigned and
    /// PortNumberNoValue are the two names the sources use for "no port yet", so
    /// they are one value.
    /// </summary>
    public enum PortNumberEnum
    {
        NVNA_Unassigned = 0,
        PortNumberNoValue = NVNA_Unassigned,
        Port1 = 1,
        Port2 = 2,
        Invalid = 3
    }

    public enum PowerMeterError
    {
        CheckConnectivityMessage,
        WarnCalibrationOutOfRange
    }

    /// <summary>Source index inside a multiple-source equation group.</summary>
    public enum SrcEnum
    {
        SrcEnum_One,
        SrcEnum_Two
    }

    /// <summary>Traces 1..12 (client trace numbers 1..12).</summary>
    public enum TraceEnum
    {
        Trace1,
        Trace2,
        Trace3,
        Trace4,
        Trace5,
        Trace6,
        Trace7,
        Trace8,
        Trace9,
        Trace10,
        Trace11,
        Trace12
    }

    /// <summary>Port pair of a transmission measurement.</summary>
    public enum TransmissionPort
    {
        S12,
        S13,
        S14,
        S23,
        S24,
        S34
    }

    /// <summary>
    /// Trigger that failed a hardware-commit validation. SessionObject uses MaximumTriggers as
    /// "none reported"; no other member is named in the sources. It is set to the top of the
    /// short range (the bridge hands the trigger to its client as a short) so that a trigger
    /// reported by number can never be mistaken for it.
    /// </summary>
    public enum Triggers
    {
        MaximumTriggers = short.MaxValue
    }

    /// <summary>Client codes 0..1.</summary>
    public enum AveragingTypeEnum
    {
        FactorNPoint,
        FactorNFrequency
    }

    /// <summary>PXI backplane trigger lines 0..7.</summary>
    public enum BackPlaneTriggerLines
    {
        TriggerLine0,
        TriggerLine1,
        TriggerLine2,
        TriggerLine3,
        TriggerLine4,
        TriggerLine5,
        TriggerLine6,
        TriggerLine7
    }

    /// <summary>Client codes 0..9 (4..9 on Krakatoa only).</summary>
    public enum CalType
    {
        Full2Port,
        SOLTUsing1Port,
        SOLTUsing2Port,
        None,
        FullRespPort,
        TRLLine,
        SOLR,
        TRLReflect,
        TOM3,
        TOMDirectivity
    }

    /// <summary>Client codes 0..11.</summary>
    public enum ChannelSubChannelLayoutEnum
    {
        SCRC_CHAN,
        CRC_CHAN,
        CSRC_CHAN,
        SC_CHAN,
        CS_CHAN,
        R_CHAN,
        S_CHAN,
        C_CHAN,
        A_CHAN,
        B_CHAN,
        G_CHAN,
        I_CHAN
    }

    /// <summary>None first: it is the "not chosen yet" value.</summary>
    public enum ConnectorSex
    {
        None,
        Male,
        Female
    }

    public enum DataUsage
    {
        DataPhaseType,
        DataAmplitudeType,
        DataNone
    }

    /// <summary>Reference-plane dielectric, client codes 0..4.</summary>
    public enum DielectricEnum
    {
        Air,
        Polythethylene,
        Teflon_Filled,
        Teflon_P,
        Semi_Rigid
    }

    /// <summary>Client codes 0..11.</summary>
    public enum ErrorTerms
    {
        Directivity_1,
        SourceMatch_1,
        TransmissionTrackingMatch_1,
        ReflectionTrackingMatch_1,
        Directivity_2,
        SourceMatch_2,
        TransmissionTrackingMatch_2,
        ReflectionTrackingMatch_2,
        LoadMatch_1,
        Isolation_1,
        LoadMatch_2,
        Isolation_2
    }

    /// <summary>LogMag..ImaginaryComponent are client codes 0..7; the rest have no code.</summary>
    public enum GraphTypeEnum
    {
        LogMag,
        Phase,
        Polar,
        SmithDefault,
        SmithAdmittance,
        LinearMag,
        Real,
        ImaginaryComponent,
        GroupDelay,
        ImpedanceMag,
        SWR,
        AntilogMag,
        ZPhase,
        ZOhms,
        ZReal,
        ZImaginary,
        YMag,
        YPhase,
        YOhms,
        YReal,
        YImaginary,
        ZGmZG,
        ZGmZL,
        ZLmZL,
        ZLmZG,
        Z0
    }

    /// <summary>Client codes 0..2.</summary>
    public enum HoldFunctionEnum
    {
        CONTINUOUS,
        SINGLE,
        GROUP
    }

    /// <summary>Client codes 0..2.</summary>
    public enum HundredMHzReference
    {
        Internal,
        External,
        NoExternal
    }

    /// <summary>
    /// IF bandwidths in the order of their client codes: 0..7 for both products, then 12..24
    /// for Krakatoa only.
    /// </summary>
    public enum IFBWEnum
    {
        IFBW_10,
        IFBW_30,
        IFBW_100,
        IFBW_300,
        IFBW_1000,
        IFBW_3000,
        IFBW_10000,
        IFBW_30000,
        IFBW_50,
        IFBW_70,
        IFBW_500,
        IFBW_700,
        IFBW_5K,
        IFBW_7K,
        IFBW_50K,
        IFBW_70K,
        IFBW_100K,
        IFBW_300K,
        IFBW_500K,
        IFBW_700K,
        IFBW_1000K
    }

    /// <summary>Client codes 0..2.</summary>
    public enum LimitTestType
    {
        BothLimits,
        UpperLimit,
        LowerLimit
    }

    /// <summary>Markers 1..6.</summary>
    public enum MarkerEnum
    {
        Marker1,
        Marker2,
        Marker3,
        Marker4,
        Marker5,
        Marker6
    }

    /// <summary>Client codes 0..3.</summary>
    public enum MarkerSearchType
    {
        MeanSearch,
        MinSearch,
        MaxSearch,
        TargSearch
    }

    /// <summary>Client codes 0..3.</summary>
    public enum MathOperationEnum
    {
        MathOpADD,
        MathOpSUBT,
        MathOpMULT,
        MathOpNONE
    }

    /// <summary>Client codes 0..4.</summary>
    public enum ParamDefEnum
    {
        Param1,
        Param2,
        Param3,
        Param4,
        Param5
    }

    /// <summary>Client codes 0..4.</summary>
    public enum ResponseEnum
    {
        MagnitudeAndPhase,
        LogarithmicMagnitude,
        Radian,
        DecibelAndDegrees,
        MagnitudeAndRadians
    }

    /// <summary>Client codes 0..1.</summary>
    public enum SXPFileType
    {
        State,
        Data
    }

    /// <summary>Client codes 0..3.</summary>
    public enum SweepTypeEnum
    {
        Linear,
        Logarithmic,
        Virtual,
        List
    }

    /// <summary>Client codes 0..1.</summary>
    public enum TDDCTerm
    {
        LowPass_ZeroHertz,
        NotTimeDomain
    }

    /// <summary>
    /// Time-domain display unit, client codes 0..1. ConversionFunctions writes Seconds/Meters
    /// into the trace, and BridgeClass.SystemAndTimeDomain.cs then tests the same setting
    /// against SECONDS/METERS to decide whether to convert time to distance ("With the unit set
    /// to METERS, the value goes through ConvertTimeToDistanceMKS"). The upper-case names are
    /// therefore the same values, not further units.
    /// </summary>
    public enum TDDisplayUnitEnum
    {
        Seconds,
        Meters,
        SECONDS = Seconds,
        METERS = Meters
    }

    /// <summary>Client codes 0..2.</summary>
    public enum TDExtrapolationMethodType
    {
        Minimum,
        Maximum,
        Nominal
    }

    /// <summary>Client codes 0..2.</summary>
    public enum TDGateFunctionEnum
    {
        Bandpass,
        BandReject,
        None
    }

    /// <summary>Client codes 0..5.</summary>
    public enum TDGateShapeEnum
    {
        Minimum,
        Nominal,
        NominalInterpolated,
        MaxSideLobe,
        Maximum,
        MaximumInterpolated
    }

    /// <summary>
    /// Time-domain mode, client codes 0..3. BridgeClass.SystemAndTimeDomain.cs uses BANDPASS
    /// only as the starting value of a ref argument that the conversion overwrites; it is the same mode as Band_Pass.
    /// </summary>
    public enum TDModeEnum
    {
        Low_Pass_Impluse,
        Low_Pass_Step,
        Band_Pass,
        NotTimeDomain,
        BANDPASS = Band_Pass
    }

    /// <summary>Client codes 0..1.</summary>
    public enum TDResponseEnum
    {
        Real,
        Imaginary
    }

    /// <summary>
    /// Time-domain trip definition, client codes 0..2. BridgeClass.SystemAndTimeDomain.cs uses
    /// DEFAULT only as the starting value of a ref argument; ConversionFunctions starts the same argument (and
    /// encodes an unknown value) as MaxPeak, so DEFAULT names MaxPeak.
    /// </summary>
    public enum TDTripDefinitionEnum
    {
        MaxPeak,
        FirstPeakAndMaxPeak,
        FirstPeak,
        DEFAULT = MaxPeak
    }

    /// <summary>Client codes 0..5.</summary>
    public enum TDWindowShapeEnum
    {
        Minimum,
        Nominal,
        NominalInterpolated,
        MaxSideLobe,
        Maximum,
        MaximumInterpolated
    }

    /// <summary>Client codes 0..2.</summary>
    public enum TenMHzReference
    {
        Internal,
        External,
        NoExternal
    }

    /// <summary>Client codes 0..2.</summary>
    public enum TransitionEnum
    {
        Positive,
        Negative,
        Both
    }

    /// <summary>Client codes 0..2.</summary>
    public enum TriggerMode
    {
        TriggerFree,
        StandardTrigger,
        ExternalReference
    }

    /// <summary>Client codes 0..1.</summary>
    public enum TrueReciprocal
    {
        TrueThrough,
        Reciprocal
    }

    public enum VariableSpanTypeEnum
    {
        vVariableRange,
        vConstantStepSize
    }

    /// <summary>Client codes 0..4.</summary>
    public enum ViewTraceEnum
    {
        VIEW_TRAC_NONE,
        VIEW_TRAC_1,
        VIEW_TRAC_2,
        VIEW_TRAC_3,
        VIEW_TRAC_4
    }

    /// <summary>Instrument model the middle tier is started for.</summary>
    public enum NIVNAModel
    {
        Vesuvius,
        Krakatoa
    }

    public enum SelfTestType
    {
        ST_ALU,
        ST_Trigger
    }

    public enum ChannelEnum
    {
        Ch1
    }

    /// <summary>
    /// State code of an internal source. MultipleSourceSetup.cs passes 1 (active) and 2
    /// (inactive) as plain numbers and says that 0 is not AUTO either, so AUTO is 3.
    /// </summary>
    public enum ActiveInactive
    {
        AUTO = 3
    }

    public enum IntSrcEnum
    {
        One,
        Two
    }

    /// <summary>
    /// Source/receiver number of a multiple-source band. MultipleSourceSetup.cs compares these
    /// with the client's number: 1 is S11, 2 is S21 and 3 is S31.
    /// </summary>
    public enum MultipleSrcBandPort
    {
        S11 = 1,
        S21 = 2,
        S31 = 3
    }

    public enum AppConfigType
    {
        Normal,
        MultSrc
    }

    /// <summary>
    /// Calibration port or port pair. Also the type of IEdeCircuit.CalPort, which takes the
    /// circuits' port to ConversionFunctions, so Port1 and Port2 serve the
    /// embedding/de-embedding circuits as well. Invalid is the result of a failed conversion.
    /// </summary>
    public enum CalPort
    {
        Port1,
        Port2,
        S12,
        S13,
        S14,
        S23,
        S24,
        S34,
        Invalid
    }
}
