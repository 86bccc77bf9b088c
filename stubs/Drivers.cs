// Stand-in for the instrument's device drivers (Vesuvius and Krakatoa wrappers), which can't be had here.
//
// There is no hardware: each wrapper keeps a static list of simulated devices, which the
// example or a test fills with the stand-in's own setup call SetSimulatedDevices. Enumerate and
// GetDeviceInfo read that list; Register/UnRegister keep the set of devices in use. Every call
// appends a line to the wrapper's ServiceLog, and every rejected call a line starting with
// "Error:". Readers of ServiceLog should lock on it, as the wrappers do when they append.
using System;
using System.Collections.Generic;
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

        /// <summary>Number of PCI base address registers kept per device.</summary>
        private const int PciBarCount = 6;

        /// <summary>What the wrapper did, one line per call; rejected calls start with "Error:".</summary>
        internal static readonly List<string> ServiceLog = new List<string>();

        private static readonly object SyncRoot = new object();
        private static readonly List<WD_Vesuvius_Device_Info> devices = new List<WD_Vesuvius_Device_Info>();
        private static readonly HashSet<uint> registered = new HashSet<uint>();

        /// <summary>
        /// The stand-in's own setup call: replaces the list of simulated devices and clears the
        /// set of registered ones. The records are copied.
        /// </summary>
        public static void SetSimulatedDevices(params WD_Vesuvius_Device_Info[] simulatedDevices)
        {
            lock (SyncRoot)
            {
                devices.Clear();
                registered.Clear();
                if (simulatedDevices != null)
                {
                    foreach (WD_Vesuvius_Device_Info info in simulatedDevices)
                    {
                        devices.Add(Copy(info));
                    }
                }
                Log("SetSimulatedDevices: " + devices.Count + " simulated Vesuvius device(s) listed, none registered.");
            }
        }

        /// <summary>Gives the number of listed devices.</summary>
        public static WD_Vesuvius_RetType WD_Vesuvius_EnumerateDevices(ref uint numDevices)
        {
            lock (SyncRoot)
            {
                numDevices = (uint)devices.Count;
                Log("WD_Vesuvius_EnumerateDevices: " + numDevices + " device(s).");
                return WD_Vesuvius_RetType.FINE;
            }
        }

        /// <summary>Copies the listed record at index; DeviceNotFound past the end of the list.</summary>
        public static WD_Vesuvius_RetType WD_Vesuvius_GetDeviceInfo(uint index, ref WD_Vesuvius_Device_Info info)
        {
            lock (SyncRoot)
            {
                if (index >= (uint)devices.Count)
                {
                    Log("Error: WD_Vesuvius_GetDeviceInfo: no device at index " + index + " (" + devices.Count + " listed).");
                    return WD_Vesuvius_RetType.WD_Vesuvius_RetType_DeviceNotFound;
                }
                info = Copy(devices[(int)index]);
                Log("WD_Vesuvius_GetDeviceInfo: index " + index + ", unique id 0x" + info.UniqueId.ToString("X") + ".");
                return WD_Vesuvius_RetType.FINE;
            }
        }

        /// <summary>
        /// Marks the listed device whose UniqueId is deviceId as in use. DeviceNotFound if no
        /// listed device has that id, DeviceInUse if it is registered already.
        /// </summary>
        public static WD_Vesuvius_RetType WD_Vesuvius_RegisterDevice(uint deviceId)
        {
            lock (SyncRoot)
            {
                if (!IsListed(deviceId))
                {
                    Log("Error: WD_Vesuvius_RegisterDevice: device 0x" + deviceId.ToString("X") + " is not listed.");
                    return WD_Vesuvius_RetType.WD_Vesuvius_RetType_DeviceNotFound;
                }
                if (!registered.Add(deviceId))
                {
                    Log("Error: WD_Vesuvius_RegisterDevice: device 0x" + deviceId.ToString("X") + " is already in use.");
                    return WD_Vesuvius_RetType.WD_Vesuvius_RetType_DeviceInUse;
                }
                Log("WD_Vesuvius_RegisterDevice: device 0x" + deviceId.ToString("X") + " registered.");
                return WD_Vesuvius_RetType.WD_Vesuvius_RetType_NoError;
            }
        }

        /// <summary>Releases a device, if it was registered.</summary>
        public static WD_Vesuvius_RetType WD_Vesuvius_UnRegisterDevice(uint deviceId)
        {
            lock (SyncRoot)
            {
                // A simulated session was never registered, yet its close unregisters too:
                // releasing a device that is not in use has nothing to do.
                Log("WD_Vesuvius_UnRegisterDevice: device 0x" + deviceId.ToString("X") + (registered.Remove(deviceId) ? " unregistered." : " was not registered."));
                return WD_Vesuvius_RetType.WD_Vesuvius_RetType_NoError;
            }
        }

        /// <summary>Ends an enumeration.</summary>
        public static WD_Vesuvius_RetType WD_Vesuvius_FinishEnumerateDevices()
        {
            lock (SyncRoot)
            {
                Log("WD_Vesuvius_FinishEnumerateDevices: enumeration finished.");
                return WD_Vesuvius_RetType.FINE;
            }
        }

        private static bool IsListed(uint deviceId)
        {
            foreach (WD_Vesuvius_Device_Info info in devices)
            {
                if (info.UniqueId == deviceId)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>A copy that shares no array with the original, with 6 BAR entries at least.</summary>
        private static WD_Vesuvius_Device_Info Copy(WD_Vesuvius_Device_Info info)
        {
            WD_Vesuvius_Device_Info copy = info;
            copy.PciBarAddr = CopyBars(info.PciBarAddr);
            copy.PciBarSize = CopyBars(info.PciBarSize);
            return copy;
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

        private static void Log(string line)
        {
            lock (ServiceLog)
            {
                ServiceLog.Add(line);
            }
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
}

namespace DriverWrapper_Krakatoa
{
    public static class KrakatoaDriverWrapper
    {
        /// <summary>Number of PCI base address registers kept per device.</summary>
        private const int PciBarCount = 6;

        /// <summary>What the wrapper did, one line per call; rejected calls start with "Error:".</summary>
        internal static readonly List<string> ServiceLog = new List<string>();

        private static readonly object SyncRoot = new object();
        private static readonly List<WD_Driver_Device_Info> devices = new List<WD_Driver_Device_Info>();
        private static readonly HashSet<uint> registered = new HashSet<uint>();

        /// <summary>
        /// The stand-in's own setup call: replaces the list of simulated devices and clears the
        /// set of registered ones. The records are copied.
        /// </summary>
        public static void SetSimulatedDevices(params WD_Driver_Device_Info[] simulatedDevices)
        {
            lock (SyncRoot)
            {
                devices.Clear();
                registered.Clear();
                if (simulatedDevices != null)
                {
                    foreach (WD_Driver_Device_Info info in simulatedDevices)
                    {
                        devices.Add(Copy(info));
                    }
                }
                Log("SetSimulatedDevices: " + devices.Count + " simulated Krakatoa device(s) listed, none registered.");
            }
        }

        /// <summary>Gives the number of listed devices.</summary>
        public static WD_Driver_RetType WD_Driver_EnumerateDevices(ref uint numDevices)
        {
            lock (SyncRoot)
            {
                numDevices = (uint)devices.Count;
                Log("WD_Driver_EnumerateDevices: " + numDevices + " device(s).");
                return WD_Driver_RetType.NV_FINE;
            }
        }

        /// <summary>Copies the listed record at index; DeviceNotFound past the end of the list.</summary>
        public static WD_Driver_RetType WD_Driver_GetDeviceInfo(uint index, ref WD_Driver_Device_Info info)
        {
            lock (SyncRoot)
            {
                if (index >= (uint)devices.Count)
                {
                    Log("Error: WD_Driver_GetDeviceInfo: no device at index " + index + " (" + devices.Count + " listed).");
                    return WD_Driver_RetType.WD_Driver_RetType_DeviceNotFound;
                }
                info = Copy(devices[(int)index]);
                Log("WD_Driver_GetDeviceInfo: index " + index + ", unique id 0x" + info.UniqueId.ToString("X") + ".");
                return WD_Driver_RetType.NV_FINE;
            }
        }

        /// <summary>
        /// Marks the listed device whose UniqueId is deviceId as in use. DeviceNotFound if no
        /// listed device has that id, DeviceInUse if it is registered already.
        /// </summary>
        public static WD_Driver_RetType WD_Driver_RegisterDevice(uint deviceId)
        {
            lock (SyncRoot)
            {
                if (!IsListed(deviceId))
                {
                    Log("Error: WD_Driver_RegisterDevice: device 0x" + deviceId.ToString("X") + " is not listed.");
                    return WD_Driver_RetType.WD_Driver_RetType_DeviceNotFound;
                }
                if (!registered.Add(deviceId))
                {
                    Log("Error: WD_Driver_RegisterDevice: device 0x" + deviceId.ToString("X") + " is already in use.");
                    return WD_Driver_RetType.WD_Driver_RetType_DeviceInUse;
                }
                Log("WD_Driver_RegisterDevice: device 0x" + deviceId.ToString("X") + " registered.");
                return WD_Driver_RetType.WD_Driver_RetType_NoError;
            }
        }

        /// <summary>Releases a device, if it was registered.</summary>
        public static WD_Driver_RetType WD_Driver_UnRegisterDevice(uint deviceId)
        {
            lock (SyncRoot)
            {
                // A simulated session was never registered, yet its close unregisters too:
                // releasing a device that is not in use has nothing to do.
                Log("WD_Driver_UnRegisterDevice: device 0x" + deviceId.ToString("X") + (registered.Remove(deviceId) ? " unregistered." : " was not registered."));
                return WD_Driver_RetType.WD_Driver_RetType_NoError;
            }
        }

        /// <summary>Ends an enumeration.</summary>
        public static WD_Driver_RetType WD_Driver_FinishEnumerateDevices()
        {
            lock (SyncRoot)
            {
                Log("WD_Driver_FinishEnumerateDevices: enumeration finished.");
                return WD_Driver_RetType.NV_FINE;
            }
        }

        private static bool IsListed(uint deviceId)
        {
            foreach (WD_Driver_Device_Info info in devices)
            {
                if (info.UniqueId == deviceId)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>A copy that shares no array with the original, with 6 BAR entries at least.</summary>
        private static WD_Driver_Device_Info Copy(WD_Driver_Device_Info info)
        {
            WD_Driver_Device_Info copy = info;
            copy.PciBarAddr = CopyBars(info.PciBarAddr);
            copy.PciBarSize = CopyBars(info.PciBarSize);
            return copy;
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

        private static void Log(string line)
        {
            lock (ServiceLog)
            {
                ServiceLog.Add(line);
            }
        }
    }
}
