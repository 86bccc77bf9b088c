// Stand-in for the instrument's device drivers (Vesuvius and Krakatoa wrappers), which can't be had here.
//
// There is no hardware: each wrapper keeps a static list of simulated devices, which the
// example or a test fills with the stand-in's own setup call SetSimulatedDevices. Enumerate and
// GetDeviceInfo read that list; Register/UnRegister keep the set of devices in use; a serial
// number written on a session of a device in use goes into its record. Every call
// appends a line to the wrapper's service log, and every rejected call an "Error:" line. Both wrappers delegate all of this to a SimulatedDeviceList of their record type.
using System;
using System.Collections.Generic;
using System.Reflection;
using DriverConstants;

namespace DriverWrapper_Vesuvius
{
    /// <summary>Result of a Vesuvius driver call. FINE and NoError are the same success value.</summary>
    public enum WD_Vesuvius_RetType
    {
        FINE = 0,
        WD_Vesuvius_RetType_NoError = 0,
        WD_Vesuvius_RetType_DeviceNotFound = 1,
        WD_Vesuvius_RetType_DeviceInUse = 2
    }

    public static class VesuviusDriverWrapper
    {
        /// <summary>Identity of one Vesuvius PCI device as the driver lists it.</summary>
        public struct WD_Vesuvius_Device_Info
        {
            public uint PciVer;
            public uint BusNum;
            public uint UniqueId;
            public uint Index;
            public uint SerialNumber;
            public uint GeographicalAddress;
            public uint VendorId;
            public uint SubSystemVendorId;
            public uint Function;
            public uint MSiId;
            public uint MaxTransferRate;
            public uint TransferRate;
            public uint MaxLinkWidth;
            public uint LinkWidth;
            public uint FirmwareRev;
            public uint FirmwareOldestCompatibleRev;
            public uint FPGARev;
            public uint FPGAOldestCompatibleRev;
            public uint HardwareRev;
            public uint HardwareOldestCompatibleRev;
            public uint HardwareCalRev;
            public uint HardwareCalOldestCompatibleRev;
            public uint DeviceId;
            public uint SubSystemDeviceId;
            public uint Slot;
            /// <summary>PCI BAR addresses, 6 entries.</summary>
            public uint[] PciBarAddr;
            /// <summary>PCI BAR sizes, 6 entries.</summary>
            public uint[] PciBarSize;
        }

        /// <summary>The simulated Vesuvius devices, the registered ones and the wrapper's service log.</summary>
        internal static readonly SimulatedDeviceList<WD_Vesuvius_Device_Info> Devices =
            new SimulatedDeviceList<WD_Vesuvius_Device_Info>("Vesuvius", "WD_Vesuvius_", delegate (WD_Vesuvius_Device_Info info) { return info.UniqueId; });

        /// <summary>
        /// The stand-in's own setup call: replaces the list of simulated devices and clears the
        /// set of registered ones. The records are copied.
        /// </summary>
        public static void SetSimulatedDevices(params WD_Vesuvius_Device_Info[] simulatedDevices)
        {
            Devices.SetSimulatedDevices(simulatedDevices);
        }

        /// <summary>Gives the number of listed devices.</summary>
        public static WD_Vesuvius_RetType WD_Vesuvius_EnumerateDevices(ref uint numDevices)
        {
            return (WD_Vesuvius_RetType)Devices.EnumerateDevices(ref numDevices);
        }

        /// <summary>Copies the listed record at index; DeviceNotFound past the end of the list.</summary>
        public static WD_Vesuvius_RetType WD_Vesuvius_GetDeviceInfo(uint index, ref WD_Vesuvius_Device_Info info)
        {
            return (WD_Vesuvius_RetType)Devices.GetDeviceInfo(index, ref info);
        }

        /// <summary>
        /// Marks the listed device whose UniqueId is deviceId as in use. DeviceNotFound if no
        /// listed device has that id, DeviceInUse if it is registered already.
        /// </summary>
        public static WD_Vesuvius_RetType WD_Vesuvius_RegisterDevice(uint deviceId)
        {
            return (WD_Vesuvius_RetType)Devices.RegisterDevice(deviceId);
        }

        /// <summary>Releases a device, if it was registered.</summary>
        public static WD_Vesuvius_RetType WD_Vesuvius_UnRegisterDevice(uint deviceId)
        {
            return (WD_Vesuvius_RetType)Devices.UnRegisterDevice(deviceId);
        }

        /// <summary>Ends an enumeration.</summary>
        public static WD_Vesuvius_RetType WD_Vesuvius_FinishEnumerateDevices()
        {
            return (WD_Vesuvius_RetType)Devices.FinishEnumerateDevices();
        }
    }
}

namespace DriverConstants
{
    /// <summary>Result of a Krakatoa driver call. NV_FINE and NoError are the same success value.</summary>
    public enum WD_Driver_RetType
    {
        NV_FINE = 0,
        WD_Driver_RetType_NoError = 0,
        WD_Driver_RetType_DeviceNotFound = 1,
        WD_Driver_RetType_DeviceInUse = 2
    }

    /// <summary>Identity of one Krakatoa PCI device as the driver lists it.</summary>
    public struct WD_Driver_Device_Info
    {
        public uint PciVer;
        public uint BusNum;
        public uint UniqueId;
        public uint Index;
        public uint SerialNumber;
        public uint GeographicalAddress;
        public uint VendorId;
        public uint SubSystemVendorId;
        public uint Function;
        public uint MSiId;
        public uint MaxTransferRate;
        public uint TransferRate;
        public uint MaxLinkWidth;
        public uint LinkWidth;
        public uint FirmwareRev;
        public uint FirmwareOldestCompatibleRev;
        public uint FPGARev;
        public uint FPGAOldestCompatibleRev;
        public uint HardwareRev;
        public uint HardwareOldestCompatibleRev;
        public uint HardwareCalRev;
        public uint HardwareCalOldestCompatibleRev;
        public uint DeviceId;
        public uint SubSystemDeviceId;
        public uint Slot;
        /// <summary>PCI BAR addresses, 6 entries.</summary>
        public uint[] PciBarAddr;
        /// <summary>PCI BAR sizes, 6 entries.</summary>
        public uint[] PciBarSize;
    }

    /// <summary>
    /// Result of a SimulatedDeviceList call, with the values of WD_Vesuvius_RetType and
    /// WD_Driver_RetType, to which each wrapper casts it.
    /// </summary>
    internal enum SimulatedDeviceResult
    {
        Fine = 0,
        DeviceNotFound = 1,
        DeviceInUse = 2
    }

    /// <summary>
    /// What both driver wrappers do, for the device record type of one: the list of simulated
    /// devices, the set of registered ones and the wrapper's service log. Every call appends a
    /// line to the log, named after the wrapper's call (callPrefix + name); a rejected call an
    /// "Error:" line.
    /// </summary>
    internal sealed class SimulatedDeviceList<TInfo> where TInfo : struct
    {
        /// <summary>Number of PCI base address registers kept per device.</summary>
        private const int PciBarCount = 6;

        /// <summary>The wrapper's service log.</summary>
        internal readonly AC_MiddleTierPublic.ServiceLog Log;

        private readonly object syncRoot = new object();
        private readonly List<TInfo> devices = new List<TInfo>();
        private readonly HashSet<uint> registered = new HashSet<uint>();
        private readonly string family;
        private readonly string callPrefix;
        private readonly Func<TInfo, uint> uniqueId;

        internal SimulatedDeviceList(string family, string callPrefix, Func<TInfo, uint> uniqueId)
        {
            this.family = family;
            this.callPrefix = callPrefix;
            this.uniqueId = uniqueId;
            Log = new AC_MiddleTierPublic.ServiceLog(family + " driver");
        }

        internal void SetSimulatedDevices(TInfo[] simulatedDevices)
        {
            lock (syncRoot)
            {
                devices.Clear();
                registered.Clear();
                if (simulatedDevices != null)
                {
                    foreach (TInfo info in simulatedDevices)
                    {
                        devices.Add(Copy(info));
                    }
                }
                Log.Info("SetSimulatedDevices: " + devices.Count + " simulated " + family + " device(s) listed, none registered.");
            }
        }

        internal SimulatedDeviceResult EnumerateDevices(ref uint numDevices)
        {
            lock (syncRoot)
            {
                numDevices = (uint)devices.Count;
                Log.Info(callPrefix + "EnumerateDevices: " + numDevices + " device(s).");
                return SimulatedDeviceResult.Fine;
            }
        }

        internal SimulatedDeviceResult GetDeviceInfo(uint index, ref TInfo info)
        {
            lock (syncRoot)
            {
                if (index >= (uint)devices.Count)
                {
                    Log.Error(callPrefix + "GetDeviceInfo: no device at index " + index + " (" + devices.Count + " listed).");
                    return SimulatedDeviceResult.DeviceNotFound;
                }
                info = Copy(devices[(int)index]);
                Log.Info(callPrefix + "GetDeviceInfo: index " + index + ", unique id 0x" + uniqueId(info).ToString("X") + ".");
                return SimulatedDeviceResult.Fine;
            }
        }

        internal SimulatedDeviceResult RegisterDevice(uint deviceId)
        {
            lock (syncRoot)
            {
                if (!devices.Exists(delegate (TInfo info) { return uniqueId(info) == deviceId; }))
                {
                    Log.Error(callPrefix + "RegisterDevice: device 0x" + deviceId.ToString("X") + " is not listed.");
                    return SimulatedDeviceResult.DeviceNotFound;
                }
                if (!registered.Add(deviceId))
                {
                    Log.Error(callPrefix + "RegisterDevice: device 0x" + deviceId.ToString("X") + " is already in use.");
                    return SimulatedDeviceResult.DeviceInUse;
                }
                Log.Info(callPrefix + "RegisterDevice: device 0x" + deviceId.ToString("X") + " registered.");
                return SimulatedDeviceResult.Fine;
            }
        }

        internal SimulatedDeviceResult UnRegisterDevice(uint deviceId)
        {
            lock (syncRoot)
            {
                // A simulated session was never registered, yet its close unregisters too:
                // releasing a device that is not in use has nothing to do.
                Log.Info(callPrefix + "UnRegisterDevice: device 0x" + deviceId.ToString("X") + (registered.Remove(deviceId) ? " unregistered." : " was not registered."));
                return SimulatedDeviceResult.Fine;
            }
        }

        /// <summary>
        /// The middle tier's serial number write on a session of a registered device: sets the MM,
        /// NN and HH fields (bits 20-24, 14-19, 0-13) of its packed SerialNumber, keeping the other bits.
        /// </summary>
        internal void WriteSerialNumber(uint deviceId, uint fields)
        {
            lock (syncRoot)
            {
                if (registered.Contains(deviceId))
                {
                    int index = devices.FindIndex(delegate (TInfo info) { return uniqueId(info) == deviceId; });
                    object record = devices[index];
                    FieldInfo serialNumber = typeof(TInfo).GetField("SerialNumber");
                    serialNumber.SetValue(record, ((uint)serialNumber.GetValue(record) & ~0x1FFFFFFu) | fields);
                    devices[index] = (TInfo)record;
                    Log.Info(callPrefix + "WriteSerialNumber: device 0x" + deviceId.ToString("X") + ", serial number 0x" + fields.ToString("X") + ".");
                }
            }
        }

        internal SimulatedDeviceResult FinishEnumerateDevices()
        {
            lock (syncRoot)
            {
                Log.Info(callPrefix + "FinishEnumerateDevices: enumeration finished.");
                return SimulatedDeviceResult.Fine;
            }
        }

        /// <summary>A copy that shares no array with the original: each uint[] (the PCI BARs) is copied, with 6 entries at least.</summary>
        private static TInfo Copy(TInfo info)
        {
            object copy = info;
            foreach (FieldInfo field in typeof(TInfo).GetFields())
            {
                if (field.FieldType == typeof(uint[]))
                {
                    field.SetValue(copy, CopyBars((uint[])field.GetValue(copy)));
                }
            }
            return (TInfo)copy;
        }

        private static uint[] CopyBars(uint[] bars)
        {
            uint[] copy = new uint[bars == null ? PciBarCount : System.Math.Max(PciBarCount, bars.Length)];
            if (bars != null)
            {
                Array.Copy(bars, copy, bars.Length);
            }
            return copy;
        }
    }
}

namespace DriverWrapper_Krakatoa
{
    public static class KrakatoaDriverWrapper
    {
        /// <summary>The simulated Krakatoa devices, the registered ones and the wrapper's service log.</summary>
        internal static readonly SimulatedDeviceList<WD_Driver_Device_Info> Devices =
            new SimulatedDeviceList<WD_Driver_Device_Info>("Krakatoa", "WD_Driver_", delegate (WD_Driver_Device_Info info) { return info.UniqueId; });

        /// <summary>
        /// The stand-in's own setup call: replaces the list of simulated devices and clears the
        /// set of registered ones. The records are copied.
        /// </summary>
        public static void SetSimulatedDevices(params WD_Driver_Device_Info[] simulatedDevices)
        {
            Devices.SetSimulatedDevices(simulatedDevices);
        }

        /// <summary>Gives the number of listed devices.</summary>
        public static WD_Driver_RetType WD_Driver_EnumerateDevices(ref uint numDevices)
        {
            return (WD_Driver_RetType)Devices.EnumerateDevices(ref numDevices);
        }

        /// <summary>Copies the listed record at index; DeviceNotFound past the end of the list.</summary>
        public static WD_Driver_RetType WD_Driver_GetDeviceInfo(uint index, ref WD_Driver_Device_Info info)
        {
            return (WD_Driver_RetType)Devices.GetDeviceInfo(index, ref info);
        }

        /// <summary>
        /// Marks the listed device whose UniqueId is deviceId as in use. DeviceNotFound if no
        /// listed device has that id, DeviceInUse if it is registered already.
        /// </summary>
        public static WD_Driver_RetType WD_Driver_RegisterDevice(uint deviceId)
        {
            return (WD_Driver_RetType)Devices.RegisterDevice(deviceId);
        }

        /// <summary>Releases a device, if it was registered.</summary>
        public static WD_Driver_RetType WD_Driver_UnRegisterDevice(uint deviceId)
        {
            return (WD_Driver_RetType)Devices.UnRegisterDevice(deviceId);
        }

        /// <summary>Ends an enumeration.</summary>
        public static WD_Driver_RetType WD_Driver_FinishEnumerateDevices()
        {
            return (WD_Driver_RetType)Devices.FinishEnumerateDevices();
        }
    }
}
