using System;
using AC_MiddleTierPublic;
using AC_MiddleTierPublic.MTEnum;
using AC_MiddleTierPublic.VNAException;

namespace DorvaRio
{
    /// <summary>
    /// Trigger lines and signals of the session's SystemControl.Trigger. Every call validates the
    /// session and acts on it only when validation returns 0; otherwise the validation code is
    /// passed back. A host code that no table knows throws an argument exception, which the
    /// bridge turns into a status.
    /// Host codes: lines 0..7 are the PXI backplane trigger lines (ConversionFunctions); signals
    /// are numbered 0 to SignalCount - 1 of the trigger system; signal type 0 is input, 1 output.
    /// A signal routed to no line reads back as line -1 and type -1.
    /// </summary>
    internal class Triggering
    {
        /// <summary>
        /// The host code for "no line", "no type" and "no failed trigger".
        /// </summary>
        private const short NoneCode = -1;

        private static Triggering instance;

        /// <summary>
        /// Created lazily on first use, without locking, like the other handlers.
        /// </summary>
        public static Triggering Instance()
        {
            if (instance == null)
            {
                instance = new Triggering();
            }
            return instance;
        }

        public uint DisableAllTriggerSignals(IBridgeClass bridge, ISessionObj sessionObject, uint sessionId)
        {
            NIVNAProduct product = NIVNAProduct.Unassigned;
            uint err = bridge.ValidateSession(sessionId, out product);
            if (err == (uint)BridgeResultCodeList.RC_OK)
            {
                sessionObject.SystemControl.Trigger.DisableSignals(TriggerSignalType.Input);
                sessionObject.SystemControl.Trigger.DisableSignals(TriggerSignalType.Output);
            }
            return err;
        }

        public uint DisableAllInputSignals(IBridgeClass bridge, ISessionObj sessionObject, uint sessionId)
        {
            NIVNAProduct product = NIVNAProduct.Unassigned;
            uint err = bridge.ValidateSession(sessionId, out product);
            if (err == (uint)BridgeResultCodeList.RC_OK)
            {
                sessionObject.SystemControl.Trigger.DisableSignals(TriggerSignalType.Input);
            }
            return err;
        }

        public uint DisableAllOutputSignals(IBridgeClass bridge, ISessionObj sessionObject, uint sessionId)
        {
            NIVNAProduct product = NIVNAProduct.Unassigned;
            uint err = bridge.ValidateSession(sessionId, out product);
            if (err == (uint)BridgeResultCodeList.RC_OK)
            {
                sessionObject.SystemControl.Trigger.DisableSignals(TriggerSignalType.Output);
            }
            return err;
        }

        /// <summary>
        /// Routes the signal to the line as an input or output. A signal already routed elsewhere
        /// moves. Two signals may share a line here; ValidateTriggerConfigurationbeforeHWCommit
        /// reports that.
        /// </summary>
        public uint AssignBackPlaneFrontPanelTriggerLineToSignal(IBridgeClass bridge, ISessionObj sessionObject,
            uint sessionId, short pxipfiLineIdentifier, short signal, short signalType)
        {
            NIVNAProduct product = NIVNAProduct.Unassigned;
            BackPlaneTriggerLines line = BackPlaneTriggerLines.TriggerLine0;
            Triggers trigger = Triggers.MaximumTriggers;
            TriggerSignalType type = TriggerSignalType.Input;
            uint err = bridge.ValidateSession(sessionId, out product);
            if (err == (uint)BridgeResultCodeList.RC_OK)
            {
                // A negative code becomes a large uint, which the table rejects.
                if (!ConversionFunctions.GetAppropriateBackplaneTriggerLines((uint)pxipfiLineIdentifier, ref line)
                    || !GetAppropriateTrigger(sessionObject, signal, ref trigger)
                    || !GetAppropriateSignalType(signalType, ref type))
                {
                    throw new VNAArgumentException(ExceptionEnum.enumArgumentInvalidException, "Invalid range.", "Invalid");
                }
                sessionObject.SystemControl.Trigger.AssignSignal(trigger, line, type);
            }
            return err;
        }

        /// <summary>
        /// The line and type come back only on success; a signal routed to no line gives -1 for
        /// both.
        /// </summary>
        public uint GetSignalLineAssigment(IBridgeClass bridge, ISessionObj sessionObject,
            uint sessionId, short signal, ref short pxipfiLineIdentifier, ref short signalType)
        {
            NIVNAProduct product = NIVNAProduct.Unassigned;
            BackPlaneTriggerLines line = BackPlaneTriggerLines.TriggerLine0;
            Triggers trigger = Triggers.MaximumTriggers;
            TriggerSignalType type = TriggerSignalType.Input;
            uint err = bridge.ValidateSession(sessionId, out product);
            if (err == (uint)BridgeResultCodeList.RC_OK)
            {
                if (!GetAppropriateTrigger(sessionObject, signal, ref trigger))
                {
                    throw new VNAArgumentException(ExceptionEnum.enumArgumentInvalidException, "Invalid range.", "Invalid");
                }
                if (sessionObject.SystemControl.Trigger.GetSignalAssignment(trigger, ref line, ref type))
                {
                    pxipfiLineIdentifier = (short)ConversionFunctions.ConvertMTBackplaneTriggerLinesToInt(line);
                    signalType = ConvertMTSignalTypeToShort(type);
                }
                else
                {
                    pxipfiLineIdentifier = NoneCode;
                    signalType = NoneCode;
                }
            }
            return err;
        }

        /// <summary>
        /// Krakatoa only (1007 otherwise, as for high sensitivity). The codes are those of the
        /// trigger mode table: 0 free run, 1 standard trigger, 2 external.
        /// </summary>
        public uint SetKrakatoaTriggerSource(IBridgeClass bridge, ISessionObj sessionObject,
            uint sessionId, short triggerSource)
        {
            NIVNAProduct product = NIVNAProduct.Unassigned;
            TriggerMode mode = TriggerMode.TriggerFree;
            uint err = bridge.ValidateSession(sessionId, out product);
            if (err == (uint)BridgeResultCodeList.RC_OK)
            {
                if (product != NIVNAProduct.Krakatoa)
                {
                    return (uint)eRetCode.NOT_APPLICABLE;
                }
                if (!ConversionFunctions.GetAppropriateTriggerMode((uint)triggerSource, ref mode))
                {
                    throw new VNAArgumentException(ExceptionEnum.enumArgumentInvalidException, "Invalid range.", "Invalid");
                }
                sessionObject.SystemControl.Trigger.TriggerSource = mode;
            }
            return err;
        }

        public uint GetKrakatoaTriggerSource(IBridgeClass bridge, ISessionObj sessionObject,
            uint sessionId, ref short triggerSource)
        {
            NIVNAProduct product = NIVNAProduct.Unassigned;
            uint err = bridge.ValidateSession(sessionId, out product);
            if (err == (uint)BridgeResultCodeList.RC_OK)
            {
                if (product != NIVNAProduct.Krakatoa)
                {
                    return (uint)eRetCode.NOT_APPLICABLE;
                }
                triggerSource = (short)ConversionFunctions.ConvertMTTriggerModeToInt(sessionObject.SystemControl.Trigger.TriggerSource);
            }
            return err;
        }

        /// <summary>
        /// bSuccessful is the outcome; the returned code only says whether the call worked.
        /// </summary>
        public uint ValidateTriggerConfigurationbeforeHWCommit(IBridgeClass bridge, ISessionObj sessionObject,
            uint sessionId, ref bool bSuccessful)
        {
            NIVNAProduct product = NIVNAProduct.Unassigned;
            uint err = bridge.ValidateSession(sessionId, out product);
            if (err == (uint)BridgeResultCodeList.RC_OK)
            {
                sessionObject.ValidateTriggeringConfigurationbeforeHWCommit(ref bSuccessful);
            }
            return err;
        }

        /// <summary>
        /// Gives the signal code of the trigger that failed the last validation, or -1 when none
        /// has failed (MaximumTriggers).
        /// </summary>
        public uint GetTriggerthatFailedValidation(IBridgeClass bridge, ISessionObj sessionObject,
            uint sessionId, ref short trigger)
        {
            NIVNAProduct product = NIVNAProduct.Unassigned;
            Triggers failed = Triggers.MaximumTriggers;
            uint err = bridge.ValidateSession(sessionId, out product);
            if (err == (uint)BridgeResultCodeList.RC_OK)
            {
                sessionObject.GetTriggerthatFailedValidation(ref failed);
                trigger = ConvertMTTriggerToShort(failed);
            }
            return err;
        }

        /// <summary>
        /// Signal code to middle-tier trigger. Triggers names only MaximumTriggers; the trigger
        /// system numbers its signals 0 to SignalCount - 1, so a code in that range is the
        /// trigger of that number. ConversionFunctions has no table for it.
        /// </summary>
        private static bool GetAppropriateTrigger(ISessionObj sessionObject, short inVal, ref Triggers rtn)
        {
            if (inVal < 0 || inVal >= sessionObject.SystemControl.Trigger.SignalCount)
            {
                return false;
            }
            rtn = (Triggers)inVal;
            return true;
        }

        private static short ConvertMTTriggerToShort(Triggers inVal)
        {
            if (inVal == Triggers.MaximumTriggers || (int)inVal < 0)
            {
                return NoneCode;
            }
            return (short)inVal;
        }

        /// <summary>
        /// Signal type code to middle-tier type: 0 input, 1 output.
        /// </summary>
        private static bool GetAppropriateSignalType(short inVal, ref TriggerSignalType rtn)
        {
            bool retVal = true;
            switch (inVal)
            {
                case 0:
                    rtn = TriggerSignalType.Input;
                    break;
                case 1:
                    rtn = TriggerSignalType.Output;
                    break;
                default:
                    retVal = false;
                    break;
            }
            return retVal;
        }

        private static short ConvertMTSignalTypeToShort(TriggerSignalType inVal)
        {
            short retVal = 0;
            switch (inVal)
            {
                case TriggerSignalType.Input:
                    retVal = 0;
                    break;
                case TriggerSignalType.Output:
                    retVal = 1;
                    break;
            }
            return retVal;
        }
    }
}
