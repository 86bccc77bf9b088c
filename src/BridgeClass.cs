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
                    // If the completed flag is already set, the method returns at once without
                    // waiting on the event.
                    sweepComplete = SessionList[sessionId].Channel1.WFSCompleted;
                    if (sweepComplete == false)
                    {
                        // Waits on FinalDataEOS for at most waitTime milliseconds. A timeout
                        // leaves sweepComplete false and the status 0, so a timeout is not
                        // reported as an error.
                        sweepComplete = SessionList[sessionId].Channel1.FinalDataEOS.WaitOne(waitTime, false);
                    }
                    if (sweepComplete == true)
                    {
                        // A completed sweep also marks the regenerate-whole-sweep step as
                        // complete, so GetRegenerateWholeSweepCompleteFlag reports true
                        // afterwards.
                        SessionList[sessionId].SetRegenerateWholeSweepComplete(true);
                    }
                }
            }
            catch (Exception e)
            {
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
                    // The value is read as it is at the moment of the call; nothing here waits for
                    // the measurement to finish.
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
                status = ValidateSession(sessionId, out devType);
                if (status == 0)
                {
                    status = ValidatePortNumberInput(devType, portNumber);
                }

                //First the input argument is verified (sanitize the inputs as soon as possible)
                if (status == 0 && ConversionFunctions.GetAppropriatePortNumberEnum((UInt32)portNumber, ref appropPN))
                {
                    CalKitConst.SOLXConnectorId connectorId = CalKitConst.SOLXConnectorId.Unassigned;
                    MTEnum.ConnectorSex connectorSex = MTEnum.ConnectorSex.None;
                    //Verify that the connector exists
                    if (ConversionFunctions.GetAppropriateConnectorTypeEnum(connectorType, ref connectorId, ref connectorSex))
                    {
                        try
                        {
                            // The type and the sex are set separately. If the second assignment
                            // fails, the first one stays in place.
                            SessionList[sessionId].TRApp.RFCalibrator.SolxParams.PortConnectors[appropPN].Connector.ConnectorType = connectorId;
                            SessionList[sessionId].TRApp.RFCalibrator.SolxParams.PortConnectors[appropPN].Connector.ConnectorSex = connectorSex;
                        }
                        catch (Exception ie)
                        {
                            throw ie;
                        }
                        finally
                        {
                            // The commit is in finally, so it is sent even when setting the type
                            // or the sex throws. The exception still propagates to the outer
                            // handler.
                            SessionList[sessionId].SendCommit();
                        }

                    }
                    else
                    {
                        // A connector code that GetAppropriateConnectorTypeEnum does not recognise
                        // becomes an argument exception. HandleException converts it into the
                        // returned status.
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
                    status = ValidatePortNumberInput(devType, portNumber);
                }

                //First the input argument is verified (sanitize the inputs as soon as possible)                 
                if (status == 0 && ConversionFunctions.GetAppropriatePortNumberEnum((UInt32)portNumber, ref appropPN))
                {
                    ISOLXConnector mtConnector = SessionList[sessionId].TRApp.RFCalibrator.SolxParams.PortConnectors[appropPN].Connector;
                    // The type and the sex are combined back into one API code, matching the codes
                    // that SetConnectorType accepts.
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
                status = ValidateSession(sessionId, out devType);
                
                //No high sensitivity for Krakatoa
                if (devType == NIVNAProduct.Krakatoa)
                {
                    return 1007;
                }

                if (status == 0)
                {
                    SessionList[sessionId].TRApp.RFCalibrator.HighSensitivityMode = isWide;
                }
            }
            catch (Exception e)
            {
                status = HandleException(e);
            }
            finally
            {
                // The commit is sent on every path, including after a failed session validation.
                SessionList[sessionId].SendCommit();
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
                    return 1007;
                }

                if (status == 0)
                {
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
                // isValidString checks both the path and the session before the log is saved.
                status = isValidString(pathName, sessionId);
                if (status == 0)
                {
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
                    // The count comes from SystemControl; this method only passes it through.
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
                    // This call receives only the session ID, but the summary above says the logs
                    // are cleared for all sessions.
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
                    // The reading is stored inside SystemControl, where GetLastReadTemperature
                    // picks it up. This call itself returns no value.
                    sessionList[sessionId].SystemControl.ReadTemperaturInCelcius();
                }
            }
            catch (Exception e)
            {
                status = HandleException(e);
            }
            finally
            {
                // The commit is sent even when validation or the read fails.
                SessionList[sessionId].SendCommit();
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
        /// This overload always throws NotApplicableException and never returns normally.
        /// </summary>
        public uint GetDeviceInfo(uint idx, ref DriverWrapper_Vesuvius.VesuviusDriverWrapper.WD_Vesuvius_Device_Info info)
        {
            throw new NotApplicableException("Not applicable in the Krakatoa mode");
        }

        /// <summary>
        /// This overload always returns 1101 and leaves info unchanged.
        /// </summary>
        public uint GetDeviceInfo(uint idx, ref DriverConstants.WD_Driver_Device_Info info)
        {
            uint result = 1101;

            return result;
        }

        /// <summary>
        /// Returns 0 when idx is within deviceInfoList and 1010 otherwise. An index equal to the
        /// count is out of range.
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
        public uint GetVdiPciVer(uint idx, ref uint vdi_pciVer)
        {
            uint result = 1101;

            if (false == isSimulation)
            {
                try
                {
                    // Devices are enumerated lazily the first time a getter runs while
                    // numPCIDevices is 0. The count returned by EnumerateDevices is not used here.
                    if (0 == numPCIDevices)
                    {
                        uint tmp = 0;
                        EnumerateDevices(ref tmp);
                    }

                    result = ValidateDeviceExist(idx);

                    if (0 == result)
                    {
                        vdi_pciVer = deviceInfoList[idx].PciVer;
                    }
                    // The value from HandleException is discarded. After an exception the method
                    // returns whatever result held when the exception was raised.
                    return result;
                }
                catch (Exception e)
                {
                    HandleException(e);
                }
            }
            else
            {
                // In simulation the method returns 0 and leaves the output value unchanged.
                result = 0;
            }

            return result;
        }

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

                    // After enumeration, this method always returns 0 and never assigns
                    // vdiFunction.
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

                    // After enumeration, this method always returns 0 and never assigns vdiSlot.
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

                    // There is no ValidateDeviceExist check here. An index outside deviceInfoList
                    // throws, the exception is caught below, and 1101 is returned.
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

                    // After enumeration, this method always returns 0 and never assigns
                    // vdiVendorId.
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

        public uint FinishEnumerateDevices()
        {
            uint result = 0;

            try
            {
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

                // When both device families are present, the result of the Krakatoa finish
                // overwrites the result of the Vesuvius finish. With no devices of either kind,
                // the result is 0.
                if (numKrakatoaDevices > 0)
                {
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
                HandleException(e);
            }

            return result;
        }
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
        /// Converts the packed serial number stored for a device into its decimal MMNNHHHH form.
        /// Any exception from the conversion propagates to the caller.
        /// </summary>
        private uint GetAppropriateUintSerialNum(uint num)
        {
            string sResult = "";
            uint outValue;
            uint result = 0;

            // In simulation there is no packed value to unpack, so the result is 0.
            if (true == isSimulation)
            {
                sResult = "NA";
                result = 0;
                return result;
            }

            try
            {
                // The packed serial number holds three fields: bits 0-13 are HH (0 to 16383), bits
                // 14-19 are NN (0 to 63) and bits 20-24 are MM (0 to 31).
                uint HH = num & 0x3FFF;
                uint NN = (uint) ((num & 0xFC000) >> (4+10));
                uint MM = (uint) ((num & (0x1F << 20)) >> 20);
                uint F = (uint) (num >> (5+20));
                char c = Convert.ToChar(F);

                string HHStr = HH.ToString("0000");
                string NNStr = NN.ToString("00");
                string MMStr = MM.ToString("00");

                // The fields are joined as decimal text in MM NN HH order and read back as a
                // number. For example, MM=3, NN=12 and HH=45 give "03" + "12" + "0045" =
                // "03120045", which becomes 3120045.
                sResult = MMStr + NNStr + HHStr;
                outValue = Convert.ToUInt32(sResult, CultureInfo.InvariantCulture);
                result = outValue;
            }
            catch (Exception e)
            {
                throw e;
            }

            return result;
	    }
        public uint GetDevSerialNumber(uint id, ref uint devSerialNum)
        {
            // When the device lookup throws, the method returns 0x63, because result is still at
            // its starting value.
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
                        // The raw value from the device list is replaced by its decimal MMNNHHHH
                        // form before it reaches the caller.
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
                        // Exactly six BAR entries are always copied, whatever barAddrLength says.
                        // The caller's array must hold at least six elements, or the copy throws
                        // and 0x63 is returned.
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
                        // Exactly six entries are always copied, whatever barSizeLength says.
                        // pciBarSize must hold at least six elements.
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
                    // Blocks for at most waitTime milliseconds. completeFlag is false when the
                    // wait ends before the server sets the flag.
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

            // Validation runs outside the try block. If it fails, nothing is written and no commit
            // is sent.
            status = ValidateSessionAndMeasureState(sessionId);
            if (status == 0)
            {
                try
                {
                    SessionList[sessionId].SystemControl.WriteSerialNumber(serialNum);
                }
                catch (Exception e)
                {
                    status = HandleException(e);
                }
                finally
                {
                    // Once validation has passed, the commit is sent whether or not the write
                    // succeeded.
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
            ITimeStamp timestamp = null;

            // Each product keeps its calibration timestamp in its own structure. Any other product
            // becomes an argument exception, which the public getters turn into a status.
            switch (sessionObj.ProductName)
            {
                case NIVNAProduct.Vesuvius:
                    timestamp = sessionObj.SystemControl.Diagnostics.HardwareCal.VesuviusCal.HardwareCalTimeStamp;
                    break;
                case NIVNAProduct.Krakatoa:
                    timestamp = sessionObj.SystemControl.Diagnostics.HardwareCal.KrakatoaCal.HardwareCalTimeStamp;
                    break;
                default:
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
                    // Every calibration timestamp getter resolves the timestamp per call through
                    // GetHardwareCalTimestamp, so an unsupported product gives a failure status
                    // instead of an exception.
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
                    // The Date field of the timestamp supplies the day of the month.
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
                    // The timestamp holds the temperature in hundredths of a degree, so dividing
                    // by 100 gives Celsius. For example, 2534 becomes 25.34.
                    temp = GetHardwareCalTimestamp(SessionList[sessionId]).Temperature;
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

        private Dictionary<uint, ISessionObj> sessionList = new Dictionary<uint, ISessionObj>();
        private uint lastSessionId = 0;
        private bool isSimulation = false;

        private Dictionary<uint, DeviceInfo> deviceInfoList = new Dictionary<uint, DeviceInfo>();
        private uint numPCIDevices = 0;
        private uint numVesuviusDevices = 0;
        private uint numKrakatoaDevices = 0;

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
                this.isSimulation = isSimulation;
                uint newSessionId = lastSessionId + 1;
                ISessionObj session = new SessionObject(deviceId, productId, newSessionId, key, serialNum, slot, isSimulation);
                lastSessionId = newSessionId;
                sessionList.Add(newSessionId, session);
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

        private uint ValidateSession(uint sessionId)
        {
            return sessionList.ContainsKey(sessionId) ? (uint)BridgeResultCodeList.RC_OK : (uint)BridgeResultCodeList.RC_INVALID_SESSION;
        }

        public uint ValidateSession(uint sessionId, out NIVNAProduct product)
        {
            uint status = ValidateSession(sessionId);

            product = (status == 0) ? sessionList[sessionId].ProductName : NIVNAProduct.Unassigned;
            return status;
        }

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

            if (status == 0 && sessionList[sessionId].PowerCalInProgress)
            {
                status = (uint)BridgeResultCodeList.RC_MEASUREMENT_IN_PROGRESS;
            }
            return status;
        }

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
                deviceInfoList.Clear();
                numVesuviusDevices = 0;
                numKrakatoaDevices = 0;
                VesuviusDriverWrapper.WD_Vesuvius_EnumerateDevices(ref numVesuviusDevices);
                for (uint i = 0; i < numVesuviusDevices; i++)
                {
                    VesuviusDriverWrapper.WD_Vesuvius_Device_Info info = new VesuviusDriverWrapper.WD_Vesuvius_Device_Info();
                    VesuviusDriverWrapper.WD_Vesuvius_GetDeviceInfo(i, ref info);
                    deviceInfoList.Add((uint)deviceInfoList.Count, new DeviceInfo(info));
                }
                KrakatoaDriverWrapper.WD_Driver_EnumerateDevices(ref numKrakatoaDevices);
                for (uint i = 0; i < numKrakatoaDevices; i++)
                {
                    WD_Driver_Device_Info info = new WD_Driver_Device_Info();
                    KrakatoaDriverWrapper.WD_Driver_GetDeviceInfo(i, ref info);
                    deviceInfoList.Add((uint)deviceInfoList.Count, new DeviceInfo(info));
                }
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
    }
}
