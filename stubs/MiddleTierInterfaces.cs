// Stand-in for the instrument's middle tier, which can't be had here: the interfaces the bridge uses.
using System;
using System.Collections.Generic;
using System.Threading;
using AC_MiddleTierPublic.MTEnum;
using AC_MiddleTierPublic.PostProcessing.Calibration;
using AC_MiddleTierPublic.Sweep;

namespace AC_MiddleTierPublic
{
    // ---------------------------------------------------------------- factory and system

    public partial interface IObjectFactory
    {
        NIVNAModel NIVNAModel { get; set; }

        ISystemControl GetSystemControl(uint deviceId, string key);

        /// <summary>Restores the setup that the device keeps between sessions.</summary>
        void DeserializeSetup(ISystemControl systemControl);
    }

    /// <summary>A date and time with the temperature at that moment, in hundredths of a degree Celsius.</summary>
    public partial interface ITimeStamp
    {
        uint Year { get; set; }
        uint Month { get; set; }
        uint Date { get; set; }
        uint Hour { get; set; }
        uint Minute { get; set; }
        uint Second { get; set; }
        int Temperature { get; }
    }

    public partial interface ISystemControl
    {
        IDiagnostics Diagnostics { get; }
        bool InitializationPhase { get; set; }
        void StartSystem();
        void SetSystemControlSerialNumber(uint serialNumber, uint slot);
        void ShutDownApplication();
        bool IsAnyActionPending();
        void CheckSystemAndActiveChanLocalActionAndWait(ChannelEnum channel);
        IChannelCollection ChannelCollection { get; }
        ITrigger Trigger { get; }

        void ClearServiceLog();
        uint GetErrorCountFromServiceLog();
        void SaveServiceLogToFile(string fileName);

        ITimeStamp FirstUseTimeStamp { get; }
        ITimeStamp GetTimeStampStruct(ITimeStamp source);
        void SetFirstUseTimeStamp(ITimeStamp timeStamp);

        void ReadTemperaturInCelcius();
        float GetLastReadTemperatureInCelcius();
        void ReadTriggerReadyFlag();
        bool GetLastReadTriggerReady();

        void WriteSerialNumber(string serialNumber);
    }

    public partial interface IChannelCollection
    {
        IChannel this[int index] { get; }
    }

    public partial interface ITrigger
    {
        /// <summary>Arg1: the configuration passed; Arg2: the trigger that failed (MaximumTriggers when none).</summary>
        event EventHandler<TwoParamEventArgs<bool, Triggers>> HardwareCommitStatus;

        bool ValidateTriggerConfigurationbeforeHardwareCommit();
    }

    // ---------------------------------------------------------------- diagnostics

    public partial interface IDiagnostics
    {
        ISelfTest SelfTest { get; }
        IHardwareCal HardwareCal { get; }
    }

    public partial interface ISelfTest
    {
        void Perform(SelfTestType testType);
        ManualResetEvent SelfTestCompleteEvent { get; }
        CalStatus TestResult { get; }
    }

    public partial interface IHardwareCal
    {
        IIFCal IFCal { get; }
        IVesuviusCal VesuviusCal { get; }
        IKrakatoaCal KrakatoaCal { get; }
    }

    public partial interface IIFCal
    {
        event EventHandler<OneParamEventArg<CalStatus>> CalStatusEvent;
        void Perform();
    }

    public partial interface IVesuviusCal
    {
        bool LoadFlatnessPowerCal(string fileName);
        ITimeStamp HardwareCalTimeStamp { get; }
    }

    public partial interface IKrakatoaCal
    {
        ITimeStamp HardwareCalTimeStamp { get; }
    }

    // ---------------------------------------------------------------- channel and application

    public partial interface IChannel
    {
        bool WFSCompleted { get; }
        ManualResetEvent FinalDataEOS { get; }
        ITransmissionReflection TransmisionReflection { get; }
        void RecallChannelSetupAndCal(string fileName);
        IInternalSrcControlCollection InternalSrcControl { get; }
    }

    public partial interface IInternalSrcControlCollection
    {
        IInternalSrcControl this[IntSrcEnum source] { get; }
    }

    public partial interface IInternalSrcControl
    {
        bool IsAuto { get; set; }
        bool IsActive { get; set; }
    }

    public partial interface ITransmissionReflection
    {
        ITraceCollection TraceCollection { get; }
        IChannelAccessPoint AppAccessPoint { get; }
        event EventHandler<ThreeParamEventArgs<bool>> RegenerateWholeSweepChangeEvent;
        bool RegenerateWholeSweep { get; set; }
        void Commit();
        ILinearFrequencySweep LinearFrequencySweep { get; }
        ILinearPowerSweep LinearPowerSweep { get; }
        IRcvrCalModule RcvrCalModule { get; }
        IRFCalibrator RFCalibrator { get; }
        IEmbeddingDeembedding EmbeddingDeembedding { get; }
        ILinearSegmentedSweep LinearSegmentedSweep { get; }
    }

    public partial interface IChannelAccessPoint
    {
        IEmbeddingDeembedding EmbeddingDeembedding { get; }
    }

    public partial interface IEmbeddingDeembedding
    {
        ObneTec.PostProcessing.IEdeCircuit GetBlankCircuit();
        void AddEdeCircuit(ObneTec.PostProcessing.IEdeCircuit circuit);
        IReadOnlyList<ObneTec.PostProcessing.IEdeCircuit> EmbedList { get; }
        void SaveCircuits(string fileName);
        void RecallCircuits(string fileName);
        bool IsOn { get; set; }
    }

    public partial interface IApplication
    {
        IReferencePlane ReferencePlane { get; }
        IMultipleSource MultipleSource { get; }
        AppConfigType AppConfigType { get; set; }
    }

    public partial interface IReferencePlane
    {
        double DielectricVal { get; }
    }

    // ---------------------------------------------------------------- sweeps and power calibration

    public partial interface ILinearFrequencySweep
    {
        IFrequency Frequency { get; }
        IPortPowerCollection PortPowerCollection { get; }
    }

    public partial interface IFrequency
    {
        bool FreqListReady { get; }
    }

    public partial interface IPortPowerCollection
    {
        PortNumberEnum CurrentPortNum { get; set; }
        IPortPower CurrentPort { get; }
    }

    public partial interface IPortPower
    {
        IPowerCal FlatTestPort { get; }
    }

    public partial interface ILinearPowerSweep
    {
        IPowerSweepPortPowerCollection PowerSweepPortPowerCollection { get; }
    }

    public partial interface IPowerSweepPortPowerCollection
    {
        PortNumberEnum CurrentPortNum { get; set; }
        IPowerSweepPortPower CurrentPort { get; }
    }

    public partial interface IPowerSweepPortPower
    {
        IPowerCal LinearPowerCal { get; }
    }

    public partial interface IPowerCal
    {
        event EventHandler<OneParamEventArg<float>> PercentageCompleteChangeEvent;
        event EventHandler<OneParamEventArg<CalStatus>> CalStatusEvent;
        event EventHandler<TwoParamEventArgs<PowerMeterError, DisplayInfoType>> PowerMeterErrorEvent;
        event EventHandler<OneParamEventArg<CalStatus>> CalAbortCompleteEvent;
        void Perform();
        void AbortCal();
    }

    // ---------------------------------------------------------------- receiver calibration

    public partial interface IRcvrCalModule
    {
        void PerformRcvrCal(MeasChannelEnum receiverType, PortNumberEnum receiverPort, PortNumberEnum drivingPort);
        AutoResetEvent CalCompleteAutoEvent { get; }
        IRcvrCalCoeffPortCollection RcvrCalCoeffPorts { get; }
    }

    public partial interface IRcvrCalCoeffPortCollection
    {
        IRcvrCalCoeffPort this[PortNumberEnum port] { get; }
    }

    public partial interface IRcvrCalCoeffPort
    {
        IRcvrCal RefRcvrCal { get; }
        IRcvrCal TestRcvrCal { get; }
    }

    public partial interface IRcvrCal
    {
        IRcvrCalStatus Status { get; }
    }

    public partial interface IRcvrCalStatus
    {
        CalStatus LastCalPerformStatus { get; }
    }

    // ---------------------------------------------------------------- RF calibration

    public partial interface IRFCalibrator
    {
        event EventHandler<ThreeParamEventArgs<CalMeasurementEventArgs>> CalMeasureTableEvent;
        event EventHandler<ThreeParamEventArgs<bool>> CalCompleteEvent;
        IACParams ACParams { get; }
        bool HighSensitivityMode { get; set; }
        ISolxParams SolxParams { get; }

        void MeasureLoad(PortNumberEnum port);
        void MeasureOpen(PortNumberEnum port);
        void MeasureShort(PortNumberEnum port);
        void MeasureSlidingLoad1(PortNumberEnum port);
        void MeasureSlidingLoad2(PortNumberEnum port);
        void MeasureSlidingLoad3(PortNumberEnum port);
        void MeasureSlidingLoad4(PortNumberEnum port);
        void MeasureSlidingLoad5(PortNumberEnum port);
        void MeasureSlidingLoad6(PortNumberEnum port);

        void MeasureDevice1Line(TransmissionPort path);
        void MeasureDevice2Line(TransmissionPort path);
        void MeasureDevice3Line(TransmissionPort path);
        void MeasureDevice4Line(TransmissionPort path);
        void MeasureDevice1Match(PortNumberEnum port);
        void MeasureDevice2Match(PortNumberEnum port);
        void MeasureDevice3Match(PortNumberEnum port);
        void MeasureDevice4Match(PortNumberEnum port);

        void MeasureTransmission(TransmissionPort path);
        void MeasureIsolation(TransmissionPort path);
    }

    public partial interface IACParams
    {
        event EventHandler<TwoParamEventArgs<ACEnum, int>> PercentCompleteChangeEvent;
        void BeginCalibration();
        void AbortCalibration(bool discardMeasurements);
        void ContinueAdapterRemovalCalibration();
        void CalComplete(bool moduleConnected);
        void MeasureTrueThru();
        void MeasureIsolationExternal();
        string ACComPortName { get; set; }
    }

    public partial interface ISolxParams
    {
        ISolxPortConnectorCollection PortConnectors { get; }
    }

    public partial interface ISolxPortConnectorCollection
    {
        ISolxPortConnector this[PortNumberEnum port] { get; }
    }

    public partial interface ISolxPortConnector
    {
        ISOLXConnector Connector { get; }
    }

    // ---------------------------------------------------------------- traces and time domain

    public partial interface ITraceCollection
    {
        ITrace ActiveTrace { get; }
        ITrace this[TraceEnum trace] { get; }
    }

    public partial interface ITrace
    {
        ITimeDomain TimeDomain { get; }
    }

    public partial interface ITimeDomain
    {
        TDModeEnum DomainType { get; set; }
        TDDisplayUnitEnum DisplayUnitType { get; set; }
        TDTripDefinitionEnum TripDefinition { get; set; }
        ITDRangeSetup RangeSetup { get; }
        void RecomputeTimeDomainData();
    }

    /// <summary>The time-domain range, kept in seconds.</summary>
    public partial interface ITDRangeSetup
    {
        double Start { get; set; }
        double Stop { get; set; }
        double Center { get; set; }
        double Span { get; set; }

        /// <summary>The time axis of the last recompute; null before the first one.</summary>
        List<double> TimeList { get; }
    }

    // ---------------------------------------------------------------- multiple source

    public partial interface IMultipleSource
    {
        IMultipleSrcBand GetBlankBand();
        bool ValidateSrc(double startFreq, double stopFreq, IMSEquation equation, MSEqnSrc source, ref string errMessage);
        int NumBands { get; }
        IMultipleSrcBand this[int band] { get; }
        void AddBand();
        void DeleteBand();
        void ClearAllBands();
        void DoneEditing();
        bool InvertPhase { get; set; }
    }

    public partial interface IMultipleSrcBand
    {
        IMSEquationCollection MSEquations { get; }
        void SetBandSrcReceiver(double startFreq, double stopFreq, MSEqnSrc source, SrcEnum srcNum, IMSEquation equation);
        double StartFreq { get; }
        double StopFreq { get; }
    }

    public partial interface IMSEquationCollection
    {
        IMSEquationSrcCollection this[MSEqnSrc source] { get; }
    }

    public partial interface IMSEquationSrcCollection
    {
        IMSEquation this[SrcEnum srcNum] { get; }
    }

    /// <summary>Source frequency = Multiplier / Divisor * f + Offset, or Offset alone when CwFlag is set.</summary>
    public partial interface IMSEquation
    {
        bool CwFlag { get; set; }
        double Multiplier { get; set; }
        int Divisor { get; set; }
        double Offset { get; set; }
    }
}

namespace AC_MiddleTierPublic.PostProcessing.Calibration
{
    public partial interface ISOLXConnector
    {
        AC_MiddleTierPublic.CalKitConst.SOLXConnectorId ConnectorType { get; set; }
        ConnectorSex ConnectorSex { get; set; }
    }
}
