/*
 * Implements the host-facing bridge to a vector network analyzer: each public method takes a
 * numeric session id or device index, checks it, forwards the request to a session object, an RF
 * calibrator, a singleton-style handler or a driver wrapper, and returns a uint status instead of
 * letting exceptions escape. Sessions live in a dictionary keyed by ids that GetSessionId hands
 * out from 1 upward. Session calls other than GetSessionId and the handler wrappers check the id
 * through a ValidateSession variant before use, and HandleException turns every caught exception
 * into a status code. Many calls, including getters among the handler wrappers, end with
 * SendCommit in a finally block whenever the session still exists. Device queries read a list that
 * EnumerateDevices fills from the Vesuvius driver and then the Krakatoa driver; it is built on
 * demand while the stored device count is zero.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Xml;
using System.Globalization;

using AC_MiddleTierPublic;

using DriverWrapper_Vesuvius;

using DriverWrapper_Krakatoa;
using DriverConstants;

using MTEnum = AC_MiddleTierPublic.MTEnum;
using AC_MiddleTierPublic.VNAException;
using AC_MiddleTierPublic.PostProcessing.Calibration.RfCalConst;
using AC_MiddleTierPublic.PostProcessing.Calibration.CalKitConst;
using AC_MiddleTierPublic.PostProcessing.Calibration;

namespace DorvaRio
{
    public partial class BridgeClass : IBridgeClass
    {
        /// <summary>
        /// If 1 then the VNA at some port has completed an acquisition sweep.
        /// </summary>
        /// <param name="sessionID">
        /// Returned by GetSessionId. When the Instrument was initialized.
        /// </param>
        /// <param name="waitTime">
        /// Time (in milliseconds) to wait before returning False.
        /// </param>
        /// <param name="sweepComplete">
        /// </param>
        public uint GetSweepCompleteFlag(uint sessionId, int waitTime, ref bool sweepComplete)
        {
            uint status = 0;
            try
            {
                status = ValidateSession(sessionId);
                if (status == 0)
                {
                    // A sweep already flagged complete on channel 1 returns at once, without
                    // touching the wait handle. Only Channel1 is consulted here, whatever port ran
                    // the acquisition.
                    sweepComplete = SessionList[sessionId].Channel1.WFSCompleted;
                    if (sweepComplete == false)
                    {
                        // Otherwise the call blocks on the channel's end-of-sweep wait handle for
                        // at most waitTime milliseconds. WaitOne returns false on timeout, so
                        // sweepComplete comes back false while the status stays 0. As with any
                        // WaitHandle, 0 polls without blocking and -1 waits without limit.
                        sweepComplete = SessionList[sessionId].Channel1.FinalDataEOS.WaitOne(waitTime, false);
                    }
                    if (sweepComplete == true)
                    {
                        // Completion, whether it was found on the flag or on the wait handle, is
                        // also recorded on the session through SetRegenerateWholeSweepComplete. A
                        // timeout leaves that session state untouched.
                        SessionList[sessionId].SetRegenerateWholeSweepComplete(true);
                    }
                }
            }
            catch (Exception e)
            {
                // Any exception from the session or channel objects comes back as a status.
                // sweepComplete then keeps whatever value it had at that point.
                status = HandleException(e);
            }

            return status;
        }
        /// <summary>
        /// returns true: TRCalKitMeasurementNode has been set to DONE for the last standard in the last port in the standardArray of
        /// TRCalibrator.rfcal.solxparams after measurement of a set of rf standard
        /// </summary>
        /// <param name="sessionId">
        /// returned by init
        /// </param>
        /// <param name="status">
        /// </param>
        public uint GetIsLastRFStandardMeasurementDone(uint sessionId, ref Boolean status)
        {
            uint ret = 0;
            try
            {
                ret = ValidateSession(sessionId);
                if (ret == 0)
                {
                    // The session keeps this flag and the bridge only passes it through. With an
                    // unknown id, status is left as the caller passed it in and the return code is
                    // the session error.
                    status = SessionList[sessionId].LastRFCalStandardMeasurementDone;
                }
            }
            catch (Exception e)
            {
                ret = HandleException(e);
            }

            return ret;
        }
        /// <summary>
        /// Allows a user to override the connector type assumption that has been made earlier.
        /// This is an int for backwards compatibility reasons.  The calibration kit string becomes the logical
        /// connector string instead - e.g. 85032F becomes SMA.  This way someone wanting only straight F connector kits
        /// can use that instead if they want to.  The calibration kit strings are now
        /// 85032F
        /// 85033D
        /// 85033E
        /// 85052B
        /// 85052C
        /// 85054D
        /// 85059C
        /// 
        /// These provide sufficient specificty for the customer to determine what exact connector type is being used.
        /// </summary>
        /// <param name="portNumber">This is the port number, 1 for port1, 2 for port2</param>
        /// <param name="connectorType">
        /// Connectors are now defined by gender and type
        /// 
        /// SMA Male	3210
        /// SMA Female	3211
        ///	3.04mm Male	3040
        /// 7mm	        7000
        /// 7-16 Male	2610
        /// 7-16 Female	2611
        /// 3.5mm Male	3500
        /// 3.5mm Female 3501
        /// Type-N Male	 1400
        /// Type-N Female 1401
        /// 2.92mm Male LineA	292A
        /// 2.92mm Male LineB   292B
        /// 2.92mm Female LineA 293A
        /// 2.92mm Female Lineb 293B
        /// 2.4mm Male	 2400
        /// 2.4mm Female 2401
        /// 1.85mm Male  1850
        /// 1.85mm Female 1851
        /// 
        /// Note that 2.92mm Male and Female have different API values as the Lines need to be discerned by contact.
        /// </param>
        public uint SetConnectorType(uint sessionId, Int16 portNumber, uint connectorType)
        {
            uint status = 0;
            NIVNAProduct devType = NIVNAProduct.Unassigned;
            MTEnum.PortNumberEnum appropPN = MTEnum.PortNumberEnum.NVNA_Unassigned;

            try
            {
                // The product type is needed to validate the port. An unknown session leaves
                // devType Unassigned and status non-zero, and that status stops every later step.
                status = ValidateSession(sessionId, out devType);
                if (status == 0)
                {
                    // ValidatePortNumberInput runs the same port conversion as the test that
                    // follows. So once status is 0, that conversion cannot fail; it is repeated
                    // only to obtain the enum value appropPN.
                    status = ValidatePortNumberInput(devType, portNumber);
                }

                //First the input argument is verified (sanitize the inputs as soon as possible)
                if (status == 0 && ConversionFunctions.GetAppropriatePortNumberEnum((UInt32)portNumber, ref appropPN))
                {
                    // These are placeholders that the converter overwrites. They reach the port's
                    // connector only when the conversion succeeds.
                    CalKitConst.SOLXConnectorId connectorId = CalKitConst.SOLXConnectorId.Unassigned;
                    MTEnum.ConnectorSex connectorSex = MTEnum.ConnectorSex.None;
                    //Verify that the connector exists
                    if (ConversionFunctions.GetAppropriateConnectorTypeEnum(connectorType, ref connectorId, ref connectorSex))
                    {
                        try
                        {
                            // Type and sex are written as a pair on the connector of that port,
                            // inside the SOLX parameters of the session's RF calibrator.
                            SessionList[sessionId].TRApp.RFCalibrator.SolxParams.PortConnectors[appropPN].Connector.ConnectorType = connectorId;
                            SessionList[sessionId].TRApp.RFCalibrator.SolxParams.PortConnectors[appropPN].Connector.ConnectorSex = connectorSex;
                        }
                        catch (Exception ie)
                        {
                            throw ie;
                        }
                        finally
                        {
                            // SendCommit runs whether or not the two assignments succeed. An
                            // exception from them still goes on to the outer catch after the
                            // commit has been sent.
                            SessionList[sessionId].SendCommit();
                        }

                    }
                    else
                    {
                        // An unknown connector code becomes a VNAArgumentException.
                        // HandleException maps it to RC_VNA_EXCEPTION_BASE plus
                        // enumArgumentInvalidException, and no commit is sent on this path because
                        // the inner finally is never entered.
                        throw new VNAArgumentException(ExceptionEnum.enumArgumentInvalidException, "Invalid range.", "Invalid");
                    }
                }
            }
            catch (Exception e)
            {
                status = HandleException(e);
            }
            return (status);
        }
        /// <summary>
        /// This function is intended to get the connector type for the port.
        /// </summary>
        /// <param name="sessionId">
        /// </param>
        /// <param name="portNumber">
        /// The physical port number on the instrument for the connector type that is being requested
        /// </param>
        /// <param name="connectorType">
        /// 3210 SMAMale
        /// 3211 SMAFemale
        /// 3040  Male   3.04mm -> Dual Band Male
        /// 7000  3.04mm -> Dual Band Female
        /// 2610  7-16 Male
        /// 2611  7-16 Female
        /// 3500  3.5mm Male
        /// 3501  3.5mm Female
        /// 1400  Type-N  Male
        /// 1401  Type-N  Female
        /// 292A  2.92mm Male LineA
        /// 292B  2.92mm Male LineB
        /// 293A  2.92mm Female LineA
        /// 293B  2.92mm Female LineB
        /// 2400  2.4mm Male
        /// 2401  2.4mm Female
        /// 1850  1.85mm Male
        /// 1851  1.85mm Female
        /// </param>
        public uint GetConnectorType(uint sessionId, Int16 portNumber, ref uint connectorType)
        {
            uint status = 0;
            NIVNAProduct devType = NIVNAProduct.Unassigned;
            MTEnum.PortNumberEnum appropPN = MTEnum.PortNumberEnum.NVNA_Unassigned;

            try
            {
                status = ValidateSession(sessionId, out devType);
                if (status == 0)
                {
                    // Same session-then-port validation as SetConnectorType. Here too the
                    // conversion in the next condition only supplies the enum.
                    status = ValidatePortNumberInput(devType, portNumber);
                }

                //First the input argument is verified (sanitize the inputs as soon as possible)                 
                if (status == 0 && ConversionFunctions.GetAppropriatePortNumberEnum((UInt32)portNumber, ref appropPN))
                {
                    // Reads the connector object stored for that port in the calibrator's SOLX
                    // parameters. Nothing is committed, because this method only reads.
                    ISOLXConnector mtConnector = SessionList[sessionId].TRApp.RFCalibrator.SolxParams.PortConnectors[appropPN].Connector;
                    // Type and sex are folded back into a single uint code by ConversionFunctions.
                    // connectorType is written only on this successful path.
                    connectorType = ConversionFunctions.ConvertMTConnectorTypeToUint32(mtConnector.ConnectorType, mtConnector.ConnectorSex);
                }
            }
            catch (Exception e)
            {
                status = HandleException(e);
            }

            return status;
        }

        /// <summary>
        /// NVNAInitialize will set this back to false every time it is called
        /// </summary>
        /// <param name="sessionId">
        /// The handle to the session
        /// </param>        
        /// <param name="isWide">
        /// true = HighSensitivity (low noise) measurements, LowNoise Pre-Amp are used
        /// false = normal power measurements, LowNoise Pre-Amp not used
        /// </param>        
        public uint SetHighSensitivity(uint sessionId, Boolean isWide)
        {
            uint status = 0;
            NIVNAProduct devType = NIVNAProduct.Unassigned;

            try
            {
                // status is computed here but is tested only after the product check.
                status = ValidateSession(sessionId, out devType);
                
                //No high sensitivity for Krakatoa
                if (devType == NIVNAProduct.Krakatoa)
                {
                    return (uint)eRetCode.NOT_APPLICABLE;
                }

                if (status == 0)
                {
                    // Stored on the session's RF calibrator, which is where GetHighSensitivity
                    // reads it back.
                    SessionList[sessionId].TRApp.RFCalibrator.HighSensitivityMode = isWide;
                }
            }
            catch (Exception e)
            {
                status = HandleException(e);
            }
            finally
            {
                // The commit is sent on every path on which the session exists.
                if (ValidateSession(sessionId) == 0)
                {
                    SessionList[sessionId].SendCommit();
                }
            }

            return status;
        }
        /// <summary>
        /// Get operating mode - high sensitivity mode (Wide power range) or normal mode
        /// </summary>
        /// <param name="sessionId">
        /// session identifier
        /// </param>
        public uint GetHighSensitivity(uint sessionId, ref Boolean isWide)
        {
            uint status = 0;
            NIVNAProduct devType = NIVNAProduct.Unassigned;

            try
            {
                status = ValidateSession(sessionId, out devType);

                //No high sensitivity for Krakatoa
                if (devType == NIVNAProduct.Krakatoa)
                {
                    // Same Krakatoa short-circuit as in SetHighSensitivity. isWide is left as the
                    // caller passed it, and no commit follows because this getter has no finally
                    // block.
                    return (uint)eRetCode.NOT_APPLICABLE;
                }

                if (status == 0)
                {
                    // Reads the mode from the RF calibrator that SetHighSensitivity writes.
                    isWide = SessionList[sessionId].TRApp.RFCalibrator.HighSensitivityMode;
                }
            }
            catch (Exception e)
            {
                status = HandleException(e);
            }
            return status;
        }
        /// <summary>
        /// Retrieves Service log in the specified directory
        /// </summary>
        /// <param name="sessionId">
        /// session identifier
        /// </param>
        /// <param name="pathName">
        /// path and name to the service log
        /// </param>
        public uint GetServiceLog(uint sessionId, string pathName)
        {
            uint status = 0;

            try
            {
                // isValidString checks the session first and then rejects a null or empty path. A
                // valid session with an empty path therefore gets INST_SET_PORT_FAILED rather than
                // a session error.
                status = isValidString(pathName, sessionId);
                if (status == 0)
                {
                    // Writing the log is left to SystemControl. An I/O or path exception raised
                    // there becomes a status through HandleException, and no commit follows.
                    SessionList[sessionId].SystemControl.SaveServiceLogToFile(pathName);
                }
            }
            catch (Exception e)
            {
                status = HandleException(e);
            }
            return status;
        }
        /// <summary>
        /// Gets the number of messages with "Error:" in the sessionLog and DriverLog
        /// </summary>
        /// <param name="sessionId">
        /// session identifier
        /// </param>
        /// <param name="count">
        /// Returned count of 'Error's
        /// </param>
        public uint GetErrorCountInServiceLog(uint sessionId, ref uint count)
        {
            uint status = 0;

            try
            {
                status = ValidateSession(sessionId);
                if (status == 0)
                {
                    // The counting is done in SystemControl; the bridge only returns the number.
                    // count is left unchanged when the session is unknown.
                    count = SessionList[sessionId].SystemControl.GetErrorCountFromServiceLog();
                }
            }
            catch (Exception e)
            {
                status = HandleException(e);
            }
            return status;
        }
        /// <summary>
        /// Clears the sessionLog and driverLog files for all sessions
        /// </summary>
        /// <param name="sessionId">
        /// sessionIdentifier
        /// </param>
        public uint ClearServiceLog(uint sessionId)
        {
            uint status = 0;

            try
            {
                status = ValidateSession(sessionId);
                if (status == 0)
                {
                    // Needs only a valid id. Unlike ReadTemperature, it sends no commit
                    // afterwards.
                    SessionList[sessionId].SystemControl.ClearServiceLog();
                }
            }
            catch (Exception e)
            {
                status = HandleException(e);
            }
            return status;
        }
        /// <summary>
        /// Reads the VNA temperature and store it internally so functions like getLastReadTemperature can return the last measured temperature.  A customer
        /// should call this function periodically to keep the last measured temperature reasonably current.  This could  be done during startup and by a timer on
        /// the application.  The temperature is also read on every acquistion.
        /// </summary>
        /// <param name="sessionId">
        /// A handle/reference/id to an object that contains all the necessary data to communicate to and from this instance.
        /// </param>
        public uint ReadTemperature(uint sessionId)
        {
            uint status = 0;

            try
            {
                status = ValidateSession(sessionId);
                if (status == 0)
                {
                    // Uses the sessionList field directly. The SessionList property is only a
                    // getter over the same dictionary, so both forms see the same sessions. The
                    // reading is stored inside SystemControl, where GetLastReadTemperature picks
                    // it up.
                    sessionList[sessionId].SystemControl.ReadTemperaturInCelcius();
                }
            }
            catch (Exception e)
            {
                status = HandleException(e);
            }
            finally
            {
                // The commit is sent even when the read fails, as long as the session exists.
                if (ValidateSession(sessionId) == 0)
                {
                    SessionList[sessionId].SendCommit();
                }
            }
            return status;
        }
        /// <summary>
        /// Gets the last read temperature in celicus.
        /// </summary>
        /// <param name="sessionId">
        /// </param>
        /// <param name="temperature">
        /// The last read temperature in celsius degrees.
        /// </param>
        public uint GetLastReadTemperature(uint sessionId, ref float temperature)
        {
            uint status = 0;

            try
            {
                status = ValidateSession(sessionId);

                if (status == 0)
                {
                    // Returns the value stored by SystemControl and does not read the hardware, so
                    // the host must call ReadTemperature to refresh it.
                    temperature = sessionList[sessionId].SystemControl.GetLastReadTemperatureInCelcius();
                }
            }
            catch (Exception e)
            {
                status = HandleException(e);
            }

            return status;
        }
        /// <summary>
        /// In this mode, Vesuvius device info is not served. The exception is thrown outside any
        /// try block, so it reaches the caller as an exception rather than as a status code.
        /// </summary>
        public uint GetDeviceInfo(uint idx, ref DriverWrapper_Vesuvius.VesuviusDriverWrapper.WD_Vesuvius_Device_Info info)
        {
            throw new NotApplicableException("Not applicable in the Krakatoa mode");
        }

        /// <summary>
        /// Fills info from the Krakatoa driver. In the bridge's index the Krakatoa devices follow
        /// the Vesuvius ones, so the driver's index is idx less the number of Vesuvius devices.
        /// </summary>
        public uint GetDeviceInfo(uint idx, ref DriverConstants.WD_Driver_Device_Info info)
        {
            uint result = 1101;

            try
            {
                // A numPCIDevices of zero means no enumeration has stored any devices yet, so the
                // list is built on demand. With no hardware at all, this re-enumerates on every
                // call.
                if (0 == numPCIDevices)
                {
                    uint tmp = 0;
                    EnumerateDevices(ref tmp);
                }

                // Rejects any idx beyond the combined Vesuvius-plus-Krakatoa list with 1010,
                // before the driver is asked.
                result = ValidateDeviceExist(idx);

                // The driver is called only after the range check passes. Example: with two
                // Vesuvius devices and one Krakatoa device, idx 2 reaches the driver as 0. Any
                // driver return other than NV_FINE replaces the success code with 1101.
                if (0 == result && WD_Driver_RetType.NV_FINE != KrakatoaDriverWrapper.WD_Driver_GetDeviceInfo(idx - numVesuviusDevices, ref info))
                {
                    result = 1101;
                }
            }
            catch (Exception e)
            {
                // Exceptions from enumeration or from the driver call become a status through
                // HandleException.
                result = HandleException(e);
            }
            return result;
        }

        /// <summary>
        /// Range check shared by the device queries. EnumerateDevices assigns deviceInfoList keys 0
        /// through Count-1, so idx &lt; Count also guarantees the key exists. Any larger index
        /// returns 1010, and an empty list rejects every index.
        /// </summary>
        private uint ValidateDeviceExist(uint idx)
        {
            uint status = 0;

            if (idx >= this.deviceInfoList.Count)
            {
                status = 1010;
            }
            return status;
        }
        /// <summary>
        /// Reads the PCI version of device idx from the cached list, not from the driver. In
        /// simulation no device is touched: 0 is returned and vdi_pciVer keeps the caller's value.
        /// </summary>
        public uint GetVdiPciVer(uint idx, ref uint vdi_pciVer)
        {
            uint result = 1101;

            // isSimulation is bridge-wide and is set by the latest GetSessionId, so that call
            // decides whether this query touches the device list at all.
            if (false == isSimulation)
            {
                try
                {
                    // Same on-demand enumeration as in the other device queries; a zero count
                    // triggers EnumerateDevices before the lookup.
                    if (0 == numPCIDevices)
                    {
                        uint tmp = 0;
                        EnumerateDevices(ref tmp);
                    }

                    result = ValidateDeviceExist(idx);

                    if (0 == result)
                    {
                        // Written only after the range check, so an invalid idx leaves vdi_pciVer
                        // unchanged and returns 1010.
                        vdi_pciVer = deviceInfoList[idx].PciVer;
                    }
                    return result;
                }
                catch (Exception e)
                {
                    HandleException(e);
                }
            }
            else
            {
                result = 0;
            }

            return result;
        }

        /// <summary>
        /// Reads the bus number cached for device idx by EnumerateDevices. The field is the same
        /// one GetDevPCIBus returns.
        /// </summary>
        public uint GetVdiBus(uint idx, ref uint vdiBus)
        {
            uint result = 1101;

            if (false == isSimulation)
            {
                try
                {
                    if (0 == numPCIDevices)
                    {
                        uint tmp = 0;
                        EnumerateDevices(ref tmp);
                    }

                    result = ValidateDeviceExist(idx);

                    if (0 == result)
                    {
                        // BusNum comes from the DeviceInfo built out of the driver's info
                        // structure at enumeration time. A later hardware change is only seen
                        // after re-enumeration.
                        vdiBus = deviceInfoList[idx].BusNum;
                    }
                    return result;
                }
                catch (Exception e)
                {
                    HandleException(e);
                }
            }
            else
            {
                result = 0;
            }

            return result;
        }
        /// <summary>
        /// Fills vdiDeviceId from the cached entry for device idx after the range check. In
        /// simulation, 0 is returned and the value is left unchanged.
        /// </summary>
        public uint GetVdiDeviceId(uint idx, ref uint vdiDeviceId)
        {
            uint result = 1101;

            if (false == isSimulation)
            {
                try
                {
                    if (0 == numPCIDevices)
                    {
                        uint tmp = 0;
                        EnumerateDevices(ref tmp);
                    }

                    result = ValidateDeviceExist(idx);

                    if (0 == result)
                    {
                        vdiDeviceId = deviceInfoList[idx].UniqueId;
                    }
                    return result;
                }
                catch (Exception e)
                {
                    HandleException(e);
                }
            }
            else
            {
                result = 0;
            }

            return result;
        }
        /// <summary>
        /// Reads the PCI function number cached for device idx. It shares its source field with
        /// GetDevPCIFunction.
        /// </summary>
        public uint GetVdiFunction(uint idx, ref uint vdiFunction)
        {
            uint result = 1101;

            if (false == isSimulation)
            {
                try
                {
                    if (0 == numPCIDevices)
                    {
                        uint tmp = 0;
                        EnumerateDevices(ref tmp);
                    }

                    result = ValidateDeviceExist(idx);

                    if (0 == result)
                    {
                        // Assigned only when ValidateDeviceExist returned 0. The try returns
                        // straight after, so the trailing return is reached only from the
                        // simulation branch or after an exception.
                        vdiFunction = deviceInfoList[idx].Function;
                    }
                    return result;
                }
                catch (Exception e)
                {
                    HandleException(e);
                }
            }
            else
            {
                result = 0;
            }

            return result;
        }
        /// <summary>
        /// Reads the slot cached for device idx, the same value GetDevSlot returns.
        /// </summary>
        public uint GetVdiSlot(uint idx, ref uint vdiSlot)
        {
            uint result = 1101;

            if (false == isSimulation)
            {
                try
                {
                    if (0 == numPCIDevices)
                    {
                        uint tmp = 0;
                        EnumerateDevices(ref tmp);
                    }

                    result = ValidateDeviceExist(idx);

                    if (0 == result)
                    {
                        vdiSlot = deviceInfoList[idx].Slot;
                    }
                    return result;
                }
                catch (Exception e)
                {
                    HandleException(e);
                }
            }
            else
            {
                result = 0;
            }

            return result;
        }
        /// <summary>
        /// Reads the unique id cached for device idx. In simulation it returns 0 and leaves
        /// vdiUniqueId as the caller passed it.
        /// </summary>
        public uint GetVdiUniqueId(uint idx, ref uint vdiUniqueId)
        {
            uint result = 1101;

            if (false == isSimulation)
            {
                try
                {
                    if (0 == numPCIDevices)
                    {
                        uint tmp = 0;
                        EnumerateDevices(ref tmp);
                    }

                    vdiUniqueId = deviceInfoList[idx].UniqueId;

                    result = 0;
                    return result;
                }
                catch (Exception e)
                {
                    HandleException(e);
                }
            }
            else
            {
                result = 0;
            }

            return result;
        }

        /// <summary>
        /// Reads the PCI vendor id cached for device idx, the same field GetDevVendorId reads.
        /// </summary>
        public uint GetVdiUniqueVendor(uint idx, ref uint vdiVendorId)
        {
            uint result = 1101;

            if (false == isSimulation)
            {
                try
                {
                    if (0 == numPCIDevices)
                    {
                        uint tmp = 0;
                        EnumerateDevices(ref tmp);
                    }

                    result = ValidateDeviceExist(idx);

                    if (0 == result)
                    {
                        vdiVendorId = deviceInfoList[idx].VendorId;
                    }
                    return result;
                }
                catch (Exception e)
                {
                    HandleException(e);
                }
            }
            else
            {
                result = 0;
            }

            return result;
        }

        /// <summary>
        /// Lets each driver family found by the latest EnumerateDevices finish its enumeration. A
        /// family with no devices is not called, so with no devices at all 0 is returned without
        /// any driver call.
        /// </summary>
        public uint FinishEnumerateDevices()
        {
            uint result = 0;

            try
            {
                // The counts come from the latest EnumerateDevices. Before any enumeration both
                // counts are zero, and neither driver is asked.
                if (numVesuviusDevices > 0)
                {
                    WD_Vesuvius_RetType ret = VesuviusDriverWrapper.WD_Vesuvius_FinishEnumerateDevices();

                    if (WD_Vesuvius_RetType.FINE == ret)
                    {
                        result = 0;
                    }
                    else
                    {
                        result = 1101;
                    }
                }

                if (numKrakatoaDevices > 0)
                {
                    // The Krakatoa wrapper uses its own return enum, in which NV_FINE means
                    // success, while the Vesuvius wrapper uses FINE.
                    WD_Driver_RetType ret = KrakatoaDriverWrapper.WD_Driver_FinishEnumerateDevices();

                    if (WD_Driver_RetType.NV_FINE == ret)
                    {
                        result = 0;
                    }
                    else
                    {
                        result = 1101;
                    }
                }

                return result;
            }
            catch (Exception e)
            {
                result = HandleException(e);
            }

            return result;
        }
        /// <summary>
        /// Reads the unique id of device id. The device query methods take this value as their
        /// index in the bridge-wide list, not as a driver index.
        /// </summary>
        public uint GetDevUniqueId(uint id, ref uint devUniqueId)
        {
            uint result = 1101;

            if (false == isSimulation)
            {
                try
                {
                    if (0 == numPCIDevices)
                    {
                        uint tmp = 0;
                        EnumerateDevices(ref tmp);
                    }

                    result = ValidateDeviceExist(id);

                    if (0 == result)
                    {
                        devUniqueId = deviceInfoList[id].UniqueId;
                    }
                    return result;
                }
                catch (Exception e)
                {
                    HandleException(e);
                }
            }
            else
            {
                result = 0;
            }

            return result;
        }
        /// <summary>
        /// Repacks a bit-packed serial number into the decimal digits MM NN HHHH. Example: num = (3
        /// &lt;&lt; 20) | (12 &lt;&lt; 14) | 42 = 3342378 gives HH 42, NN 12 and MM 3, the string
        /// "03120042", and the result 3120042, in which the leading zero of MM is lost.
        /// </summary>
        private uint GetAppropriateUintSerialNum(uint num)
        {
            string sResult = "";
            uint result = 0;

            // In simulation no hardware value exists, so 0 is returned before any decoding takes
            // place.
            if (true == isSimulation)
            {
                sResult = "NA";
                result = 0;
                return result;
            }

            try
            {
                // Takes the low 14 bits, so HH ranges from 0 to 16383. Values above 9999 widen the
                // four-digit field to five digits in the string.
                uint HH = num & 0x3FFF;
                // Takes the six bits 14 to 19 and shifts them down by 14, giving a range of 0 to
                // 63.
                uint NN = (num & 0xFC000) >> (4+10);
                // Takes the five bits 20 to 24 and shifts them down, giving a range of 0 to 31.
                uint MM = (num & (0x1F << 20)) >> 20;
                uint F = num >> (5+20);
                char c = Convert.ToChar(F);

                // Zero-padded decimal fields: 42 becomes "0042" and 3 becomes "03", so the digits
                // sit at fixed places when the fields are joined.
                string HHStr = HH.ToString("0000");
                string NNStr = NN.ToString("00");
                string MMStr = MM.ToString("00");

                // Field order in the string is MM, then NN, then HH, which is not the order in
                // which the bits are packed.
                sResult = MMStr + NNStr + HHStr;
                // Parsed with the invariant culture. The largest possible string, "316316383",
                // still fits in a uint, so the conversion cannot overflow.
                result = Convert.ToUInt32(sResult, CultureInfo.InvariantCulture);
            }
            catch (Exception e)
            {
                throw e;
            }

            return result;
	    }
        /// <summary>
        /// Returns the serial number in the decoded decimal form produced by
        /// GetAppropriateUintSerialNum, not the raw field held in the device list.
        /// </summary>
        public uint GetDevSerialNumber(uint id, ref uint devSerialNum)
        {
            uint result = 0x63;

            if (false == isSimulation)
            {
                try
                {
                    if (0 == numPCIDevices)
                    {
                        uint tmp = 0;
                        EnumerateDevices(ref tmp);
                    }

                    result = ValidateDeviceExist(id);

                    if (0 == result)
                    {
                        // The raw packed value is read first and then replaced in place by its
                        // decoded form.
                        devSerialNum = deviceInfoList[id].SerialNumber;
                        devSerialNum = GetAppropriateUintSerialNum(devSerialNum);
                    }
                    return result;
                }
                catch (Exception e)
                {
                    HandleException(e);
                }
            }
            else
            {
                result = 0;
            }

            return result;
        }
        /// <summary>
        /// Reads the geographical address cached for device id after the range check. In simulation
        /// it returns 0 without touching the value.
        /// </summary>
        public uint GetDevGeographicalAddress(uint id, ref uint devGeographicalAddress)
        {
            uint result = 0x63;
            if (false == isSimulation)
            {
                try
                {
                    if (0 == numPCIDevices)
                    {
                        uint tmp = 0;
                        EnumerateDevices(ref tmp);
                    }

                    result = ValidateDeviceExist(id);
                    if (0 == result)
                    {
                        devGeographicalAddress = deviceInfoList[id].GeographicalAddress;
                    }
                    return result;
                }
                catch (Exception e)
                {
                    HandleException(e);
                }
            }
            else
            {
                result = 0;
            }
            return result;
        }
        /// <summary>
        /// Reads the PCI vendor id of device id from the enumeration cache.
        /// </summary>
        public uint GetDevVendorId(uint id, ref uint devVendorId)
        {
            uint result = 0x63;
            if (false == isSimulation)
            {
                try
                {
                    if (0 == numPCIDevices)
                    {
                        uint tmp = 0;
                        EnumerateDevices(ref tmp);
                    }

                    result = ValidateDeviceExist(id);

                    if (0 == result)
                    {
                        devVendorId = deviceInfoList[id].VendorId;
                    }
                    return result;
                }
                catch (Exception e)
                {
                    HandleException(e);
                }
            }
            else
            {
                result = 0;
            }

            return result;
        }
        /// <summary>
        /// Reads the subsystem vendor id of device id, cached alongside the vendor id by
        /// EnumerateDevices.
        /// </summary>
        public uint GetDevSubSystemVendorId(uint id, ref uint subSystemVendorId)
        {
            uint result = 0x63;
            if (false == isSimulation)
            {
                try
                {
                    if (0 == numPCIDevices)
                    {
                        uint tmp = 0;
                        EnumerateDevices(ref tmp);
                    }

                    result = ValidateDeviceExist(id);

                    if (0 == result)
                    {
                        subSystemVendorId = deviceInfoList[id].SubSystemVendorId;
                    }
                    return result;
                }
                catch (Exception e)
                {
                    HandleException(e);
                }
            }
            else
            {
                result = 0;
            }

            return result;
        }
        /// <summary>
        /// Reads the PCI version of device id. The value is the same one GetVdiPciVer returns for
        /// that index.
        /// </summary>
        public uint GetDevPCIVer(uint id, ref uint pciVer)
        {
            uint result = 0x63;
            if (false == isSimulation)
            {
                try
                {
                    if (0 == numPCIDevices)
                    {
                        uint tmp = 0;
                        EnumerateDevices(ref tmp);
                    }

                    result = ValidateDeviceExist(id);

                    if (0 == result)
                    {
                        pciVer = deviceInfoList[id].PciVer;
                    }
                    return result;
                }
                catch (Exception e)
                {
                    HandleException(e);
                }
            }
            else
            {
                result = 0;
            }

            return result;
        }
        /// <summary>
        /// Reads the PCI bus number of device id from the cache.
        /// </summary>
        public uint GetDevPCIBus(uint id, ref uint pciBus)
        {
            uint result = 0x63;
            if (false == isSimulation)
            {
                try
                {
                    if (0 == numPCIDevices)
                    {
                        uint tmp = 0;
                        EnumerateDevices(ref tmp);
                    }

                    result = ValidateDeviceExist(id);

                    if (0 == result)
                    {
                        pciBus = deviceInfoList[id].BusNum;
                    }
                    return result;
                }
                catch (Exception e)
                {
                    HandleException(e);
                }
            }
            else
            {
                result = 0;
            }

            return result;
        }
        /// <summary>
        /// Reads the PCI function number of device id. The parameter name function is a plain
        /// identifier here.
        /// </summary>
        public uint GetDevPCIFunction(uint id, ref uint function)
        {
            uint result = 0x63;
            if (false == isSimulation)
            {
                try
                {
                    if (0 == numPCIDevices)
                    {
                        uint tmp = 0;
                        EnumerateDevices(ref tmp);
                    }

                    result = ValidateDeviceExist(id);

                    if (0 == result)
                    {
                        function = deviceInfoList[id].Function;
                    }
                    return result;
                }
                catch (Exception e)
                {
                    HandleException(e);
                }
            }
            else
            {
                result = 0;
            }

            return result;
        }
        /// <summary>
        /// Reads the MSI interrupt id cached for device id.
        /// </summary>
        public uint GetDevMsiId(uint id, ref uint interruptId)
        {
            uint result = 0x63;
            if (false == isSimulation)
            {
                try
                {
                    if (0 == numPCIDevices)
                    {
                        uint tmp = 0;
                        EnumerateDevices(ref tmp);
                    }

                    result = ValidateDeviceExist(id);

                    if (0 == result)
                    {
                        interruptId = deviceInfoList[id].MSiId;
                    }
                    return result;
                }
                catch (Exception e)
                {
                    HandleException(e);
                }
            }
            else
            {
                result = 0;
            }

            return result;
        }
        /// <summary>
        /// Reads the maximum link transfer rate of device id. GetDevTransferRate reads the current
        /// rate from a separate field.
        /// </summary>
        public uint GetDevMaxTransferRate(uint id, ref uint transferRate)
        {
            uint result = 0x63;

            if (false == isSimulation)
            {
                try
                {
                    if (0 == numPCIDevices)
                    {
                        uint tmp = 0;
                        EnumerateDevices(ref tmp);
                    }

                    result = ValidateDeviceExist(id);

                    if (0 == result)
                    {
                        transferRate = deviceInfoList[id].MaxTransferRate;
                    }
                    return result;
                }
                catch (Exception e)
                {
                    HandleException(e);
                }
            }
            else
            {
                result = 0;
            }

            return result;
        }
        /// <summary>
        /// Reads the current transfer rate of device id, as it was cached at enumeration time.
        /// </summary>
        public uint GetDevTransferRate(uint id, ref uint transferReate)
        {
            uint result = 0x63;

            if (false == isSimulation)
            {
                try
                {
                    if (0 == numPCIDevices)
                    {
                        uint tmp = 0;
                        EnumerateDevices(ref tmp);
                    }

                    result = ValidateDeviceExist(id);

                    if (0 == result)
                    {
                        transferReate = deviceInfoList[id].TransferRate;
                    }
                    return result;
                }
                catch (Exception e)
                {
                    HandleException(e);
                }

            }
            else
            {
                result = 0;
            }

            return result;
        }
        /// <summary>
        /// Reads the maximum link width of device id. GetDevLinkWidth returns the width cached as
        /// current.
        /// </summary>
        public uint GetDevMaxLinkWidth(uint id, ref uint linkWidth)
        {
            uint result = 0x63;

            if (false == isSimulation)
            {
                try
                {
                    if (0 == numPCIDevices)
                    {
                        uint tmp = 0;
                        EnumerateDevices(ref tmp);
                    }

                    result = ValidateDeviceExist(id);

                    if (0 == result)
                    {
                        linkWidth = deviceInfoList[id].MaxLinkWidth;
                    }
                    return result;
                }
                catch (Exception e)
                {
                    HandleException(e);
                }
            }
            else
            {
                result = 0;
            }

            return result;
        }
        /// <summary>
        /// Reads the link width cached for device id. A device renegotiated after enumeration still
        /// shows the cached value until the next EnumerateDevices.
        /// </summary>
        public uint GetDevLinkWidth(uint id, ref uint linkWidth)
        {
            uint result = 0x63;

            if (false == isSimulation)
            {
                try
                {
                    if (0 == numPCIDevices)
                    {
                        uint tmp = 0;
                        EnumerateDevices(ref tmp);
                    }

                    result = ValidateDeviceExist(id);

                    if (0 == result)
                    {
                        linkWidth = deviceInfoList[id].LinkWidth;
                    }
                    return result;
                }
                catch (Exception e)
                {
                    HandleException(e);
                }
            }
            else
            {
                result = 0;
            }

            return result;
        }
        
		/// <summary>
		/// Reads the firmware revision of device id. GetFirmwareOldestCompatibleRev gives the
		/// companion lower bound.
		/// </summary>
		public uint GetFirmwareRev(uint id, ref uint rev)
        {
            uint result = 0x63;

            
            if (false == isSimulation)
            {
                try
                {
                    if (0 == numPCIDevices)
                    {
                        uint tmp = 0;
                        EnumerateDevices(ref tmp);
                    }

                    result = ValidateDeviceExist(id);

                    if (0 == result)
                    {
                        rev = deviceInfoList[id].FirmwareRev;
                    }
                    return result;
                }
                catch (Exception e)
                {
                    HandleException(e);
                }
            }
            else
            {
                result = 0;
            }

            return result;
        }
        /// <summary>
        /// Reads the oldest compatible firmware revision cached for device id.
        /// </summary>
        public uint GetFirmwareOldestCompatibleRev(uint id, ref uint rev)
        {
            uint result = 0x63;


            if (false == isSimulation)
            {
                try
                {
                    if (0 == numPCIDevices)
                    {
                        uint tmp = 0;
                        EnumerateDevices(ref tmp);
                    }

                    result = ValidateDeviceExist(id);

                    if (0 == result)
                    {
                        rev = deviceInfoList[id].FirmwareOldestCompatibleRev;
                    }
                    return result;
                }
                catch (Exception e)
                {
                    HandleException(e);
                }
            }
            else
            {
                result = 0;
            }

            return result;
        }   
        /// <summary>
        /// Reads the FPGA revision of device id.
        /// </summary>
        public uint GetFpgaRev(uint id, ref uint rev)
        {
            uint result = 0x63;

            if (false == isSimulation)
            {
                try
                {
                    if (0 == numPCIDevices)
                    {
                        uint tmp = 0;
                        EnumerateDevices(ref tmp);
                    }

                    result = ValidateDeviceExist(id);

                    if (0 == result)
                    {
                        rev = deviceInfoList[id].FPGARev;
                    }
                    return result;
                }
                catch (Exception e)
                {
                    HandleException(e);
                }
            }
            else
            {
                result = 0;
            }

            return result;
        }
        /// <summary>
        /// Reads the oldest compatible FPGA revision of device id.
        /// </summary>
        public uint GetFpgaOldestCompatibleRev(uint id, ref uint rev)
        {
            uint result = 0x63;

            if (false == isSimulation)
            {
                try
                {
                    if (0 == numPCIDevices)
                    {
                        uint tmp = 0;
                        EnumerateDevices(ref tmp);
                    }

                    result = ValidateDeviceExist(id);

                    if (0 == result)
                    {
                        rev = deviceInfoList[id].FPGAOldestCompatibleRev;
                    }
                    return result;
                }
                catch (Exception e)
                {
                    HandleException(e);
                }
            }
            else
            {
                result = 0;
            }

            return result;
        }
        /// <summary>
        /// Reads the hardware revision of device id from the enumeration cache.
        /// </summary>
        public uint GetHardwareRev(uint id, ref uint rev)
        {
            uint result = 0x63;

            if (false == isSimulation)
            {
                try
                {
                    if (0 == numPCIDevices)
                    {
                        uint tmp = 0;
                        EnumerateDevices(ref tmp);
                    }

                    result = ValidateDeviceExist(id);

                    if (0 == result)
                    {
                        rev = deviceInfoList[id].HardwareRev;
                    }
                    return result;
                }
                catch (Exception e)
                {
                    HandleException(e);
                }
            }
            else
            {
                result = 0;
            }

            return result;
        }
        /// <summary>
        /// Reads the oldest compatible hardware revision of device id.
        /// </summary>
        public uint GetHardwareOldestCompatibleRev(uint id, ref uint rev)
        {
            uint result = 0x63;

            if (false == isSimulation)
            {
                try
                {
                    if (0 == numPCIDevices)
                    {
                        uint tmp = 0;
                        EnumerateDevices(ref tmp);
                    }

                    result = ValidateDeviceExist(id);

                    if (0 == result)
                    {
                        rev = deviceInfoList[id].HardwareOldestCompatibleRev;
                    }
                    return result;
                }
                catch (Exception e)
                {
                    HandleException(e);
                }
            }
            else
            {
                result = 0;
            }

            return result;
        }
        /// <summary>
        /// Reads the hardware calibration revision of device id. The calibration timestamp is read
        /// per session through the GetHardwareCal getters instead.
        /// </summary>
        public uint GetHardwareCalRev(uint id, ref uint rev)
        {
            uint result = 0x63;

            if (false == isSimulation)
            {
                try
                {
                    if (0 == numPCIDevices)
                    {
                        uint tmp = 0;
                        EnumerateDevices(ref tmp);
                    }

                    result = ValidateDeviceExist(id);

                    if (0 == result)
                    {
                        rev = deviceInfoList[id].HardwareCalRev;
                    }
                    return result;
                }
                catch (Exception e)
                {
                    HandleException(e);
                }
            }
            else
            {
                result = 0;
            }

            return result;
        }
        /// <summary>
        /// Reads the oldest compatible hardware calibration revision of device id.
        /// </summary>
        public uint GetHardwareCalOldestCompatibleRev(uint id, ref uint rev)
        {
            uint result = 0x63;

            if (false == isSimulation)
            {
                try
                {
                    if (0 == numPCIDevices)
                    {
                        uint tmp = 0;
                        EnumerateDevices(ref tmp);
                    }

                    result = ValidateDeviceExist(id);

                    if (0 == result)
                    {
                        rev = deviceInfoList[id].HardwareCalOldestCompatibleRev;
                    }
                    return result;
                }
                catch (Exception e)
                {
                    HandleException(e);
                }
            }
            else
            {
                result = 0;
            }

            return result;
        }
        /// <summary>
        /// Reads the PCI device id of device id. The parameter id is the bridge index, while devId
        /// receives the device identifier.
        /// </summary>
        public uint GetDevId(uint id, ref uint devId)
        {
            uint result = 0x63;

            if (false == isSimulation)
            {
                try
                {
                    if (0 == numPCIDevices)
                    {
                        uint tmp = 0;
                        EnumerateDevices(ref tmp);
                    }

                    result = ValidateDeviceExist(id);

                    if (0 == result)
                    {
                        devId = deviceInfoList[id].DeviceId;
                    }
                    return result;
                }
                catch (Exception e)
                {
                    HandleException(e);
                }
            }
            else
            {
                result = 0;
            }

            return result;
        }
        /// <summary>
        /// Reads the subsystem device id of device id into devId.
        /// </summary>
        public uint GetDevSubSystemId(uint id, ref uint devId)
        {
            uint result = 0x63;


            if (false == isSimulation)
            {
                try
                {
                    if (0 == numPCIDevices)
                    {
                        uint tmp = 0;
                        EnumerateDevices(ref tmp);
                    }

                    result = ValidateDeviceExist(id);

                    if (0 == result)
                    {
                        devId = deviceInfoList[id].SubSystemDeviceId;
                    }
                    return result;
                }
                catch (Exception e)
                {
                    HandleException(e);
                }
            }
            else
            {
                result = 0;
            }

            return result;
        }
        /// <summary>
        /// Reads the slot cached for device id.
        /// </summary>
        public uint GetDevSlot(uint id, ref uint slot)
        {
            uint result = 0x63;

            if (false == isSimulation)
            {
                try
                {
                    if (0 == numPCIDevices)
                    {
                        uint tmp = 0;
                        EnumerateDevices(ref tmp);
                    }

                    result = ValidateDeviceExist(id);

                    if (0 == result)
                    {
                        slot = deviceInfoList[id].Slot;
                    }
                    return result;
                }
                catch (Exception e)
                {
                    HandleException(e);
                }
            }
            else
            {
                result = 0;
            }

            return result;
        }

        /// <summary>
        /// Copies six base address entries of device id into pciBarAddress. The loop count is fixed
        /// at six and barAddrLength is not read, so the caller's array must hold at least six
        /// elements.
        /// </summary>
        public uint GetPciBarAddress(uint id, uint[] pciBarAddress, uint barAddrLength)
        {
            uint result = 0x63;

            if (false == isSimulation)
            {
                try
                {
                    if (0 == numPCIDevices)
                    {
                        uint tmp = 0;
                        EnumerateDevices(ref tmp);
                    }

                    result = ValidateDeviceExist(id);

                    if (0 == result)
                    {
                        // Six entries are copied from the cached PciBarAddr array, index for
                        // index.
                        for (int i = 0; i < 6; i++)
                        {
                            pciBarAddress[i] = deviceInfoList[id].PciBarAddr[i];
                        }
                    }
                    return result;
                }
                catch (Exception e)
                {
                    HandleException(e);
                }
            }
            else
            {
                result = 0;
            }

            return result;
        }

        /// <summary>
        /// Copies six BAR sizes of device id into pciBarSize. As with the addresses, the array must
        /// hold at least six elements whatever barSizeLength says.
        /// </summary>
        public uint GetPciBarSize(uint id, uint[] pciBarSize, uint barSizeLength)
        {
            uint result = 0x63;

            if (false == isSimulation)
            {
                try
                {
                    if (0 == numPCIDevices)
                    {
                        uint tmp = 0;
                        EnumerateDevices(ref tmp);
                    }

                    result = ValidateDeviceExist(id);

                    if (0 == result)
                    {
                        for (int i = 0; i < 6; i++)
                        {
                            pciBarSize[i] = deviceInfoList[id].PciBarSize[i];
                        }
                    }
                    return result;
                }
                catch (Exception e)
                {
                    HandleException(e);
                }
            }
            else
            {
                result = 0;
            }

            return result;
        }
        /// <summary>
        /// returns true if complete flag is set true from the server, false otherwise
        /// </summary>
        /// <param name="sessionId">
        /// handle to session
        /// </param>
        /// <param name="waitTime">
        /// Time (in milliseconds) to wait before returning False.
        /// </param>
        public uint GetRegenerateWholeSweepCompleteFlag(uint sessionId, int waitTime, ref Boolean completeFlag)
        {
            uint status = 0;
            try
            {
                status = ValidateSession(sessionId);
                if (status == 0)
                {
                    // The waiting happens inside the session: completeFlag is whatever
                    // WaitForRegenerateWholeSweepComplete returns within waitTime milliseconds.
                    // GetSweepCompleteFlag is one caller that marks completion on the session.
                    completeFlag = SessionList[sessionId].WaitForRegenerateWholeSweepComplete(waitTime);
                }
            }
            catch (Exception e)
            {
                status = HandleException(e);
            }
            return status;
        }
                /// <summary>
        /// This is to write the serial number of form xxxxHH NNMM xxxx (32 characters) to the VNA.  Only 4-9 is retained.  The serial number that can be written to the VNA
        /// has to match what the VNA expects as format.
        /// </summary>        
        /// <param name="sessionId">
        /// Session ID of the instance.
        /// </param>
        /// <param name="serialnum">
        /// Contains serial number in string format with the structure previously specified.
        /// </param>
        public uint WriteSerialNum(uint sessionId, string serialNum)
        {
            uint status = 0;

            // Validation runs outside the try block. An unknown session, or one with a power
            // calibration running, returns its code directly and sends no commit.
            status = ValidateSessionAndMeasureState(sessionId);
            if (status == 0)
            {
                try
                {
                    // Checking the format of serialNum is left to SystemControl. A rejection
                    // arrives as an exception and becomes a status.
                    SessionList[sessionId].SystemControl.WriteSerialNumber(serialNum);
                }
                catch (Exception e)
                {
                    status = HandleException(e);
                }
                finally
                {
                    // This finally is entered only after validation has passed, so a commit
                    // follows every attempted write, whether it succeeded or not.
                    SessionList[sessionId].SendCommit();
                }
            }
            return status;
        }

        //Private method
        //This method is purely to get information. This is because Vesuvius does not physically use a Timestamp
        //per se, as compared to Krakatoa.
        private ITimeStamp GetHardwareCalTimestamp(ISessionObj sessionObj)
        {
            // Each product keeps its hardware calibration under a different node of
            // Diagnostics.HardwareCal, and the caller gets one ITimeStamp either way.
            ITimeStamp timestamp = null;

            switch (sessionObj.ProductName)
            {
                case NIVNAProduct.Vesuvius:
                    timestamp = sessionObj.SystemControl.Diagnostics.HardwareCal.VesuviusCal.HardwareCalTimeStamp;
                    break;
                case NIVNAProduct.Krakatoa:
                    timestamp = sessionObj.SystemControl.Diagnostics.HardwareCal.KrakatoaCal.HardwareCalTimeStamp;
                    break;
                default:
                    // A session whose product is neither Vesuvius nor Krakatoa gets a
                    // VNAArgumentException. The calling getter turns it into RC_VNA_EXCEPTION_BASE
                    // plus enumTechnicalNotFoundException.
                    throw new VNAArgumentException(ExceptionEnum.enumTechnicalNotFoundException, "Model does not exist.", "Not Available");
            }

            return timestamp;
        }

        /// <summary>
        /// Gets the year of the hardware calibration.
        /// </summary>
        /// <param name="sessionId">
        /// Session ID of the instance.
        /// </param>
        /// <param name="year">
        /// The return value is returned in this.
        /// </param>
        public uint GetHardwareCalYear(uint sessionId, ref uint year)
        {
            uint ret = 0;
            try
            {
                ret = ValidateSession(sessionId);

                if (ret == 0)
                {
                    // The timestamp is looked up again on each getter call. Reading year, month
                    // and day therefore takes separate calls, each of which walks the session
                    // again.
                    year = GetHardwareCalTimestamp(SessionList[sessionId]).Year;
                }
            }
            catch (Exception e)
            {
                ret = HandleException(e);
            }
            return ret;
        }
        /// <summary>
        /// Gets the month of the hardware calibration.
        /// </summary>
        /// <param name="sessionId">
        /// Session ID of the instance.
        /// </param>
        /// <param name="month">
        /// The return value is returned in this.
        /// </param>
        public uint GetHardwareCalMonth(uint sessionId, ref uint month)
        {
            uint ret = 0;
            try
            {
                ret = ValidateSession(sessionId);

                if (ret == 0)
                {
                    // Month of the same per-product timestamp that supplies the year. It is
                    // written only when the session is valid.
                    month = GetHardwareCalTimestamp(SessionList[sessionId]).Month;
                }
            }
            catch (Exception e)
            {
                ret = HandleException(e);
            }
            return ret;
        }
        /// <summary>
        /// Gets the Day(date) of the hardware calibration.
        /// </summary>
        /// <param name="sessionId">
        /// Session ID of the instance.
        /// </param>
        /// <param name="day">
        /// The return value is returned in this.
        /// </param>
        public uint GetHardwareCalDay(uint sessionId, ref uint day)
        {
            uint ret = 0;
            try
            {
                ret = ValidateSession(sessionId);

                if (ret == 0)
                {
                    // The day of the month is held in the Date member of ITimeStamp.
                    day = GetHardwareCalTimestamp(SessionList[sessionId]).Date;
                }
            }
            catch (Exception e)
            {
                ret = HandleException(e);
            }
            return ret;
        }
        /// <summary>
        /// Gets the hour of the hardware calibration.
        /// </summary>
        /// <param name="sessionId">
        /// Session ID of the instance.
        /// </param>
        /// <param name="hour">
        /// The return value is returned in this.
        /// </param>
        public uint GetHardwareCalHour(uint sessionId, ref uint hour)
        {
            uint ret = 0;
            try
            {
                ret = ValidateSession(sessionId);

                if (ret == 0)
                {
                    // Hour of the hardware calibration, taken from the same timestamp as the other
                    // parts.
                    hour = GetHardwareCalTimestamp(SessionList[sessionId]).Hour;
                }
            }
            catch (Exception e)
            {
                ret = HandleException(e);
            }
            return ret;
        }
        /// <summary>
        /// Gets the minute of the hardware calibration.
        /// </summary>
        /// <param name="sessionId">
        /// Session ID of the instance.
        /// </param>
        /// <param name="minute">
        /// The return value is returned in this.
        /// </param>
        public uint GetHardwareCalMinute(uint sessionId, ref uint minute)
        {
            uint ret = 0;
            try
            {
                ret = ValidateSession(sessionId);

                if (ret == 0)
                {
                    // Minute of the hardware calibration timestamp.
                    minute = GetHardwareCalTimestamp(SessionList[sessionId]).Minute;
                }
            }
            catch (Exception e)
            {
                ret = HandleException(e);
            }
            return ret;
        }
        /// <summary>
        /// Gets the second of the hardware calibration.
        /// </summary>
        /// <param name="sessionId">
        /// Session ID of the instance.
        /// </param>
        /// <param name="second">
        /// The return value is returned in this.
        /// </param>
        public uint GetHardwareCalSecond(uint sessionId, ref uint second)
        {
            uint ret = 0;
            try
            {
                ret = ValidateSession(sessionId);

                if (ret == 0)
                {
                    // Second of the hardware calibration timestamp.
                    second = GetHardwareCalTimestamp(SessionList[sessionId]).Second;
                }
            }
            catch (Exception e)
            {
                ret = HandleException(e);
            }
            return ret;
        }
        /// <summary>
        /// Gets the temperature of when the hardware calibration was done in celcius.
        /// </summary>
        /// <param name="sessionId">
        /// Session ID of the instance.
        /// </param>
        /// <param name="temp">
        /// The return value is returned in this.
        /// </param>
        public uint GetHardwareCalTemperatureInCelcius(uint sessionId, ref float temp)
        {
            uint ret = 0;
            try
            {
                ret = ValidateSession(sessionId);

                if (ret == 0)
                {
                    // The raw temperature is first copied into temp and then scaled in place.
                    temp = GetHardwareCalTimestamp(SessionList[sessionId]).Temperature;
                    // The stored value is in hundredths of a degree, so 2534 becomes 25.34 degrees
                    // Celsius.
                    temp = (temp / 100);
                }
            }
            catch (Exception e)
            {
                ret = HandleException(e);
            }
            return ret;
        }

        #region Sessions, validation and devices

        /// <summary>
        /// Open sessions by id. Only GetSessionId adds entries and only CloseSession removes them.
        /// </summary>
        private Dictionary<uint, ISessionObj> sessionList = new Dictionary<uint, ISessionObj>();
        /// <summary>
        /// The highest id handed out so far. It only grows, so an id is never reused after
        /// CloseSession.
        /// </summary>
        private uint lastSessionId = 0;
        /// <summary>
        /// A bridge-wide flag that each GetSessionId call overwrites. The device queries read it,
        /// so the latest session's setting decides whether they touch the device list.
        /// </summary>
        private bool isSimulation = false;

        /// <summary>
        /// Devices from EnumerateDevices, keyed by bridge index: the Vesuvius devices first, then
        /// the Krakatoa ones.
        /// </summary>
        private Dictionary<uint, DeviceInfo> deviceInfoList = new Dictionary<uint, DeviceInfo>();
        /// <summary>
        /// Total number of devices. Zero is treated as not yet enumerated and triggers
        /// EnumerateDevices on the next device query.
        /// </summary>
        private uint numPCIDevices = 0;
        /// <summary>
        /// Also the offset between a bridge index and a Krakatoa driver index, as GetDeviceInfo
        /// uses it.
        /// </summary>
        private uint numVesuviusDevices = 0;
        /// <summary>
        /// Read by FinishEnumerateDevices to decide whether the Krakatoa driver must be finished.
        /// </summary>
        private uint numKrakatoaDevices = 0;

        /// <summary>
        /// Read-only access to the session dictionary; callers index it after validation.
        /// </summary>
        private Dictionary<uint, ISessionObj> SessionList
        {
            get { return sessionList; }
        }

        /// <summary>
        /// Opens a session on one device, or a simulated one, and returns its id in sessionId.
        /// Ids start at 1 and are never given twice.
        /// </summary>
        /// <param name="deviceId">Unique id of the device, as GetDevUniqueId gives it.</param>
        /// <param name="productId">0x74D5 for Vesuvius, 0x75EF for Krakatoa.</param>
        public uint GetSessionId(uint deviceId, uint productId, string key, uint serialNum, uint slot, bool isSimulation, ref uint sessionId)
        {
            uint status = 0;

            try
            {
                // Set before the session is built, so the flag changes even if the SessionObject
                // constructor throws.
                this.isSimulation = isSimulation;
                // The new id is stored in lastSessionId only after SessionObject is built, so a
                // failing constructor does not use up an id. Example: with lastSessionId 4, the
                // next id is 5.
                uint newSessionId = lastSessionId + 1;
                ISessionObj session = new SessionObject(deviceId, productId, newSessionId, key, serialNum, slot, isSimulation);
                lastSessionId = newSessionId;
                // Add throws on a duplicate key, which cannot happen here while ids only grow.
                sessionList.Add(newSessionId, session);
                // sessionId is written only on success. On failure it keeps the caller's value and
                // the status is non-zero.
                sessionId = newSessionId;
            }
            catch (Exception e)
            {
                status = HandleException(e);
            }
            return status;
        }

        /// <summary>
        /// Closes the session: the device is released and the id is no longer valid.
        /// </summary>
        public uint CloseSession(uint sessionId)
        {
            uint status = 0;

            try
            {
                status = ValidateSession(sessionId);
                if (status == 0)
                {
                    // The entry is removed before Dispose runs, so the id is invalid from here on
                    // even if disposal throws.
                    ISessionObj session = sessionList[sessionId];
                    sessionList.Remove(sessionId);
                    ((IDisposable)session).Dispose();
                }
            }
            catch (Exception e)
            {
                status = HandleException(e);
            }
            return status;
        }

        /// <summary>
        /// Membership in sessionList is the whole test, and the result is RC_OK or
        /// RC_INVALID_SESSION.
        /// </summary>
        private uint ValidateSession(uint sessionId)
        {
            return sessionList.ContainsKey(sessionId) ? (uint)BridgeResultCodeList.RC_OK : (uint)BridgeResultCodeList.RC_INVALID_SESSION;
        }

        /// <summary>
        /// Gives the product of a valid session. For an unknown id it gives Unassigned, which
        /// ValidatePortNumberInput also rejects.
        /// </summary>
        public uint ValidateSession(uint sessionId, out NIVNAProduct product)
        {
            uint status = ValidateSession(sessionId);

            product = (status == 0) ? sessionList[sessionId].ProductName : NIVNAProduct.Unassigned;
            return status;
        }

        /// <summary>
        /// Checks the session and the port together for requests that carry a port argument. A bad
        /// session is reported before a bad port.
        /// </summary>
        public uint ValidateSession(uint sessionId, short portNumber, out NIVNAProduct product)
        {
            uint status = ValidateSession(sessionId, out product);

            if (status == 0)
            {
                status = ValidatePortNumberInput(product, portNumber);
            }
            return status;
        }

        /// <summary>
        /// A serial number is written only while no power calibration is measuring.
        /// </summary>
        private uint ValidateSessionAndMeasureState(uint sessionId)
        {
            uint status = ValidateSession(sessionId);

            // PowerCalInProgress is read only for a known session; the && keeps the dictionary
            // lookup from throwing.
            if (status == 0 && sessionList[sessionId].PowerCalInProgress)
            {
                status = (uint)BridgeResultCodeList.RC_MEASUREMENT_IN_PROGRESS;
            }
            return status;
        }

        /// <summary>
        /// Converts a host trace number to TraceEnum for time-domain calls. traceId defaults to
        /// Trace1 and is only meaningful when status is 0; a trace number the converter does not
        /// map gives RC_INVALID_TRACE.
        /// </summary>
        private uint ValidateSessionTraceForTimeDomain(uint sessionId, uint traceNum, out MTEnum.TraceEnum traceId)
        {
            traceId = MTEnum.TraceEnum.Trace1;
            uint status = ValidateSession(sessionId);

            if (status == 0 && !ConversionFunctions.GetAppropriateTraceNumEnum(traceNum, ref traceId))
            {
                status = (uint)BridgeResultCodeList.RC_INVALID_TRACE;
            }
            return status;
        }

        /// <summary>
        /// Both products have ports 1 and 2.
        /// </summary>
        private uint ValidatePortNumberInput(NIVNAProduct product, short portNumber)
        {
            MTEnum.PortNumberEnum port = MTEnum.PortNumberEnum.NVNA_Unassigned;

            // Unassigned means the session lookup failed. Any port number the converter does not
            // map gives RC_INVALID_PORT.
            if (product == NIVNAProduct.Unassigned || !ConversionFunctions.GetAppropriatePortNumberEnum((uint)portNumber, ref port))
            {
                return (uint)BridgeResultCodeList.RC_INVALID_PORT;
            }
            return (uint)BridgeResultCodeList.RC_OK;
        }

        /// <summary>
        /// Checks the session, then that the string (a path or a port name) is not empty.
        /// </summary>
        private uint isValidString(string value, uint sessionId)
        {
            uint status = ValidateSession(sessionId);

            // IsNullOrEmpty rejects null and the empty string but lets a whitespace-only string
            // through to the callee.
            if (status == 0 && String.IsNullOrEmpty(value))
            {
                status = (uint)eRetCode.INST_SET_PORT_FAILED;
            }
            return status;
        }

        /// <summary>
        /// Turns an exception into the status returned to the host. A middle-tier exception gives
        /// RC_VNA_EXCEPTION_BASE plus its ExceptionEnum; anything else gives RC_GENERAL_ERROR.
        /// </summary>
        private uint HandleException(Exception e)
        {
            // The type tests run in order. Because every unvalidated SessionList lookup throws
            // KeyNotFoundException, an unknown id passed to a handler wrapper surfaces as
            // RC_GENERAL_ERROR rather than RC_INVALID_SESSION.
            if (e is VNAArgumentException)
            {
                return (uint)BridgeResultCodeList.RC_VNA_EXCEPTION_BASE + (uint)((VNAArgumentException)e).ExceptionType;
            }
            if (e is VNASystemException)
            {
                return (uint)BridgeResultCodeList.RC_VNA_EXCEPTION_BASE + (uint)((VNASystemException)e).ExceptionType;
            }
            return (uint)BridgeResultCodeList.RC_GENERAL_ERROR;
        }

        /// <summary>
        /// Lists the devices of both driver wrappers, Vesuvius first, into deviceInfoList and
        /// returns their number in count.
        /// </summary>
        public uint EnumerateDevices(ref uint count)
        {
            uint status = 0;

            try
            {
                // Cleared first, so that a new enumeration replaces the list rather than appending
                // to it.
                deviceInfoList.Clear();
                numVesuviusDevices = 0;
                numKrakatoaDevices = 0;
                // The driver writes the count into numVesuviusDevices, and the loop then walks
                // driver indices 0 up to that count.
                VesuviusDriverWrapper.WD_Vesuvius_EnumerateDevices(ref numVesuviusDevices);
                for (uint i = 0; i < numVesuviusDevices; i++)
                {
                    VesuviusDriverWrapper.WD_Vesuvius_Device_Info info = new VesuviusDriverWrapper.WD_Vesuvius_Device_Info();
                    VesuviusDriverWrapper.WD_Vesuvius_GetDeviceInfo(i, ref info);
                    // The key is the list size before insertion, which gives consecutive bridge
                    // indices; with two Vesuvius devices they get keys 0 and 1.
                    deviceInfoList.Add((uint)deviceInfoList.Count, new DeviceInfo(info));
                }
                KrakatoaDriverWrapper.WD_Driver_EnumerateDevices(ref numKrakatoaDevices);
                for (uint i = 0; i < numKrakatoaDevices; i++)
                {
                    WD_Driver_Device_Info info = new WD_Driver_Device_Info();
                    KrakatoaDriverWrapper.WD_Driver_GetDeviceInfo(i, ref info);
                    // Krakatoa devices continue the numbering. With two Vesuvius devices and one
                    // Krakatoa device, the Krakatoa one gets key 2, which GetDeviceInfo maps back
                    // to driver index 0.
                    deviceInfoList.Add((uint)deviceInfoList.Count, new DeviceInfo(info));
                }
                // The total is written only after both loops finish. It is the value that the
                // on-demand checks in the device queries test against zero.
                numPCIDevices = (uint)deviceInfoList.Count;
                count = numPCIDevices;
            }
            catch (Exception e)
            {
                status = HandleException(e);
            }
            return status;
        }

        #endregion

        // Wrappers for handler methods that no other BridgeClass method reached, in the pattern of
        // BridgeClass.HandlerWrappers.cs: the handler's code is returned, an exception becomes a
        // status through HandleException, and SendCommit runs in finally.
        #region SegmentedSweep Functions

        /// <summary>
        /// Turns CW mode of one segment on or off, in the table by frequency (FreqOrIndex 0) or by
        /// index (1).
        /// </summary>
        public uint SetFrequencyOrIndexBasedSegmentedSweepCWMode(uint sessionId, short segment, short FreqOrIndex, bool cwMode)
        {
            uint rc = (uint)BridgeResultCodeList.RC_OK;

            try
            {
                // SessionList[sessionId] is evaluated without a prior ValidateSession. An unknown
                // id raises KeyNotFoundException, which comes back as RC_GENERAL_ERROR, and the
                // finally then skips the commit.
                rc = SegmentedSweep.Instance().SetFrequencyOrIndexBasedSegmentedSweepCWMode(this, SessionList[sessionId], sessionId, segment, FreqOrIndex, cwMode);
            }
            catch (Exception ex)
            {
                rc = HandleException(ex);
            }
            finally
            {
                // Re-checked here because the session may be unknown; SendCommit is only ever
                // called on a session that exists.
                if (ValidateSession(sessionId) == 0)
                {
                    SessionList[sessionId].SendCommit();
                }
            }

            return (rc);
        }

        /// <summary>
        /// Reads the CW mode of one segment of the chosen table.
        /// </summary>
        public uint GetFrequencyOrIndexBasedSegmentedSweepCWMode(uint sessionId, short segment, short FreqOrIndex, ref bool cwMode)
        {
            uint rc = (uint)BridgeResultCodeList.RC_OK;

            try
            {
                // cwMode is passed by ref, so the handler writes it directly. When the handler
                // throws, it keeps whatever value had been written so far.
                rc = SegmentedSweep.Instance().GetFrequencyOrIndexBasedSegmentedSweepCWMode(this, SessionList[sessionId], sessionId, segment, FreqOrIndex, ref cwMode);
            }
            catch (Exception ex)
            {
                rc = HandleException(ex);
            }
            finally
            {
                if (ValidateSession(sessionId) == 0)
                {
                    SessionList[sessionId].SendCommit();
                }
            }

            return (rc);
        }

        /// <summary>
        /// Sets the span type of a segment (1 range, 2 step size); this also turns its CW mode off.
        /// </summary>
        public uint SetFrequencyOrIndexBasedSegmentedSweepVariableSpanType(uint sessionId, short segment, short FreqOrIndex, short spanType)
        {
            uint rc = (uint)BridgeResultCodeList.RC_OK;

            try
            {
                // rc starts as RC_OK but is always replaced, either by the handler's own code or
                // by the exception status.
                rc = SegmentedSweep.Instance().SetFrequencyOrIndexBasedSegmentedSweepVariableSpanType(this, SessionList[sessionId], sessionId, segment, FreqOrIndex, spanType);
            }
            catch (Exception ex)
            {
                rc = HandleException(ex);
            }
            finally
            {
                if (ValidateSession(sessionId) == 0)
                {
                    SessionList[sessionId].SendCommit();
                }
            }

            return (rc);
        }

        /// <summary>
        /// Reads the span type of a segment as 1 (range) or 2 (step size).
        /// </summary>
        public uint GetFrequencyOrIndexBasedSegmentedSweepVariableSpanType(uint sessionId, short segment, short FreqOrIndex, ref short spanType)
        {
            uint rc = (uint)BridgeResultCodeList.RC_OK;

            try
            {
                // The getter still ends with a commit in finally, just as the setters in this
                // region do.
                rc = SegmentedSweep.Instance().GetFrequencyOrIndexBasedSegmentedSweepVariableSpanType(this, SessionList[sessionId], sessionId, segment, FreqOrIndex, ref spanType);
            }
            catch (Exception ex)
            {
                rc = HandleException(ex);
            }
            finally
            {
                if (ValidateSession(sessionId) == 0)
                {
                    SessionList[sessionId].SendCommit();
                }
            }

            return (rc);
        }

        /// <summary>
        /// Sets F1 of a segment in Hz: the CW frequency in CW mode, the start frequency otherwise.
        /// </summary>
        public uint SetFrequencyOrIndexBasedSegmentedSweepFrequencyOne(uint sessionId, short segment, short FreqOrIndex, double f1Freq)
        {
            uint rc = (uint)BridgeResultCodeList.RC_OK;

            try
            {
                // FreqOrIndex selects the frequency-based or index-based table, as for every
                // segment call in this region; the bridge passes it through unchecked.
                rc = SegmentedSweep.Instance().SetFrequencyOrIndexBasedSegmentedSweepFrequencyOne(this, SessionList[sessionId], sessionId, segment, FreqOrIndex, f1Freq);
            }
            catch (Exception ex)
            {
                rc = HandleException(ex);
            }
            finally
            {
                if (ValidateSession(sessionId) == 0)
                {
                    SessionList[sessionId].SendCommit();
                }
            }

            return (rc);
        }

        /// <summary>
        /// Reads F1 of a segment in Hz, chosen by its CW mode as the setter does.
        /// </summary>
        public uint GetFrequencyOrIndexBasedSegmentedSweepFrequencyOne(uint sessionId, short segment, short FreqOrIndex, ref double f1Freq)
        {
            uint rc = (uint)BridgeResultCodeList.RC_OK;

            try
            {
                // this, the session object and the id are all handed over, so the handler gets
                // both the bridge and the session without another lookup.
                rc = SegmentedSweep.Instance().GetFrequencyOrIndexBasedSegmentedSweepFrequencyOne(this, SessionList[sessionId], sessionId, segment, FreqOrIndex, ref f1Freq);
            }
            catch (Exception ex)
            {
                rc = HandleException(ex);
            }
            finally
            {
                if (ValidateSession(sessionId) == 0)
                {
                    SessionList[sessionId].SendCommit();
                }
            }

            return (rc);
        }

        /// <summary>
        /// Sets F2 of a segment in Hz: the stop frequency or the step size, by its span type. A CW
        /// segment has no F2, and the handler's exception comes back as a status.
        /// </summary>
        public uint SetFrequencyOrIndexBasedSegmentedSweepFrequencyTwo(uint sessionId, short segment, short FreqOrIndex, double f2Freq)
        {
            uint rc = (uint)BridgeResultCodeList.RC_OK;

            try
            {
                // A CW segment makes the handler throw. The exception is turned into a status here
                // rather than reaching the host.
                rc = SegmentedSweep.Instance().SetFrequencyOrIndexBasedSegmentedSweepFrequencyTwo(this, SessionList[sessionId], sessionId, segment, FreqOrIndex, f2Freq);
            }
            catch (Exception ex)
            {
                rc = HandleException(ex);
            }
            finally
            {
                if (ValidateSession(sessionId) == 0)
                {
                    SessionList[sessionId].SendCommit();
                }
            }

            return (rc);
        }

        /// <summary>
        /// Reads F2 of a segment in Hz, by its span type; a CW segment gives a non-zero status.
        /// </summary>
        public uint GetFrequencyOrIndexBasedSegmentedSweepFrequencyTwo(uint sessionId, short segment, short FreqOrIndex, ref double f2Freq)
        {
            uint rc = (uint)BridgeResultCodeList.RC_OK;

            try
            {
                // f2Freq is left to the handler. For a CW segment the non-zero status is the
                // signal, and the value should not be read.
                rc = SegmentedSweep.Instance().GetFrequencyOrIndexBasedSegmentedSweepFrequencyTwo(this, SessionList[sessionId], sessionId, segment, FreqOrIndex, ref f2Freq);
            }
            catch (Exception ex)
            {
                rc = HandleException(ex);
            }
            finally
            {
                if (ValidateSession(sessionId) == 0)
                {
                    SessionList[sessionId].SendCommit();
                }
            }

            return (rc);
        }

        /// <summary>
        /// Sets the number of points of a segment, stored as given.
        /// </summary>
        public uint SetFrequencyOrIndexBasedSegmentedSweepNumberOfPoints(uint sessionId, short segment, short FreqOrIndex, int numPoints)
        {
            uint rc = (uint)BridgeResultCodeList.RC_OK;

            try
            {
                // numPoints is handed on as an int without any range check in the bridge.
                rc = SegmentedSweep.Instance().SetFrequencyOrIndexBasedSegmentedSweepNumberOfPoints(this, SessionList[sessionId], sessionId, segment, FreqOrIndex, numPoints);
            }
            catch (Exception ex)
            {
                rc = HandleException(ex);
            }
            finally
            {
                if (ValidateSession(sessionId) == 0)
                {
                    SessionList[sessionId].SendCommit();
                }
            }

            return (rc);
        }

        /// <summary>
        /// Reads the number of points of a segment.
        /// </summary>
        public uint GetFrequencyOrIndexBasedSegmentedSweepNumberOfPoints(uint sessionId, short segment, short FreqOrIndex, ref int numPoints)
        {
            uint rc = (uint)BridgeResultCodeList.RC_OK;

            try
            {
                // The point count comes back through ref from the handler call.
                rc = SegmentedSweep.Instance().GetFrequencyOrIndexBasedSegmentedSweepNumberOfPoints(this, SessionList[sessionId], sessionId, segment, FreqOrIndex, ref numPoints);
            }
            catch (Exception ex)
            {
                rc = HandleException(ex);
            }
            finally
            {
                if (ValidateSession(sessionId) == 0)
                {
                    SessionList[sessionId].SendCommit();
                }
            }

            return (rc);
        }

        /// <summary>
        /// Sets the IF bandwidth of a segment in Hz.
        /// </summary>
        public uint SetFrequencyOrIndexBasedSegmentedSweepIFBW(uint sessionId, short segment, short FreqOrIndex, double ifbw)
        {
            uint rc = (uint)BridgeResultCodeList.RC_OK;

            try
            {
                // The IF bandwidth in Hz is passed straight to the handler; no limits are checked
                // in the bridge.
                rc = SegmentedSweep.Instance().SetFrequencyOrIndexBasedSegmentedSweepIFBW(this, SessionList[sessionId], sessionId, segment, FreqOrIndex, ifbw);
            }
            catch (Exception ex)
            {
                rc = HandleException(ex);
            }
            finally
            {
                if (ValidateSession(sessionId) == 0)
                {
                    SessionList[sessionId].SendCommit();
                }
            }

            return (rc);
        }

        /// <summary>
        /// Reads the IF bandwidth of a segment in Hz.
        /// </summary>
        public uint GetFrequencyOrIndexBasedSegmentedSweepIFBW(uint sessionId, short segment, short FreqOrIndex, ref double ifbw)
        {
            uint rc = (uint)BridgeResultCodeList.RC_OK;

            try
            {
                // The bandwidth is read back by the handler into ifbw, and a commit follows as for
                // the setters.
                rc = SegmentedSweep.Instance().GetFrequencyOrIndexBasedSegmentedSweepIFBW(this, SessionList[sessionId], sessionId, segment, FreqOrIndex, ref ifbw);
            }
            catch (Exception ex)
            {
                rc = HandleException(ex);
            }
            finally
            {
                if (ValidateSession(sessionId) == 0)
                {
                    SessionList[sessionId].SendCommit();
                }
            }

            return (rc);
        }

        /// <summary>
        /// Sets the averaging factor of a segment.
        /// </summary>
        public uint SetFrequencyOrIndexBasedSegmentedSweepAveraging(uint sessionId, short segment, short FreqOrIndex, short numberofAverages)
        {
            uint rc = (uint)BridgeResultCodeList.RC_OK;

            try
            {
                // numberofAverages is a short, so the host cannot pass more than 32767 averages
                // through this call.
                rc = SegmentedSweep.Instance().SetFrequencyOrIndexBasedSegmentedSweepAveraging(this, SessionList[sessionId], sessionId, segment, FreqOrIndex, numberofAverages);
            }
            catch (Exception ex)
            {
                rc = HandleException(ex);
            }
            finally
            {
                if (ValidateSession(sessionId) == 0)
                {
                    SessionList[sessionId].SendCommit();
                }
            }

            return (rc);
        }

        /// <summary>
        /// Reads the averaging factor of a segment.
        /// </summary>
        public uint GetFrequencyOrIndexBasedSegmentedSweepAveraging(uint sessionId, short segment, short FreqOrIndex, ref short numberofAverages)
        {
            uint rc = (uint)BridgeResultCodeList.RC_OK;

            try
            {
                // The averaging factor returns through ref; the wrapper only adds exception
                // handling and the commit.
                rc = SegmentedSweep.Instance().GetFrequencyOrIndexBasedSegmentedSweepAveraging(this, SessionList[sessionId], sessionId, segment, FreqOrIndex, ref numberofAverages);
            }
            catch (Exception ex)
            {
                rc = HandleException(ex);
            }
            finally
            {
                if (ValidateSession(sessionId) == 0)
                {
                    SessionList[sessionId].SendCommit();
                }
            }

            return (rc);
        }

        /// <summary>
        /// Sets the source power of one port (1 or 2) in a segment; the other port keeps its power.
        /// </summary>
        public uint SetFrequencyOrIndexBasedSegmentedSweepSrcPortPwr(uint sessionId, short segment, short FreqOrIndex, short portNumber, float portPower)
        {
            uint rc = (uint)BridgeResultCodeList.RC_OK;

            try
            {
                // portNumber is not validated in the bridge, unlike the calibration calls; the
                // handler decides what 1 and 2 mean.
                rc = SegmentedSweep.Instance().SetFrequencyOrIndexBasedSegmentedSweepSrcPortPwr(this, SessionList[sessionId], sessionId, segment, FreqOrIndex, portNumber, portPower);
            }
            catch (Exception ex)
            {
                rc = HandleException(ex);
            }
            finally
            {
                if (ValidateSession(sessionId) == 0)
                {
                    SessionList[sessionId].SendCommit();
                }
            }

            return (rc);
        }

        /// <summary>
        /// Reads the source power of one port (1 or 2) in a segment.
        /// </summary>
        public uint GetFrequencyOrIndexBasedSegmentedSweepSrcPortPwr(uint sessionId, short segment, short FreqOrIndex, short portNumber, ref float portPower)
        {
            uint rc = (uint)BridgeResultCodeList.RC_OK;

            try
            {
                // The power returned is for the port given by portNumber; the handler selects it.
                rc = SegmentedSweep.Instance().GetFrequencyOrIndexBasedSegmentedSweepSrcPortPwr(this, SessionList[sessionId], sessionId, segment, FreqOrIndex, portNumber, ref portPower);
            }
            catch (Exception ex)
            {
                rc = HandleException(ex);
            }
            finally
            {
                if (ValidateSession(sessionId) == 0)
                {
                    SessionList[sessionId].SendCommit();
                }
            }

            return (rc);
        }

        /// <summary>
        /// Appends a segment to the chosen table; its index is the count before the call.
        /// </summary>
        public uint AddFrequencyOrIndexBasedSegmentedSweepSegment(uint sessionId, short FreqOrIndex)
        {
            uint rc = (uint)BridgeResultCodeList.RC_OK;

            try
            {
                // The new segment's index is decided by the handler, not the bridge. The commit
                // after this call also covers the table change.
                rc = SegmentedSweep.Instance().AddFrequencyOrIndexBasedSegmentedSweepSegment(this, SessionList[sessionId], sessionId, FreqOrIndex);
            }
            catch (Exception ex)
            {
                rc = HandleException(ex);
            }
            finally
            {
                if (ValidateSession(sessionId) == 0)
                {
                    SessionList[sessionId].SendCommit();
                }
            }

            return (rc);
        }

        /// <summary>
        /// Deletes one segment of the chosen table. Note that FreqOrIndex comes before segment
        /// here.
        /// </summary>
        public uint DeleteFrequencyOrIndexBasedSegmentedSweepSegment(uint sessionId, short FreqOrIndex, short segment)
        {
            uint rc = (uint)BridgeResultCodeList.RC_OK;

            try
            {
                // The argument order here differs from the setters, and it is passed through
                // unchanged to the handler's matching signature.
                rc = SegmentedSweep.Instance().DeleteFrequencyOrIndexBasedSegmentedSweepSegment(this, SessionList[sessionId], sessionId, FreqOrIndex, segment);
            }
            catch (Exception ex)
            {
                rc = HandleException(ex);
            }
            finally
            {
                if (ValidateSession(sessionId) == 0)
                {
                    SessionList[sessionId].SendCommit();
                }
            }

            return (rc);
        }

        /// <summary>
        /// Reads the number of segments in the chosen table.
        /// </summary>
        public uint QueryFrequencyOrIndexBasedSegmentedSweepNumberOfSegments(uint sessionId, short FreqOrIndex, ref short numSegments)
        {
            uint rc = (uint)BridgeResultCodeList.RC_OK;

            try
            {
                // numSegments is a short filled by the handler; nothing here limits the table
                // size.
                rc = SegmentedSweep.Instance().QueryFrequencyOrIndexBasedSegmentedSweepNumberOfSegments(this, SessionList[sessionId], sessionId, FreqOrIndex, ref numSegments);
            }
            catch (Exception ex)
            {
                rc = HandleException(ex);
            }
            finally
            {
                if (ValidateSession(sessionId) == 0)
                {
                    SessionList[sessionId].SendCommit();
                }
            }

            return (rc);
        }

        /// <summary>
        /// Empties the chosen table; the other table is left as it was.
        /// </summary>
        public uint ClearAllFrequencyOrIndexBasedSegmentedSweepSegments(uint sessionId, short FreqOrIndex)
        {
            uint rc = (uint)BridgeResultCodeList.RC_OK;

            try
            {
                // Only the table chosen by FreqOrIndex is emptied, and the commit follows
                // immediately.
                rc = SegmentedSweep.Instance().ClearAllFrequencyOrIndexBasedSegmentedSweepSegments(this, SessionList[sessionId], sessionId, FreqOrIndex);
            }
            catch (Exception ex)
            {
                rc = HandleException(ex);
            }
            finally
            {
                if (ValidateSession(sessionId) == 0)
                {
                    SessionList[sessionId].SendCommit();
                }
            }

            return (rc);
        }

        /// <summary>
        /// Saves the chosen table to a file; a write error comes back as a status.
        /// </summary>
        public uint SaveFrequencyOrIndexBasedSegmentedSweepConfiguration(uint sessionId, short FreqOrIndex, string fileNameWithPath)
        {
            uint rc = (uint)BridgeResultCodeList.RC_OK;

            try
            {
                // The path is not checked with isValidString here; an empty or bad path fails
                // inside the handler and comes back as a status.
                rc = SegmentedSweep.Instance().SaveFrequencyOrIndexBasedSegmentedSweepConfiguration(this, SessionList[sessionId], sessionId, FreqOrIndex, fileNameWithPath);
            }
            catch (Exception ex)
            {
                rc = HandleException(ex);
            }
            finally
            {
                if (ValidateSession(sessionId) == 0)
                {
                    SessionList[sessionId].SendCommit();
                }
            }

            return (rc);
        }

        /// <summary>
        /// Replaces the chosen table with the one saved in the file.
        /// </summary>
        public uint RecallFrequencyOrIndexBasedSegmentedSweepConfiguration(uint sessionId, short FreqOrIndex, string fileNameWithPath)
        {
            uint rc = (uint)BridgeResultCodeList.RC_OK;

            try
            {
                // The recalled table replaces the chosen one inside the handler, and the commit in
                // finally follows the load.
                rc = SegmentedSweep.Instance().RecallFrequencyOrIndexBasedSegmentedSweepConfiguration(this, SessionList[sessionId], sessionId, FreqOrIndex, fileNameWithPath);
            }
            catch (Exception ex)
            {
                rc = HandleException(ex);
            }
            finally
            {
                if (ValidateSession(sessionId) == 0)
                {
                    SessionList[sessionId].SendCommit();
                }
            }

            return (rc);
        }

        #endregion

        #region MultipleSourceSetup Functions (band fields)

        /// <summary>
        /// Sets the start frequency of the last band; 1022 when there is no band.
        /// </summary>
        public uint SetStartFrequency(uint sessionId, double startFrequencyinhz)
        {
            uint rc = (uint)BridgeResultCodeList.RC_OK;

            try
            {
                // MultipleSourceSetup handlers take the same bridge, session and id triple as the
                // segment handlers. Instance() is called again on every request.
                rc = MultipleSourceSetup.Instance().SetStartFrequency(this, SessionList[sessionId], sessionId, startFrequencyinhz);
            }
            catch (Exception ex)
            {
                rc = HandleException(ex);
            }
            finally
            {
                if (ValidateSession(sessionId) == 0)
                {
                    SessionList[sessionId].SendCommit();
                }
            }

            return (rc);
        }

        /// <summary>
        /// Gets the start frequency of the last band; 1022 when there is no band.
        /// </summary>
        public uint GetStartFrequency(uint sessionId, ref double startFrequencyinhz)
        {
            uint rc = (uint)BridgeResultCodeList.RC_OK;

            try
            {
                // The frequency in Hz is written through ref by the handler. On the no-band code
                // it is not meaningful.
                rc = MultipleSourceSetup.Instance().GetStartFrequency(this, SessionList[sessionId], sessionId, ref startFrequencyinhz);
            }
            catch (Exception ex)
            {
                rc = HandleException(ex);
            }
            finally
            {
                if (ValidateSession(sessionId) == 0)
                {
                    SessionList[sessionId].SendCommit();
                }
            }

            return (rc);
        }

        /// <summary>
        /// Sets the stop frequency of the last band; 1022 when there is no band.
        /// </summary>
        public uint SetStopFrequency(uint sessionId, double stopFrequencyinhz)
        {
            uint rc = (uint)BridgeResultCodeList.RC_OK;

            try
            {
                // The stop frequency is validated, if at all, by the handler, not by the bridge.
                rc = MultipleSourceSetup.Instance().SetStopFrequency(this, SessionList[sessionId], sessionId, stopFrequencyinhz);
            }
            catch (Exception ex)
            {
                rc = HandleException(ex);
            }
            finally
            {
                if (ValidateSession(sessionId) == 0)
                {
                    SessionList[sessionId].SendCommit();
                }
            }

            return (rc);
        }

        /// <summary>
        /// Gets the stop frequency of the last band; 1022 when there is no band.
        /// </summary>
        public uint GetStopFrequency(uint sessionId, ref double stopFrequencyinhz)
        {
            uint rc = (uint)BridgeResultCodeList.RC_OK;

            try
            {
                // Reads back the value the handler stores for the last band, with a commit
                // afterwards as for the setters.
                rc = MultipleSourceSetup.Instance().GetStopFrequency(this, SessionList[sessionId], sessionId, ref stopFrequencyinhz);
            }
            catch (Exception ex)
            {
                rc = HandleException(ex);
            }
            finally
            {
                if (ValidateSession(sessionId) == 0)
                {
                    SessionList[sessionId].SendCommit();
                }
            }

            return (rc);
        }

        /// <summary>
        /// Sets the CW mode of source S11 of the last band; 1022 when there is no band.
        /// </summary>
        public uint SetCWMode(uint sessionId, bool cwMode)
        {
            uint rc = (uint)BridgeResultCodeList.RC_OK;

            try
            {
                // cwMode applies to source S11 of the last band, chosen by the handler; no band
                // number is passed.
                rc = MultipleSourceSetup.Instance().SetCWMode(this, SessionList[sessionId], sessionId, cwMode);
            }
            catch (Exception ex)
            {
                rc = HandleException(ex);
            }
            finally
            {
                if (ValidateSession(sessionId) == 0)
                {
                    SessionList[sessionId].SendCommit();
                }
            }

            return (rc);
        }

        /// <summary>
        /// Gets the CW mode of source S11 of the last band; 1022 when there is no band.
        /// </summary>
        public uint GetCWMode(uint sessionId, ref bool cwMode)
        {
            uint rc = (uint)BridgeResultCodeList.RC_OK;

            try
            {
                // The bool comes back through ref, and the no-band code is the handler's return
                // value.
                rc = MultipleSourceSetup.Instance().GetCWMode(this, SessionList[sessionId], sessionId, ref cwMode);
            }
            catch (Exception ex)
            {
                rc = HandleException(ex);
            }
            finally
            {
                if (ValidateSession(sessionId) == 0)
                {
                    SessionList[sessionId].SendCommit();
                }
            }

            return (rc);
        }

        /// <summary>
        /// Sets one band's multiplier, as ConfigureMultipleSourceSrcReceiver does.
        /// </summary>
        public uint SetMultiplier(uint sessionId, int bandNum, short srcorreceiver, int multiplier)
        {
            uint rc = (uint)BridgeResultCodeList.RC_OK;

            try
            {
                // Unlike the band-field calls, bandNum selects the band explicitly, and
                // srcorreceiver picks the source or receiver side within it.
                rc = MultipleSourceSetup.Instance().SetMultiplier(this, SessionList[sessionId], sessionId, bandNum, srcorreceiver, multiplier);
            }
            catch (Exception ex)
            {
                rc = HandleException(ex);
            }
            finally
            {
                if (ValidateSession(sessionId) == 0)
                {
                    SessionList[sessionId].SendCommit();
                }
            }

            return (rc);
        }

        /// <summary>
        /// Gets one band's multiplier, as GetMultipleSourceSetupBandParameters does.
        /// </summary>
        public uint GetMultiplier(uint sessionId, int bandNum, short srcorreceiver, ref int multiplier)
        {
            uint rc = (uint)BridgeResultCodeList.RC_OK;

            try
            {
                // multiplier is an int written by the handler for the chosen band and side.
                rc = MultipleSourceSetup.Instance().GetMultiplier(this, SessionList[sessionId], sessionId, bandNum, srcorreceiver, ref multiplier);
            }
            catch (Exception ex)
            {
                rc = HandleException(ex);
            }
            finally
            {
                if (ValidateSession(sessionId) == 0)
                {
                    SessionList[sessionId].SendCommit();
                }
            }

            return (rc);
        }

        /// <summary>
        /// Sets one band's divisor, as ConfigureMultipleSourceSrcReceiver does.
        /// </summary>
        public uint SetDivisor(uint sessionId, int bandNum, short srcorreceiver, int divisor)
        {
            uint rc = (uint)BridgeResultCodeList.RC_OK;

            try
            {
                // The divisor is an int, so fractional ratios come from the multiplier and divisor
                // pair rather than from a double.
                rc = MultipleSourceSetup.Instance().SetDivisor(this, SessionList[sessionId], sessionId, bandNum, srcorreceiver, divisor);
            }
            catch (Exception ex)
            {
                rc = HandleException(ex);
            }
            finally
            {
                if (ValidateSession(sessionId) == 0)
                {
                    SessionList[sessionId].SendCommit();
                }
            }

            return (rc);
        }

        /// <summary>
        /// Gets one band's divisor, as GetMultipleSourceSetupBandParameters does.
        /// </summary>
        public uint GetDivisor(uint sessionId, int bandNum, short srcorreceiver, ref int divisor)
        {
            uint rc = (uint)BridgeResultCodeList.RC_OK;

            try
            {
                // The divisor is read back for the same band and side convention as SetDivisor.
                rc = MultipleSourceSetup.Instance().GetDivisor(this, SessionList[sessionId], sessionId, bandNum, srcorreceiver, ref divisor);
            }
            catch (Exception ex)
            {
                rc = HandleException(ex);
            }
            finally
            {
                if (ValidateSession(sessionId) == 0)
                {
                    SessionList[sessionId].SendCommit();
                }
            }

            return (rc);
        }

        /// <summary>
        /// Sets one band's offset, as ConfigureMultipleSourceSrcReceiver does.
        /// </summary>
        public uint SetOffsetFrequency(uint sessionId, int bandNum, short srcorreceiver, double offsetFrequency)
        {
            uint rc = (uint)BridgeResultCodeList.RC_OK;

            try
            {
                // The offset is a double in Hz for the chosen band and side.
                rc = MultipleSourceSetup.Instance().SetOffsetFrequency(this, SessionList[sessionId], sessionId, bandNum, srcorreceiver, offsetFrequency);
            }
            catch (Exception ex)
            {
                rc = HandleException(ex);
            }
            finally
            {
                if (ValidateSession(sessionId) == 0)
                {
                    SessionList[sessionId].SendCommit();
                }
            }

            return (rc);
        }

        /// <summary>
        /// Gets one band's offset, as GetMultipleSourceSetupBandParameters does.
        /// </summary>
        public uint GetOffsetFrequency(uint sessionId, int bandNum, short srcorreceiver, ref double offsetFrequency)
        {
            uint rc = (uint)BridgeResultCodeList.RC_OK;

            try
            {
                // Reads the offset of one band's source or receiver, written through ref by the
                // handler.
                rc = MultipleSourceSetup.Instance().GetOffsetFrequency(this, SessionList[sessionId], sessionId, bandNum, srcorreceiver, ref offsetFrequency);
            }
            catch (Exception ex)
            {
                rc = HandleException(ex);
            }
            finally
            {
                if (ValidateSession(sessionId) == 0)
                {
                    SessionList[sessionId].SendCommit();
                }
            }

            return (rc);
        }

        #endregion

        #region EmbeddingDeEmbedding Functions (port, embed type, add)

        /// <summary>
        /// Sets the port (1 or 2) of the pending circuit; the port is validated with the session.
        /// </summary>
        public uint SetEmbeddingDeEmbeddingPortConfig(uint sessionId, short portNumber)
        {
            uint rc = (uint)BridgeResultCodeList.RC_OK;

            try
            {
                // The pending circuit is held by the handler until
                // AddEmbeddingDeEmbeddingTwoPortNetwork stores it. This call only sets its port.
                rc = EmbeddingDeEmbedding.Instance().SetEmbeddingDeEmbeddingPortConfig(this, SessionList[sessionId], sessionId, portNumber);
            }
            catch (Exception ex)
            {
                rc = HandleException(ex);
            }
            finally
            {
                if (ValidateSession(sessionId) == 0)
                {
                    SessionList[sessionId].SendCommit();
                }
            }

            return (rc);
        }

        /// <summary>
        /// Reads the port of an added circuit.
        /// </summary>
        public uint GetEmbeddingDeEmbeddingPortConfig(uint sessionId, int circuitId, ref short portNumber)
        {
            uint rc = (uint)BridgeResultCodeList.RC_OK;

            try
            {
                // circuitId selects a circuit that has already been added; the pending one is not
                // read here.
                rc = EmbeddingDeEmbedding.Instance().GetEmbeddingDeEmbeddingPortConfig(this, SessionList[sessionId], sessionId, circuitId, ref portNumber);
            }
            catch (Exception ex)
            {
                rc = HandleException(ex);
            }
            finally
            {
                if (ValidateSession(sessionId) == 0)
                {
                    SessionList[sessionId].SendCommit();
                }
            }

            return (rc);
        }

        /// <summary>
        /// Sets embed (0) or de-embed (1) on the pending circuit; other values are stored as de-
        /// embed.
        /// </summary>
        public uint SetEmbeddingDeEmbedding(uint sessionId, short emdebOrDeembed)
        {
            uint rc = (uint)BridgeResultCodeList.RC_OK;

            try
            {
                // The short code is mapped by the handler; the bridge does not limit it to 0 or 1.
                rc = EmbeddingDeEmbedding.Instance().SetEmbeddingDeEmbedding(this, SessionList[sessionId], sessionId, emdebOrDeembed);
            }
            catch (Exception ex)
            {
                rc = HandleException(ex);
            }
            finally
            {
                if (ValidateSession(sessionId) == 0)
                {
                    SessionList[sessionId].SendCommit();
                }
            }

            return (rc);
        }

        /// <summary>
        /// Reads embed (0) or de-embed (1) from an added circuit.
        /// </summary>
        public uint GetEmbeddingDeEmbedding(uint sessionId, int circuitId, ref short emdebOrDeembed)
        {
            uint rc = (uint)BridgeResultCodeList.RC_OK;

            try
            {
                // Reads the embed flag of an added circuit by circuitId, written through ref.
                rc = EmbeddingDeEmbedding.Instance().GetEmbeddingDeEmbedding(this, SessionList[sessionId], sessionId, circuitId, ref emdebOrDeembed);
            }
            catch (Exception ex)
            {
                rc = HandleException(ex);
            }
            finally
            {
                if (ValidateSession(sessionId) == 0)
                {
                    SessionList[sessionId].SendCommit();
                }
            }

            return (rc);
        }

        /// <summary>
        /// Adds the pending circuit to the session under the given id. With no Set call since the
        /// last add, nothing is pending and a non-zero status comes back.
        /// </summary>
        public uint AddEmbeddingDeEmbeddingTwoPortNetwork(uint sessionId, int id)
        {
            uint rc = (uint)BridgeResultCodeList.RC_OK;

            try
            {
                // id is chosen by the host and stored by the handler. Whether a repeated id is
                // refused is decided there.
                rc = EmbeddingDeEmbedding.Instance().AddEmbeddingDeEmbeddingTwoPortNetwork(this, SessionList[sessionId], sessionId, id);
            }
            catch (Exception ex)
            {
                rc = HandleException(ex);
            }
            finally
            {
                if (ValidateSession(sessionId) == 0)
                {
                    SessionList[sessionId].SendCommit();
                }
            }

            return (rc);
        }

        #endregion
    

        #region Calibration Functions

        /// <summary>
        /// Starts an automatic (AC module) calibration. Poll GetConnectTrueThru, GetConnectIsolation,
        /// GetFlipModule and GetConnectACModuleToPort2 and answer each with its Continue… call,
        /// until GetAutoCalComplete is true.
        /// </summary>
        public uint BeginCalibration(uint sessionId)
        {
            uint status = 0;
            try
            {
                status = ValidateSession(sessionId);
                if (status == 0)
                {
                    // The bridge adds no wait of its own here. Completion is read later through
                    // GetAutoCalComplete, so the commit follows the start rather than the end.
                    SessionList[sessionId].BeginCalibration();
                }
            }
            catch (Exception e)
            {
                status = HandleException(e);
            }
            finally
            {
                if (ValidateSession(sessionId) == 0)
                {
                    SessionList[sessionId].SendCommit();
                }
            }
            return status;
        }

        /// <summary>
        /// Answers the true-thru prompt (GetConnectTrueThru) of an automatic calibration.
        /// </summary>
        public uint ContinueCalibrationWithTrueThru(uint sessionId)
        {
            uint status = 0;
            try
            {
                status = ValidateSession(sessionId);
                if (status == 0)
                {
                    // Only forwards to the session. Nothing here checks that the matching prompt
                    // flag is set, so the host must keep the order.
                    SessionList[sessionId].ContinueCalibrationWithTrueThru();
                }
            }
            catch (Exception e)
            {
                status = HandleException(e);
            }
            finally
            {
                if (ValidateSession(sessionId) == 0)
                {
                    SessionList[sessionId].SendCommit();
                }
            }
            return status;
        }

        /// <summary>
        /// Answers the isolation prompt (GetConnectIsolation) of an automatic calibration.
        /// </summary>
        public uint ContinueCalibrationWithIsolation(uint sessionId)
        {
            uint status = 0;
            try
            {
                status = ValidateSession(sessionId);
                if (status == 0)
                {
                    // Like the true-thru answer, this is forwarded without checking
                    // GetConnectIsolation first.
                    SessionList[sessionId].ContinueCalibrationWithIsolation();
                }
            }
            catch (Exception e)
            {
                status = HandleException(e);
            }
            finally
            {
                if (ValidateSession(sessionId) == 0)
                {
                    SessionList[sessionId].SendCommit();
                }
            }
            return status;
        }

        /// <summary>
        /// Answers the flip-module prompt (GetFlipModule) of an adapter-removal calibration.
        /// </summary>
        public uint ContinueAdapterRemovalCalAfterFlippingModule(uint sessionId)
        {
            uint status = 0;
            try
            {
                status = ValidateSession(sessionId);
                if (status == 0)
                {
                    // Forwards the flip-module answer to the session; the flag that asked for it
                    // is not consulted here.
                    SessionList[sessionId].ContinueAdapterRemovalCalAfterFlippingModule();
                }
            }
            catch (Exception e)
            {
                status = HandleException(e);
            }
            finally
            {
                if (ValidateSession(sessionId) == 0)
                {
                    SessionList[sessionId].SendCommit();
                }
            }
            return status;
        }

        /// <summary>
        /// Answers the module-to-port-2 prompt (GetConnectACModuleToPort2) of an automatic calibration.
        /// </summary>
        public uint ContinueCalibrationAfterACModulePort2Connection(uint sessionId)
        {
            uint status = 0;
            try
            {
                status = ValidateSession(sessionId);
                if (status == 0)
                {
                    // Forwards the port-2 connection answer. A commit follows even though the
                    // calibration goes on inside the session.
                    SessionList[sessionId].ContinueCalibrationAfterACModulePort2Connection();
                }
            }
            catch (Exception e)
            {
                status = HandleException(e);
            }
            finally
            {
                if (ValidateSession(sessionId) == 0)
                {
                    SessionList[sessionId].SendCommit();
                }
            }
            return status;
        }

        /// <summary>
        /// Measures a reflection standard on a port; GetIsLastRFStandardMeasurementDone reports the end.
        /// </summary>
        /// <param name="portNumber">1 or 2.</param>
        /// <param name="standard">
        /// The CalStandardModel value of a reflection standard: DirectMatch, Open, Short or
        /// SlidingLoad1..6. Codes 0..2 (Mechanical, ElectronicSOL, Customer, as in
        /// ConversionFunctions.GetAppropriateCalStandard) name kit kinds, not standards, and are rejected.
        /// </param>
        public uint MeasureRFCalReflectionStandard(uint sessionId, Int16 portNumber, uint standard)
        {
            uint status = 0;
            NIVNAProduct devType = NIVNAProduct.Unassigned;
            MTEnum.PortNumberEnum port = MTEnum.PortNumberEnum.NVNA_Unassigned;
            MTEnum.CalStandardModel model = MTEnum.CalStandardModel.Open;

            try
            {
                // The overload checks session and port in one step. The conversion in the same
                // condition then only supplies the enum.
                status = ValidateSession(sessionId, portNumber, out devType);
                if (status == 0 && ConversionFunctions.GetAppropriatePortNumberEnum((UInt32)portNumber, ref port))
                {
                    // GetReflectionStandard accepts only the listed reflection standards. A code
                    // that is a defined CalStandardModel but names no such standard still fails
                    // here and throws.
                    if (!GetReflectionStandard(standard, ref model))
                    {
                        throw new VNAArgumentException(ExceptionEnum.enumArgumentInvalidException, "Invalid range.", "Invalid");
                    }
                    // The measurement runs on the session. Its completion is read later through
                    // GetIsLastRFStandardMeasurementDone.
                    SessionList[sessionId].MeasureRFCalReflectionStandard(port, model);
                }
            }
            catch (Exception e)
            {
                status = HandleException(e);
            }
            finally
            {
                if (ValidateSession(sessionId) == 0)
                {
                    SessionList[sessionId].SendCommit();
                }
            }
            return status;
        }

        /// <summary>
        /// Measures the thru standard on a transmission path; GetIsLastRFStandardMeasurementDone reports the end.
        /// </summary>
        /// <param name="transmissionPath">12 (port 1 to port 2), as ConversionFunctions.ConvertPortNumbertoCalPort codes it.</param>
        /// <param name="thruType">0 true thru, 1 reciprocal (ConversionFunctions.GetAppropriateAutocalThruType).</param>
        public uint MeasureRfCalTransmissionStandard(uint sessionId, Int16 transmissionPath, uint thruType)
        {
            uint status = 0;
            MTEnum.TransmissionPort path = MTEnum.TransmissionPort.S12;
            MTEnum.TrueReciprocal thru = MTEnum.TrueReciprocal.TrueThrough;

            try
            {
                status = ValidateSession(sessionId);
                // Path codes go through GetTransmissionPath. A code that names a single port, or
                // any code that is not recognised, yields RC_INVALID_PORT without an exception.
                if (status == 0 && !GetTransmissionPath(transmissionPath, ref path))
                {
                    status = (uint)BridgeResultCodeList.RC_INVALID_PORT;
                }
                if (status == 0)
                {
                    // Values the converter does not recognise throw, and the argument exception
                    // becomes a status.
                    if (!ConversionFunctions.GetAppropriateAutocalThruType(thruType, ref thru))
                    {
                        throw new VNAArgumentException(ExceptionEnum.enumArgumentInvalidException, "Invalid range.", "Invalid");
                    }
                    // The session takes a bool that is true only for Reciprocal, so every other
                    // converted value is measured as a true thru.
                    SessionList[sessionId].MeasureRfCalTransmissionStandard(path, thru == MTEnum.TrueReciprocal.Reciprocal);
                }
            }
            catch (Exception e)
            {
                status = HandleException(e);
            }
            finally
            {
                if (ValidateSession(sessionId) == 0)
                {
                    SessionList[sessionId].SendCommit();
                }
            }
            return status;
        }

        /// <summary>
        /// Measures the isolation standard on a transmission path; GetIsLastRFStandardMeasurementDone reports the end.
        /// </summary>
        /// <param name="transmissionPath">12 (port 1 to port 2).</param>
        public uint MeasureRFCalIsolationStandard(uint sessionId, Int16 transmissionPath)
        {
            uint status = 0;
            MTEnum.TransmissionPort path = MTEnum.TransmissionPort.S12;

            try
            {
                status = ValidateSession(sessionId);
                if (status == 0 && !GetTransmissionPath(transmissionPath, ref path))
                {
                    status = (uint)BridgeResultCodeList.RC_INVALID_PORT;
                }
                if (status == 0)
                {
                    // Only the path is needed; there is no thru type, so no further conversion
                    // happens before the call.
                    SessionList[sessionId].MeasureRFCalIsolationStandard(path);
                }
            }
            catch (Exception e)
            {
                status = HandleException(e);
            }
            finally
            {
                if (ValidateSession(sessionId) == 0)
                {
                    SessionList[sessionId].SendCommit();
                }
            }
            return status;
        }

        /// <summary>
        /// Measures one LRX line (on a transmission path) or match (on a port) after BeginCalibration.
        /// Only the argument that the device type uses is checked.
        /// </summary>
        /// <param name="transmissionPath">12, for a line.</param>
        /// <param name="portNumber">1 or 2, for a match.</param>
        /// <param name="deviceType">LRXDeviceType value: 0 line, 1 match.</param>
        /// <param name="device">LRXDevicesNum value: 0..3 for devices 1..4.</param>
        public uint MeasureLRXLineMatch(uint sessionId, Int16 transmissionPath, Int16 portNumber, uint deviceType, uint device)
        {
            uint status = 0;
            MTEnum.TransmissionPort path = MTEnum.TransmissionPort.S12;
            MTEnum.PortNumberEnum port = MTEnum.PortNumberEnum.Port1;
            MTEnum.LRXDeviceType type = MTEnum.LRXDeviceType.Line;
            MTEnum.LRXDevicesNum deviceNum = MTEnum.LRXDevicesNum.Device1;

            try
            {
                status = ValidateSession(sessionId);
                if (status == 0)
                {
                    // Both enum codes are checked before either port argument, so a bad device
                    // type raises the argument exception even when the path is also bad.
                    if (!GetDefinedEnum(deviceType, ref type) || !GetDefinedEnum(device, ref deviceNum))
                    {
                        throw new VNAArgumentException(ExceptionEnum.enumArgumentInvalidException, "Invalid range.", "Invalid");
                    }
                    // Only the argument that the type uses is converted. For a Line, port keeps
                    // its Port1 default; for a Match, path keeps S12. Both are passed on anyway.
                    if (type == MTEnum.LRXDeviceType.Line && !GetTransmissionPath(transmissionPath, ref path))
                    {
                        status = (uint)BridgeResultCodeList.RC_INVALID_PORT;
                    }
                    else if (type == MTEnum.LRXDeviceType.Match && !ConversionFunctions.GetAppropriatePortNumberEnum((UInt32)portNumber, ref port))
                    {
                        status = (uint)BridgeResultCodeList.RC_INVALID_PORT;
                    }
                }
                if (status == 0)
                {
                    // The session receives all four values and picks the one that applies to the
                    // device type.
                    SessionList[sessionId].MeasureLRXLineMatch(path, port, type, deviceNum);
                }
            }
            catch (Exception e)
            {
                status = HandleException(e);
            }
            finally
            {
                if (ValidateSession(sessionId) == 0)
                {
                    SessionList[sessionId].SendCommit();
                }
            }
            return status;
        }

        /// <summary>
        /// Starts a power calibration on a port and returns at once. Poll GetPowerCalInProgress and the
        /// Linear… (power sweep) or Flatness… (frequency sweep) flags for the outcome.
        /// Refused with RC_MEASUREMENT_IN_PROGRESS while a power calibration is running.
        /// </summary>
        /// <param name="portNumber">1 or 2.</param>
        /// <param name="powerCalType">PowerCalibrationType value: 0 power sweep (linear), 1 frequency sweep (flatness).</param>
        public uint PerformPowerCalibration(uint sessionId, Int16 portNumber, uint powerCalType)
        {
            uint status = 0;
            NIVNAProduct devType = NIVNAProduct.Unassigned;
            MTEnum.PortNumberEnum port = MTEnum.PortNumberEnum.NVNA_Unassigned;
            PowerCalibrationType calType = PowerCalibrationType.Unassigned;

            try
            {
                // The session and port checks come first, then the in-progress test. A second
                // start while one is running gets RC_MEASUREMENT_IN_PROGRESS and is not forwarded.
                status = ValidateSession(sessionId, portNumber, out devType);
                if (status == 0)
                {
                    status = ValidateSessionAndMeasureState(sessionId);
                }
                if (status == 0 && ConversionFunctions.GetAppropriatePortNumberEnum((UInt32)portNumber, ref port))
                {
                    // Unassigned and codes the enum does not define are refused by
                    // GetPowerCalibrationType.
                    if (!GetPowerCalibrationType(powerCalType, ref calType))
                    {
                        throw new VNAArgumentException(ExceptionEnum.enumArgumentInvalidException, "Invalid range.", "Invalid");
                    }
                    // PowerCalInProgress, the flag that ValidateSessionAndMeasureState reads, is
                    // what blocks a second start while this one runs.
                    SessionList[sessionId].PerformPowerCalibration(port, calType);
                }
            }
            catch (Exception e)
            {
                status = HandleException(e);
            }
            finally
            {
                if (ValidateSession(sessionId) == 0)
                {
                    SessionList[sessionId].SendCommit();
                }
            }
            return status;
        }

        /// <summary>
        /// Aborts the running power calibration; pass the port and type given to PerformPowerCalibration.
        /// May wait up to 10 s for the calibration to accept the abort.
        /// </summary>
        public uint AbortPowerCalibration(uint sessionId, Int16 portNumber, uint powerCalType)
        {
            uint status = 0;
            NIVNAProduct devType = NIVNAProduct.Unassigned;
            MTEnum.PortNumberEnum port = MTEnum.PortNumberEnum.NVNA_Unassigned;
            PowerCalibrationType calType = PowerCalibrationType.Unassigned;

            try
            {
                // There is no in-progress check here. ValidateSessionAndMeasureState would refuse
                // exactly while a calibration runs, which is when an abort is needed.
                status = ValidateSession(sessionId, portNumber, out devType);
                if (status == 0 && ConversionFunctions.GetAppropriatePortNumberEnum((UInt32)portNumber, ref port))
                {
                    if (!GetPowerCalibrationType(powerCalType, ref calType))
                    {
                        throw new VNAArgumentException(ExceptionEnum.enumArgumentInvalidException, "Invalid range.", "Invalid");
                    }
                    // Port and type are validated in the same way as for PerformPowerCalibration
                    // before they are passed to the session.
                    SessionList[sessionId].AbortPowerCalibration(port, calType);
                }
            }
            catch (Exception e)
            {
                status = HandleException(e);
            }
            finally
            {
                if (ValidateSession(sessionId) == 0)
                {
                    SessionList[sessionId].SendCommit();
                }
            }
            return status;
        }

        /// <summary>
        /// Runs the IF calibration; GetIFCalibrationSuccessful reports the result.
        /// </summary>
        public uint PerformIFCalibration(uint sessionId)
        {
            uint status = 0;
            try
            {
                status = ValidateSession(sessionId);
                if (status == 0)
                {
                    // The outcome is stored on the session and read back through
                    // GetIFCalibrationSuccessful; the commit follows in finally.
                    SessionList[sessionId].PerformIFCalibration();
                }
            }
            catch (Exception e)
            {
                status = HandleException(e);
            }
            finally
            {
                if (ValidateSession(sessionId) == 0)
                {
                    SessionList[sessionId].SendCommit();
                }
            }
            return status;
        }

        /// <summary>
        /// Starts a receiver calibration. Follow it with WaitForReceiverCalibrationCompletion and
        /// IsReceiverCalibrationSuccessful.
        /// </summary>
        /// <param name="receiverType">MeasChannelEnum value of the receiver (0 reference).</param>
        /// <param name="receiverPort">1 or 2.</param>
        /// <param name="drivingPort">1 or 2.</param>
        public uint PerformReceiverCalibration(uint sessionId, uint receiverType, Int16 receiverPort, Int16 drivingPort)
        {
            uint status = 0;
            NIVNAProduct devType = NIVNAProduct.Unassigned;
            MTEnum.PortNumberEnum rcvrPort = MTEnum.PortNumberEnum.NVNA_Unassigned;
            MTEnum.PortNumberEnum drvPort = MTEnum.PortNumberEnum.NVNA_Unassigned;
            MTEnum.MeasChannelEnum receiver = MTEnum.MeasChannelEnum.Reference;

            try
            {
                // The receiver port is checked through the session overload and the driving port
                // separately. Nothing here stops both from naming the same port.
                status = ValidateSession(sessionId, receiverPort, out devType);
                if (status == 0)
                {
                    status = ValidatePortNumberInput(devType, drivingPort);
                }
                if (status == 0 &&
                    ConversionFunctions.GetAppropriatePortNumberEnum((UInt32)receiverPort, ref rcvrPort) &&
                    ConversionFunctions.GetAppropriatePortNumberEnum((UInt32)drivingPort, ref drvPort))
                {
                    // receiverType must equal a MeasChannelEnum member. A code with no member
                    // throws after the ports have been checked.
                    if (!GetDefinedEnum(receiverType, ref receiver))
                    {
                        throw new VNAArgumentException(ExceptionEnum.enumArgumentInvalidException, "Invalid range.", "Invalid");
                    }
                    // Starts the receiver calibration on the session. Its completion is awaited
                    // separately through WaitForReceiverCalibrationCompletion.
                    SessionList[sessionId].PerformReceiverCalibration(receiver, rcvrPort, drvPort);
                }
            }
            catch (Exception e)
            {
                status = HandleException(e);
            }
            finally
            {
                if (ValidateSession(sessionId) == 0)
                {
                    SessionList[sessionId].SendCommit();
                }
            }
            return status;
        }

        /// <summary>
        /// Waits up to waitTime ms for the receiver calibration; complete is false on timeout (status 0).
        /// </summary>
        public uint WaitForReceiverCalibrationCompletion(uint sessionId, int waitTime, ref Boolean complete)
        {
            uint status = 0;
            try
            {
                status = ValidateSession(sessionId);
                if (status == 0)
                {
                    // The wait and the timeout handling happen inside the session, which writes
                    // complete through ref. No commit follows.
                    SessionList[sessionId].WaitForReceiverCalibrationCompletion(waitTime, ref complete);
                }
            }
            catch (Exception e)
            {
                status = HandleException(e);
            }
            return status;
        }

        /// <summary>
        /// True when the last receiver calibration of that receiver on that port passed.
        /// </summary>
        /// <param name="receiverPort">1 or 2.</param>
        /// <param name="receiverType">MeasChannelEnum value, as for PerformReceiverCalibration.</param>
        public uint IsReceiverCalibrationSuccessful(uint sessionId, Int16 receiverPort, uint receiverType, ref Boolean successful)
        {
            uint status = 0;
            NIVNAProduct devType = NIVNAProduct.Unassigned;
            MTEnum.PortNumberEnum rcvrPort = MTEnum.PortNumberEnum.NVNA_Unassigned;
            MTEnum.MeasChannelEnum receiver = MTEnum.MeasChannelEnum.Reference;
            // Fail is the starting value, so successful is false unless the session reports Pass.
            MTEnum.CalStatus calStatus = MTEnum.CalStatus.Fail;

            try
            {
                status = ValidateSession(sessionId, receiverPort, out devType);
                if (status == 0 && ConversionFunctions.GetAppropriatePortNumberEnum((UInt32)receiverPort, ref rcvrPort))
                {
                    if (!GetDefinedEnum(receiverType, ref receiver))
                    {
                        throw new VNAArgumentException(ExceptionEnum.enumArgumentInvalidException, "Invalid range.", "Invalid");
                    }
                    SessionList[sessionId].IsReceiverCalibrationSuccessful(rcvrPort, receiver, ref calStatus);
                    // Only Pass counts as success; any other CalStatus, the starting Fail
                    // included, gives false.
                    successful = (calStatus == MTEnum.CalStatus.Pass);
                }
            }
            catch (Exception e)
            {
                status = HandleException(e);
            }
            return status;
        }

        /// <summary>
        /// Recalls a saved channel setup with its calibration. An empty path is refused.
        /// </summary>
        public uint RecallSetupAndCal(uint sessionId, string fileName)
        {
            uint status = 0;
            try
            {
                // An empty file name gives INST_SET_PORT_FAILED, yet the commit in finally still
                // runs because the session exists.
                status = isValidString(fileName, sessionId);
                if (status == 0)
                {
                    SessionList[sessionId].RecallSetupAndCal(fileName);
                }
            }
            catch (Exception e)
            {
                status = HandleException(e);
            }
            finally
            {
                if (ValidateSession(sessionId) == 0)
                {
                    SessionList[sessionId].SendCommit();
                }
            }
            return status;
        }

        /// <summary>
        /// Loads a flatness power calibration file. An empty path is refused.
        /// </summary>
        public uint RecallFlatnessPowerCal(uint sessionId, string fileNameWithPath)
        {
            uint status = 0;
            try
            {
                // Same empty-path rule as RecallSetupAndCal. Errors from loading the file come
                // back through HandleException.
                status = isValidString(fileNameWithPath, sessionId);
                if (status == 0)
                {
                    SessionList[sessionId].RecallFlatnessPowerCal(fileNameWithPath);
                }
            }
            catch (Exception e)
            {
                status = HandleException(e);
            }
            finally
            {
                if (ValidateSession(sessionId) == 0)
                {
                    SessionList[sessionId].SendCommit();
                }
            }
            return status;
        }

        /// <summary>
        /// Runs the trigger self test (waits up to 1 s); passed tells whether it passed.
        /// </summary>
        public uint PerformTriggerSelftest(uint sessionId, ref Boolean passed)
        {
            uint status = 0;
            try
            {
                status = ValidateSession(sessionId);
                if (status == 0)
                {
                    // passed is the bool the session returns; no commit follows this self test.
                    passed = SessionList[sessionId].PerformTriggerSelftest();
                }
            }
            catch (Exception e)
            {
                status = HandleException(e);
            }
            return status;
        }

        /// <summary>
        /// True once the automatic calibration has ended (passed, failed or aborted).
        /// </summary>
        public uint GetAutoCalComplete(uint sessionId, ref Boolean complete)
        {
            uint status = 0;
            try
            {
                status = ValidateSession(sessionId);
                if (status == 0)
                {
                    // The polling target for the automatic calibration started by
                    // BeginCalibration. Whether it passed is read separately through
                    // GetAutoCalibrationPassed.
                    complete = SessionList[sessionId].AutoCalComplete;
                }
            }
            catch (Exception e)
            {
                status = HandleException(e);
            }
            return status;
        }

        /// <summary>
        /// True when the automatic calibration reported Done.
        /// </summary>
        public uint GetAutoCalibrationPassed(uint sessionId, ref Boolean passed)
        {
            uint status = 0;
            try
            {
                status = ValidateSession(sessionId);
                if (status == 0)
                {
                    // This is read independently of GetAutoCalComplete, so the host should check
                    // completion first.
                    passed = SessionList[sessionId].AutoCalibrationPassed;
                }
            }
            catch (Exception e)
            {
                status = HandleException(e);
            }
            return status;
        }

        /// <summary>
        /// True while the automatic calibration waits for ContinueCalibrationWithTrueThru.
        /// </summary>
        public uint GetConnectTrueThru(uint sessionId, ref Boolean connect)
        {
            uint status = 0;
            try
            {
                status = ValidateSession(sessionId);
                if (status == 0)
                {
                    // The host answers a true value with ContinueCalibrationWithTrueThru; nothing
                    // in the bridge clears the flag.
                    connect = SessionList[sessionId].ConnectTrueThru;
                }
            }
            catch (Exception e)
            {
                status = HandleException(e);
            }
            return status;
        }

        /// <summary>
        /// True while the automatic calibration waits for ContinueCalibrationWithIsolation.
        /// </summary>
        public uint GetConnectIsolation(uint sessionId, ref Boolean connect)
        {
            uint status = 0;
            try
            {
                status = ValidateSession(sessionId);
                if (status == 0)
                {
                    // The host answers a true value with ContinueCalibrationWithIsolation.
                    connect = SessionList[sessionId].ConnectIsolation;
                }
            }
            catch (Exception e)
            {
                status = HandleException(e);
            }
            return status;
        }

        /// <summary>
        /// True while the calibration waits for ContinueAdapterRemovalCalAfterFlippingModule.
        /// </summary>
        public uint GetFlipModule(uint sessionId, ref Boolean flip)
        {
            uint status = 0;
            try
            {
                status = ValidateSession(sessionId);
                if (status == 0)
                {
                    // The host answers a true value with
                    // ContinueAdapterRemovalCalAfterFlippingModule.
                    flip = SessionList[sessionId].FlipModule;
                }
            }
            catch (Exception e)
            {
                status = HandleException(e);
            }
            return status;
        }

        /// <summary>
        /// True while the calibration waits for ContinueCalibrationAfterACModulePort2Connection.
        /// </summary>
        public uint GetConnectACModuleToPort2(uint sessionId, ref Boolean connect)
        {
            uint status = 0;
            try
            {
                status = ValidateSession(sessionId);
                if (status == 0)
                {
                    // The host answers a true value with
                    // ContinueCalibrationAfterACModulePort2Connection.
                    connect = SessionList[sessionId].ConnectACModuleToPort2;
                }
            }
            catch (Exception e)
            {
                status = HandleException(e);
            }
            return status;
        }

        /// <summary>
        /// True when the last IF calibration passed.
        /// </summary>
        public uint GetIFCalibrationSuccessful(uint sessionId, ref Boolean successful)
        {
            uint status = 0;
            try
            {
                status = ValidateSession(sessionId);
                if (status == 0)
                {
                    // Reflects the last PerformIFCalibration on this session.
                    successful = SessionList[sessionId].IFCalibrationSuccessful;
                }
            }
            catch (Exception e)
            {
                status = HandleException(e);
            }
            return status;
        }

        /// <summary>
        /// True once the power-sweep (linear) power calibration has reported its status.
        /// </summary>
        public uint GetLinearPowerCalibrationComplete(uint sessionId, ref Boolean complete)
        {
            uint status = 0;
            try
            {
                status = ValidateSession(sessionId);
                if (status == 0)
                {
                    // Poll this after PerformPowerCalibration with type 0, then read
                    // GetLinearPowerCalibrationSuccessful.
                    complete = SessionList[sessionId].LinearPowerCalibrationComplete;
                }
            }
            catch (Exception e)
            {
                status = HandleException(e);
            }
            return status;
        }

        /// <summary>
        /// True when the power-sweep (linear) power calibration passed.
        /// </summary>
        public uint GetLinearPowerCalibrationSuccessful(uint sessionId, ref Boolean successful)
        {
            uint status = 0;
            try
            {
                status = ValidateSession(sessionId);
                if (status == 0)
                {
                    // This is read independently of the completion flag, so the host should check
                    // GetLinearPowerCalibrationComplete first.
                    successful = SessionList[sessionId].LinearPowerCalibrationSuccessful;
                }
            }
            catch (Exception e)
            {
                status = HandleException(e);
            }
            return status;
        }

        /// <summary>
        /// True once the frequency-sweep (flatness) power calibration has ended.
        /// </summary>
        public uint GetFlatnessPowerCalibrationComplete(uint sessionId, ref Boolean complete)
        {
            uint status = 0;
            try
            {
                status = ValidateSession(sessionId);
                if (status == 0)
                {
                    // The frequency-sweep counterpart to the linear completion flag, polled after
                    // PerformPowerCalibration with type 1.
                    complete = SessionList[sessionId].FlatnessPowerCalibrationComplete;
                }
            }
            catch (Exception e)
            {
                status = HandleException(e);
            }
            return status;
        }

        /// <summary>
        /// True when the frequency-sweep (flatness) power calibration passed.
        /// </summary>
        public uint GetFlatnessPowerCalibrationSuccessful(uint sessionId, ref Boolean successful)
        {
            uint status = 0;
            try
            {
                status = ValidateSession(sessionId);
                if (status == 0)
                {
                    // Check GetFlatnessPowerCalibrationComplete before relying on this value.
                    successful = SessionList[sessionId].FlatnessPowerCalibrationSuccessful;
                }
            }
            catch (Exception e)
            {
                status = HandleException(e);
            }
            return status;
        }

        /// <summary>
        /// False when the power meter warned that the calibration is out of its frequency range.
        /// </summary>
        public uint GetCalibrationInPowerMeterFrequencyRange(uint sessionId, ref Boolean inRange)
        {
            uint status = 0;
            try
            {
                status = ValidateSession(sessionId);
                if (status == 0)
                {
                    // A power-meter warning is surfaced to the host only through this polled flag.
                    inRange = SessionList[sessionId].CalibrationInPowerMeterFrequencyRange;
                }
            }
            catch (Exception e)
            {
                status = HandleException(e);
            }
            return status;
        }

        /// <summary>
        /// False when the power meter asked to check its connection during the power calibration.
        /// </summary>
        public uint GetPowerMeterCheckConnectivityGood(uint sessionId, ref Boolean good)
        {
            uint status = 0;
            try
            {
                status = ValidateSession(sessionId);
                if (status == 0)
                {
                    // Another power-meter warning, likewise reported only through polling.
                    good = SessionList[sessionId].PowerMeterCheckConnectivityGood;
                }
            }
            catch (Exception e)
            {
                status = HandleException(e);
            }
            return status;
        }

        /// <summary>
        /// Progress (percent) of the running power calibration; back to 0 once it reaches 100.
        /// </summary>
        public uint GetPowerCalibrationPercentageCompleted(uint sessionId, ref float percentage)
        {
            uint status = 0;
            try
            {
                status = ValidateSession(sessionId);
                if (status == 0)
                {
                    // A float percentage; because it returns to 0 at completion, the host should
                    // use the completion flags rather than wait for 100.
                    percentage = SessionList[sessionId].PowerCalibrationPercentageCompleted;
                }
            }
            catch (Exception e)
            {
                status = HandleException(e);
            }
            return status;
        }

        /// <summary>
        /// True while a power calibration (either type) is running.
        /// </summary>
        public uint GetPowerCalInProgress(uint sessionId, ref Boolean inProgress)
        {
            uint status = 0;
            try
            {
                status = ValidateSession(sessionId);
                if (status == 0)
                {
                    // The same flag that ValidateSessionAndMeasureState uses to refuse
                    // PerformPowerCalibration and WriteSerialNum.
                    inProgress = SessionList[sessionId].PowerCalInProgress;
                }
            }
            catch (Exception e)
            {
                status = HandleException(e);
            }
            return status;
        }

        /// <summary>
        /// Transmission path code to TransmissionPort, through ConvertPortNumbertoCalPort and
        /// ConvertsCalPortToTransmissionPort. Single ports (1, 2) are no path and are refused.
        /// </summary>
        private static bool GetTransmissionPath(Int16 code, ref MTEnum.TransmissionPort path)
        {
            MTEnum.CalPort calPort;

            // ConvertPortNumbertoCalPort also maps single-port codes, so Port1 and Port2 are
            // excluded explicitly. Example: 12 passes, and 1 is refused.
            if (!ConversionFunctions.ConvertPortNumbertoCalPort(code, out calPort) ||
                calPort == MTEnum.CalPort.Port1 || calPort == MTEnum.CalPort.Port2)
            {
                return false;
            }
            // Only a two-port CalPort reaches this conversion into TransmissionPort.
            path = ConversionFunctions.ConvertsCalPortToTransmissionPort(calPort);
            return true;
        }

        /// <summary>
        /// CalStandardModel value to model, for the reflection standards SessionObject measures.
        /// </summary>
        private static bool GetReflectionStandard(uint code, ref MTEnum.CalStandardModel model)
        {
            // Open is a placeholder; model is written only when a listed reflection standard
            // matches.
            MTEnum.CalStandardModel m = MTEnum.CalStandardModel.Open;

            if (!GetDefinedEnum(code, ref m))
            {
                return false;
            }
            // Any other defined member falls to default and is refused.
            switch (m)
            {
                case MTEnum.CalStandardModel.DirectMatch:
                case MTEnum.CalStandardModel.Open:
                case MTEnum.CalStandardModel.Short:
                case MTEnum.CalStandardModel.SlidingLoad1:
                case MTEnum.CalStandardModel.SlidingLoad2:
                case MTEnum.CalStandardModel.SlidingLoad3:
                case MTEnum.CalStandardModel.SlidingLoad4:
                case MTEnum.CalStandardModel.SlidingLoad5:
                case MTEnum.CalStandardModel.SlidingLoad6:
                    model = m;
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// PowerCalibrationType value to type: PowerSweep or FrequencySweep; Unassigned is refused.
        /// </summary>
        private static bool GetPowerCalibrationType(uint code, ref PowerCalibrationType type)
        {
            PowerCalibrationType t = PowerCalibrationType.Unassigned;

            // Unassigned is a defined member, so it passes GetDefinedEnum and needs a test of its
            // own.
            if (!GetDefinedEnum(code, ref t) || t == PowerCalibrationType.Unassigned)
            {
                return false;
            }
            // type is written only on success; on refusal it keeps the caller's value.
            type = t;
            return true;
        }

        /// <summary>
        /// Numeric host code to the enum member of that value; false if the enum has none.
        /// </summary>
        private static bool GetDefinedEnum<T>(uint code, ref T value) where T : struct, Enum
        {
            // A linear scan over every member of T. Convert.ToInt64 widens any underlying type and
            // code widens to long, so a member with a negative value never matches.
            foreach (T member in Enum.GetValues<T>())
            {
                // Stops at the first equal member; if two members share a value, the one that
                // comes first in GetValues order is returned.
                if (Convert.ToInt64(member) == code)
                {
                    value = member;
                    return true;
                }
            }
            // value is left unchanged on failure, so callers keep their default.
            return false;
        }

        #endregion
    
    }
}
