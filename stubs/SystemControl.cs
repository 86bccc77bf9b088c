// Stand-in for the instrument's middle tier, which can't be had here: the system control and its trigger.
using System;
using System.Collections.Generic;
using System.Globalization;
using AC_MiddleTierPublic.MTEnum;

namespace AC_MiddleTierPublic
{
    /// <summary>
    /// One simulated instrument as the middle tier presents it. A system control for a simulated
    /// session and one for a device behave alike; both keep their non-volatile data (serial number,
    /// first-use and hardware calibration time stamps) in <see cref="DeviceMemory"/> under model and device id.
    /// </summary>
    public partial class SystemControl : ISystemControl
    {
        internal readonly NIVNAModel Model;
        internal readonly uint DeviceId;
        internal readonly string Key;
        internal readonly ServiceLog Log;

        /// <summary>Held while an action (a sweep) runs; CheckSystemAndActiveChanLocalActionAndWait waits on it.</summary>
        internal readonly object ActionLock = new object();

        /// <summary>The power meters this instrument sees, and the one the power calibrations use.</summary>
        internal readonly PowerMeterLink PowerMeter = new PowerMeterLink();

        // Temperature model: ambient plus a warm-up rise that grows with the number of sweeps taken.
        internal double AmbientCelsius = 25.0;
        internal double WarmUpRiseCelsius = 8.0;
        internal double WarmUpSweeps = 200.0;

        private readonly object stateLock = new object();
        private readonly Diagnostics diagnostics;
        private readonly ChannelCollection channels;
        private readonly Trigger trigger;

        private bool started;
        private bool shutDown;
        private bool initializationPhase = true;
        private int actionsRunning;
        private int sweepsTaken;
        private float lastTemperature = float.NaN;
        private bool lastTriggerReady;
        private TimeStamp firstUse;
        private string writtenSerialNumber = string.Empty;

        internal SystemControl(NIVNAModel model, uint deviceId, string key)
        {
            Model = model;
            DeviceId = deviceId;
            Key = key ?? string.Empty;
            Log = new ServiceLog(model + " " + deviceId.ToString(CultureInfo.InvariantCulture));
            diagnostics = new Diagnostics(this);
            trigger = new Trigger(this);
            channels = new ChannelCollection(this);
            Log.Info("System control created for " + model + " device " + deviceId);
        }

        internal string DeviceKey
        {
            get { return DeviceMemory.KeyOf(Model, DeviceId); }
        }

        /// <summary>Started and not shut down.</summary>
        internal bool IsRunning
        {
            get { lock (stateLock) { return started && !shutDown; } }
        }

        internal Trigger TriggerSystem
        {
            get { return trigger; }
        }

        internal int SweepsTaken
        {
            get { lock (stateLock) { return sweepsTaken; } }
        }

        // ------------------------------------------------------------ startup and state

        public IDiagnostics Diagnostics
        {
            get { return diagnostics; }
        }

        public IChannelCollection ChannelCollection
        {
            get { return channels; }
        }

        public ITrigger Trigger
        {
            get { return trigger; }
        }

        public bool InitializationPhase
        {
            get { lock (stateLock) { return initializationPhase; } }
            set
            {
                lock (stateLock)
                {
                    initializationPhase = value;
                }
                Log.Info("Initialization phase " + (value ? "entered" : "ended"));
            }
        }

        public void StartSystem()
        {
            lock (stateLock)
            {
                if (shutDown)
                {
                    throw Log.RejectState("StartSystem refused: the application was shut down", "StartSystem");
                }
                if (started)
                {
                    Log.Error("StartSystem refused: the system is already started");
                    return;
                }
                started = true;
            }
            TakeTemperatureReading();
            if (firstUse == null)
            {
                firstUse = TimeStamp.At(DateTime.Now, lastTemperature, null);
                Log.Info("First use recorded: " + firstUse.ToText());
            }
            Persist();
            Log.Info("System started (key \"" + Key + "\")");
        }

        public void SetSystemControlSerialNumber(uint serialNumber, uint slot)
        {
            Log.Info("Serial number " + serialNumber + ", slot " + slot);
        }

        public void ShutDownApplication()
        {
            lock (stateLock)
            {
                if (!started || shutDown)
                {
                    Log.Error("ShutDownApplication refused: the system is not running");
                    return;
                }
            }
            Persist();
            lock (stateLock)
            {
                shutDown = true;
            }
            Log.Info("Application shut down");
        }

        public bool IsAnyActionPending()
        {
            lock (stateLock)
            {
                return actionsRunning > 0;
            }
        }

        /// <summary>Waits until the action running on the channel (if any) has finished.</summary>
        public void CheckSystemAndActiveChanLocalActionAndWait(ChannelEnum channel)
        {
            Log.CheckDefined(channel, "No channel " + channel, "channel");
            lock (ActionLock)
            {
            }
        }

        /// <summary>Runs the sweep of a committed channel at once; nothing stays pending afterwards.</summary>
        internal void RunSweep(Channel channel)
        {
            if (!IsRunning)
            {
                throw Log.RejectState("Commit refused: the system is not running", "Commit");
            }
            lock (stateLock)
            {
                actionsRunning++;
            }
            try
            {
                lock (ActionLock)
                {
                    channel.PerformSweep();
                }
            }
            finally
            {
                lock (stateLock)
                {
                    actionsRunning--;
                }
            }
        }

        /// <summary>Called by each sweep: the temperature is read on every acquisition.</summary>
        internal void CountSweep()
        {
            lock (stateLock)
            {
                sweepsTaken++;
            }
            TakeTemperatureReading();
        }

        internal void TakeTemperatureReading()
        {
            int sweeps = SweepsTaken;
            double celsius = AmbientCelsius + WarmUpRiseCelsius * (1.0 - System.Math.Exp(-sweeps / WarmUpSweeps));
            lock (stateLock)
            {
                lastTemperature = (float)System.Math.Round(celsius, 2);
            }
        }

        // ------------------------------------------------------------ service log

        public void ClearServiceLog()
        {
            Log.Clear();
            ServiceLog.ClearDriverLogs();
            Log.Info("Service log cleared");
        }

        /// <summary>The "Error:" lines of this system's log and of both driver logs.</summary>
        public uint GetErrorCountFromServiceLog()
        {
            uint count = 0;
            foreach (string line in AllLogLines())
            {
                if (ServiceLog.IsErrorLine(line))
                {
                    count++;
                }
            }
            return count;
        }

        public void SaveServiceLogToFile(string fileName)
        {
            List<string> lines = AllLogLines();
            StandInText.WriteLines(fileName, lines, Log, "Service log");
            Log.Info("Service log saved to " + fileName);
        }

        private List<string> AllLogLines()
        {
            List<string> lines = Log.Snapshot();
            lines.AddRange(ServiceLog.DriverLines());
            return lines;
        }

        // ------------------------------------------------------------ first-use time stamp

        public ITimeStamp FirstUseTimeStamp
        {
            get
            {
                TimeStamp stored = firstUse;
                return stored != null ? TimeStamp.CopyOf(stored, Log) : new TimeStamp(0, 0, 0, 0, 0, 0, 0, Log);
            }
        }

        /// <summary>A mutable copy of the given stamp; its setters throw ArgumentOutOfRangeException.</summary>
        public ITimeStamp GetTimeStampStruct(ITimeStamp source)
        {
            if (source == null)
            {
                throw Log.RejectArgument("GetTimeStampStruct: no time stamp given", "source");
            }
            return TimeStamp.CopyOf(source, Log);
        }

        public void SetFirstUseTimeStamp(ITimeStamp timeStamp)
        {
            if (timeStamp == null)
            {
                throw Log.RejectArgument("SetFirstUseTimeStamp: no time stamp given", "timeStamp");
            }
            TimeStamp copy = TimeStamp.CopyOf(timeStamp, null);
            string problem = copy.Problem();
            if (problem != null)
            {
                throw Log.RejectArgument("First-use time stamp rejected: " + problem, "timeStamp");
            }
            firstUse = copy;
            Persist();
            Log.Info("First-use time stamp set to " + copy.ToText());
        }

        // ------------------------------------------------------------ readings

        public void ReadTemperaturInCelcius()
        {
            TakeTemperatureReading();
            Log.Info("Temperature read: " + GetLastReadTemperatureInCelcius().ToString("0.00", CultureInfo.InvariantCulture) + " C");
        }

        public float GetLastReadTemperatureInCelcius()
        {
            lock (stateLock)
            {
                return lastTemperature;
            }
        }

        /// <summary>Ready when the system runs, has left its initialization phase, has nothing pending and its trigger lines have no conflict.</summary>
        public void ReadTriggerReadyFlag()
        {
            MTEnum.Triggers failing;
            int line;
            bool ready = IsRunning && !InitializationPhase && !IsAnyActionPending() && !trigger.TryFindConflict(out failing, out line);
            lock (stateLock)
            {
                lastTriggerReady = ready;
            }
            Log.Info("Trigger ready flag read: " + ready);
        }

        public bool GetLastReadTriggerReady()
        {
            lock (stateLock)
            {
                return lastTriggerReady;
            }
        }

        // ------------------------------------------------------------ serial number

        /// <summary>
        /// Takes a serial number string of the form xxxxHHNNMM…: characters 4 to 9 are kept and must be
        /// digits, with NN at most 63 and MM at most 31 (the widths of the packed device serial number).
        /// On a session of a device in use (registered with its driver), the fields also go into its packed serial number in the driver's list.
        /// </summary>
        public void WriteSerialNumber(string serialNumber)
        {
            if (serialNumber == null || serialNumber.Length < 10)
            {
                throw Log.RejectArgument("Serial number rejected: it needs at least 10 characters", "serialNumber");
            }
            string kept = serialNumber.Substring(4, 6);
            foreach (char c in kept)
            {
                if (c < '0' || c > '9')
                {
                    throw Log.RejectArgument("Serial number rejected: characters 4 to 9 must be digits", "serialNumber");
                }
            }
            int nn = int.Parse(kept.Substring(2, 2), CultureInfo.InvariantCulture);
            int mm = int.Parse(kept.Substring(4, 2), CultureInfo.InvariantCulture);
            if (nn > 63 || mm > 31)
            {
                throw Log.RejectArgument("Serial number rejected: NN must be at most 63 and MM at most 31", "serialNumber");
            }
            lock (stateLock)
            {
                writtenSerialNumber = kept;
            }
            Persist();
            uint fields = ((uint)mm << 20) | ((uint)nn << 14) | uint.Parse(kept.Substring(0, 2), CultureInfo.InvariantCulture);
            if (Model == NIVNAModel.Vesuvius)
            {
                DriverWrapper_Vesuvius.VesuviusDriverWrapper.Devices.WriteSerialNumber(DeviceId, fields);
            }
            else
            {
                DriverWrapper_Krakatoa.KrakatoaDriverWrapper.Devices.WriteSerialNumber(DeviceId, fields);
            }
            Log.Info("Serial number written: " + kept);
        }

        internal string WrittenSerialNumber
        {
            get { lock (stateLock) { return writtenSerialNumber; } }
        }

        // ------------------------------------------------------------ device memory

        /// <summary>Stores what the device keeps between sessions.</summary>
        internal void Persist()
        {
            Dictionary<string, string> record = new Dictionary<string, string>();
            record["SerialNumber"] = WrittenSerialNumber;
            if (firstUse != null)
            {
                record["FirstUse"] = firstUse.ToText();
            }
            record["HardwareCal.Vesuvius"] = diagnostics.HardwareCalibration.Vesuvius.Stamp.ToText();
            record["HardwareCal.Krakatoa"] = diagnostics.HardwareCalibration.Krakatoa.Stamp.ToText();
            DeviceMemory.Write(DeviceKey, record);
        }

        /// <summary>Restores what the device stored in an earlier session; a device that stored nothing keeps its factory values.</summary>
        internal void RestoreFromDeviceMemory()
        {
            Dictionary<string, string> record = DeviceMemory.Read(DeviceKey);
            if (record == null)
            {
                Log.Info("No stored setup for " + DeviceKey + ": factory values kept");
                return;
            }
            foreach (KeyValuePair<string, string> entry in record)
            {
                TimeStamp stamp;
                switch (entry.Key)
                {
                    case "SerialNumber":
                        lock (stateLock)
                        {
                            writtenSerialNumber = entry.Value ?? string.Empty;
                        }
                        break;
                    case "FirstUse":
                        if (TimeStamp.TryParse(entry.Value, null, out stamp)) firstUse = stamp;
                        else Log.Error("Stored first-use time stamp unreadable: " + entry.Value);
                        break;
                    case "HardwareCal.Vesuvius":
                        if (TimeStamp.TryParse(entry.Value, null, out stamp)) diagnostics.HardwareCalibration.Vesuvius.Stamp = stamp;
                        else Log.Error("Stored Vesuvius calibration time stamp unreadable: " + entry.Value);
                        break;
                    case "HardwareCal.Krakatoa":
                        if (TimeStamp.TryParse(entry.Value, null, out stamp)) diagnostics.HardwareCalibration.Krakatoa.Stamp = stamp;
                        else Log.Error("Stored Krakatoa calibration time stamp unreadable: " + entry.Value);
                        break;
                    default:
                        Log.Error("Stored setup has an unknown entry: " + entry.Key);
                        break;
                }
            }
            Log.Info("Stored setup restored for " + DeviceKey);
        }
    }

    /// <summary>
    /// The trigger lines. <see cref="LineAssignments"/> holds, per line, the signals routed to it
    /// (the assignment members are added elsewhere); validation fails when a line carries two signals.
    /// </summary>
    public partial class Trigger : ITrigger
    {
        private readonly SystemControl system;

        /// <summary>Line identifier → signals assigned to that line, in the order they were assigned.</summary>
        internal readonly Dictionary<int, List<MTEnum.Triggers>> LineAssignments = new Dictionary<int, List<MTEnum.Triggers>>();

        internal Trigger(SystemControl system)
        {
            this.system = system;
        }

        public event EventHandler<TwoParamEventArgs<bool, MTEnum.Triggers>> HardwareCommitStatus;

        /// <summary>The lowest line with more than one signal, and the second signal on it (the one that failed).</summary>
        internal bool TryFindConflict(out MTEnum.Triggers failing, out int line)
        {
            failing = MTEnum.Triggers.MaximumTriggers;
            line = -1;
            lock (LineAssignments)
            {
                List<int> lines = new List<int>(LineAssignments.Keys);
                lines.Sort();
                foreach (int candidate in lines)
                {
                    List<MTEnum.Triggers> signals = LineAssignments[candidate];
                    if (signals != null && signals.Count > 1)
                    {
                        failing = signals[1];
                        line = candidate;
                        return true;
                    }
                }
            }
            return false;
        }

        public bool ValidateTriggerConfigurationbeforeHardwareCommit()
        {
            MTEnum.Triggers failing;
            int line;
            bool passed = !TryFindConflict(out failing, out line);
            if (passed)
            {
                system.Log.Info("Trigger configuration valid");
            }
            else
            {
                system.Log.Error("Trigger configuration rejected: line " + line + " carries more than one signal; " + failing + " fails");
            }
            EventHandler<TwoParamEventArgs<bool, MTEnum.Triggers>> handler = HardwareCommitStatus;
            if (handler != null)
            {
                handler(this, new TwoParamEventArgs<bool, MTEnum.Triggers>(passed, failing));
            }
            return passed;
        }
    }
}
