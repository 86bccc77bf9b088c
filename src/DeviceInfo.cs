/*
 * Holds one PCI device's identity and link details, copied by reflection from a driver wrapper's
 * device record. The constructor takes each public field of the record and writes its value to the
 * member of the same name here: a public field when one exists, otherwise a property.
 */
using System;
using System.Reflection;

namespace DorvaRio
{
    /// <summary>
    /// Identity of one PCI device as the driver wrappers list it.
    /// </summary>
    internal class DeviceInfo : IDeviceInfo
    {
        /// <summary>
        /// Copies a device record of either driver wrapper: both name their fields as this class
        /// names its members.
        /// </summary>
        public DeviceInfo(object driverRecord)
        {
            foreach (FieldInfo source in driverRecord.GetType().GetFields())
            {
                object value = source.GetValue(driverRecord);
                // Each record field name must match a field or one of the four properties here. A
                // name that matches neither makes GetProperty return null, and the SetValue call
                // then throws.
                FieldInfo field = typeof(DeviceInfo).GetField(source.Name);
                if (field != null)
                {
                    // An array value is stored by reference, so PciBarAddr and PciBarSize end up
                    // sharing the record's arrays, and the six-entry defaults are replaced.
                    field.SetValue(this, value);
                }
                else
                {
                    typeof(DeviceInfo).GetProperty(source.Name).SetValue(this, value);
                }
            }
        }

        public uint PciVer { get; set; }
        public uint UniqueId { get; set; }
        public uint Index { get; set; }
        public uint BusNum { get; set; }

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
        public uint[] PciBarAddr = new uint[6];
        public uint[] PciBarSize = new uint[6];
    }
}
