/*
 * Implements session-keyed bridge calls that set and read the calibrator's serial port name, the
 * stored first-use timestamp, a trigger-ready flag, and per-trace time-domain settings: type,
 * display unit, trip definition, and range start, stop, center and span. Each call first validates
 * the session, and time-domain calls also validate the trace. Any exception becomes a uint code
 * through HandleException, results go out through ref parameters, and the code is what the call
 * returns. Setters change state on SessionList entries and then call SendCommit; several do this
 * in finally, so the commit follows every outcome on a known session. Range values are stored in
 * time and converted to and from meters with the reference plane's dielectric value when the
 * trace's display unit is METERS; setters given bCompute also recompute time-domain data before
 * committing.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;

using AC_MiddleTierPublic;
using AC_MiddleTierPublic.MTEnum;
using AC_MiddleTierPublic.MapEnum;
using AC_MiddleTierPublic.Instrument;
using AC_MiddleTierPublic.MarkerAnalysis;
using AC_MiddleTierPublic.Trace;
using AC_MiddleTierPublic.VNAException;
using AC_MiddleTierPublic.FileFormat;
using AC_MiddleTierPublic.FileHelpers;
using AC_MiddleTierPublic.FOM;
using AC_MiddleTierPublic.PowerLossCorrection;
using AC_MiddleTierPublic.MiscParams;
using AC_MiddleTierPublic.Math;
using AC_MiddleTierPublic.Utilities;
using AC_MiddleTierPublic.Conversion;
using AC_MiddleTierPublic.AC;
using AC_MiddleTierPublic.Calibration;
using AC_MiddleTierPublic.Measure;
using AC_MiddleTierPublic.Information;
using AC_MiddleTierPublic.RemoteControl.Commands;
using AC_MiddleTierPublic.RemoteControl.Commands.Receiver.LinearMagDisp;
using AC_MiddleTierPublic.RemoteControl.Commands.RefPlaneSetup;
using AC_MiddleTierPublic.RemoteControl.Commands.RefPlaneSetup.PortDefine;
using AC_MiddleTierPublic.SystemSetup.MapDataStore;
using AC_MiddleTierPublic.SystemSetup;
using AC_MiddleTierPublic.Events;
using MTEnum = AC_MiddleTierPublic.MTEnum;

namespace DorvaRio
{
    public partial class BridgeClass : IBridgeClass
    {
        #region IBridgeClass Interface Members

        #region System Library

        /// <summary>
        /// Accepts a serial port name only if it is among the names SerialPort.GetPortNames reports
        /// at the moment of the call, then stores it in the calibrator parameters of the session's
        /// application. The result is SUCCESS, a code passed through from isValidString,
        /// NOT_APPLICABLE, or the code HandleException gives for the rejection thrown below.
        /// </summary>
        public uint SetComPort(uint sessionId, string comPort)
        {
            uint retVal = (uint)eRetCode.SUCCESS;

            try
            {
                // isValidString checks the string and the session together. Any non-success code
                // skips the port search entirely and is returned as it is, apart from the one
                // remapping below.
                retVal = isValidString(comPort, sessionId);

                if (retVal == (uint)eRetCode.SUCCESS)
                {

                    bool valid_port = false;

                    // The list comes from the operating system on each call, so a port that has
                    // gone away since an earlier call is rejected. CompareTo is a
                    // culture-sensitive, case-sensitive comparison, so "com3" does not match
                    // "COM3".
                    foreach (String s in SerialPort.GetPortNames())
                    {
                        if (s.CompareTo(comPort) == 0)
                        {
                            valid_port = true;

                            // Stopping at the first match means duplicate names in the list make
                            // no difference.
                            break;
                        }
                    }

                    if (valid_port)
                    {
                        SessionList[sessionId].TRApp.RFCalibrator.ACParams.ACComPortName = comPort;
                    }
                    else
                    {
                        // Thrown inside the try, so it never leaves this method: the catch below
                        // turns it into a return code, and the stored port name is left unchanged.
                        throw new VNAArgumentException(ExceptionEnum.INVALID_STRING, "String entered in invalid or not available.", "Not Available");
                    }
                }
                else if (retVal == (uint)eRetCode.INST_SET_PORT_FAILED)
                {
                    // isValidString's INST_SET_PORT_FAILED code is reported to the caller as
                    // NOT_APPLICABLE.
                    retVal = (uint)eRetCode.NOT_APPLICABLE;
                }
            }
            catch (Exception e)
            {
                // HandleException is the single place where exceptions, including the
                // VNAArgumentException thrown above, become the uint return code.
                retVal = HandleException(e);
            }

            return retVal;

        }

        /// <summary>
        /// Returns whatever name the calibrator parameters currently hold, which is the last one
        /// SetComPort accepted if it has been called. comPort keeps the caller's value when the
        /// session does not validate or an exception is caught.
        /// </summary>
        public uint GetComPort(uint sessionId, ref string comPort)
        {
            uint retVal = (uint)eRetCode.SUCCESS;

            try
            {
                retVal = ValidateSession(sessionId);
                if (retVal == (uint)eRetCode.SUCCESS)
                {
                    comPort = SessionList[sessionId].TRApp.RFCalibrator.ACParams.ACComPortName;
                }
            }
            catch (Exception e)
            {
                retVal = HandleException(e);
            }

            return retVal;

        }

        /// <summary>
        /// The six GetFirstUse* readers share one shape. Each validates the session and copies one
        /// field of SystemControl.FirstUseTimeStamp into its ref argument. On any failure the
        /// argument keeps the caller's value and only the code reports the problem. None of them
        /// sends a commit.
        /// </summary>
        public uint GetFirstUseYear(uint sessionId, ref uint year)
        {
            uint retVal = (uint)eRetCode.SUCCESS;

            try
            {
                retVal = ValidateSession(sessionId);
                if (retVal == (uint)eRetCode.SUCCESS)
                {
                    year = SessionList[sessionId].SystemControl.FirstUseTimeStamp.Year;
                }
            }
            catch (Exception e)
            {
                retVal = HandleException(e);
            }


            return retVal;
        }

        public uint GetFirstUseMonth(uint sessionId, ref uint month)
        {
            uint retVal = (uint)eRetCode.SUCCESS;

            try
            {
                retVal = ValidateSession(sessionId);

                if (retVal == (uint)eRetCode.SUCCESS)
                {
                    month = SessionList[sessionId].SystemControl.FirstUseTimeStamp.Month;
                }
            }
            catch (Exception e)
            {
                retVal = HandleException(e);
            }

            return retVal;
        }

        public uint GetFirstUseDay(uint sessionId, ref uint day)
        {
            uint retVal = (uint)eRetCode.SUCCESS;

            try
            {
                retVal = ValidateSession(sessionId);

                if (retVal == (uint)eRetCode.SUCCESS)
                {
                    // The day of the month is held in the timestamp's Date member, the same member
                    // SetFirstUseDay writes.
                    day = SessionList[sessionId].SystemControl.FirstUseTimeStamp.Date;
                }
            }
            catch (Exception e)
            {
                retVal = HandleException(e);
            }

            return retVal;
        }

        public uint GetFirstUseHour(uint sessionId, ref uint hour)
        {
            uint retVal = (uint)eRetCode.SUCCESS;

            try
            {
                retVal = ValidateSession(sessionId);

                if (retVal == (uint)eRetCode.SUCCESS)
                {
                    hour = SessionList[sessionId].SystemControl.FirstUseTimeStamp.Hour;
                }
            }
            catch (Exception e)
            {
                retVal = HandleException(e);
            }

            return retVal;

        }

        public uint GetFirstUseMinute(uint sessionId, ref uint minute)
        {
            uint retVal = (uint)eRetCode.SUCCESS;

            try
            {
                retVal = ValidateSession(sessionId);

                if (retVal == (uint)eRetCode.SUCCESS)
                {
                    minute = SessionList[sessionId].SystemControl.FirstUseTimeStamp.Minute;
                }
            }
            catch (Exception e)
            {
                retVal = HandleException(e); ;
            }

            return retVal;
        }

        public uint GetFirstUseSecond(uint sessionId, ref uint second)
        {
            uint retVal = (uint)eRetCode.SUCCESS;

            try
            {
                retVal = ValidateSession(sessionId);

                if (retVal == (uint)eRetCode.SUCCESS)
                {
                    second = SessionList[sessionId].SystemControl.FirstUseTimeStamp.Second;
                }
            }
            catch (Exception e)
            {
                retVal = HandleException(e);
            }

            return retVal;
        }

        /// <summary>
        /// The six SetFirstUse* writers each change a single field. They build an ITimeStamp from
        /// the stored one, overwrite that field, store the result with SetFirstUseTimeStamp and
        /// commit. All the other fields keep their stored values, so setting only the year keeps
        /// the stored month, day and time of day.
        /// </summary>
        public uint SetFirstUseYear(uint sessionId, uint year)
        {
            uint retVal = (uint)eRetCode.SUCCESS;

            try
            {
                retVal = ValidateSession(sessionId);

                if (retVal == (uint)eRetCode.SUCCESS)
                {
                    // The current stored timestamp is the base, so every field the caller does not
                    // pass survives the update.
                    ITimeStamp tmp = SessionList[sessionId].SystemControl.FirstUseTimeStamp;

                    ITimeStamp tmp2;

                    try
                    {
                        // The new value is written on the ITimeStamp that GetTimeStampStruct
                        // returns, not on FirstUseTimeStamp itself; the stored value changes only
                        // through SetFirstUseTimeStamp below.
                        tmp2 = this.SessionList[sessionId].SystemControl.GetTimeStampStruct(tmp);

                        tmp2.Year = year;
                    }
                    catch (ArgumentOutOfRangeException)
                    {
                        // A field setter that rejects the value throws
                        // ArgumentOutOfRangeException. It is rewrapped as INVALID_PARAMETER, so
                        // HandleException reports it like other bad arguments, and the store and
                        // commit below are skipped.
                        throw new VNAArgumentException(ExceptionEnum.INVALID_PARAMETER, "Invalid Parameter", "Bad parameter");
                    }

                    // Store first, then commit. When anything above throws, neither step runs.
                    SessionList[sessionId].SystemControl.SetFirstUseTimeStamp(tmp2);

                    this.SessionList[sessionId].SendCommit();
                }
            }
            catch (Exception e)
            {
                retVal = HandleException(e);
            }

            return retVal;

        }

        /// <summary>
        /// Same flow as SetFirstUseYear; only Month is replaced.
        /// </summary>
        public uint SetFirstUseMonth(uint sessionId, uint month)
        {
            uint retVal = (uint)eRetCode.SUCCESS;

            try
            {
                retVal = ValidateSession(sessionId);

                if (retVal == (uint)eRetCode.SUCCESS)
                {
                    ITimeStamp tmp = SessionList[sessionId].SystemControl.FirstUseTimeStamp;

                    ITimeStamp tmp2;

                    try
                    {
                        tmp2 = this.SessionList[sessionId].SystemControl.GetTimeStampStruct(tmp);

                        tmp2.Month = month;
                    }
                    catch (ArgumentOutOfRangeException)
                    {
                        throw new VNAArgumentException(ExceptionEnum.INVALID_PARAMETER, "Invalid Parameter", "Bad parameter");
                    }

                    SessionList[sessionId].SystemControl.SetFirstUseTimeStamp(tmp2);

                    this.SessionList[sessionId].SendCommit();
                }
            }
            catch (Exception e)
            {
                retVal = HandleException(e);
            }

            return retVal;

        }

        /// <summary>
        /// Same flow as SetFirstUseYear; the day is written to the Date member.
        /// </summary>
        public uint SetFirstUseDay(uint sessionId, uint day)
        {
            uint retVal = (uint)eRetCode.SUCCESS;

            try
            {
                retVal = ValidateSession(sessionId);

                if (retVal == (uint)eRetCode.SUCCESS)
                {
                    ITimeStamp tmp = SessionList[sessionId].SystemControl.FirstUseTimeStamp;

                    ITimeStamp tmp2;

                    try
                    {
                        tmp2 = this.SessionList[sessionId].SystemControl.GetTimeStampStruct(tmp);

                        tmp2.Date = day;
                    }
                    catch (ArgumentOutOfRangeException)
                    {
                        throw new VNAArgumentException(ExceptionEnum.INVALID_PARAMETER, "Invalid Parameter", "Bad parameter");
                    }

                    SessionList[sessionId].SystemControl.SetFirstUseTimeStamp(tmp2);

                    this.SessionList[sessionId].SendCommit();
                }
            }
            catch (Exception e)
            {
                retVal = HandleException(e);
            }

            return retVal;

        }

        /// <summary>
        /// Same flow as SetFirstUseYear; only Hour is replaced.
        /// </summary>
        public uint SetFirstUseHour(uint sessionId, uint hour)
        {
            uint retVal = (uint)eRetCode.SUCCESS;

            try
            {
                retVal = ValidateSession(sessionId);

                if (retVal == (uint)eRetCode.SUCCESS)
                {
                    ITimeStamp tmp = SessionList[sessionId].SystemControl.FirstUseTimeStamp;

                    ITimeStamp tmp2;

                    try
                    {
                        tmp2 = this.SessionList[sessionId].SystemControl.GetTimeStampStruct(tmp);

                        tmp2.Hour = hour;
                    }
                    catch (ArgumentOutOfRangeException)
                    {
                        throw new VNAArgumentException(ExceptionEnum.INVALID_PARAMETER, "Invalid Parameter", "Bad parameter");
                    }

                    SessionList[sessionId].SystemControl.SetFirstUseTimeStamp(tmp2);

                    this.SessionList[sessionId].SendCommit();
                }
            }
            catch (Exception e)
            {
                retVal = HandleException(e);
            }

            return retVal;

        }

        /// <summary>
        /// Same flow as SetFirstUseYear; only Minute is replaced.
        /// </summary>
        public uint SetFirstUseMinute(uint sessionId, uint minute)
        {
            uint retVal = (uint)eRetCode.SUCCESS;

            try
            {
                retVal = ValidateSession(sessionId);

                if (retVal == (uint)eRetCode.SUCCESS)
                {
                    ITimeStamp tmp = SessionList[sessionId].SystemControl.FirstUseTimeStamp;

                    ITimeStamp tmp2;

                    try
                    {
                        tmp2 = this.SessionList[sessionId].SystemControl.GetTimeStampStruct(tmp);

                        tmp2.Minute = minute;
                    }
                    catch (ArgumentOutOfRangeException)
                    {
                        throw new VNAArgumentException(ExceptionEnum.INVALID_PARAMETER, "Invalid Parameter", "Bad parameter");
                    }

                    SessionList[sessionId].SystemControl.SetFirstUseTimeStamp(tmp2);

                    this.SessionList[sessionId].SendCommit();
                }
            }
            catch (Exception e)
            {
                retVal = HandleException(e);
            }

            return retVal;

        }

        /// <summary>
        /// Same flow as SetFirstUseYear; only Second is replaced.
        /// </summary>
        public uint SetFirstUseSecond(uint sessionId, uint second)
        {
            uint retVal = (uint)eRetCode.SUCCESS;

            try
            {
                retVal = ValidateSession(sessionId);

                if (retVal == (uint)eRetCode.SUCCESS)
                {
                    ITimeStamp tmp = SessionList[sessionId].SystemControl.FirstUseTimeStamp;

                    ITimeStamp tmp2;

                    try
                    {
                        tmp2 = this.SessionList[sessionId].SystemControl.GetTimeStampStruct(tmp);

                        tmp2.Second = second;
                    }
                    catch (ArgumentOutOfRangeException)
                    {
                        throw new VNAArgumentException(ExceptionEnum.INVALID_PARAMETER, "Invalid Parameter", "Bad parameter");
                    }

                    SessionList[sessionId].SystemControl.SetFirstUseTimeStamp(tmp2);

                    this.SessionList[sessionId].SendCommit();
                }
            }
            catch (Exception e)
            {
                retVal = HandleException(e);
            }

            return retVal;

        }

        /// <summary>
        /// Sets all six fields with one store and one commit, so a rejected value in any field
        /// leaves the whole stored timestamp as it was instead of partly updated.
        /// </summary>
        public uint SetFirstUseTimeStamp(uint sessionId, uint year, uint month, uint day, uint hour, uint minute, uint second)
        {
            uint retVal = (uint)eRetCode.SUCCESS;

            try
            {
                retVal = ValidateSession(sessionId);

                if (retVal == (uint)eRetCode.SUCCESS)
                {
                    ITimeStamp tmp = SessionList[sessionId].SystemControl.FirstUseTimeStamp;

                    ITimeStamp tmp2; // outof range catch

                    try
                    {
                        tmp2 = this.SessionList[sessionId].SystemControl.GetTimeStampStruct(tmp);

                        // The setters run in this order: year, month, second, hour, minute, then
                        // day. The first one that throws skips the rest, and nothing is stored.
                        tmp2.Year = year;
                        tmp2.Month = month;
                        tmp2.Second = second;
                        tmp2.Hour = hour;
                        tmp2.Minute = minute;
                        tmp2.Date = day;
                    }
                    catch (ArgumentOutOfRangeException)
                    {
                        throw new VNAArgumentException(ExceptionEnum.INVALID_PARAMETER, "Invalid Parameter", "Bad parameter");
                    }

                    SessionList[sessionId].SystemControl.SetFirstUseTimeStamp(tmp2);

                    this.SessionList[sessionId].SendCommit();
                }
            }
            catch (Exception e)
            {
                retVal = HandleException(e);
            }

            return retVal;
        }

        /// <summary>
        /// Asks SystemControl to read the trigger-ready flag and does not return the value it
        /// reads. A trigger-ready value reaches the caller only through GetLastReadTriggerReady.
        /// </summary>
        public uint ReadTriggerReadyFlag(uint sessionId)
        {
            #region Local Variables
            uint retVal = (uint)eRetCode.SUCCESS;
            #endregion
            #region Parameter Validation
            try
            {
                retVal = ValidateSession(sessionId);

                if (retVal == (uint)eRetCode.SUCCESS)
                {
                    // Reached only for a validated session; a failure here still ends in the
                    // commit below.
                    this.sessionList[sessionId].SystemControl.ReadTriggerReadyFlag();
                }
            }
            catch (Exception e)
            {
                retVal = HandleException(e);
            }
            finally
            {
                // The commit sits in finally, so it runs after every outcome on a known session,
                // including a failed read.
                if (ValidateSession(sessionId) == 0)
                {
                    SessionList[sessionId].SendCommit();
                }
            }
            #endregion

            return retVal;
        }

        /// <summary>
        /// Only fetches a value from SystemControl: it makes no ReadTriggerReadyFlag call and sends
        /// no commit. On failure, triggerReady keeps the caller's value.
        /// </summary>
        public uint GetLastReadTriggerReady(uint sessionId, ref bool triggerReady)
        {
            #region Local Variables
            uint retVal = (uint)eRetCode.SUCCESS;
            #endregion
            #region Parameter Validation
            try
            {
                retVal = ValidateSession(sessionId);

                if (retVal == (uint)eRetCode.SUCCESS)
                {
                    triggerReady = this.SessionList[sessionId].SystemControl.GetLastReadTriggerReady();
                }
            }
            catch (Exception e)
            {
                retVal = HandleException(e);
            }
            #endregion

            return retVal;
        }

        #endregion

        #region Time Domain

        /// <summary>
        /// Maps the caller's uint to a TDModeEnum and sets it as the trace's time-domain type. The
        /// result is the trace validation code, or for a number the conversion does not accept, the
        /// code HandleException gives INVALID_TIMEDOMAINTYPE.
        /// </summary>
        public uint SetTimeDomainType(uint sessionId, uint traceNum, uint timeDomainType)
        {
            #region Local Variables

            MTEnum.TraceEnum traceId;

            // Runs before the try, so the handlers below do not cover it. A non-success code skips
            // the setting, but the finally still commits if the session alone validates.
            uint retVal = ValidateSessionTraceForTimeDomain(sessionId, traceNum, out traceId);
            #endregion

            #region Parameter Validation

            try
            {
                #region Parameter Set
                if (retVal == (uint)eRetCode.SUCCESS)
                {
                    // BANDPASS is only a starting value, needed because a ref argument must be
                    // definitely assigned. It reaches the trace only when the conversion returns
                    // true.
                    MTEnum.TDModeEnum tdMode = MTEnum.TDModeEnum.BANDPASS;

                    if (ConversionFunctions.GetAppropriateTimeDomainTypeEnum(timeDomainType, ref tdMode))
                    {
                        this.sessionList[sessionId].TraceCollection[traceId].TimeDomain.DomainType = tdMode;
                    }
                    else
                    {
                        throw new VNAArgumentException(ExceptionEnum.INVALID_TIMEDOMAINTYPE, "Invalid Time Domain Type parameter.", "Invalid Parameter");
                    }
                }
                #endregion
            }
            catch (VNAArgumentException vnaExcp)
            {
                retVal = HandleException(vnaExcp);
            }
            catch (Exception e)
            {
                retVal = HandleException(e);
            }
            finally
            {
                // The commit runs in finally, so on a known session it happens whether the value
                // was accepted, rejected or never reached because the trace was not valid.
                if (ValidateSession(sessionId) == 0)
                {
                    SessionList[sessionId].SendCommit();
                }
            }
            #endregion

            return retVal;
        }

        /// <summary>
        /// Returns the trace's time-domain type in the uint form produced by
        /// ConvertMTTimeDomainTypeToUint32. It writes nothing and sends no commit, and on failure
        /// timeDomainType keeps the caller's value.
        /// </summary>
        public uint GetTimeDomainType(uint sessionId, uint traceNum, ref uint timeDomainType)
        {
            #region Local Variables

            MTEnum.TraceEnum traceId;

            uint retVal = ValidateSessionTraceForTimeDomain(sessionId, traceNum, out traceId);

            #endregion

            #region Parameter Validation

            try
            {
                #region Parameter Validate
                if (retVal == (uint)eRetCode.SUCCESS)
                {
                    timeDomainType = ConversionFunctions.ConvertMTTimeDomainTypeToUint32(this.sessionList[sessionId].TraceCollection[traceId].TimeDomain.DomainType);

                }
                #endregion
            }
            catch (VNAArgumentException vnaExcp)
            {
                retVal = HandleException(vnaExcp);
            }
            catch (Exception e)
            {
                retVal = HandleException(e);
            }
            #endregion

            return retVal;
        }

        /// <summary>
        /// Same flow as SetTimeDomainType, applied to the display unit. The unit set here decides
        /// whether range values pass through the meter conversions further down: only METERS
        /// triggers conversion.
        /// </summary>
        public uint SetTimeDomainDisplayUnit(uint sessionId, uint traceNum, uint displayUnit)
        {
            #region Local Variables

            MTEnum.TraceEnum traceId;

            uint retVal = ValidateSessionTraceForTimeDomain(sessionId, traceNum, out traceId);
            #endregion

            #region Parameter Validation

            try
            {
                #region Parameter Set
                if (retVal == (uint)eRetCode.SUCCESS)
                {
                    // SECONDS is only a starting value for the ref argument; it is applied only
                    // when the conversion succeeds.
                    MTEnum.TDDisplayUnitEnum tddunit = MTEnum.TDDisplayUnitEnum.SECONDS;

                    if (ConversionFunctions.GetAppropriateTimeDomainDisplayUnitEnum(displayUnit, ref tddunit))
                    {
                        this.sessionList[sessionId].TraceCollection[traceId].TimeDomain.DisplayUnitType = tddunit;
                    }
                    else
                    {
                        throw new VNAArgumentException(ExceptionEnum.INVALID_TIMEDOMAINDISPLAYUNIT, "Invalid Time Domain Display Unit parameter.", "Invalid Parameter");
                    }
                }
                #endregion
            }
            catch (VNAArgumentException vnaExcp)
            {
                retVal = HandleException(vnaExcp);
            }
            catch (Exception e)
            {
                retVal = HandleException(e);
            }
            finally
            {
                // As in SetTimeDomainType, a known session is committed whether or not the unit
                // was accepted.
                if (ValidateSession(sessionId) == 0)
                {
                    SessionList[sessionId].SendCommit();
                }
            }
            #endregion

            return retVal;
        }

        /// <summary>
        /// Returns the stored unit in uint form. Because range getters convert according to this
        /// unit, the value here tells a caller which unit those getters report in.
        /// </summary>
        public uint GetTimeDomainDisplayUnit(uint sessionId, uint traceNum, ref uint displayUnit)
        {
            #region Local Variables

            MTEnum.TraceEnum traceId;

            uint retVal = ValidateSessionTraceForTimeDomain(sessionId, traceNum, out traceId);
            #endregion

            #region Parameter validation

            try
            {
                #region Parameter Validate
                if (retVal == (uint)eRetCode.SUCCESS)
                {
                    displayUnit = ConversionFunctions.ConvertMTTimeDomainDisplayUnitToUint32(this.sessionList[sessionId].TraceCollection[traceId].TimeDomain.DisplayUnitType);
                }
                #endregion
            }
            catch (VNAArgumentException vnaExcp)
            {
                retVal = HandleException(vnaExcp);
            }
            catch (Exception e)
            {
                retVal = HandleException(e);
            }
            #endregion

            return retVal;
        }

        /// <summary>
        /// Sets the trip definition. When bCompute is true, it also recomputes the trace's
        /// time-domain data before committing. Unknown numbers raise INVALID_TIMEDOMAINTRIPDEF.
        /// </summary>
        public uint SetTimeDomainTripDefinition(uint sessionId, uint traceNum, uint tripDefinition, bool bCompute)
        {
            #region Local Variables

            MTEnum.TraceEnum traceId;

            uint retVal = ValidateSessionTraceForTimeDomain(sessionId, traceNum, out traceId);
            #endregion

            #region Parameter Validation

            try
            {
                #region Parameter Set
                if (retVal == (uint)eRetCode.SUCCESS)
                {
                    // DEFAULT is only a starting value for the ref argument; it is applied only
                    // when the conversion succeeds.
                    MTEnum.TDTripDefinitionEnum tdTripDef = MTEnum.TDTripDefinitionEnum.DEFAULT;

                    if (ConversionFunctions.GetAppropriateTimeDomainTripDefinitionEnum(tripDefinition, ref tdTripDef))
                    {
                        this.sessionList[sessionId].TraceCollection[traceId].TimeDomain.TripDefinition = tdTripDef;
                    }
                    else
                    {
                        throw new VNAArgumentException(ExceptionEnum.INVALID_TIMEDOMAINTRIPDEF, "Invalid Time Domain Trip Definition parameter.", "Invalid Parameter");
                    }
                }
                #endregion
            }
            catch (VNAArgumentException vnaExcp)
            {
                retVal = HandleException(vnaExcp);
            }
            catch (Exception e)
            {
                retVal = HandleException(e);
            }
            finally
            {
                // The recompute is in finally, so with bCompute set it runs even when the value
                // was rejected or an exception was caught. It comes before the commit, so the
                // commit is always the last step.
                if (bCompute && ValidateSession(sessionId) == 0)
                {
                    this.sessionList[sessionId].TraceCollection[traceId].TimeDomain.RecomputeTimeDomainData();
                }

                if (ValidateSession(sessionId) == 0)
                {
                    SessionList[sessionId].SendCommit();
                }
            }
            #endregion

            return retVal;
        }

        /// <summary>
        /// The initial SUCCESS is replaced at once by the validation result.
        /// </summary>
        public uint GetTimeDomainTripDefinition(uint sessionId, uint traceNum, ref uint tripDefinition)
        {
            #region Local Variables
            uint retVal = (uint)eRetCode.SUCCESS;
            MTEnum.TraceEnum traceId;

            retVal = ValidateSessionTraceForTimeDomain(sessionId, traceNum, out traceId);
            #endregion

            #region Parameter Validation
            try
            {
                #region Parameter Validate
                if (retVal == (uint)eRetCode.SUCCESS)
                {
                    // Read-only: nothing is committed or recomputed.
                    tripDefinition = ConversionFunctions.ConvertMTTimeDomainTripDefinitionToUint32(this.sessionList[sessionId].TraceCollection[traceId].TimeDomain.TripDefinition);
                }
                #endregion
            }
            catch (VNAArgumentException vnaExcp)
            {
                retVal = HandleException(vnaExcp);
            }
            catch (Exception e)
            {
                retVal = HandleException(e);
            }
            #endregion

            return retVal;
        }

        /// <summary>
        /// There is no separate range-setup unit: this writes the same DisplayUnitType as
        /// SetTimeDomainDisplayUnit, commit included.
        /// </summary>
        public uint SetTimeDomainRangeSetupDisplayUnit(uint sessionId, uint traceNum, uint displayUnit)
        {
            return SetTimeDomainDisplayUnit(sessionId, traceNum, displayUnit);
        }

        /// <summary>
        /// Reads the same DisplayUnitType as GetTimeDomainDisplayUnit.
        /// </summary>
        public uint GetTimeDomainRangeSetupDisplayUnit(uint sessionId, uint traceNum, ref uint displayUnit)
        {
            return GetTimeDomainDisplayUnit(sessionId, traceNum, ref displayUnit);
        }

        /// <summary>
        /// Turns a caller value into the time units that RangeSetup stores. It returns val
        /// unchanged unless the trace's display unit is METERS, in which case it converts with the
        /// reference plane's dielectric value. For example, with display unit SECONDS, val 2e-9
        /// comes back as 2e-9. It validates session and trace itself and commits nothing.
        /// </summary>
        protected uint ConvertDistanceToTime(uint sessionId, uint traceNum, double val, out double convertedValue)
        {
            // Zero is the output whenever validation fails or an exception is caught.
            convertedValue = 0;

            #region Local Variables



            MTEnum.TraceEnum traceId;

            uint retVal = ValidateSessionTraceForTimeDomain(sessionId, traceNum, out traceId);
            #endregion

            #region Parameter Validation
            try
            {
                if (retVal == (uint)eRetCode.SUCCESS)
                {
                    convertedValue = val;

                    if (this.sessionList[sessionId].TraceCollection[traceId].TimeDomain.DisplayUnitType == MTEnum.TDDisplayUnitEnum.METERS)
                    {
                        // The dielectric value is read at the moment of conversion, so a later
                        // change to it alters how the same stored time reads back in meters.
                        convertedValue = UnitConversion.ConvertDistanceToTimeMKS(val, ((IApplication)this.sessionList[sessionId].TRApp).ReferencePlane.DielectricVal);
                    }
                }
            }
            catch (VNAArgumentException vnaExcp)
            {
                retVal = HandleException(vnaExcp);
            }
            catch (Exception e)
            {
                retVal = HandleException(e);
            }
            #endregion

            return retVal;
        }

        /// <summary>
        /// Converts start from the display unit to time and stores it as RangeSetup.Start. The
        /// finally then optionally recomputes and commits on a known session. Stop, center and span
        /// follow the same pattern.
        /// </summary>
        public uint SetTimeDomainRangeSetupStart(uint sessionId, uint traceNum, double start, bool bCompute)
        {
            #region Local Variables

            double newStart = 0.0;

            MTEnum.TraceEnum traceId;

            uint retVal = ValidateSessionTraceForTimeDomain(sessionId, traceNum, out traceId);

            #endregion

            #region Parameter Validation

            try
            {
                #region Parameter Set

                if (retVal == (uint)eRetCode.SUCCESS)
                {
                    // The helper repeats the session and trace validation; its code becomes this
                    // call's return value.
                    retVal = ConvertDistanceToTime(sessionId, traceNum, start, out newStart);

                    this.sessionList[sessionId].TraceCollection[traceId].TimeDomain.RangeSetup.Start = newStart;
                }

                #endregion
            }
            catch (VNAArgumentException vnaExcp)
            {
                retVal = HandleException(vnaExcp);
            }
            catch (Exception e)
            {
                retVal = HandleException(e);
            }
            finally
            {
                // As in SetTimeDomainTripDefinition: recompute only when bCompute is set, then
                // commit on a known session.
                if (bCompute && ValidateSession(sessionId) == 0)
                {
                    this.sessionList[sessionId].TraceCollection[traceId].TimeDomain.RecomputeTimeDomainData();
                }

                if (ValidateSession(sessionId) == 0)
                {
                    SessionList[sessionId].SendCommit();
                }
            }
            #endregion

            return retVal;
        }


        #region TimeDomain
        /// <summary>
        /// Reverse of ConvertDistanceToTime: turns a stored time into the trace's display unit. It
        /// converts to meters only when DisplayUnitType is METERS and otherwise passes timeVal
        /// through, so a 2e-9 time under SECONDS reads back as 2e-9.
        /// </summary>
        private uint ConvertTimeToDistance(uint sessionId, uint traceNum, double timeVal, out double convertedValue)
        {
            convertedValue = 0;

            #region Local Variables



            MTEnum.TraceEnum traceId;

            uint retVal = ValidateSessionTraceForTimeDomain(sessionId, traceNum, out traceId);
            #endregion

            #region Parameter Validation
            try
            {
                if (retVal == (uint)eRetCode.SUCCESS)
                {
                    convertedValue = timeVal;

                    if (this.sessionList[sessionId].TraceCollection[traceId].TimeDomain.DisplayUnitType == MTEnum.TDDisplayUnitEnum.METERS)
                    {
                        convertedValue = UnitConversion.ConvertTimeToDistanceMKS(timeVal, ((IApplication)this.sessionList[sessionId].TRApp).ReferencePlane.DielectricVal);
                    }
                }
            }
            catch (VNAArgumentException vnaExcp)
            {
                retVal = HandleException(vnaExcp);
            }
            catch (Exception e)
            {
                retVal = HandleException(e);
            }
            #endregion

            return retVal;
        }

        /// <summary>
        /// Overload whose bValidateSession flag decides whether ValidateSessionTraceForTimeDomain
        /// runs. When the flag is false, retVal stays SUCCESS and the trace lookup uses traceId as
        /// created by new MTEnum.TraceEnum(), the enum's default value.
        /// </summary>
        private uint ConvertTimeToDistance(uint sessionId, uint traceNum, double timeVal, out double convertedValue, bool bValidateSession)
        {
            convertedValue = 0;

            #region Local Variables

            // new on an enum yields its default value, which gives traceId a definite value when
            // validation is skipped.
            MTEnum.TraceEnum traceId = new MTEnum.TraceEnum();

            uint retVal = (uint)eRetCode.SUCCESS;

            if (bValidateSession)
            {
                retVal = ValidateSessionTraceForTimeDomain(sessionId, traceNum, out traceId);
            }



            #endregion

            #region Parameter Validation
            try
            {
                if (retVal == (uint)eRetCode.SUCCESS)
                {
                    convertedValue = timeVal;

                    if (this.sessionList[sessionId].TraceCollection[traceId].TimeDomain.DisplayUnitType == MTEnum.TDDisplayUnitEnum.METERS)
                    {
                        convertedValue = UnitConversion.ConvertTimeToDistanceMKS(timeVal, ((IApplication)this.sessionList[sessionId].TRApp).ReferencePlane.DielectricVal);
                    }
                }
            }
            catch (VNAArgumentException vnaExcp)
            {
                retVal = HandleException(vnaExcp);
            }
            catch (Exception e)
            {
                retVal = HandleException(e);
            }
            #endregion

            return retVal;
        }

        /// <summary>
        /// Fills data with the trace's time-list entries in the display unit. Under METERS each
        /// entry goes through the dielectric conversion; otherwise the raw times are copied. Entry
        /// i of data takes TimeList[i] for each index of data.
        /// </summary>
        private uint ConvertTimeToDistance(uint sessionId, uint traceNum, double[] data, uint readCount)
        {
            #region Local Variables



            MTEnum.TraceEnum traceId;

            uint retVal = ValidateSessionTraceForTimeDomain(sessionId, traceNum, out traceId);
            #endregion

            #region Parameter Validation
            try
            {
                if (retVal == (uint)eRetCode.SUCCESS)
                {
                    List<double> timeList = this.sessionList[sessionId].TraceCollection[traceId].TimeDomain.RangeSetup.TimeList;
                    // A null time list leaves data unchanged and returns the validation code.
                    if (timeList != null)
                    {
                        MTEnum.TDDisplayUnitEnum displayUnit = this.sessionList[sessionId].TraceCollection[traceId].TimeDomain.DisplayUnitType;

                        // The loop runs over data.Length. If TimeList has fewer entries, indexing
                        // throws ArgumentOutOfRangeException, which the catch below turns into a
                        // code, and the entries written before that stay overwritten.
                        for (int i = 0; i < data.Length; i++)
                        {
                            if (displayUnit == MTEnum.TDDisplayUnitEnum.METERS)
                            {
                                // The dielectric value is taken from the reference plane inside
                                // the loop, once per element.
                                double dielectric_val = ((IApplication)this.sessionList[sessionId].TRApp).ReferencePlane.DielectricVal;

                                data[i] = UnitConversion.ConvertTimeToDistanceMKS(timeList[i], dielectric_val);
                            }
                            else
                            {
                                data[i] = timeList[i];
                            }
                        }
                    }
                }
            }
            catch (VNAArgumentException vnaExcp)
            {
                retVal = HandleException(vnaExcp);
            }
            catch (Exception e)
            {
                retVal = HandleException(e);
            }
            #endregion

            return retVal;
        }
        #endregion

        /// <summary>
        /// Reads the stored start time and hands it back in the display unit. The ref start holds
        /// the raw time for a moment before it is replaced by the converted one.
        /// </summary>
        public uint GetTimeDomainRangeSetupStart(uint sessionId, uint traceNum, ref double start)
        {
            #region Local Variables
            double convertedStart = 0.0;

            MTEnum.TraceEnum traceId;

            uint retVal = ValidateSessionTraceForTimeDomain(sessionId, traceNum, out traceId);
            #endregion

            #region Parameter Validation
            try
            {
                if (retVal == (uint)eRetCode.SUCCESS)
                {
                    start = this.sessionList[sessionId].TraceCollection[traceId].TimeDomain.RangeSetup.Start;

                    // The converter validates session and trace again. If it fails, its output is
                    // 0, so start ends as 0 and the converter's code is returned.
                    retVal = ConvertTimeToDistance(sessionId, traceNum, start, out convertedStart);

                    start = convertedStart;
                }
            }
            catch (VNAArgumentException vnaExcp)
            {
                retVal = HandleException(vnaExcp);
            }
            catch (Exception e)
            {
                retVal = HandleException(e);
            }
            #endregion

            return retVal;
        }

        /// <summary>
        /// Same as SetTimeDomainRangeSetupStart for RangeSetup.Stop: convert to time, store,
        /// optionally recompute, then commit on a known session.
        /// </summary>
        public uint SetTimeDomainRangeSetupStop(uint sessionId, uint traceNum, double stop, bool bCompute)
        {
            #region Local Variables
            double newStop = 0.0;

            MTEnum.TraceEnum traceId;

            uint retVal = ValidateSessionTraceForTimeDomain(sessionId, traceNum, out traceId);

            #endregion

            #region Parameter Validation
            try
            {
                #region Parameter Set
                if (retVal == (uint)eRetCode.SUCCESS)
                {
                    // The converter's code becomes the return value.
                    retVal = ConvertDistanceToTime(sessionId, traceNum, stop, out newStop);
                    this.sessionList[sessionId].TraceCollection[traceId].TimeDomain.RangeSetup.Stop = newStop;
                }
                #endregion
            }
            catch (VNAArgumentException vnaExcp)
            {
                retVal = HandleException(vnaExcp);
            }
            catch (Exception e)
            {
                retVal = HandleException(e);
            }
            finally
            {
                // Recompute only with bCompute set, and always before the commit.
                if (bCompute && ValidateSession(sessionId) == 0)
                {
                    this.sessionList[sessionId].TraceCollection[traceId].TimeDomain.RecomputeTimeDomainData();
                }

                if (ValidateSession(sessionId) == 0)
                {
                    SessionList[sessionId].SendCommit();
                }
            }
            #endregion

            return retVal;
        }

        /// <summary>
        /// Reads RangeSetup.Stop and returns it in the display unit; a failed conversion leaves
        /// stop at 0.
        /// </summary>
        public uint GetTimeDomainRangeSetupStop(uint sessionId, uint traceNum, ref double stop)
        {
            #region Local Variables
            double convertedStop = 0.0;

            MTEnum.TraceEnum traceId;

            uint retVal = ValidateSessionTraceForTimeDomain(sessionId, traceNum, out traceId);

            #endregion

            #region Parameter Validation
            try
            {
                if (retVal == (uint)eRetCode.SUCCESS)
                {
                    stop = this.sessionList[sessionId].TraceCollection[traceId].TimeDomain.RangeSetup.Stop;

                    retVal = ConvertTimeToDistance(sessionId, traceNum, stop, out convertedStop);

                    stop = convertedStop;
                }
            }
            catch (VNAArgumentException vnaExcp)
            {
                retVal = HandleException(vnaExcp);
            }
            catch (Exception e)
            {
                retVal = HandleException(e);
            }
            #endregion

            return retVal;
        }

        /// <summary>
        /// Same as SetTimeDomainRangeSetupStart for RangeSetup.Center. How Center interacts with
        /// Start, Stop and Span is decided by RangeSetup, not here.
        /// </summary>
        public uint SetTimeDomainRangeSetupCenter(uint sessionId, uint traceNum, double center, bool bCompute)
        {
            #region Local Variables
            double newCenter = 0.0;

            MTEnum.TraceEnum traceId;

            uint retVal = ValidateSessionTraceForTimeDomain(sessionId, traceNum, out traceId);

            #endregion

            #region Parameter Validation
            try
            {
                #region Parameter Set
                if (retVal == (uint)eRetCode.SUCCESS)
                {
                    retVal = ConvertDistanceToTime(sessionId, traceNum, center, out newCenter);

                    this.sessionList[sessionId].TraceCollection[traceId].TimeDomain.RangeSetup.Center = newCenter;
                }
                #endregion
            }
            catch (VNAArgumentException vnaExcp)
            {
                retVal = HandleException(vnaExcp);
            }
            catch (Exception e)
            {
                retVal = HandleException(e);
            }
            finally
            {
                // Recompute only with bCompute set, and always before the commit.
                if (bCompute && ValidateSession(sessionId) == 0)
                {
                    this.sessionList[sessionId].TraceCollection[traceId].TimeDomain.RecomputeTimeDomainData();
                }

                if (ValidateSession(sessionId) == 0)
                {
                    SessionList[sessionId].SendCommit();
                }
            }
            #endregion

            return retVal;
        }

        /// <summary>
        /// Reads RangeSetup.Center and returns it in the display unit; a failed conversion leaves
        /// center at 0.
        /// </summary>
        public uint GetTimeDomainRangeSetupCenter(uint sessionId, uint traceNum, ref double center)
        {
            #region Local Variables
            double convertedCenter = 0.0;

            MTEnum.TraceEnum traceId;

            uint retVal = ValidateSessionTraceForTimeDomain(sessionId, traceNum, out traceId);
            #endregion

            #region Parameter Validation
            try
            {
                if (retVal == (uint)eRetCode.SUCCESS)
                {
                    center = this.sessionList[sessionId].TraceCollection[traceId].TimeDomain.RangeSetup.Center;

                    retVal = ConvertTimeToDistance(sessionId, traceNum, center, out convertedCenter);

                    center = convertedCenter;
                }
            }
            catch (VNAArgumentException vnaExcp)
            {
                retVal = HandleException(vnaExcp);
            }
            catch (Exception e)
            {
                retVal = HandleException(e);
            }
            #endregion

            return retVal;
        }

        /// <summary>
        /// Same as SetTimeDomainRangeSetupStart for RangeSetup.Span. A span is a length of time, so
        /// under METERS it goes through the same distance-to-time conversion as the endpoints.
        /// </summary>
        public uint SetTimeDomainRangeSetupSpan(uint sessionId, uint traceNum, double span, bool bCompute)
        {
            #region Local Variables
            double newSpan = 0.0;

            MTEnum.TraceEnum traceId;

            uint retVal = ValidateSessionTraceForTimeDomain(sessionId, traceNum, out traceId);

            #endregion

            #region Parameter Validation
            try
            {
                #region Parameter Set
                if (retVal == (uint)eRetCode.SUCCESS)
                {
                    retVal = ConvertDistanceToTime(sessionId, traceNum, span, out newSpan);

                    this.sessionList[sessionId].TraceCollection[traceId].TimeDomain.RangeSetup.Span = newSpan;
                }
                #endregion
            }
            catch (VNAArgumentException vnaExcp)
            {
                retVal = HandleException(vnaExcp);
            }
            catch (Exception e)
            {
                retVal = HandleException(e);
            }
            finally
            {
                // Recompute only with bCompute set, and always before the commit.
                if (bCompute && ValidateSession(sessionId) == 0)
                {
                    this.sessionList[sessionId].TraceCollection[traceId].TimeDomain.RecomputeTimeDomainData();
                }

                if (ValidateSession(sessionId) == 0)
                {
                    SessionList[sessionId].SendCommit();
                }
            }
            #endregion

            return retVal;
        }

        /// <summary>
        /// Reads RangeSetup.Span and returns it in the display unit; a failed conversion leaves
        /// span at 0, and nothing is committed.
        /// </summary>
        public uint GetTimeDomainRangeSetupSpan(uint sessionId, uint traceNum, ref double span)
        {
            #region Local Variables

            double convertedSpan = 0.0;

            MTEnum.TraceEnum traceId;

            uint retVal = ValidateSessionTraceForTimeDomain(sessionId, traceNum, out traceId);

            #endregion

            #region Parameter Validation
            try
            {
                if (retVal == (uint)eRetCode.SUCCESS)
                {
                    span = this.sessionList[sessionId].TraceCollection[traceId].TimeDomain.RangeSetup.Span;

                    retVal = ConvertTimeToDistance(sessionId, traceNum, span, out convertedSpan);

                    span = convertedSpan;
                }
            }
            catch (VNAArgumentException vnaExcp)
            {
                retVal = HandleException(vnaExcp);
            }
            catch (Exception e)
            {
                retVal = HandleException(e);
            }
            #endregion

            return retVal;
        }

        #endregion

        #endregion
    }
}
