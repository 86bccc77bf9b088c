using System;
using AC_MiddleTierPublic;
using AC_MiddleTierPublic.MTEnum;

namespace DorvaRio
{
    /// <summary>
    /// Power meters and the frequency-sweep power calibration setup. Every call validates the
    /// session and acts on it only when validation returns 0; otherwise the validation code is
    /// passed back. The meters are those the session's SystemControl.PowerMeterManager sees; its
    /// power meter error codes become statuses through ConvertPowerMeterErrorToViStatus (1 no
    /// such meter id: 1074, 2 no meter on that COM port: 1075). Port numbers are 1 and 2; any
    /// other gives RC_INVALID_PORT.
    /// </summary>
    internal class FrequencySweepPowerCal
    {
        private static FrequencySweepPowerCal instance;

        /// <summary>
        /// Created lazily on first use, without locking, like the other handlers.
        /// </summary>
        public static FrequencySweepPowerCal Instance()
        {
            if (instance == null)
            {
                instance = new FrequencySweepPowerCal();
            }
            return instance;
        }

        public uint EnumeratePowerMeters(IBridgeClass bridge, ISessionObj sessionObject,
            uint sessionId, ref int numPowerMeters)
        {
            NIVNAProduct product = NIVNAProduct.Unassigned;
            uint err = bridge.ValidateSession(sessionId, out product);
            if (err == (uint)BridgeResultCodeList.RC_OK)
            {
                numPowerMeters = sessionObject.SystemControl.PowerMeterManager.NumPowerMeters;
            }
            return err;
        }

        public uint GetPowerMeterDisplayString(IBridgeClass bridge, ISessionObj sessionObject,
            uint sessionId, int powerMeterDeviceId, ref string powerMeterIdentifierString)
        {
            NIVNAProduct product = NIVNAProduct.Unassigned;
            uint err = bridge.ValidateSession(sessionId, out product);
            if (err == (uint)BridgeResultCodeList.RC_OK)
            {
                err = ToStatus(sessionObject.SystemControl.PowerMeterManager.GetDisplayString(powerMeterDeviceId, ref powerMeterIdentifierString));
            }
            return err;
        }

        public uint GetPowerMeterComPort(IBridgeClass bridge, ISessionObj sessionObject,
            uint sessionId, int powerMeterDeviceId, ref int comPortNumber)
        {
            NIVNAProduct product = NIVNAProduct.Unassigned;
            uint err = bridge.ValidateSession(sessionId, out product);
            if (err == (uint)BridgeResultCodeList.RC_OK)
            {
                err = ToStatus(sessionObject.SystemControl.PowerMeterManager.GetComPort(powerMeterDeviceId, ref comPortNumber));
            }
            return err;
        }

        /// <summary>
        /// Both come back as -1 while no meter has been chosen.
        /// </summary>
        public uint GetCurrentPowerMeterIdComPort(IBridgeClass bridge, ISessionObj sessionObject,
            uint sessionId, ref int powerMeterDeviceId, ref int comPortNumber)
        {
            NIVNAProduct product = NIVNAProduct.Unassigned;
            uint err = bridge.ValidateSession(sessionId, out product);
            if (err == (uint)BridgeResultCodeList.RC_OK)
            {
                powerMeterDeviceId = sessionObject.SystemControl.PowerMeterManager.CurrentMeterId;
                comPortNumber = sessionObject.SystemControl.PowerMeterManager.CurrentComPort;
            }
            return err;
        }

        public uint SetPowerMeterUsingMeterId(IBridgeClass bridge, ISessionObj sessionObject,
            uint sessionId, int powerMeterDeviceId)
        {
            NIVNAProduct product = NIVNAProduct.Unassigned;
            uint err = bridge.ValidateSession(sessionId, out product);
            if (err == (uint)BridgeResultCodeList.RC_OK)
            {
                err = ToStatus(sessionObject.SystemControl.PowerMeterManager.SelectMeterById(powerMeterDeviceId));
            }
            return err;
        }

        public uint SetPowerMeterUsingCOMPortNumber(IBridgeClass bridge, ISessionObj sessionObject,
            uint sessionId, int comPortNumber)
        {
            NIVNAProduct product = NIVNAProduct.Unassigned;
            uint err = bridge.ValidateSession(sessionId, out product);
            if (err == (uint)BridgeResultCodeList.RC_OK)
            {
                err = ToStatus(sessionObject.SystemControl.PowerMeterManager.SelectMeterByComPort(comPortNumber));
            }
            return err;
        }

        /// <summary>
        /// The power (dBm) of one port's frequency sweep; it does not change the port chosen for
        /// the power calibration.
        /// </summary>
        public uint SetFrequencySweepPortPower(IBridgeClass bridge, ISessionObj sessionObject,
            uint sessionId, short portNumber, float power)
        {
            NIVNAProduct product = NIVNAProduct.Unassigned;
            PortNumberEnum port = PortNumberEnum.Invalid;
            uint err = bridge.ValidateSession(sessionId, out product);
            if (err == (uint)BridgeResultCodeList.RC_OK)
            {
                if (!ConversionFunctions.GetAppropriatePortNumberEnum((uint)portNumber, ref port))
                {
                    return (uint)BridgeResultCodeList.RC_INVALID_PORT;
                }
                sessionObject.TRApp.LinearFrequencySweep.PortPowerCollection[port].Power = power;
            }
            return err;
        }

        public uint GetFrequencySweepPortPower(IBridgeClass bridge, ISessionObj sessionObject,
            uint sessionId, short portNumber, ref float power)
        {
            NIVNAProduct product = NIVNAProduct.Unassigned;
            PortNumberEnum port = PortNumberEnum.Invalid;
            uint err = bridge.ValidateSession(sessionId, out product);
            if (err == (uint)BridgeResultCodeList.RC_OK)
            {
                if (!ConversionFunctions.GetAppropriatePortNumberEnum((uint)portNumber, ref port))
                {
                    return (uint)BridgeResultCodeList.RC_INVALID_PORT;
                }
                power = sessionObject.TRApp.LinearFrequencySweep.PortPowerCollection[port].Power;
            }
            return err;
        }

        /// <summary>
        /// The port chosen here is the collection's current port, which the power calibration
        /// subscribes to.
        /// </summary>
        public uint SetFrequencySweepPowerCalPortSelection(IBridgeClass bridge, ISessionObj sessionObject,
            uint sessionId, short portNumber)
        {
            NIVNAProduct product = NIVNAProduct.Unassigned;
            PortNumberEnum port = PortNumberEnum.Invalid;
            uint err = bridge.ValidateSession(sessionId, out product);
            if (err == (uint)BridgeResultCodeList.RC_OK)
            {
                if (!ConversionFunctions.GetAppropriatePortNumberEnum((uint)portNumber, ref port))
                {
                    return (uint)BridgeResultCodeList.RC_INVALID_PORT;
                }
                sessionObject.TRApp.LinearFrequencySweep.PortPowerCollection.CurrentPortNum = port;
            }
            return err;
        }

        /// <summary>
        /// Gives 1 or 2, or 0 while no port has been chosen.
        /// </summary>
        public uint GetFrequencySweepPowerCalPortSelection(IBridgeClass bridge, ISessionObj sessionObject,
            uint sessionId, ref short portNumber)
        {
            NIVNAProduct product = NIVNAProduct.Unassigned;
            uint err = bridge.ValidateSession(sessionId, out product);
            if (err == (uint)BridgeResultCodeList.RC_OK)
            {
                portNumber = ConvertMTPortNumberToShort(sessionObject.TRApp.LinearFrequencySweep.PortPowerCollection.CurrentPortNum);
            }
            return err;
        }

        /// <summary>
        /// A power meter error code becomes a status; a code the table does not know stays a
        /// general error.
        /// </summary>
        private static uint ToStatus(short powerMeterError)
        {
            uint status = (uint)BridgeResultCodeList.RC_GENERAL_ERROR;
            ConversionFunctions.ConvertPowerMeterErrorToViStatus(powerMeterError, ref status);
            return status;
        }

        /// <summary>
        /// The reverse of GetAppropriatePortNumberEnum, which ConversionFunctions does not have.
        /// </summary>
        private static short ConvertMTPortNumberToShort(PortNumberEnum inVal)
        {
            short retVal = 0;
            switch (inVal)
            {
                case PortNumberEnum.Port1:
                    retVal = 1;
                    break;
                case PortNumberEnum.Port2:
                    retVal = 2;
                    break;
            }
            return retVal;
        }
    }
}
