/*
 * Drives BridgeClass through its status-code interface: 0 means success, any other value a
 * failure, and 1010 and 1007 stand for particular refusals. Results come back through ref or out
 * arguments. Each test first gives the driver wrappers a list of simulated devices through
 * SetSimulatedDevices, or relies on a simulated session that Open asks for. It opens a session,
 * checks both accepted and refused calls, and then closes that session. Several calls have to run
 * in a fixed order, such as a read before its last-read getter or an enumeration before the
 * per-index getters. An unknown or already closed session id is expected to fail on every call.
 */
using System;
using System.IO;
using System.IO.Ports;
using AC_MiddleTierPublic;
using AC_MiddleTierPublic.MTEnum;
using DorvaRio;
using DriverConstants;
using DriverWrapper_Krakatoa;
using DriverWrapper_Vesuvius;
using Xunit;

// The stand-in's device lists and the handlers' singletons are shared by all tests.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DorvaRio.Tests
{
    /// <summary>
    /// Sessions, devices and the settings that BridgeClass reaches directly.
    /// </summary>
    public class BridgeTests
    {
        /// <summary>
        /// Product ids handed to GetSessionId; 0x1234 in SessionsOpenAndClose is an id the bridge
        /// refuses.
        /// </summary>
        internal const uint Vesuvius = 0x74D5;
        internal const uint Krakatoa = 0x75EF;

        /// <summary>
        /// Unique id 0 with the simulation flag true gives a session that needs no listed device,
        /// which is why most tests can open one without first setting devices. The assert stops the
        /// test at once if the open fails, so callers always get a usable id.
        /// </summary>
        internal static uint Open(BridgeClass bridge, uint productId = Krakatoa)
        {
            uint sessionId = 0;
            Assert.Equal(0u, bridge.GetSessionId(0, productId, "", 0, 0, true, ref sessionId));
            return sessionId;
        }

        /// <summary>
        /// FPGA and calibration revisions are derived from firmwareRev by +1 and +2, so the three
        /// revision getters give distinct values and Revisions can tell which field each one reads;
        /// PciBarAddr 1..6 and VendorId are the values ListDevices expects back.
        /// </summary>
        static WD_Driver_Device_Info KrakatoaDevice(uint uniqueId, uint serialNumber, uint firmwareRev)
        {
            WD_Driver_Device_Info device = new WD_Driver_Device_Info();
            device.UniqueId = uniqueId;
            device.SerialNumber = serialNumber;
            device.FirmwareRev = firmwareRev;
            device.FPGARev = firmwareRev + 1;
            device.HardwareCalRev = firmwareRev + 2;
            device.VendorId = 0x1093;
            device.PciBarAddr = new uint[] { 1, 2, 3, 4, 5, 6 };
            device.PciBarSize = new uint[6];
            return device;
        }

        /// <summary>
        /// PciVer 3 is what ListDevices reads back through GetVdiPciVer on index 0.
        /// </summary>
        static VesuviusDriverWrapper.WD_Vesuvius_Device_Info VesuviusDevice(uint uniqueId)
        {
            VesuviusDriverWrapper.WD_Vesuvius_Device_Info device = new VesuviusDriverWrapper.WD_Vesuvius_Device_Info();
            device.UniqueId = uniqueId;
            device.PciVer = 3;
            device.PciBarAddr = new uint[6];
            device.PciBarSize = new uint[6];
            return device;
        }

        [Fact]
        public void SessionsOpenAndClose()
        {
            // The Krakatoa list becomes the one device with unique id 21, which the non-simulated
            // open below names.
            KrakatoaDriverWrapper.SetSimulatedDevices(KrakatoaDevice(21, 0, 1));
            BridgeClass bridge = new BridgeClass();
            uint simulated = Open(bridge);
            uint onDevice = 0;
            // With the flag false the session is opened on the listed device 21, and it must get
            // an id different from the simulated session's.
            Assert.Equal(0u, bridge.GetSessionId(21, Krakatoa, "", 0, 0, false, ref onDevice));
            Assert.NotEqual(simulated, onDevice);
            NIVNAProduct product;
            Assert.Equal(0u, bridge.ValidateSession(onDevice, out product));
            Assert.Equal(NIVNAProduct.Krakatoa, product);

            // The device is in use until its session closes.
            uint again = 0;
            // A second open of the same device is refused while it is held; the open at 645
            // succeeds only because 644 closed the first session.
            Assert.NotEqual(0u, bridge.GetSessionId(21, Krakatoa, "", 0, 0, false, ref again));
            Assert.Equal(0u, bridge.CloseSession(onDevice));
            Assert.Equal(0u, bridge.GetSessionId(21, Krakatoa, "", 0, 0, false, ref again));

            Assert.NotEqual(0u, bridge.GetSessionId(0, 0x1234, "", 0, 0, true, ref again));
            Assert.Equal(0u, bridge.CloseSession(simulated));
            // Closing is not repeatable: the second close of the same id is a failure.
            Assert.NotEqual(0u, bridge.CloseSession(simulated));
            // A failed validation still writes the out value, resetting it to Unassigned.
            Assert.NotEqual(0u, bridge.ValidateSession(99, out product));
            Assert.Equal(NIVNAProduct.Unassigned, product);
        }

        [Fact]
        public void ListDevices()
        {
            // Bridge indexes list the Vesuvius devices ahead of the Krakatoa ones, so here index 0
            // is Vesuvius 5, index 1 Krakatoa 6 and index 2 Krakatoa 7.
            VesuviusDriverWrapper.SetSimulatedDevices(VesuviusDevice(5));
            WD_Driver_Device_Info seven = KrakatoaDevice(7, 0, 1);
            seven.Function = 2;
            seven.Slot = 9;
            KrakatoaDriverWrapper.SetSimulatedDevices(KrakatoaDevice(6, 0, 1), seven);
            try
            {
                BridgeClass bridge = new BridgeClass();
                uint count = 0, pciVer = 0, uniqueId = 0, vendorId = 0, function = 0, slot = 0;
                // Count 3 is one Vesuvius plus two Krakatoa devices; the per-index getters after
                // it rely on this enumeration.
                Assert.Equal(0u, bridge.EnumerateDevices(ref count));
                Assert.Equal(3u, count);
                Assert.Equal(0u, bridge.GetVdiPciVer(0, ref pciVer));
                Assert.Equal(3u, pciVer);
                // Index 2 is the second Krakatoa device, so its unique id is 7.
                Assert.Equal(0u, bridge.GetDevUniqueId(2, ref uniqueId));
                Assert.Equal(7u, uniqueId);
                Assert.Equal(0u, bridge.GetDevVendorId(1, ref vendorId));
                Assert.Equal(0x1093u, vendorId);
                Assert.Equal(0u, bridge.GetVdiFunction(2, ref function));
                Assert.Equal(0u, bridge.GetVdiSlot(2, ref slot));
                // Cleared so that 0x1093 at 678 can only come from GetVdiUniqueVendor and not from
                // the earlier GetDevVendorId.
                vendorId = 0;
                Assert.Equal(0u, bridge.GetVdiUniqueVendor(2, ref vendorId));
                // Function 2 and slot 9 are the values set on device seven, and 0x1093 is
                // KrakatoaDevice's vendor id.
                Assert.Equal(new uint[] { 2, 9, 0x1093 }, new uint[] { function, slot, vendorId });
                uint[] bars = new uint[6];
                Assert.Equal(0u, bridge.GetPciBarAddress(1, bars, 6));
                Assert.Equal(new uint[] { 1, 2, 3, 4, 5, 6 }, bars);
                Assert.Equal(0u, bridge.FinishEnumerateDevices());

                VesuviusDriverWrapper.WD_Vesuvius_Device_Info vesuviusInfo = new VesuviusDriverWrapper.WD_Vesuvius_Device_Info();
                WD_Driver_Device_Info krakatoaInfo = new WD_Driver_Device_Info();
                // This overload throws NotApplicableException rather than returning a status code.
                Assert.Throws<NotApplicableException>(() => bridge.GetDeviceInfo(0, ref vesuviusInfo));
                // Krakatoa devices follow the Vesuvius one: bridge index 2 is the second Krakatoa.
                Assert.Equal(0u, bridge.GetDeviceInfo(2, ref krakatoaInfo));
                Assert.Equal(new uint[] { 7, 9 }, new uint[] { krakatoaInfo.UniqueId, krakatoaInfo.Slot });

                // Index 3 is one past the three enumerated devices, and every getter then returns
                // 1010 instead of throwing; GetVdiBus is checked only on this path.
                Assert.Equal(1010u, bridge.GetDevVendorId(3, ref vendorId));
                Assert.Equal(1010u, bridge.GetVdiBus(3, ref vendorId));
                Assert.Equal(1010u, bridge.GetVdiFunction(3, ref function));
                Assert.Equal(1010u, bridge.GetVdiSlot(3, ref slot));
                Assert.Equal(1010u, bridge.GetVdiUniqueVendor(3, ref vendorId));
                Assert.Equal(1010u, bridge.GetDeviceInfo(3, ref krakatoaInfo));
            }
            finally
            {
                // Emptying the Vesuvius list matters: other tests set only Krakatoa devices and
                // count them from index 0, which a leftover Vesuvius device would shift.
                VesuviusDriverWrapper.SetSimulatedDevices();
            }
        }

        [Fact]
        public void Revisions()
        {
            // Firmware 0x0203 and 0x0310 give FPGA revisions 0x0204 and 0x0311 and calibration
            // revisions 0x0205 and 0x0312.
            KrakatoaDriverWrapper.SetSimulatedDevices(KrakatoaDevice(6, 0, 0x0203), KrakatoaDevice(7, 0, 0x0310));
            BridgeClass bridge = new BridgeClass();
            uint rev = 0;
            Assert.Equal(0u, bridge.GetFirmwareRev(1, ref rev));
            Assert.Equal(0x0310u, rev);
            Assert.Equal(0u, bridge.GetFpgaRev(0, ref rev));
            Assert.Equal(0x0204u, rev);
            Assert.Equal(0u, bridge.GetHardwareCalRev(1, ref rev));
            Assert.Equal(0x0312u, rev);
            // With two devices, index 2 is out of range and gives 1010.
            Assert.Equal(1010u, bridge.GetFirmwareRev(2, ref rev));
        }

        [Fact]
        public void SerialNumber()
        {
            // Packed: MM in bits 20-24, NN in bits 14-19, HH in bits 0-13.
            KrakatoaDriverWrapper.SetSimulatedDevices(KrakatoaDevice(6, (3u << 20) | (12u << 14) | 45u, 1), KrakatoaDevice(7, (31u << 20) | (63u << 14) | 16383u, 1));
            BridgeClass bridge = new BridgeClass();
            uint serialNumber = 0;
            Assert.Equal(0u, bridge.GetDevSerialNumber(0, ref serialNumber));
            Assert.Equal(3120045u, serialNumber);
            Assert.Equal(0u, bridge.GetDevSerialNumber(1, ref serialNumber));
            Assert.Equal(316316383u, serialNumber);

            uint sessionId = 0;
            // Opens on listed device 6 rather than a simulated one, passing the serial number just
            // read.
            Assert.Equal(0u, bridge.GetSessionId(6, Krakatoa, "", 3120045, 2, false, ref sessionId));
            // The string is written only for an open session; session+1 at 734 is refused.
            Assert.Equal(0u, bridge.WriteSerialNum(sessionId, "0000993107000000"));
            Assert.NotEqual(0u, bridge.WriteSerialNum(sessionId + 1, "0000451203000000"));
            // HH 99, NN 31, MM 07 go into the device's packed number; unpacked MMNNHHHH.
            uint count = 0;
            Assert.Equal(0u, bridge.EnumerateDevices(ref count));
            Assert.Equal(0u, bridge.GetDevSerialNumber(0, ref serialNumber));
            // 7310099 is MM 07, NN 31, HH 0099 in the MMNNHHHH layout, read after enumerating
            // again.
            Assert.Equal(7310099u, serialNumber);
            bridge.CloseSession(sessionId);
        }

        [Fact]
        public void HardwareCalibrationTimeStamp()
        {
            BridgeClass bridge = new BridgeClass();
            uint sessionId = Open(bridge);
            // One second earlier because the stamp is rebuilt from whole seconds: a calibration in
            // the same second as this line would otherwise truncate to before it.
            DateTime before = DateTime.Now.AddSeconds(-1);
            bool passed = false;
            // An IF calibration stamps the hardware calibration with its time and temperature.
            Assert.Equal(0u, bridge.PerformIFCalibration(sessionId));
            Assert.Equal(0u, bridge.GetIFCalibrationSuccessful(sessionId, ref passed));
            Assert.True(passed);
            float temperature = float.NaN, lastRead = float.NaN;
            // Hour, minute and second start at 99, so a getter that wrote nothing would make the
            // DateTime constructor throw.
            uint year = 0, month = 0, day = 0, hour = 99, minute = 99, second = 99;
            Assert.Equal(0u, bridge.GetHardwareCalYear(sessionId, ref year));
            Assert.Equal(0u, bridge.GetHardwareCalMonth(sessionId, ref month));
            Assert.Equal(0u, bridge.GetHardwareCalDay(sessionId, ref day));
            Assert.Equal(0u, bridge.GetHardwareCalHour(sessionId, ref hour));
            Assert.Equal(0u, bridge.GetHardwareCalMinute(sessionId, ref minute));
            Assert.Equal(0u, bridge.GetHardwareCalSecond(sessionId, ref second));
            Assert.Equal(0u, bridge.GetHardwareCalTemperatureInCelcius(sessionId, ref temperature));
            DateTime calibrated = new DateTime((int)year, (int)month, (int)day, (int)hour, (int)minute, (int)second);
            Assert.InRange(calibrated, before, DateTime.Now);
            // Stored in hundredths of a degree; the instrument has warmed since.
            bridge.GetLastReadTemperature(sessionId, ref lastRead);
            Assert.InRange(temperature, 0f, lastRead);

            // Session+1 was never opened, so the stored stamp and temperature are refused to it.
            Assert.NotEqual(0u, bridge.GetHardwareCalYear(sessionId + 1, ref year));
            Assert.NotEqual(0u, bridge.GetHardwareCalTemperatureInCelcius(sessionId + 1, ref temperature));
            bridge.CloseSession(sessionId);
        }

        [Fact]
        public void FirstUseTimeStamp()
        {
            BridgeClass bridge = new BridgeClass();
            uint sessionId = Open(bridge);
            uint year = 0, month = 0, day = 0, hour = 0, minute = 0, second = 0;
            // 29 February 2024 is a valid leap day, and the single-field setters then change parts
            // of it: April 30 at 13:45:59 is expected back.
            Assert.Equal(0u, bridge.SetFirstUseTimeStamp(sessionId, 2024, 2, 29, 13, 45, 10));
            Assert.Equal(0u, bridge.SetFirstUseMonth(sessionId, 4));
            Assert.Equal(0u, bridge.SetFirstUseDay(sessionId, 30));
            Assert.Equal(0u, bridge.SetFirstUseSecond(sessionId, 59));
            bridge.GetFirstUseYear(sessionId, ref year);
            bridge.GetFirstUseMonth(sessionId, ref month);
            bridge.GetFirstUseDay(sessionId, ref day);
            bridge.GetFirstUseHour(sessionId, ref hour);
            bridge.GetFirstUseMinute(sessionId, ref minute);
            Assert.Equal(0u, bridge.GetFirstUseSecond(sessionId, ref second));
            Assert.Equal(new uint[] { 2024, 4, 30, 13, 45, 59 }, new uint[] { year, month, day, hour, minute, second });

            Assert.NotEqual(0u, bridge.SetFirstUseMonth(sessionId, 13));
            // Day 31 is refused while the stored month is April.
            Assert.NotEqual(0u, bridge.SetFirstUseDay(sessionId, 31));
            // The whole stamp 2025-04-31 is refused, and 797-798 show that neither this nor the
            // refusals above changed the stored month and day.
            Assert.NotEqual(0u, bridge.SetFirstUseTimeStamp(sessionId, 2025, 4, 31, 0, 0, 0));
            bridge.GetFirstUseMonth(sessionId, ref month);
            bridge.GetFirstUseDay(sessionId, ref day);
            Assert.Equal(4u, month);
            Assert.Equal(30u, day);
            bridge.CloseSession(sessionId);
        }

        [Fact]
        public void Temperature()
        {
            BridgeClass bridge = new BridgeClass();
            uint sessionId = Open(bridge);
            float temperature = float.NaN;
            Assert.Equal(0u, bridge.ReadTemperature(sessionId));
            Assert.Equal(0u, bridge.GetLastReadTemperature(sessionId, ref temperature));
            // The reading is only checked for a plausible range; ReadTemperature has to run before
            // GetLastReadTemperature reports it.
            Assert.InRange(temperature, -50f, 150f);
            Assert.NotEqual(0u, bridge.GetLastReadTemperature(sessionId + 1, ref temperature));
            Assert.NotEqual(0u, bridge.ReadTemperature(sessionId + 1));
            bridge.CloseSession(sessionId);
        }

        [Fact]
        public void ServiceLog()
        {
            BridgeClass bridge = new BridgeClass();
            uint sessionId = Open(bridge);
            // A new GUID per run keeps the file name unique; the finally block deletes it and
            // closes the session even when an assert fails.
            string path = Path.Combine(Path.GetTempPath(), "dorvario-servicelog-" + Guid.NewGuid() + ".txt");
            uint errors = 99;
            try
            {
                Assert.Equal(0u, bridge.GetServiceLog(sessionId, path));
                // A non-empty file shows the log was actually written.
                Assert.True(new FileInfo(path).Length > 0);
                Assert.Equal(0u, bridge.GetErrorCountInServiceLog(sessionId, ref errors));
                Assert.Equal(0u, bridge.SetFirstUseMonth(sessionId, 5));
                // Only the refused month adds to the error count, so it must rise by exactly one
                // over the count read at 827.
                Assert.NotEqual(0u, bridge.SetFirstUseMonth(sessionId, 13));
                uint afterError = 0;
                Assert.Equal(0u, bridge.GetErrorCountInServiceLog(sessionId, ref afterError));
                Assert.Equal(errors + 1, afterError);
                Assert.Equal(0u, bridge.ClearServiceLog(sessionId));
                Assert.Equal(0u, bridge.GetErrorCountInServiceLog(sessionId, ref errors));
                Assert.Equal(0u, errors);
                // An empty path is refused.
                Assert.NotEqual(0u, bridge.GetServiceLog(sessionId, ""));
            }
            finally
            {
                File.Delete(path);
                bridge.CloseSession(sessionId);
            }
        }

        [Fact]
        public void TriggerReady()
        {
            BridgeClass bridge = new BridgeClass();
            uint sessionId = Open(bridge);
            bool ready = false;
            Assert.Equal(0u, bridge.ReadTriggerReadyFlag(sessionId));
            Assert.Equal(0u, bridge.GetLastReadTriggerReady(sessionId, ref ready));
            Assert.True(ready);
            Assert.NotEqual(0u, bridge.GetLastReadTriggerReady(sessionId + 1, ref ready));
            Assert.NotEqual(0u, bridge.ReadTriggerReadyFlag(sessionId + 1));
            bridge.CloseSession(sessionId);
        }

        [Fact]
        public void SweepAndRegenerationFlags()
        {
            BridgeClass bridge = new BridgeClass();
            uint sessionId = Open(bridge);
            // Regenerated starts true so that the false result below can only come from the call.
            bool regenerated = true, sweepComplete = false;
            // Nothing has marked the regeneration complete yet: the wait times out.
            Assert.Equal(0u, bridge.GetRegenerateWholeSweepCompleteFlag(sessionId, 20, ref regenerated));
            Assert.False(regenerated);
            // This order matters: regeneration reads complete only after this sweep-complete
            // query, so swapping the calls would fail the test.
            Assert.Equal(0u, bridge.GetSweepCompleteFlag(sessionId, 100, ref sweepComplete));
            Assert.True(sweepComplete);
            Assert.Equal(0u, bridge.GetRegenerateWholeSweepCompleteFlag(sessionId, 20, ref regenerated));
            Assert.True(regenerated);
            bridge.CloseSession(sessionId);
        }

        [Fact]
        public void ConnectorType()
        {
            BridgeClass bridge = new BridgeClass();
            uint sessionId = Open(bridge);
            uint connector = 0;
            // Ports 1 and 2 keep separate connector types.
            Assert.Equal(0u, bridge.SetConnectorType(sessionId, 1, 3));
            Assert.Equal(0u, bridge.SetConnectorType(sessionId, 2, 10));
            Assert.Equal(0u, bridge.GetConnectorType(sessionId, 1, ref connector));
            Assert.Equal(3u, connector);
            Assert.Equal(0u, bridge.GetConnectorType(sessionId, 2, ref connector));
            Assert.Equal(10u, connector);
            // Type 999 and port 3 are refused, and 890-891 show the refused set left port 1 at
            // type 3.
            Assert.NotEqual(0u, bridge.SetConnectorType(sessionId, 1, 999));
            Assert.NotEqual(0u, bridge.SetConnectorType(sessionId, 3, 3));
            Assert.NotEqual(0u, bridge.GetConnectorType(sessionId, 3, ref connector));
            bridge.GetConnectorType(sessionId, 1, ref connector);
            Assert.Equal(3u, connector);
            bridge.CloseSession(sessionId);
        }

        [Fact]
        public void HighSensitivity()
        {
            BridgeClass bridge = new BridgeClass();
            uint vesuvius = Open(bridge, Vesuvius);
            uint krakatoa = Open(bridge, Krakatoa);
            bool isWide = false;
            Assert.Equal(0u, bridge.SetHighSensitivity(vesuvius, true));
            Assert.Equal(0u, bridge.GetHighSensitivity(vesuvius, ref isWide));
            // Vesuvius sessions store the setting; Krakatoa sessions refuse both set and get with
            // 1007.
            Assert.True(isWide);
            Assert.Equal(0u, bridge.SetHighSensitivity(vesuvius, false));
            Assert.Equal(0u, bridge.GetHighSensitivity(vesuvius, ref isWide));
            Assert.False(isWide);
            Assert.Equal(1007u, bridge.SetHighSensitivity(krakatoa, true));
            Assert.Equal(1007u, bridge.GetHighSensitivity(krakatoa, ref isWide));
            Assert.NotEqual(0u, bridge.SetHighSensitivity(krakatoa + 1, true));
            bridge.CloseSession(vesuvius);
            bridge.CloseSession(krakatoa);
        }

        [Fact]
        public void ComPort()
        {
            BridgeClass bridge = new BridgeClass();
            uint sessionId = Open(bridge);
            string port = "unchanged";
            // Uses the host's real port names; with none present, only the refusals at 927-928 are
            // checked.
            foreach (string name in SerialPort.GetPortNames())
            {
                Assert.Equal(0u, bridge.SetComPort(sessionId, name));
                Assert.Equal(0u, bridge.GetComPort(sessionId, ref port));
                Assert.Equal(name, port);
            }
            // Both an empty name and a name that is not among the host's ports are refused.
            Assert.NotEqual(0u, bridge.SetComPort(sessionId, ""));
            Assert.NotEqual(0u, bridge.SetComPort(sessionId, "NO-SUCH-PORT"));
            bridge.CloseSession(sessionId);
        }

        [Fact]
        public void TimeDomain()
        {
            BridgeClass bridge = new BridgeClass();
            uint sessionId = Open(bridge);
            uint type = 99, unit = 99, trip = 99;
            // Traces 1 and 2 keep separate domain types; trace 0 is refused at 963-964, and
            // numbering starts at 1.
            Assert.Equal(0u, bridge.SetTimeDomainType(sessionId, 1, 2));
            Assert.Equal(0u, bridge.SetTimeDomainType(sessionId, 2, 1));
            Assert.Equal(0u, bridge.GetTimeDomainType(sessionId, 1, ref type));
            Assert.Equal(2u, type);
            Assert.Equal(0u, bridge.GetTimeDomainType(sessionId, 2, ref type));
            Assert.Equal(1u, type);
            Assert.Equal(0u, bridge.SetTimeDomainTripDefinition(sessionId, 1, 2, false));
            Assert.Equal(0u, bridge.GetTimeDomainTripDefinition(sessionId, 1, ref trip));
            Assert.Equal(2u, trip);

            // Seconds are stored as given; meters go through the dielectric into time and back.
            double start = 0, stop = 0;
            // Display unit 0 stores the stop 2e-9 as given and reads it back unchanged to 15
            // decimals.
            Assert.Equal(0u, bridge.SetTimeDomainDisplayUnit(sessionId, 1, 0));
            Assert.Equal(0u, bridge.SetTimeDomainRangeSetupStop(sessionId, 1, 2e-9, false));
            Assert.Equal(0u, bridge.GetTimeDomainRangeSetupStop(sessionId, 1, ref stop));
            Assert.Equal(2e-9, stop, 15);
            // With unit 1 the stored 2e-9 s reads back as 2e-9 times 299792458 ≈ 0.5996 m, which
            // holds only while the dielectric is 1.0.
            Assert.Equal(0u, bridge.SetTimeDomainRangeSetupDisplayUnit(sessionId, 1, 1));
            Assert.Equal(0u, bridge.GetTimeDomainDisplayUnit(sessionId, 1, ref unit));
            Assert.Equal(1u, unit);
            Assert.Equal(0u, bridge.GetTimeDomainRangeSetupStop(sessionId, 1, ref stop));
            Assert.Equal(2e-9 * 299792458.0, stop, 6);
            // 0.25 m is stored as about 0.834 ns; it is below the stop of about 0.5996 m, so the
            // stop is not dragged along, and the start reads back as 0.25.
            Assert.Equal(0u, bridge.SetTimeDomainRangeSetupStart(sessionId, 1, 0.25, false));
            Assert.Equal(0u, bridge.GetTimeDomainRangeSetupStart(sessionId, 1, ref start));
            Assert.Equal(0.25, start, 9);

            Assert.NotEqual(0u, bridge.SetTimeDomainType(sessionId, 0, 2));
            Assert.NotEqual(0u, bridge.GetTimeDomainType(sessionId, 0, ref type));
            // Type 9, display unit 7 and session+1 are refused, and 969-970 show that trace 1 kept
            // type 2.
            Assert.NotEqual(0u, bridge.SetTimeDomainType(sessionId, 1, 9));
            Assert.NotEqual(0u, bridge.SetTimeDomainDisplayUnit(sessionId, 1, 7));
            Assert.NotEqual(0u, bridge.SetTimeDomainType(sessionId + 1, 1, 2));
            Assert.NotEqual(0u, bridge.SetTimeDomainTripDefinition(sessionId + 1, 1, 2, true));
            bridge.GetTimeDomainType(sessionId, 1, ref type);
            Assert.Equal(2u, type);
            bridge.CloseSession(sessionId);
        }

        [Fact]
        public void ConversionTables()
        {
            TDModeEnum mode = TDModeEnum.NotTimeDomain;
            // Codes 2 and 0 map to a mode and back to the same number; 9 has no mode.
            Assert.True(ConversionFunctions.GetAppropriateTimeDomainTypeEnum(2, ref mode));
            Assert.Equal(2u, ConversionFunctions.ConvertMTTimeDomainTypeToUint32(mode));
            Assert.True(ConversionFunctions.GetAppropriateTimeDomainTypeEnum(0, ref mode));
            Assert.Equal(0u, ConversionFunctions.ConvertMTTimeDomainTypeToUint32(mode));
            Assert.False(ConversionFunctions.GetAppropriateTimeDomainTypeEnum(9, ref mode));

            CalKitConst.SOLXConnectorId connector = CalKitConst.SOLXConnectorId.Unassigned;
            ConnectorSex sex = ConnectorSex.None;
            // Code 3 gives a male connector; 24 is refused.
            Assert.True(ConversionFunctions.GetAppropriateConnectorTypeEnum(3, ref connector, ref sex));
            Assert.Equal(ConnectorSex.Male, sex);
            Assert.False(ConversionFunctions.GetAppropriateConnectorTypeEnum(24, ref connector, ref sex));

            PortNumberEnum port = PortNumberEnum.Port1;
            // Both port functions accept 2 as Port2 and refuse 3.
            Assert.True(ConversionFunctions.GetAppropriatePortNumberEnum(2, ref port));
            Assert.Equal(PortNumberEnum.Port2, port);
            Assert.False(ConversionFunctions.GetAppropriatePortNumberEnum(3, ref port));
            Assert.True(ConversionFunctions.GetAppropriatePortNum(2, ref port));
            Assert.Equal(PortNumberEnum.Port2, port);
            Assert.False(ConversionFunctions.GetAppropriatePortNum(3, ref port));

            // Multi-gigahertz values round to tens without overflowing.
            Assert.Equal(3e9, ConversionFunctions.GetCorrectPrecision(3e9 + 4));
        }
    }
}
