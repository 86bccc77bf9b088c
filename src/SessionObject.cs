/*
 * Represents one open session on one network analyzer device and is the caller's route into the
 * middle-tier objects behind it. The constructor registers the device with the product's driver
 * and builds and starts the system control, and Dispose reverses both steps. Nearly every
 * operation goes through channel 1's transmission/reflection application. Each one is followed by
 * a commit, and usually by a polling wait until no action is pending. Calibrations run
 * asynchronously: middle-tier events write flag fields from their own threads, and callers poll
 * the matching properties or wait on the two ManualResetEvents. Power calibrations also run on
 * worker threads, which Dispose joins before shutdown.
 */
using System;
using System.Linq;
using System.Threading;
using AC_MiddleTier;
using AC_MiddleTierPublic;
using MTEnum = AC_MiddleTierPublic.MTEnum;
using VNAException = AC_MiddleTierPublic.VNAException;

namespace DorvaRio
{
    /// <summary>
    /// Most state is plain bool and float fields. Event handlers write them and callers read them
    /// through properties, without locking. A caller usually starts an operation, then polls a flag
    /// or waits on an event until the handler reports completion.
    /// </summary>
    internal class SessionObject : ISessionObj, IDisposable
    {
        #region Constructor, Creation and Destructor Methods

        /// <summary>
        /// Opens a session on one device. Outside simulation it registers the device with the
        /// driver that matches the product id, then builds and starts the middle-tier system
        /// control. If registration or startup fails, the constructor throws and no session object
        /// is returned; a device that was registered is unregistered first.
        /// </summary>
        public SessionObject(uint deviceId, uint productid, uint sessionId, string key, UInt32 serialNum, UInt32 slot,bool isSimulation)
        {
            // Stamped with local time. CreationTime has an internal setter, so this value can be
            // replaced later inside the assembly.
            timeCreated = DateTime.Now;
            this.deviceId = deviceId;
            this.sessionId = sessionId;
            // Assigned through the property rather than the field, because the setter is what sets
            // m_NIVNAProduct. An unknown id throws here, before any driver call. The registration
            // branch below and every later product check depend on this assignment happening
            // first.
            this.ProductId = productid;

            // Created unsignaled. TRApp_RegenerateWholeSweepChangeEvent and
            // SetRegenerateWholeSweepComplete set or reset it, and
            // WaitForRegenerateWholeSweepComplete blocks on it.
            hasRegenerateWholeSweepCompleted = new ManualResetEvent(false);

            disposed = false;
            this.isSimulation = isSimulation;
            if (!isSimulation)
            {
                try
                {
                    // Only the two known products are registered. The driver return code is
                    // compared against its own no-error value, and any other code becomes a
                    // CannotOpenDevice system exception.
                    if (m_NIVNAProduct == NIVNAProduct.Vesuvius)
                    {
                        DriverWrapper_Vesuvius.WD_Vesuvius_RetType retValue = DriverWrapper_Vesuvius.VesuviusDriverWrapper.WD_Vesuvius_RegisterDevice(deviceId);
                        if (retValue != DriverWrapper_Vesuvius.WD_Vesuvius_RetType.WD_Vesuvius_RetType_NoError)
                        {
                            throw new VNAException.VNASystemException(VNAException.ExceptionEnum.CannotOpenDevice, "Cannot register Vesuvius device, possibly key already in use.", "Registration error or Device In Use.");
                        }
                    }
                    else if (m_NIVNAProduct == NIVNAProduct.Krakatoa)
                    {
                        DriverConstants.WD_Driver_RetType retValue = DriverWrapper_Krakatoa.KrakatoaDriverWrapper.WD_Driver_RegisterDevice(deviceId);
                        if (retValue != DriverConstants.WD_Driver_RetType.WD_Driver_RetType_NoError)
                        {
                            throw new VNAException.VNASystemException(VNAException.ExceptionEnum.CannotOpenDevice, "Cannot register device, possibly key already in use.", "Registration error or Device In Use.");
                        }
                    }
                }
                catch (Exception ex)
                {
                    // When registration returns an error, nothing was registered, so there is
                    // nothing to release before the exception leaves the constructor.
                    throw ex;
                }
            }
            try
            {
                // From here on the device is registered on hardware, so the catch below must
                // release it if building the middle tier fails.
                CreateMT(deviceId, productid, key, serialNum, slot,isSimulation);
            }
            catch
            {
                // No session object is returned, so nothing would dispose this one: the device
                // registered above is released before the failure goes on to the caller.
                if (!isSimulation)
                {
                    if (m_NIVNAProduct == NIVNAProduct.Vesuvius)
                    {
                        DriverWrapper_Vesuvius.VesuviusDriverWrapper.WD_Vesuvius_UnRegisterDevice(deviceId);
                    }
                    else if (m_NIVNAProduct == NIVNAProduct.Krakatoa)
                    {
                        DriverWrapper_Krakatoa.KrakatoaDriverWrapper.WD_Driver_UnRegisterDevice(deviceId);
                    }
                }
                throw;
            }
        }
         
        private void CreateMT(uint deviceId, uint productid, string key, UInt32 serialNum, UInt32 slot, bool isSimulation)
        {
            // The factory is fetched by an empty name from the root factory's single instance. Its
            // NIVNAModel must be set before GetSystemControl is called.
            IObjectFactory factory = RootFactory.Instance.GetFactory("");

            try
            {
                // On hardware the model follows the product chosen by the ProductId setter. In
                // simulation the Krakatoa model is used whatever product id was given.
                if (!isSimulation)
                {
                    if (m_NIVNAProduct == NIVNAProduct.Vesuvius)
                    {
                        factory.NIVNAModel = MTEnum.NIVNAModel.Vesuvius;
                    }
                    else if (m_NIVNAProduct == NIVNAProduct.Krakatoa)
                    {
                        factory.NIVNAModel = MTEnum.NIVNAModel.Krakatoa;
                    }
                    else
                    {
                        throw new VNAException.VNAArgumentException(VNAException.ExceptionEnum.UnknownProductId, "unknown product id", "productid");
                    }
                }
                else
                {
                    factory.NIVNAModel = MTEnum.NIVNAModel.Krakatoa;
                }
                // systemControl must be assigned before any commit below. TRApp and Channel1 reach
                // the application through SystemControl.ChannelCollection[0], so a null field
                // there would throw.
                systemControl = factory.GetSystemControl(deviceId, key);

                // The saved setup is applied to the new system control before StartSystem runs.
                factory.DeserializeSetup(systemControl);

                systemControl.StartSystem();
                // The first commit after start sleeps 1 ms once and does not wait for pending
                // actions to finish.
                SendCommitWithoutWaiting(1);
                // Perform system self test
                if (!isSimulation)
                {
                    // The ALU self test runs only on real hardware, while the system is still in
                    // its initialization phase.
                    this.SystemControl.Diagnostics.SelfTest.Perform(MTEnum.SelfTestType.ST_ALU);
                }
                systemControl.InitializationPhase = false;
                // Leaving the initialization phase is committed with the sleep-based wait at 1 ms
                // per poll. The regenerate-sweep handler is attached only after this, so changes
                // raised during startup do not reach it.
                SendCommitAndWaitNoMoreActionPending(1);

                //Regenerate Whole Sweep Status
                TRApp.RegenerateWholeSweepChangeEvent += new EventHandler<ThreeParamEventArgs<bool>>(TRApp_RegenerateWholeSweepChangeEvent);
                // The serial number and slot are recorded last, after the system is running and
                // the handler is attached.
                systemControl.SetSystemControlSerialNumber(serialNum, slot); 
            }
            catch (VNAException.VNAArgumentException ex)
            {
                throw ex;
            }
            catch (VNAException.VNASystemException ex)
            {
                throw ex;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// A true ParamValue resets the event, so WaitForRegenerateWholeSweepComplete blocks. A
        /// false value sets it, so waiters are released. The handler keeps no other state.
        /// </summary>
        void TRApp_RegenerateWholeSweepChangeEvent(object sender, ThreeParamEventArgs<bool> e)
        {
            if (e.ParamValue)
                hasRegenerateWholeSweepCompleted.Reset();
            else
                hasRegenerateWholeSweepCompleted.Set();
        }

        #endregion
        #region Properties

        public DateTime CreationTime { get { return timeCreated; } internal set { timeCreated = value; } }
        /// <summary>
        /// Holds Unassigned until the ProductId setter runs. The constructor runs that setter, so a
        /// constructed session always holds Vesuvius or Krakatoa.
        /// </summary>
        public NIVNAProduct ProductName { get { return this.m_NIVNAProduct; } }
        public UInt32 DeviceId
        {
            get { return deviceId; }
            set { deviceId = value; }
        }
        public UInt32 SessionId
        {
            get { return sessionId; }
            set { sessionId = value; }
        }
        /// <summary>
        /// The setter does more than store the id: it selects the product, and driver registration,
        /// model choice and unregistration all branch on that product.
        /// </summary>
        public UInt32 ProductId
        {
            get { return productId; }
            set
            {
                productId = value;
                // Only these two ids are accepted. For any other id the productId field already
                // holds the new value when the exception is thrown, while m_NIVNAProduct keeps its
                // previous value.
                if (productId == 0x000074D5) // 29909 hex conversion
                {
                    m_NIVNAProduct = NIVNAProduct.Vesuvius;
                }
                else if (productId == 0x000075EF) // 30191 hex conversion
                {
                    m_NIVNAProduct = NIVNAProduct.Krakatoa;
                }
                else
                {
                    throw new VNAException.VNAArgumentException(VNAException.ExceptionEnum.UnknownProductId, "unknown product id", "productid");
                }
            }
        }


        /// <summary>
        /// Resolved on every read through TRApp, so it follows whichever trace the collection
        /// currently marks active.
        /// </summary>
        public ITrace ActiveTrace
        {
            get { return this.TRApp.TraceCollection.ActiveTrace; }
        }
        public ITraceCollection TraceCollection
        {
            get { return this.TRApp.TraceCollection; }
        }
        /// <summary>
        /// Channel1 is always index 0 of the channel collection. All TRApp-based members go through
        /// it, so they work only after CreateMT has assigned systemControl.
        /// </summary>
        public IChannel Channel1
        {
            get
            {
                return SystemControl.ChannelCollection[0];
            }
        }
        public ITransmissionReflection TRApp
        {
            get { return Channel1.TransmisionReflection; }
        }
        public IChannelAccessPoint ChannelComponents
        {

            get
            {


                // Returns the access point of the same transmission/reflection application that
                // TRApp reaches through channel 1.
                return TRApp.AppAccessPoint;

            }

        }
        public ISystemControl SystemControl { get { return systemControl; } }

        #endregion

        #region Recall/Deserialization
        public void RecallSetupAndCal(string filePath)
        {
            try
            {
                // The recall runs on channel 1 only.
                Channel1.RecallChannelSetupAndCal(filePath);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // The commit and wait run whether or not the recall threw. If they throw too,
                // their exception replaces the recall's, as with any exception raised in a finally
                // block.
                SendCommitAndWaitNoMoreActionPending();
            }
        }


        #endregion

        #region destroy

        private void DetachEventsAndShutDown()
        {
            try
            {
                // Both handlers are removed before shutdown, so none of this object's handlers is
                // attached while the application shuts down. The table handler is removed even
                // when no measurement ever attached it.
                TRApp.RFCalibrator.CalMeasureTableEvent -= new EventHandler<ThreeParamEventArgs<CalMeasurementEventArgs>>(RFCalibrator_CalMeasureTableEvent);
                TRApp.RegenerateWholeSweepChangeEvent -= new EventHandler<ThreeParamEventArgs<bool>>(TRApp_RegenerateWholeSweepChangeEvent);
                // Called from Dispose before driver unregistration, while the device is still
                // registered.
                systemControl.ShutDownApplication();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion

        public void SendCommit()
        {
            // Same as SendCommitAndWaitNoMoreActionPending(): commit without sleeping, then poll
            // through the channel-1 check.
            SendCommitAndWaitNoMoreActionPending();
        }
        public void SendCommitWithoutWaiting(int sleepTime)
        {
            // A sleepTime of 0 skips the sleep entirely. For example, SendCommitWithoutWaiting(1)
            // commits and then blocks the caller for at least 1 ms.
            TRApp.Commit();
            if (sleepTime != 0)
                Thread.Sleep(sleepTime);
        }
        public void WaitTillFreqListReady()
        {
            try
            {
                // Polls every 1 ms with no timeout, so the call returns only once FreqListReady
                // reads true.
                while (!(TRApp.LinearFrequencySweep.Frequency.FreqListReady))
                {
                    Thread.Sleep(1);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }
        public void WaitTillNoMoreActionPending()
        {
            try
            {
                int pollCount = 0;
                // There is no overall timeout. The loop ends only when IsAnyActionPending returns
                // false.
                while (this.SystemControl.IsAnyActionPending())
                {
                    // Each pass asks the middle tier to check and wait on channel 1's local
                    // actions rather than sleeping here.
                    this.SystemControl.CheckSystemAndActiveChanLocalActionAndWait(MTEnum.ChannelEnum.Ch1);
                    pollCount++;
                    // The counter passes 550 on the 551st pass, which triggers a re-commit and
                    // restarts the count. A long wait therefore re-commits after every 551 passes.
                    if (pollCount > 550)
                    {
                        this.SendCommitWithoutWaiting(1);//Need this delay for MT layer to catch up. This is mostly needed when sweeping with high number of points.
                        pollCount = 0;
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        public void WaitTillNoMoreActionPending(int sleepTime)
        {
            try
            {
                int pollCount = 0;
                while (this.SystemControl.IsAnyActionPending())
                {
                    // Each pass sleeps sleepTime ms. A value of 0 only yields the time slice, so
                    // the loop then spins.
                    Thread.Sleep(sleepTime);
                    pollCount++;
                    // A re-commit fires after every 1501 passes. With sleepTime 1 that is at least
                    // about 1.5 s between re-commits.
                    if (pollCount > 1500)
                    {
                        this.SendCommitWithoutWaiting(1);//Need this delay for MT layer to catch up. This is mostly needed when sweeping with high number of points.
                        pollCount = 0;
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }


        public void SendCommitAndWaitTillFreqListReady()
        {
            try
            {
                // Commits with a 1 ms pause, then polls until the frequency list is ready, with no
                // timeout.
                SendCommitWithoutWaiting(1);
                WaitTillFreqListReady();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        public void SendCommitAndWaitNoMoreActionPending()
        {
            try
            {
                // No sleep after the commit. The channel-1 polling wait takes over immediately.
                SendCommitWithoutWaiting(0);
                WaitTillNoMoreActionPending();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        public void SendCommitAndWaitNoMoreActionPending(int sleepTime)
        {
            try
            {
                // Always sleeps 1 ms after the commit, then polls with sleepTime between checks.
                // The constructor uses this with 1.
                SendCommitWithoutWaiting(1);
                WaitTillNoMoreActionPending(sleepTime);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }


        #region Cal 

        /// <summary>
        /// Set by each measure method just before it starts a measurement.
        /// RFCalibrator_CalMeasureTableEvent compares incoming table events against this value.
        /// </summary>
        public MTEnum.CalMeasurementType LastCalMeasurementType
        {
            get { return lastCalMeasurementType; }
            set { lastCalMeasurementType = value; }
        }

        /// <summary>
        /// Cleared by every measure method and set only by RFCalibrator_CalMeasureTableEvent, when
        /// a done event matches LastCalMeasurementType.
        /// </summary>
        public bool LastRFCalStandardMeasurementDone { get { return lastCalMeasurementComplete; } internal set { lastCalMeasurementComplete = value; } }

        /// <summary>
        /// Each power calibration result property below reads a field that PerformPowerCalibration
        /// resets, then the calibration event handlers or the worker threads update.
        /// </summary>
        public bool LinearPowerCalibrationComplete { get { return m_bLinearPowerCalibrationComplete; } }
        public bool IFCalibrationSuccessful { get { return m_bIFCalibrationSuccessful; } }

        public bool LinearPowerCalibrationSuccessful { get { return m_bLinearPowerCalibrationSuccessful; } }

        public bool FlatnessPowerCalibrationComplete { get { return m_bFlatnessPowerCalibrationComplete; } }

        /// <summary>
        /// The flag is shared by linear and flatness calibrations, reset to true at the start of
        /// either, and cleared by a CheckConnectivityMessage error.
        /// </summary>
        public bool PowerMeterCheckConnectivityGood {get { return m_bPowerMeterCheckConnectivityGood; } }

        public bool CalibrationInPowerMeterFrequencyRange { get { return m_bCalinPowerMeterFrequencyRange; } }

        public bool FlatnessPowerCalibrationSuccessful { get { return m_bFlatnessPowerCalibrationSuccessful; } }

        /// <summary>
        /// One value serves both kinds of power calibration. The percentage handlers write it and
        /// put it back to 0 when they see exactly 100.
        /// </summary>
        public float PowerCalibrationPercentageCompleted { get { return m_bPowerCalPercentageCompleted; } }

        /// <summary>
        /// A caller that blocks on this gate resumes once a percentage handler reports progress, or
        /// when a worker thread fails.
        /// </summary>
        public ManualResetEvent PowerCalReadyForAbort { get { return m_PowerCalReadyForAbort; } }

        /// <summary>
        /// True while either kind of power calibration is running. The percentage handlers clear
        /// their flag at 100, and the workers clear it when they throw.
        /// </summary>
        public bool PowerCalInProgress { get { return m_bLinearPowerCalInProgress || m_bFlatnessPowerCalInProgress; } }

        /// <summary>
        /// Blocks the caller for up to 10 s. The wait result is ignored, and the in-progress flag
        /// decides whether to abort, because a percentage event at 100 may already have cleared it.
        /// </summary>
        void FrequencyPowerCalAbort()
        {
            //If aborted before this time, nothing to even abort
            PowerCalReadyForAbort.WaitOne(10000, false);

            if (m_bFlatnessPowerCalInProgress)
            {
                // The abort goes to the flat test port of whichever port is current now, which is
                // the port chosen in PerformPowerCalibration unless it has changed since.
                TRApp.LinearFrequencySweep.PortPowerCollection.CurrentPort.FlatTestPort.AbortCal();
            }
           
        }

        /// <summary>
        /// Same pattern as FrequencyPowerCalAbort, for the linear power sweep: wait up to 10 s,
        /// then abort only if the run is still in progress.
        /// </summary>
        void PowerSweepPowerCalAbort()
        {
            //If aborted before this time, nothing to even abort
            PowerCalReadyForAbort.WaitOne(10000, false);

            if (m_bLinearPowerCalInProgress)
            {
                TRApp.LinearPowerSweep.PowerSweepPortPowerCollection.CurrentPort.LinearPowerCal.AbortCal();
            }
            
        }



        public void PerformIFCalibration()
        {
            try
            {
              // Cleared before the run starts, so a calibration that never reports a status reads
              // as unsuccessful.
              m_bIFCalibrationSuccessful = false;
             // The handler is attached before Perform, so a status raised during the call is
             // caught. The handler removes itself after the first status.
             SystemControl.Diagnostics.HardwareCal.IFCal.CalStatusEvent += new EventHandler<OneParamEventArg<MTEnum.CalStatus>>(IFCal_CalStatusEvent);
             SystemControl.Diagnostics.HardwareCal.IFCal.Perform();
             // SendCommit commits and polls until no action is pending, so this call returns only
             // after the calibration's pending actions are done.
             this.SendCommit();
            }
            catch (Exception)
            {
                throw;
            }

        }

        void IFCal_CalStatusEvent(object sender, OneParamEventArg<MTEnum.CalStatus> e)
        {
            // Only Abort and Fail count as failure. Every other status value is treated as
            // success.
            if (e.Arg1 == MTEnum.CalStatus.Abort || e.Arg1 == MTEnum.CalStatus.Fail)
            {
                m_bIFCalibrationSuccessful = false;
            }
            else { m_bIFCalibrationSuccessful = true; }
            SystemControl.Diagnostics.HardwareCal.IFCal.CalStatusEvent -= new EventHandler<OneParamEventArg<MTEnum.CalStatus>>(IFCal_CalStatusEvent);
        }



        /// <summary>
        /// Does nothing unless the chosen kind is in progress. Any exception raised while aborting
        /// is caught and dropped, so the caller sees no error. Other powercalType values are
        /// ignored.
        /// </summary>
        public void AbortPowerCalibration(  MTEnum.PortNumberEnum portNumberEnum, PowerCalibrationType powercalType)
        {
            try
            {
                if (powercalType == PowerCalibrationType.LinearPowerCalibration)
                {
                    if (m_bLinearPowerCalInProgress)
                    {
                       // The gate is reset first, so the abort helper waits for the next progress
                       // event or worker failure to set it, for at most 10 s.
                       m_PowerCalReadyForAbort.Reset();
                       PowerSweepPowerCalAbort();
                    }
                     
                }
                else if (powercalType == PowerCalibrationType.FrequencySweep)
                {  
                  if(m_bFlatnessPowerCalInProgress)
                  {
                      m_PowerCalReadyForAbort.Reset();
                      FrequencyPowerCalAbort();
                  }
                    
                }

            }
            catch (Exception)
            {
            }
          

        }
        /// <summary>
        /// Starts a power calibration of the given kind on a worker thread and returns without
        /// waiting. Callers then poll the Complete, Successful and InProgress properties. Other
        /// powercalType values do nothing.
        /// </summary>
        public void PerformPowerCalibration(MTEnum.PortNumberEnum portNumberEnum, 
                                                       PowerCalibrationType powercalType)
        {

            if (powercalType == PowerCalibrationType.LinearPowerCalibration)
            {


                // All five flags are set before any handler is attached, so an event raised early
                // cannot be overwritten by this reset.
                m_bPowerMeterCheckConnectivityGood = true;
                m_bCalinPowerMeterFrequencyRange = true;
                m_bLinearPowerCalibrationComplete = false;
                m_bLinearPowerCalibrationSuccessful = false;
                m_bLinearPowerCalInProgress = true;

                // The port is selected first, so the handlers below attach to that port's linear
                // power cal object.
                TRApp.LinearPowerSweep.PowerSweepPortPowerCollection.CurrentPortNum = portNumberEnum;
                TRApp.LinearPowerSweep.PowerSweepPortPowerCollection.CurrentPort.LinearPowerCal.
                                                            PercentageCompleteChangeEvent +=
                                            new EventHandler<OneParamEventArg<float>>(LinearPowerCal_PercentageCompleteChangeEvent);

                TRApp.LinearPowerSweep.PowerSweepPortPowerCollection.CurrentPort.LinearPowerCal.
                                                                CalStatusEvent +=
                                                new EventHandler<OneParamEventArg<MTEnum.CalStatus>>(LinearPowerCal_CalStatusEvent);


                TRApp.LinearPowerSweep.PowerSweepPortPowerCollection.CurrentPort.LinearPowerCal.PowerMeterErrorEvent +=
                                           new EventHandler<TwoParamEventArgs<MTEnum.PowerMeterError,
                                                   MTEnum.DisplayInfoType>>(LinearPowerCal_PowerMeterErrorEvent);

              

              
                try
                {


                    //Linear Power Cal
                    try
                    {
                        // A run of the same kind that is still alive is joined, which blocks the
                        // caller until it ends before the next run starts.
                        if (powerSweepPowerCalThread != null && powerSweepPowerCalThread.IsAlive)
                        {
                            powerSweepPowerCalThread.Join();
                        }
                        // New threads are foreground by default, so an unfinished run keeps the
                        // process alive. Dispose joins both workers for the same reason.
                        powerSweepPowerCalThread = new System.Threading.Thread(
                                                                new ThreadStart(this.ThreadLinearPowerCaProc));
                        powerSweepPowerCalThread.Name = "Power Sweep Power Cal";
                        powerSweepPowerCalThread.Start();
                    }
                    catch (Exception)
                    {
                        throw;
                    }

                }
                catch (VNAException.VNAArgumentException)
                {
                    throw;
                }

            }
            else if (powercalType == PowerCalibrationType.FrequencySweep)
            {

               
                 // Mirrors the linear branch for flatness calibration, with one extra handler
                 // attached for abort completion.
                 m_bPowerMeterCheckConnectivityGood = true;
                 m_bCalinPowerMeterFrequencyRange = true;
                 m_bFlatnessPowerCalibrationComplete = false;
                 m_bFlatnessPowerCalibrationSuccessful = false;
                 m_bFlatnessPowerCalInProgress = true;

                 // The port is selected before subscribing, as in the linear branch.
                 TRApp.LinearFrequencySweep.PortPowerCollection.CurrentPortNum = portNumberEnum;
                TRApp.LinearFrequencySweep.PortPowerCollection.CurrentPort.FlatTestPort.
                                                            PercentageCompleteChangeEvent +=
                                            new EventHandler<OneParamEventArg<float>>(FlatTestPort_PercentageCompleteChangeEvent);

                TRApp.LinearFrequencySweep.PortPowerCollection.CurrentPort.FlatTestPort.
                                                                CalStatusEvent +=
                                                new EventHandler<OneParamEventArg<MTEnum.CalStatus>>(FlatTestPort_CalStatusEvent);


                TRApp.LinearFrequencySweep.PortPowerCollection.CurrentPort.FlatTestPort.PowerMeterErrorEvent +=
                                           new EventHandler<TwoParamEventArgs<MTEnum.PowerMeterError,
                                                   MTEnum.DisplayInfoType>>(FlatTestPort_PowerMeterErrorEvent);

                TRApp.LinearFrequencySweep.PortPowerCollection.CurrentPort.FlatTestPort.CalAbortCompleteEvent +=
                                         new EventHandler<OneParamEventArg<MTEnum.CalStatus>>(FlatTestPort_CalAbortCompleteEvent);


                try
                {


                    //Frequency Sweep Power Cal
                    try
                    {
                        // Same join-then-restart rule as the linear thread, using its own thread
                        // field.
                        if (freqSweepPowerCalThread != null && freqSweepPowerCalThread.IsAlive)
                        {
                            freqSweepPowerCalThread.Join();
                        }

                        freqSweepPowerCalThread = new System.Threading.Thread(
                                                                        new ThreadStart(this.ThreadFlatPowerCalPowerCaProc));

                        freqSweepPowerCalThread.Name = "Frequency Power Sweep Power Cal";
                        freqSweepPowerCalThread.Start();
                    }
                    catch (Exception)
                    {
                        throw;
                    }
                }
                catch (VNAException.VNAArgumentException)
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Attached when a flatness calibration starts and detached by FlatTestPort_CalStatusEvent.
        /// It records nothing.
        /// </summary>
        void FlatTestPort_CalAbortCompleteEvent(object sender, OneParamEventArg<MTEnum.CalStatus> e)
        {
        }

        /// <summary>
        /// Worker thread body for the linear power calibration. On success, completion is reported
        /// through the event handlers. On an exception, the flags are set here and the abort gate
        /// is released, so waiters are not left blocked. The exception goes no further, since a
        /// throw on this worker thread would end the process; the run reads as not successful.
        /// </summary>
        void ThreadLinearPowerCaProc()
        {
            try
            {
                // Perform runs on this worker thread. A successful run is reported only by the
                // status and percentage events, not by anything set here.
                TRApp.LinearPowerSweep.PowerSweepPortPowerCollection.CurrentPort.LinearPowerCal.Perform();

                // The 1 ms commit pushes the calibration to the hardware from the worker thread.
                SendCommitWithoutWaiting(1);

            }
            catch
            {
                
                  m_bLinearPowerCalibrationComplete = true;
                  m_bLinearPowerCalInProgress = false;
                  m_PowerCalReadyForAbort.Set();
                


            }
        }

        /// <summary>
        /// Worker thread body for the flatness calibration. Failure handling mirrors the linear
        /// worker: completion is marked, in-progress is cleared and the abort gate is released,
        /// and the exception is not rethrown.
        /// </summary>
        void ThreadFlatPowerCalPowerCaProc()
        {
            try
            {
                
                    // Same sequence as the linear worker, on the current port's flat test port.
                    TRApp.LinearFrequencySweep.PortPowerCollection.CurrentPort.FlatTestPort.Perform();
                    SendCommitWithoutWaiting(1);
               
            }
            catch
            {
               
                m_bFlatnessPowerCalibrationComplete = true;
                m_bFlatnessPowerCalInProgress = false;
                m_PowerCalReadyForAbort.Set();
               
                
            }
        }

        public void PerformReceiverCalibration( MTEnum.MeasChannelEnum receiverType, MTEnum.PortNumberEnum receiverPort, MTEnum.PortNumberEnum drivingPort)
        {
            try
            {
                        // Starts the receiver calibration and commits with a 1 ms pause, without
                        // waiting. Callers then use WaitForReceiverCalibrationCompletion and
                        // IsReceiverCalibrationSuccessful.
                        TRApp.RcvrCalModule.PerformRcvrCal(receiverType, receiverPort, drivingPort);
                        SendCommitWithoutWaiting(1);
                
                }
           
            catch
            {
                throw;
            }

        }

        public void WaitForReceiverCalibrationCompletion(int waittimeinmillisecs, ref bool bComplete)
        {
            // bComplete is true if the module's completion event is signaled within the timeout,
            // and false on timeout. A value of Timeout.Infinite (-1) waits without limit.
            bComplete = TRApp.RcvrCalModule.CalCompleteAutoEvent.WaitOne(waittimeinmillisecs,false);
             
        }
        public void IsReceiverCalibrationSuccessful(MTEnum.PortNumberEnum receiverPort, MTEnum.MeasChannelEnum testReference, ref MTEnum.CalStatus bStatus)
        {
            // Fail is only a starting value. Both branches overwrite it with the stored status of
            // the last perform.
            bStatus = MTEnum.CalStatus.Fail;
                     
            // Reference reads the reference receiver's status, and any other channel value reads
            // the test receiver's status for that port.
            if (testReference == MTEnum.MeasChannelEnum.Reference)
            {
                bStatus = TRApp.RcvrCalModule.RcvrCalCoeffPorts[receiverPort].RefRcvrCal.Status.LastCalPerformStatus;
            }
            else
            {
                bStatus = TRApp.RcvrCalModule.RcvrCalCoeffPorts[receiverPort].TestRcvrCal.Status.LastCalPerformStatus;
            }

        }
      

        void LinearPowerCal_PowerMeterErrorEvent(object sender, TwoParamEventArgs<MTEnum.PowerMeterError,
                                                                MTEnum.DisplayInfoType> e)
        {

            // Only these two error kinds change a flag, and any other kind is ignored. Unlike the
            // flatness handler, this one does not mark the calibration complete.
            if (e.Arg1 == MTEnum.PowerMeterError.CheckConnectivityMessage)
            {
                
                    m_bPowerMeterCheckConnectivityGood = false;
              
            }
            else if (e.Arg1 == MTEnum.PowerMeterError.WarnCalibrationOutOfRange)
            {
                
                    m_bCalinPowerMeterFrequencyRange = false;
                    
            }

        }

        /// <summary>
        /// Any power meter error ends a flatness run as complete and unsuccessful, including error
        /// kinds that change neither of the two flags.
        /// </summary>
        void FlatTestPort_PowerMeterErrorEvent(object sender, TwoParamEventArgs<MTEnum.PowerMeterError,
                                                                MTEnum.DisplayInfoType> e)
        {

            if (e.Arg1 == MTEnum.PowerMeterError.CheckConnectivityMessage)
            {
                    m_bPowerMeterCheckConnectivityGood = false;
               
            }
            else if (e.Arg1 == MTEnum.PowerMeterError.WarnCalibrationOutOfRange)
            {
                    m_bCalinPowerMeterFrequencyRange = false;
                    
            }

                m_bFlatnessPowerCalibrationComplete = true;
                m_bFlatnessPowerCalibrationSuccessful = false;

        }

        void FlatTestPort_CalStatusEvent(object sender, OneParamEventArg<MTEnum.CalStatus> e)
        {
            MTEnum.CalStatus bStatus = e.Arg1;

            // Pass ends the run as successful, and Fail or Abort end it as unsuccessful. Any other
            // status leaves both flags unchanged but still detaches the handlers below.
            if (bStatus == MTEnum.CalStatus.Pass)
            {
                    m_bFlatnessPowerCalibrationComplete = true;
                    m_bFlatnessPowerCalibrationSuccessful = true;
                    
            }
            else if (bStatus == MTEnum.CalStatus.Fail || bStatus == MTEnum.CalStatus.Abort)
            {
                    m_bFlatnessPowerCalibrationComplete = true;
                    m_bFlatnessPowerCalibrationSuccessful = false;
                   
            }
            // Detaches the status, error and abort-complete handlers. The percentage handler
            // detaches itself only when it sees 100.
            TRApp.LinearFrequencySweep.PortPowerCollection.CurrentPort.FlatTestPort.CalStatusEvent -=
                                                new EventHandler<OneParamEventArg<MTEnum.CalStatus>>(FlatTestPort_CalStatusEvent);
            TRApp.LinearFrequencySweep.PortPowerCollection.CurrentPort.FlatTestPort.PowerMeterErrorEvent -=
                                           new EventHandler<TwoParamEventArgs<MTEnum.PowerMeterError,
                                                   MTEnum.DisplayInfoType>>(FlatTestPort_PowerMeterErrorEvent);
            TRApp.LinearFrequencySweep.PortPowerCollection.CurrentPort.FlatTestPort.CalAbortCompleteEvent -=
                                         new EventHandler<OneParamEventArg<MTEnum.CalStatus>>(FlatTestPort_CalAbortCompleteEvent);
        }

        void FlatTestPort_PercentageCompleteChangeEvent(object sender, OneParamEventArg<float> e)
        {
             // The value is stored as received. For example, 0 changes nothing else, 37.5 sets the
             // abort gate, and exactly 100 ends the run.
             m_bPowerCalPercentageCompleted = e.Arg1;

             // Compared for exact equality, so a final value that never reaches exactly 100 leaves
             // the run marked in progress.
             if (100 == m_bPowerCalPercentageCompleted)
             {
                 m_bPowerCalPercentageCompleted = 0.0f;
                 
                 // At completion the gate is reset and the in-progress flag cleared, so
                 // AbortPowerCalibration has nothing to abort afterwards.
                 m_PowerCalReadyForAbort.Reset();
                 m_bFlatnessPowerCalInProgress = false;
                 
                 TRApp.LinearFrequencySweep.PortPowerCollection.CurrentPort.FlatTestPort.PercentageCompleteChangeEvent -=
                                                new EventHandler<OneParamEventArg<float>>(FlatTestPort_PercentageCompleteChangeEvent);
             }
             else if (0.0f < e.Arg1)
             {
                 m_PowerCalReadyForAbort.Set();
             }
        }

        void LinearPowerCal_CalStatusEvent(object sender, OneParamEventArg<MTEnum.CalStatus> e)
        {
            MTEnum.CalStatus bStatus = e.Arg1;

            // Sets the same complete and successful pair as the flatness status handler, but for
            // the linear calibration.
            if (bStatus == MTEnum.CalStatus.Pass)
            {
                m_bLinearPowerCalibrationComplete = true;
                m_bLinearPowerCalibrationSuccessful = true;
            }
            else if (bStatus == MTEnum.CalStatus.Fail || bStatus == MTEnum.CalStatus.Abort)
            {
                m_bLinearPowerCalibrationComplete = true;
                m_bLinearPowerCalibrationSuccessful = false;

                
            }

            // Only the status and error handlers are detached here. The percentage handler
            // detaches itself at 100.
            TRApp.LinearPowerSweep.PowerSweepPortPowerCollection.CurrentPort.LinearPowerCal.CalStatusEvent -=
                                                new EventHandler<OneParamEventArg<MTEnum.CalStatus>>(LinearPowerCal_CalStatusEvent);
            TRApp.LinearPowerSweep.PowerSweepPortPowerCollection.CurrentPort.LinearPowerCal.PowerMeterErrorEvent -=
                                           new EventHandler<TwoParamEventArgs<MTEnum.PowerMeterError,
                                                   MTEnum.DisplayInfoType>>(LinearPowerCal_PowerMeterErrorEvent);

        }

        void LinearPowerCal_PercentageCompleteChangeEvent(object sender, OneParamEventArg<float> e)
        {
             m_bPowerCalPercentageCompleted = e.Arg1;

             // At 100 the handler detaches, zeroes the shared percentage and clears in-progress.
             // Unlike the flatness handler, it leaves the abort gate as it is.
             if (100.0f == m_bPowerCalPercentageCompleted)
             {
                 TRApp.LinearPowerSweep.PowerSweepPortPowerCollection.CurrentPort.LinearPowerCal.PercentageCompleteChangeEvent -=
                                                new EventHandler<OneParamEventArg<float>>(LinearPowerCal_PercentageCompleteChangeEvent);
                 m_bPowerCalPercentageCompleted = 0.0f;
                 m_bLinearPowerCalInProgress = false;

             }
             else
             {
                 // Every value other than 100 sets the gate, including 0, whereas the flatness
                 // handler sets it only above 0.
                 m_PowerCalReadyForAbort.Set();
             }
        }

    
        /// <summary>
        /// These six flags form a handshake with the caller. The auto-calibration progress handler
        /// sets a flag, the caller polls it, and the caller then calls the matching Continue
        /// method, which clears it.
        /// </summary>
        public bool AutoCalComplete { get { return m_bAutoCalComplete; } set { m_bAutoCalComplete = value; } }
        public bool FlipModule { get { return m_bFlipModulewithAdapterAttaced; } set { m_bFlipModulewithAdapterAttaced = value; } }
        public bool ConnectACModuleToPort2 { get { return m_bConnectACModuleToPort2; } set { m_bConnectACModuleToPort2 = value; } }
        public bool ConnectTrueThru { get { return m_bConnectTrueThru; } set { m_bConnectTrueThru = value; } }
        public bool ConnectIsolation { get { return m_bConnectIsolation; } set { m_bConnectIsolation = value; } }
        public bool AutoCalibrationPassed { get { return m_bAutoCalibrationPassed; } set { m_bAutoCalibrationPassed = value; } }

        public void BeginCalibration()
        {
            try
            {
                // Both handlers are attached before the flags are reset and the calibration
                // begins, so events raised by BeginCalibration itself are handled.
                TRApp.RFCalibrator.ACParams.PercentCompleteChangeEvent +=
                    new EventHandler<TwoParamEventArgs<MTEnum.ACEnum, int>>(ACParams_PercentCompleteChangeEvent);

                TRApp.RFCalibrator.CalCompleteEvent += new EventHandler<ThreeParamEventArgs<bool>>(RFCalibrator_CalCompleteEvent);

                // Clears four flags only. FlipModule and ConnectACModuleToPort2 keep whatever
                // value the previous run left.
                ResetHandShakeProperties();

                TRApp.RFCalibrator.ACParams.BeginCalibration();
            }
            catch (Exception ex)
            {
               throw ex;
            }

        }

        void RFCalibrator_CalCompleteEvent(object sender, ThreeParamEventArgs<bool> e)
        {
            // Marks completion only. Whether the run passed is decided by the progress handler.
            AutoCalComplete = true;
            TRApp.RFCalibrator.CalCompleteEvent -= new EventHandler<ThreeParamEventArgs<bool>>(RFCalibrator_CalCompleteEvent);
        }

        private void ResetHandShakeProperties()
        {
            AutoCalibrationPassed = false;
            AutoCalComplete = false;
            ConnectTrueThru = false;
            ConnectIsolation = false;
        }

        void ACParams_PercentCompleteChangeEvent(object sender, TwoParamEventArgs<MTEnum.ACEnum, int> e)
        {
            // Convert.ToInt16 throws OverflowException when Arg2 is outside -32768..32767. Arg2 is
            // converted on every event.
            int percentComp = System.Convert.ToInt16(e.Arg2);

            // ExternalIsolation sets ConnectTrueThru, and TrueThruExternal sets ConnectIsolation.
            // The caller answers with ContinueCalibrationWithTrueThru or
            // ContinueCalibrationWithIsolation respectively.
            if (MTEnum.ACEnum.ExternalIsolation == e.Arg1)
            {
                ConnectTrueThru = true;
            }
            else if (MTEnum.ACEnum.TrueThruExternal == e.Arg1)
            {
                ConnectIsolation = true;
            }
            else if (MTEnum.ACEnum.ErrorBadData == e.Arg1 || MTEnum.ACEnum.ErrorCalAbort == e.Arg1 || MTEnum.ACEnum.ErrorInconsistentConnectorStyle == e.Arg1 ||
                MTEnum.ACEnum.ErrorMoreInfoNeeded == e.Arg1 || MTEnum.ACEnum.ErrorMotionCommsEventOccured == e.Arg1 || MTEnum.ACEnum.ErrorNoMotionDetected == e.Arg1 ||
                MTEnum.ACEnum.ErrorValidation == e.Arg1 || MTEnum.ACEnum.ErrorUserDropout == e.Arg1)
            {
                // Any of the listed error steps aborts the calibration, marks it complete but not
                // passed, and detaches the progress handler. Later steps from the calibrator are
                // then not seen here.
                AutoCalibrationPassed = false;
                TRApp.RFCalibrator.ACParams.AbortCalibration(true);
                AutoCalComplete = true;
                TRApp.RFCalibrator.ACParams.PercentCompleteChangeEvent -= new EventHandler<TwoParamEventArgs<MTEnum.ACEnum, int>>(ACParams_PercentCompleteChangeEvent);
            }
            else if (MTEnum.ACEnum.AdapterInsertRemoval == e.Arg1)
            {
                FlipModule = true;
            }
            else if (MTEnum.ACEnum.Port2Installed == e.Arg1)
            {
                ConnectACModuleToPort2 = true;
            }
            else if (MTEnum.ACEnum.Done == e.Arg1 || MTEnum.ACEnum.UserAbort == e.Arg1)
            {
                // Done counts as passed and UserAbort as not passed. AutoCalComplete is not set
                // here and is left to RFCalibrator_CalCompleteEvent.
                AutoCalibrationPassed = MTEnum.ACEnum.Done == e.Arg1;
                TRApp.RFCalibrator.ACParams.PercentCompleteChangeEvent -= new EventHandler<TwoParamEventArgs<MTEnum.ACEnum, int>>(ACParams_PercentCompleteChangeEvent);
            }
        }

        public void ContinueAdapterRemovalCalAfterFlippingModule()
        {
            try
            {
                // Each Continue method clears its flag before resuming, so a later request of the
                // same kind from the calibrator can set it again.
                FlipModule = false;
                TRApp.RFCalibrator.ACParams.ContinueAdapterRemovalCalibration();
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }

        public void ContinueCalibrationAfterACModulePort2Connection()
        {
            try
            {
                ConnectACModuleToPort2 = false;
                // CalComplete is called with true to resume after the module is connected to port
                // 2.
                TRApp.RFCalibrator.ACParams.CalComplete(true);
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }

        public void ContinueCalibrationWithTrueThru()
        {
            try
            {
                ConnectTrueThru = false;
                TRApp.RFCalibrator.ACParams.MeasureTrueThru();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public void ContinueCalibrationWithIsolation()
        {
            try
            {
                ConnectIsolation = false;
                TRApp.RFCalibrator.ACParams.MeasureIsolationExternal();
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }

        public void MeasureRFCalReflectionStandard(MTEnum.PortNumberEnum port, MTEnum.CalStandardModel model)
        {
            try
            {
                // The table event handler is added once per session; the done flag is cleared
                // for every measurement.
                if (!alreadyListeningToCalMeasurement)
                {
                    TRApp.RFCalibrator.CalMeasureTableEvent += new EventHandler<ThreeParamEventArgs<CalMeasurementEventArgs>>(RFCalibrator_CalMeasureTableEvent);
                    alreadyListeningToCalMeasurement = true;
                }
                LastRFCalStandardMeasurementDone = false;
                // LastCalMeasurementType is assigned before each measure call, so a done event
                // raised during the call already matches. A model not listed here starts no
                // measurement, and the done flag stays false.
                switch (model)
                {
                    case MTEnum.CalStandardModel.DirectMatch:
                        // DirectMatch is recorded as IntTerminationMatch and measured with
                        // MeasureLoad.
                        LastCalMeasurementType = MTEnum.CalMeasurementType.IntTerminationMatch;
                        TRApp.RFCalibrator.MeasureLoad(port);
                        break;

                    case MTEnum.CalStandardModel.Open:
                        LastCalMeasurementType = MTEnum.CalMeasurementType.Open;
                        TRApp.RFCalibrator.MeasureOpen(port);
                        break;

                    case MTEnum.CalStandardModel.Short:
                        LastCalMeasurementType = MTEnum.CalMeasurementType.Short;
                        TRApp.RFCalibrator.MeasureShort(port);
                        break;
                    case MTEnum.CalStandardModel.SlidingLoad1:
                        LastCalMeasurementType = MTEnum.CalMeasurementType.SlidingLoad1;
                        TRApp.RFCalibrator.MeasureSlidingLoad1(port);
                        break;
                    case MTEnum.CalStandardModel.SlidingLoad2:
                        LastCalMeasurementType = MTEnum.CalMeasurementType.SlidingLoad2;
                        TRApp.RFCalibrator.MeasureSlidingLoad2(port);
                        break;
                    case MTEnum.CalStandardModel.SlidingLoad3:
                        LastCalMeasurementType = MTEnum.CalMeasurementType.SlidingLoad3;
                        TRApp.RFCalibrator.MeasureSlidingLoad3(port);
                        break;
                    case MTEnum.CalStandardModel.SlidingLoad4:
                        LastCalMeasurementType = MTEnum.CalMeasurementType.SlidingLoad4;
                        TRApp.RFCalibrator.MeasureSlidingLoad4(port);
                        break;
                    case MTEnum.CalStandardModel.SlidingLoad5:
                        LastCalMeasurementType = MTEnum.CalMeasurementType.SlidingLoad5;
                        TRApp.RFCalibrator.MeasureSlidingLoad5(port);
                        break;
                    case MTEnum.CalStandardModel.SlidingLoad6:
                        LastCalMeasurementType = MTEnum.CalMeasurementType.SlidingLoad6;
                        TRApp.RFCalibrator.MeasureSlidingLoad6(port);
                        break;
                }
            }
            catch (Exception ex)
            {
                throw ex;

            }

        }
       
        public void MeasureLRXLineMatch(MTEnum.TransmissionPort portNumber, MTEnum.PortNumberEnum portNumberEnum, MTEnum.LRXDeviceType deviceType, MTEnum.LRXDevicesNum device)
        {
            try
            {
                // The table handler is attached at most once per session, shared with the other
                // measure methods through alreadyListeningToCalMeasurement.
                if (!alreadyListeningToCalMeasurement)
                {
                    TRApp.RFCalibrator.CalMeasureTableEvent += new EventHandler<ThreeParamEventArgs<CalMeasurementEventArgs>>(RFCalibrator_CalMeasureTableEvent);
                    alreadyListeningToCalMeasurement = true;
                }
                LastRFCalStandardMeasurementDone = false;

                // Line measurements take the transmission port, and Match measurements take the
                // port-number argument. Any other device type or device number starts nothing and
                // leaves the done flag false.
                if (deviceType == MTEnum.LRXDeviceType.Line)
                {
                    switch (device)
                    {
                        case MTEnum.LRXDevicesNum.Device1:
                            LastCalMeasurementType = MTEnum.CalMeasurementType.Device1Line;
                            TRApp.RFCalibrator.MeasureDevice1Line(portNumber);
                            break;

                        case MTEnum.LRXDevicesNum.Device2:
                            LastCalMeasurementType = MTEnum.CalMeasurementType.Device2Line;
                            TRApp.RFCalibrator.MeasureDevice2Line(portNumber);
                            break;

                        case MTEnum.LRXDevicesNum.Device3:
                            LastCalMeasurementType = MTEnum.CalMeasurementType.Device3Line;
                            TRApp.RFCalibrator.MeasureDevice3Line(portNumber);
                            break;
                        case MTEnum.LRXDevicesNum.Device4:
                            LastCalMeasurementType = MTEnum.CalMeasurementType.Device4Line;
                            TRApp.RFCalibrator.MeasureDevice4Line(portNumber);
                            break;
                    }
                }
                else if (deviceType == MTEnum.LRXDeviceType.Match)
                {
                    switch (device)
                    {
                        case MTEnum.LRXDevicesNum.Device1:
                            LastCalMeasurementType = MTEnum.CalMeasurementType.Device1Match;
                            TRApp.RFCalibrator.MeasureDevice1Match(portNumberEnum);
                            break;

                        case MTEnum.LRXDevicesNum.Device2:
                            LastCalMeasurementType = MTEnum.CalMeasurementType.Device2Match;
                            TRApp.RFCalibrator.MeasureDevice2Match(portNumberEnum);
                            break;

                        case MTEnum.LRXDevicesNum.Device3:
                            LastCalMeasurementType = MTEnum.CalMeasurementType.Device3Match;
                            TRApp.RFCalibrator.MeasureDevice3Match(portNumberEnum);
                            break;

                        case MTEnum.LRXDevicesNum.Device4:
                            LastCalMeasurementType = MTEnum.CalMeasurementType.Device4Match;
                            TRApp.RFCalibrator.MeasureDevice4Match(portNumberEnum);
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;

            }

        }

        void RFCalibrator_CalMeasureTableEvent(object sender, ThreeParamEventArgs<CalMeasurementEventArgs> e)
        {
            // An event sets the done flag only when it is done and reports the type that was last
            // requested. Events for other types and progress events are ignored, and the flag is
            // never cleared here.
            if (e.ParamValue.CurrentMeasurementType == LastCalMeasurementType && e.ParamValue.IsDone)
            {
                LastRFCalStandardMeasurementDone = true;
            }
        }
        public void MeasureRfCalTransmissionStandard(MTEnum.TransmissionPort port, bool isThruReciprocal)
        {
            // The subscription and the reset of the done flag happen outside the try block, before
            // the measurement type is chosen.
            if (!alreadyListeningToCalMeasurement)
            {
                TRApp.RFCalibrator.CalMeasureTableEvent += new EventHandler<ThreeParamEventArgs<CalMeasurementEventArgs>>(RFCalibrator_CalMeasureTableEvent);
                alreadyListeningToCalMeasurement = true;
            }
            LastRFCalStandardMeasurementDone = false;

            try
            {

                // The reciprocal flag only changes which type the done event must match. The
                // measurement call is the same either way.
                if (isThruReciprocal)
                {
                    LastCalMeasurementType = MTEnum.CalMeasurementType.ThroughReciprocal;
                }
                else
                {
                    LastCalMeasurementType = MTEnum.CalMeasurementType.Through;
                }
                TRApp.RFCalibrator.MeasureTransmission(port);
            }
            catch (Exception ex)
            {
                throw ex;
            }


        }
        public void MeasureRFCalIsolationStandard(MTEnum.TransmissionPort port)
        {

            if (!alreadyListeningToCalMeasurement)
            {
                TRApp.RFCalibrator.CalMeasureTableEvent += new EventHandler<ThreeParamEventArgs<CalMeasurementEventArgs>>(RFCalibrator_CalMeasureTableEvent);
                alreadyListeningToCalMeasurement = true;
            }
            LastRFCalStandardMeasurementDone = false;


            try
            {
                // Same pattern as the transmission standard: record the expected type, then start
                // the measurement.
                LastCalMeasurementType = MTEnum.CalMeasurementType.Isolation;
                TRApp.RFCalibrator.MeasureIsolation(port);
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }


        #endregion


        #region Regenerate Whole Sweep
        public bool WaitForRegenerateWholeSweepComplete(int sleepTime)
        {
            // sleepTime is a timeout in ms. The method returns true if the regenerate event is
            // signaled within it, and false if it is not.
            return hasRegenerateWholeSweepCompleted.WaitOne(sleepTime, false);
        }
        public void SetRegenerateWholeSweepFlagForChange()
        {
            // Setting the flag on the application is expected to raise
            // RegenerateWholeSweepChangeEvent, whose handler resets or sets the wait event.
            TRApp.RegenerateWholeSweep = true;
        }
        public void SetRegenerateWholeSweepComplete(bool isComplete)
        {
            // Lets a caller drive the same event directly, bypassing the middle-tier notification.
            if (isComplete)
                hasRegenerateWholeSweepCompleted.Set();
            else
                hasRegenerateWholeSweepCompleted.Reset();
        }
        #endregion
        #region SelfTest Methods

        public bool PerformTriggerSelftest()
        {
            // The completion event is reset before Perform, so a signal left over from an earlier
            // test is not taken for this one.
            SystemControl.Diagnostics.SelfTest.SelfTestCompleteEvent.Reset();
            SystemControl.Diagnostics.SelfTest.Perform(MTEnum.SelfTestType.ST_Trigger);
            SendCommitAndWaitNoMoreActionPending();
            // The result of the 1 s wait is not checked, so after a timeout TestResult is read as
            // it stands at that moment. Any value other than Pass returns false.
            SystemControl.Diagnostics.SelfTest.SelfTestCompleteEvent.WaitOne(1000,false);
            if (SystemControl.Diagnostics.SelfTest.TestResult == MTEnum.CalStatus.Pass)
            {
                return true;
            }
            else
                return false;

        }
        #endregion

        public void RecallFlatnessPowerCal(string strFileNameWithPath)
        {
            bool bRetVal = false;
            try
            {
                // A false return from the load becomes a FilePathNotValid argument exception. The
                // finally block still commits and waits on both paths.
                bRetVal = SystemControl.Diagnostics.HardwareCal.VesuviusCal.LoadFlatnessPowerCal(strFileNameWithPath);
                if (!bRetVal)
                {
                    throw new VNAException.VNAArgumentException(VNAException.ExceptionEnum.FilePathNotValid,  "FlatnessPowerCal Recall failed", ""); 
                }

              


            }
            catch (Exception)
            {

                throw;
            }
            finally
            {
                SendCommitAndWaitNoMoreActionPending();
            }
        }

        public void ValidateTriggeringConfigurationbeforeHWCommit(ref bool bSuccessful)
        {
            // The handler is attached before validation runs, so a status raised during validation
            // records the trigger. bSuccessful takes the validator's return value directly.
            SystemControl.Trigger.HardwareCommitStatus +=
                                      new EventHandler<TwoParamEventArgs<bool, MTEnum.Triggers>>(Trigger_HardwareCommitStatus);
            bSuccessful =  SystemControl.Trigger.ValidateTriggerConfigurationbeforeHardwareCommit();

            
           
        }

        void Trigger_HardwareCommitStatus(object sender, TwoParamEventArgs<bool, MTEnum.Triggers> e)
        {
            // The trigger is recorded whatever Arg1 says, and the handler then removes itself
            // after the first event.
            m_triggerthatFailedValidation = e.Arg2;

            SystemControl.Trigger.HardwareCommitStatus -=
                                     new EventHandler<TwoParamEventArgs<bool, MTEnum.Triggers>>(Trigger_HardwareCommitStatus);

            

        }

        public void GetTriggerthatFailedValidation(ref MTEnum.Triggers trigger)
        {
            // Returns the last trigger recorded by Trigger_HardwareCommitStatus, or
            // MaximumTriggers if none has been recorded.
            trigger = m_triggerthatFailedValidation;
        }



        #region IDisposable Members

        public void Dispose()
        {
            // GC.SuppressFinalize is reached only if Dispose(true) returns. An unregister failure
            // throws before it.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion

        /// <summary>
        /// Joins both calibration threads before shutting down, so neither one touches the system
        /// after it is closed. The driver unregister follows DetachEventsAndShutDown. If
        /// unregistering fails, the method throws before disposed is set, so a later call would try
        /// again.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    // Join blocks until each worker thread ends, which happens when its Perform
                    // and commit return or throw.
                    if (powerSweepPowerCalThread != null && powerSweepPowerCalThread.IsAlive)
                    {
                        powerSweepPowerCalThread.Join();
                    }
                    if (freqSweepPowerCalThread != null && freqSweepPowerCalThread.IsAlive)
                    {
                        freqSweepPowerCalThread.Join();
                    }

                    //Do not dispose but Clean. It needs to be operational to close device.
                    DetachEventsAndShutDown();


                    // Unregistration branches on the product only and does not check isSimulation.
                    if (m_NIVNAProduct == NIVNAProduct.Vesuvius)
                    {
                        DriverWrapper_Vesuvius.WD_Vesuvius_RetType retValue = DriverWrapper_Vesuvius.VesuviusDriverWrapper.WD_Vesuvius_UnRegisterDevice(deviceId);
                        if (retValue != DriverWrapper_Vesuvius.WD_Vesuvius_RetType.WD_Vesuvius_RetType_NoError)
                        {
                            throw new VNAException.VNASystemException(VNAException.ExceptionEnum.CannotOpenDevice, "Cannot Unregister Vesuvius device", "Failed to unregistration device");
                        }
                    }
                    else if (m_NIVNAProduct == NIVNAProduct.Krakatoa)
                    {
                        DriverConstants.WD_Driver_RetType retValue = DriverWrapper_Krakatoa.KrakatoaDriverWrapper.WD_Driver_UnRegisterDevice(deviceId);
                        if (retValue != DriverConstants.WD_Driver_RetType.WD_Driver_RetType_NoError)
                        {
                            throw new VNAException.VNASystemException(VNAException.ExceptionEnum.CannotOpenDevice, "Cannot Unregister Krakatoa device", "Failed to unregistration device");
                        }

                    }

                    // Both events are closed only after a successful unregister. If unregistering
                    // throws, they stay open.
                    hasRegenerateWholeSweepCompleted.Close();
                    m_PowerCalReadyForAbort.Close();


                }

                // Also reached when disposing is false, in which case none of the cleanup above
                // runs.
                disposed = true;
            }
        }

        #region Session members

        private DateTime timeCreated;
        private UInt32 deviceId;
        private UInt32 sessionId;
        private UInt32 productId;
        private ISystemControl systemControl;
        /// <summary>
        /// Stays Device1Line until a measure method sets it, so a done table event of that type
        /// could match before any measurement is requested.
        /// </summary>
        MTEnum.CalMeasurementType lastCalMeasurementType = MTEnum.CalMeasurementType.Device1Line;
        bool lastCalMeasurementComplete;
       
        /// <summary>
        /// Set to true on the first measurement and never reset. DetachEventsAndShutDown removes
        /// the handler without checking it.
        /// </summary>
        bool alreadyListeningToCalMeasurement;
     
        ManualResetEvent hasRegenerateWholeSweepCompleted;
        #endregion


        #region Private members
        /// <summary>
        /// Unassigned until the ProductId setter maps a known id.
        /// </summary>
        NIVNAProduct m_NIVNAProduct = NIVNAProduct.Unassigned;
        bool m_bAutoCalComplete;
        bool m_bConnectTrueThru;
        bool m_bConnectIsolation;
        bool m_bAutoCalibrationPassed;
        bool m_bFlipModulewithAdapterAttaced;
        bool m_bConnectACModuleToPort2;
        bool isSimulation;
        bool m_bLinearPowerCalibrationComplete = false;
        bool m_bLinearPowerCalibrationSuccessful = false;
        bool m_bFlatnessPowerCalibrationComplete = false;
        bool m_bFlatnessPowerCalibrationSuccessful = false;
        /// <summary>
        /// Both power meter flags start true and are reset to true at the start of each power
        /// calibration, because the error handlers only ever clear them.
        /// </summary>
        bool m_bPowerMeterCheckConnectivityGood = true;
        bool m_bCalinPowerMeterFrequencyRange = true;
        /// <summary>
        /// Holds the percentage as a float despite the bool-style prefix. Both power calibration
        /// kinds share it.
        /// </summary>
        float m_bPowerCalPercentageCompleted = 0;

        bool m_bIFCalibrationSuccessful = false;

        bool m_bLinearPowerCalInProgress = false;
        bool m_bFlatnessPowerCalInProgress = false;
        bool disposed = false;
        
        /// <summary>
        /// Kept so PerformPowerCalibration can join an earlier run and Dispose can join before
        /// shutdown.
        /// </summary>
        System.Threading.Thread powerSweepPowerCalThread = null;

        System.Threading.Thread freqSweepPowerCalThread = null;

        /// <summary>
        /// Starts unsignaled. Percentage handlers and failing workers set it, and
        /// AbortPowerCalibration and the flatness completion path reset it.
        /// </summary>
        ManualResetEvent m_PowerCalReadyForAbort = new ManualResetEvent(false);

        /// <summary>
        /// MaximumTriggers serves as the value returned before any validation event has been
        /// recorded.
        /// </summary>
        MTEnum.Triggers m_triggerthatFailedValidation = MTEnum.Triggers.MaximumTriggers;
        #endregion



    }
}
