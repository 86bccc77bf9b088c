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
    public partial class BridgeClass
    {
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
                status = ValidateSession(sessionId, portNumber, out devType);
                if (status == 0 && ConversionFunctions.GetAppropriatePortNumberEnum((UInt32)portNumber, ref port))
                {
                    if (!GetReflectionStandard(standard, ref model))
                    {
                        throw new VNAArgumentException(ExceptionEnum.enumArgumentInvalidException, "Invalid range.", "Invalid");
                    }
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
                if (status == 0 && !GetTransmissionPath(transmissionPath, ref path))
                {
                    status = (uint)BridgeResultCodeList.RC_INVALID_PORT;
                }
                if (status == 0)
                {
                    if (!ConversionFunctions.GetAppropriateAutocalThruType(thruType, ref thru))
                    {
                        throw new VNAArgumentException(ExceptionEnum.enumArgumentInvalidException, "Invalid range.", "Invalid");
                    }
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
                    if (!GetDefinedEnum(deviceType, ref type) || !GetDefinedEnum(device, ref deviceNum))
                    {
                        throw new VNAArgumentException(ExceptionEnum.enumArgumentInvalidException, "Invalid range.", "Invalid");
                    }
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
                status = ValidateSession(sessionId, portNumber, out devType);
                if (status == 0)
                {
                    status = ValidateSessionAndMeasureState(sessionId);
                }
                if (status == 0 && ConversionFunctions.GetAppropriatePortNumberEnum((UInt32)portNumber, ref port))
                {
                    if (!GetPowerCalibrationType(powerCalType, ref calType))
                    {
                        throw new VNAArgumentException(ExceptionEnum.enumArgumentInvalidException, "Invalid range.", "Invalid");
                    }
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
                status = ValidateSession(sessionId, portNumber, out devType);
                if (status == 0 && ConversionFunctions.GetAppropriatePortNumberEnum((UInt32)portNumber, ref port))
                {
                    if (!GetPowerCalibrationType(powerCalType, ref calType))
                    {
                        throw new VNAArgumentException(ExceptionEnum.enumArgumentInvalidException, "Invalid range.", "Invalid");
                    }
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
                status = ValidateSession(sessionId, receiverPort, out devType);
                if (status == 0)
                {
                    status = ValidatePortNumberInput(devType, drivingPort);
                }
                if (status == 0 &&
                    ConversionFunctions.GetAppropriatePortNumberEnum((UInt32)receiverPort, ref rcvrPort) &&
                    ConversionFunctions.GetAppropriatePortNumberEnum((UInt32)drivingPort, ref drvPort))
                {
                    if (!GetDefinedEnum(receiverType, ref receiver))
                    {
                        throw new VNAArgumentException(ExceptionEnum.enumArgumentInvalidException, "Invalid range.", "Invalid");
                    }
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

            if (!ConversionFunctions.ConvertPortNumbertoCalPort(code, out calPort) ||
                calPort == MTEnum.CalPort.Port1 || calPort == MTEnum.CalPort.Port2)
            {
                return false;
            }
            path = ConversionFunctions.ConvertsCalPortToTransmissionPort(calPort);
            return true;
        }

        /// <summary>
        /// CalStandardModel value to model, for the reflection standards SessionObject measures.
        /// </summary>
        private static bool GetReflectionStandard(uint code, ref MTEnum.CalStandardModel model)
        {
            MTEnum.CalStandardModel m = MTEnum.CalStandardModel.Open;

            if (!GetDefinedEnum(code, ref m))
            {
                return false;
            }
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

            if (!GetDefinedEnum(code, ref t) || t == PowerCalibrationType.Unassigned)
            {
                return false;
            }
            type = t;
            return true;
        }

        /// <summary>
        /// Numeric host code to the enum member of that value; false if the enum has none.
        /// </summary>
        private static bool GetDefinedEnum<T>(uint code, ref T value) where T : struct, Enum
        {
            foreach (T member in Enum.GetValues<T>())
            {
                if (Convert.ToInt64(member) == (long)code)
                {
                    value = member;
                    return true;
                }
            }
            return false;
        }

        #endregion
    }
}
