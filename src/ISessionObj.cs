using System;

using AC_MiddleTierPublic;
using AC_MiddleTierPublic.MTEnum;

namespace DorvaRio
{
    /// <summary>
    /// Contract for one measurement session bound to a single device, exposing its client-side
    /// objects, hardware commit calls and calibration workflows.
    /// </summary>
    internal interface ISessionObj
    {
        #region public methods&properities

        #region Session object propperty

        DateTime CreationTime { get; }

        /// <summary>
        /// Device id this instance is associated to 
        /// </summary>
        uint DeviceId { get; set; }

        /// <summary>
        /// Instance id defined by AgilentConnect
        /// </summary>
        uint SessionId { get; set; }

        /// <summary>
        /// enum defining each product: Vesuvius, Krakatoa, etc    
        /// </summary>
        uint ProductId { get; set; }

        /// <summary>
        /// Product as an NIVNAProduct value; Unassigned is the value available when no product has
        /// been set.
        /// </summary>
        NIVNAProduct ProductName { get; }

        #endregion

        #region 'Client-side' Objects
        ISystemControl SystemControl { get; }

        ITrace ActiveTrace { get; }

        ITraceCollection TraceCollection { get; }
        
        IChannel Channel1 { get; }
        
        ITransmissionReflection TRApp { get; }

        IChannelAccessPoint ChannelComponents { get; }

        #endregion

        #region Synchronize Method

        /// <summary>
        /// Send COMMIT command to the driver with wait operations
        /// </summary>
        void SendCommit();

        /// <summary>
        /// Send COMMIT command to the driver only, no wait operation
        /// </summary>
        void SendCommitWithoutWaiting(int sleepTime);

        /// <summary>
        ///  Send COMMIT command to the driver and wait till frequency list is ready
        /// </summary>
        void SendCommitAndWaitTillFreqListReady();

        /// <summary>
        /// Send COMMIT command and wait till there's no more action pending in the system
        /// </summary>
        void SendCommitAndWaitNoMoreActionPending();

        #endregion

        #region Calibration Properties

        /// <summary>
        /// Returns the type of the standard measured during the last standard measurement
        /// </summary>
        CalMeasurementType LastCalMeasurementType { get; }

        /// <summary>
        /// Indicates whether RFCal has been measured once
        /// </summary>
        bool LastRFCalStandardMeasurementDone { get; }

        /// <summary>
        /// Indicates whether current data set of calibration is complete. A change to set up, a cold power
        /// reset, or a disconnect of the parent browser object will all cause this value to be false
        /// </summary>
        bool AutoCalComplete { get; }

        /// <summary>
        /// Flag indicating if we are using the PM of the VNA as the power receiver for calibration and recalibration
        /// </summary>
        bool ConnectTrueThru { get; }

        /// <summary>
        /// Flag for whether the isolation step is part of the current calibration; read it before
        /// calling ContinueCalibrationWithIsolation.
        /// </summary>
        bool ConnectIsolation { get; }

        /// <summary>
        /// Flag indicating if we have flipped the direction of the AC module during 2-port calibration
        /// </summary>
        bool FlipModule { get; }

        /// <summary>
        ///  Flag indicating if we have connected the AC module to port 2 during 2-port calibration
        /// </summary>
        bool ConnectACModuleToPort2 { get; }

        /// <summary>
        /// Flag indicating success or failure of calibration
        /// </summary>
        bool AutoCalibrationPassed { get; }

        /// <summary>
        /// Flag indicating whether IF calibration has successfully completed
        /// </summary>
        bool IFCalibrationSuccessful { get; }

        /// <summary>
        /// Indicates whether or not the linearity power calibration has completed
        /// </summary>
        bool LinearPowerCalibrationComplete { get; }

        /// <summary>
        /// Indicates whether the linearity power calibration has successfully completed
        /// </summary>
        bool LinearPowerCalibrationSuccessful { get; }

        /// <summary>
        /// Indicatates whether the flatness power calibration has completed
        /// </summary>
        bool FlatnessPowerCalibrationComplete { get; }

        /// <summary>
        /// Indicatates whether the flatness power calibration was successful
        /// </summary>
        bool FlatnessPowerCalibrationSuccessful { get; }

        /// <summary>
        /// Indicates whether visa-controlled power meter HW is used for power calibration and it's frequency range (according to its Module ID)
        /// matches the VNA calibration frequency points
        /// </summary>
        bool CalibrationInPowerMeterFrequencyRange { get; }

        /// <summary>
        /// Indicates whether it's a good connection for the RF Cable used as power meter.  This often implies that the RF
        /// Cable is too far from the product being calibrated.  Closer is better.
        /// </summary>
        bool PowerMeterCheckConnectivityGood { get; }

        /// <summary>
        /// Progress of the running power calibration, read while PowerCalInProgress is true.
        /// </summary>
        float PowerCalibrationPercentageCompleted { get; }

        /// <summary>
        /// Event a caller can wait on before calling AbortPowerCalibration, so an abort is only
        /// issued once the power calibration can accept it.
        /// </summary>
        System.Threading.ManualResetEvent PowerCalReadyForAbort { get; }

        bool PowerCalInProgress { get; }
        #endregion

        #region Calibration Methods

        /// <summary>
        /// Takes the same port and calibration type that were passed to PerformPowerCalibration for
        /// the run being aborted.
        /// </summary>
        void AbortPowerCalibration(PortNumberEnum portNumberEnum, PowerCalibrationType powercalType);

        void PerformPowerCalibration(PortNumberEnum portNumberEnum, PowerCalibrationType powerCalibrationType);

        void PerformIFCalibration();

        void MeasureRFCalReflectionStandard(PortNumberEnum port, CalStandardModel model);

        void MeasureRfCalTransmissionStandard(TransmissionPort port, bool isThruReciprocal);

        void MeasureRFCalIsolationStandard(TransmissionPort port);

        /// <summary>
        /// Must call BeginCal() before this, to have VNA only measure line-match for the given port
        /// </summary>
        void MeasureLRXLineMatch(TransmissionPort portNumber, PortNumberEnum portNumberEnum, LRXDeviceType deviceType, LRXDevicesNum device);

        /// <summary>
        /// Starts a calibration sequence; the Continue methods and standard measurements below
        /// follow it.
        /// </summary>
        void BeginCalibration();

        /// <summary>
        /// Resumes a calibration paused for a true-thru connection, as signalled by
        /// ConnectTrueThru.
        /// </summary>
        void ContinueCalibrationWithTrueThru();

        void ContinueCalibrationWithIsolation();

        /// <summary>
        /// Resumes adapter-removal calibration once the module has been flipped, as signalled by
        /// FlipModule.
        /// </summary>
        void ContinueAdapterRemovalCalAfterFlippingModule();

        /// <summary>
        /// Resumes calibration once the module has been moved to port 2, as signalled by
        /// ConnectACModuleToPort2.
        /// </summary>
        void ContinueCalibrationAfterACModulePort2Connection();

        /// <summary>
        /// When making changes to a measurement, wait for 
        /// VNA to regenerate whole sweep before measure.
        /// Waits till timeout or flags set to true
        /// </summary>
        bool WaitForRegenerateWholeSweepComplete(int waitTime);

        /// <summary>
        /// Call before changing a measurement so that WaitForRegenerateWholeSweepComplete waits for
        /// a fresh full sweep.
        /// </summary>
        void SetRegenerateWholeSweepFlagForChange();

        /// <summary>
        /// Sets the flag that WaitForRegenerateWholeSweepComplete waits on.
        /// </summary>
        void SetRegenerateWholeSweepComplete(bool isComplete);

        void RecallSetupAndCal(string fileName);

        void RecallFlatnessPowerCal(string strFileNameWithPath);

        bool PerformTriggerSelftest();

        /// <summary>
        /// Result comes back through the ref flag; call before committing triggering settings to
        /// hardware.
        /// </summary>
        void ValidateTriggeringConfigurationbeforeHWCommit(ref bool bSuccessful);

        /// <summary>
        /// Read this after ValidateTriggeringConfigurationbeforeHWCommit reports failure.
        /// </summary>
        void GetTriggerthatFailedValidation(ref Triggers trigger);
        #endregion
        
        #region Receiver Calibration
        void PerformReceiverCalibration(MeasChannelEnum receiverType, PortNumberEnum receiverPort, PortNumberEnum drivingPort);

        /// <summary>
        /// Completion comes back through the ref flag once the wait ends.
        /// </summary>
        void WaitForReceiverCalibrationCompletion(int waittimeinmillisecs, ref bool bComplete);

        /// <summary>
        /// The status comes back through the ref parameter for the given receiver port and
        /// test/reference channel.
        /// </summary>
        void IsReceiverCalibrationSuccessful(PortNumberEnum receiverPort, MeasChannelEnum testReference, ref CalStatus bStatus);

        #endregion Receiver Calibration
        #endregion

    }

    /// <summary>
    /// Defines each product supported by this Driver
    /// </summary>
    public enum NIVNAProduct
    {
        Vesuvius,
        Krakatoa,
        Unassigned,
        NoProduct = Unassigned
    }

    /// <summary>
    /// Defines the type of power calibration: by power sweeps or frequency sweeps
    /// </summary>
    public enum PowerCalibrationType
    {
        /// <summary>
        /// PowerSweep and FrequencySweep are the two real kinds; Unassigned means no kind has been
        /// chosen.
        /// </summary>
        PowerSweep,
        FrequencySweep,
        Unassigned,
        LinearPowerCalibration = PowerSweep
    }
}
