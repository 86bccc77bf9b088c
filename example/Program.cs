/*
 * Registers one device record, then drives the bridge through a full session: enumerate, read the
 * identity of device 0, open a session on it, write and read back three settings, and close. Each
 * call's status is printed. A failed session open ends the run with exit code 1.
 */
using System;
using DorvaRio;
using DriverConstants;
using DriverWrapper_Krakatoa;

// Does the instrument driver's part: lists a device, opens a session on it, sets and reads a few
// values, and closes the session. The device is one simulated by the stand-in driver in stubs/.
class Program
{
    const uint KrakatoaProductId = 0x75EF;

    static int Main()
    {
        // Serial number packed as the device stores it: MM=3, NN=12, HH=45.
        WD_Driver_Device_Info device = new WD_Driver_Device_Info();
        device.UniqueId = 7;
        // Gives 3342381 (3145728 + 196608 + 45). The three parts stay apart only while NN is below
        // 64 and HH below 16384.
        device.SerialNumber = (3u << 20) | (12u << 14) | 45u;
        device.FirmwareRev = 0x0203;
        device.PciBarAddr = new uint[6];
        // Six entries each, the length DeviceInfo gives these arrays by default.
        device.PciBarSize = new uint[6];
        KrakatoaDriverWrapper.SetSimulatedDevices(device);

        BridgeClass bridge = new BridgeClass();
        uint count = 0;
        uint serialNumber = 0, firmwareRev = 0, uniqueId = 0;
        // Arguments are evaluated left to right, so count is boxed after EnumerateDevices has
        // written it and the printed number is the new value.
        Console.WriteLine("EnumerateDevices: status {0}, {1} device(s)", bridge.EnumerateDevices(ref count), count);
        Console.WriteLine("GetDevSerialNumber: status {0}, {1}", bridge.GetDevSerialNumber(0, ref serialNumber), serialNumber);
        Console.WriteLine("GetFirmwareRev: status {0}, 0x{1:X}", bridge.GetFirmwareRev(0, ref firmwareRev), firmwareRev);
        // Its status is not checked, so GetSessionId gets whatever uniqueId holds after this call.
        bridge.GetDevUniqueId(0, ref uniqueId);

        uint sessionId = 0;
        uint status = bridge.GetSessionId(uniqueId, KrakatoaProductId, "", serialNumber, 0, false, ref sessionId);
        Console.WriteLine("GetSessionId: status {0}, session {1}", status, sessionId);
        if (status != 0)
        {
            // No session was opened, so there is nothing to close before leaving.
            return 1;
        }

        uint timeDomainType = 0, connectorType = 0, month = 0;
        Console.WriteLine("SetTimeDomainType(trace 1, 2): status {0}", bridge.SetTimeDomainType(sessionId, 1, 2));
        Console.WriteLine("GetTimeDomainType(trace 1): status {0}, {1}", bridge.GetTimeDomainType(sessionId, 1, ref timeDomainType), timeDomainType);
        Console.WriteLine("SetConnectorType(port 1, 3): status {0}", bridge.SetConnectorType(sessionId, 1, 3));
        Console.WriteLine("GetConnectorType(port 1): status {0}, {1}", bridge.GetConnectorType(sessionId, 1, ref connectorType), connectorType);
        Console.WriteLine("SetFirstUseMonth(5): status {0}", bridge.SetFirstUseMonth(sessionId, 5));
        Console.WriteLine("GetFirstUseMonth: status {0}, {1}", bridge.GetFirstUseMonth(sessionId, ref month), month);
        Console.WriteLine("SetFirstUseMonth(13): status {0} (rejected)", bridge.SetFirstUseMonth(sessionId, 13));

        Console.WriteLine("CloseSession: status {0}", bridge.CloseSession(sessionId));
        return 0;
    }
}
