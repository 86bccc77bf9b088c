// Stand-in for the instrument's middle tier, which can't be had here: trigger routing, power meters, CW gain compression.
//
// The members the bridge's Triggering, FrequencySweepPowerCal and CWFrequencyGainCompression
// handlers use, added to the partial types of the other stand-in files. Like the rest of the
// stand-in it keeps what is set and gives it back; what it rejects it logs as "Error:" and throws.
using System;
using System.Collections.Generic;
using AC_MiddleTierPublic.MTEnum;

namespace AC_MiddleTierPublic.MTEnum
{
    /// <summary>Whether a trigger signal is routed into the instrument or out of it.</summary>
    public enum TriggerSignalType
    {
        Input,
        Output
    }

    /// <summary>What the gain compression of a CW sweep is measured against.</summary>
    public enum GainCompressionReference
    {
        LinearGain,
        MaxGain,
        Manual
    }
}

namespace AC_MiddleTierPublic
{
    // ---------------------------------------------------------------- trigger routing

    public partial interface ITrigger
    {
        /// <summary>The trigger signals are the Triggers values 0 to SignalCount - 1.</summary>
        int SignalCount { get; }

        /// <summary>Routes the signal to the line; a signal already routed elsewhere moves. Two signals may share a line until validation.</summary>
        void AssignSignal(Triggers signal, BackPlaneTriggerLines line, TriggerSignalType type);

        /// <summary>False when the signal is routed to no line.</summary>
        bool GetSignalAssignment(Triggers signal, ref BackPlaneTriggerLines line, ref TriggerSignalType type);

        /// <summary>Unroutes every signal of that type.</summary>
        void DisableSignals(TriggerSignalType type);

        /// <summary>What starts a sweep (Krakatoa has it); TriggerFree until set.</summary>
        TriggerMode TriggerSource { get; set; }
    }

    /// <summary>
    /// Routing feeds <see cref="LineAssignments"/>, which validation and the trigger-ready flag read.
    /// </summary>
    public partial class Trigger
    {
        private const int NumberOfSignals = 8;

        /// <summary>Signal → its line and type; kept in step with LineAssignments, under its lock.</summary>
        private readonly Dictionary<Triggers, KeyValuePair<BackPlaneTriggerLines, TriggerSignalType>> routes =
            new Dictionary<Triggers, KeyValuePair<BackPlaneTriggerLines, TriggerSignalType>>();

        private TriggerMode triggerSource = TriggerMode.TriggerFree;

        public int SignalCount
        {
            get { return NumberOfSignals; }
        }

        public void AssignSignal(Triggers signal, BackPlaneTriggerLines line, TriggerSignalType type)
        {
            CheckSignal(signal);
            if (!StandInText.IsDefined(line) || !StandInText.IsDefined(type))
            {
                throw system.Log.RejectArgument("Trigger signal " + (int)signal + ": no line " + line + " or type " + type, "line");
            }
            lock (LineAssignments)
            {
                Unroute(signal);
                List<Triggers> signals;
                if (!LineAssignments.TryGetValue((int)line, out signals) || signals == null)
                {
                    signals = new List<Triggers>();
                    LineAssignments[(int)line] = signals;
                }
                signals.Add(signal);
                routes[signal] = new KeyValuePair<BackPlaneTriggerLines, TriggerSignalType>(line, type);
            }
            system.Log.Info("Trigger signal " + (int)signal + " routed to " + line + " as " + type);
        }

        public bool GetSignalAssignment(Triggers signal, ref BackPlaneTriggerLines line, ref TriggerSignalType type)
        {
            CheckSignal(signal);
            lock (LineAssignments)
            {
                KeyValuePair<BackPlaneTriggerLines, TriggerSignalType> route;
                if (!routes.TryGetValue(signal, out route))
                {
                    return false;
                }
                line = route.Key;
                type = route.Value;
                return true;
            }
        }

        public void DisableSignals(TriggerSignalType type)
        {
            lock (LineAssignments)
            {
                List<Triggers> disabled = new List<Triggers>();
                foreach (KeyValuePair<Triggers, KeyValuePair<BackPlaneTriggerLines, TriggerSignalType>> route in routes)
                {
                    if (route.Value.Value == type)
                    {
                        disabled.Add(route.Key);
                    }
                }
                foreach (Triggers signal in disabled)
                {
                    Unroute(signal);
                }
            }
            system.Log.Info("All " + type + " trigger signals disabled");
        }

        public TriggerMode TriggerSource
        {
            get { return triggerSource; }
            set
            {
                system.Log.CheckDefined(value, "Trigger source " + value + " does not exist", "TriggerSource");
                triggerSource = value;
                system.Log.Info("Trigger source " + value);
            }
        }

        private void CheckSignal(Triggers signal)
        {
            if ((int)signal < 0 || (int)signal >= NumberOfSignals)
            {
                throw system.Log.RejectArgument("No trigger signal " + (int)signal, "signal");
            }
        }

        /// <summary>Takes the signal off its line; the caller holds the LineAssignments lock.</summary>
        private void Unroute(Triggers signal)
        {
            KeyValuePair<BackPlaneTriggerLines, TriggerSignalType> route;
            if (!routes.TryGetValue(signal, out route))
            {
                return;
            }
            routes.Remove(signal);
            List<Triggers> signals;
            if (LineAssignments.TryGetValue((int)route.Key, out signals) && signals != null)
            {
                signals.Remove(signal);
                if (signals.Count == 0)
                {
                    LineAssignments.Remove((int)route.Key);
                }
            }
        }
    }

    // ---------------------------------------------------------------- power meters

    /// <summary>
    /// The simulated power meters the instruments see. There is no hardware: the example or a test
    /// lists them with the stand-in's own setup call SetSimulatedPowerMeters.
    /// </summary>
    public static partial class PowerMeters
    {
        /// <summary>Power meter error codes of IPowerMeterManager (ConversionFunctions.ConvertPowerMeterErrorToViStatus reads them).</summary>
        public const short NoError = 0;
        public const short UnknownMeterId = 1;
        public const short UnknownComPort = 2;

        private static readonly object sync = new object();
        private static readonly List<KeyValuePair<int, KeyValuePair<string, int>>> meters = new List<KeyValuePair<int, KeyValuePair<string, int>>>();

        /// <summary>
        /// The stand-in's own setup call: replaces the list of simulated meters. Ids and COM ports
        /// must each be unique.
        /// </summary>
        public static void SetSimulatedPowerMeters(params (int Id, string DisplayString, int ComPort)[] simulatedMeters)
        {
            List<KeyValuePair<int, KeyValuePair<string, int>>> list = new List<KeyValuePair<int, KeyValuePair<string, int>>>();
            HashSet<int> ids = new HashSet<int>();
            HashSet<int> ports = new HashSet<int>();
            foreach ((int Id, string DisplayString, int ComPort) meter in simulatedMeters ?? new (int, string, int)[0])
            {
                if (!ids.Add(meter.Id) || !ports.Add(meter.ComPort))
                {
                    throw new ArgumentException("Power meter id " + meter.Id + " or COM port " + meter.ComPort + " given twice", "simulatedMeters");
                }
                list.Add(new KeyValuePair<int, KeyValuePair<string, int>>(meter.Id, new KeyValuePair<string, int>(meter.DisplayString ?? string.Empty, meter.ComPort)));
            }
            lock (sync)
            {
                meters.Clear();
                meters.AddRange(list);
            }
        }

        internal static int Count
        {
            get { lock (sync) { return meters.Count; } }
        }

        internal static bool TryFindById(int id, out string displayString, out int comPort)
        {
            lock (sync)
            {
                foreach (KeyValuePair<int, KeyValuePair<string, int>> meter in meters)
                {
                    if (meter.Key == id)
                    {
                        displayString = meter.Value.Key;
                        comPort = meter.Value.Value;
                        return true;
                    }
                }
            }
            displayString = null;
            comPort = -1;
            return false;
        }

        internal static bool TryFindByComPort(int comPort, out int id)
        {
            lock (sync)
            {
                foreach (KeyValuePair<int, KeyValuePair<string, int>> meter in meters)
                {
                    if (meter.Value.Value == comPort)
                    {
                        id = meter.Key;
                        return true;
                    }
                }
            }
            id = -1;
            return false;
        }
    }

    /// <summary>The power meters one instrument sees and the one it calibrates with. Calls that name a meter return a PowerMeters error code.</summary>
    public partial interface IPowerMeterManager
    {
        int NumPowerMeters { get; }
        short GetDisplayString(int meterId, ref string displayString);
        short GetComPort(int meterId, ref int comPort);

        /// <summary>-1 until a meter is chosen.</summary>
        int CurrentMeterId { get; }

        /// <summary>-1 until a meter is chosen.</summary>
        int CurrentComPort { get; }

        short SelectMeterById(int meterId);
        short SelectMeterByComPort(int comPort);
    }

    public partial interface ISystemControl
    {
        IPowerMeterManager PowerMeterManager { get; }
    }

    public partial class SystemControl
    {
        public IPowerMeterManager PowerMeterManager
        {
            get { return PowerMeter; }
        }
    }

    /// <summary>The power meters one instrument sees (those of <see cref="PowerMeters"/>) and the one chosen for its power calibrations.</summary>
    internal sealed partial class PowerMeterLink : IPowerMeterManager
    {
        private readonly object selectionLock = new object();
        private int currentMeterId = -1;
        private int currentComPort = -1;

        /// <summary>
        /// Whether a power calibration's meter answers: only while a meter is chosen and still
        /// among the simulated meters.
        /// </summary>
        internal bool Connected
        {
            get
            {
                int meterId = CurrentMeterId;
                string text;
                int port;
                return meterId != -1 && PowerMeters.TryFindById(meterId, out text, out port);
            }
        }

        public int NumPowerMeters
        {
            get { return PowerMeters.Count; }
        }

        public short GetDisplayString(int meterId, ref string displayString)
        {
            string text;
            int port;
            if (!PowerMeters.TryFindById(meterId, out text, out port))
            {
                return PowerMeters.UnknownMeterId;
            }
            displayString = text;
            return PowerMeters.NoError;
        }

        public short GetComPort(int meterId, ref int comPort)
        {
            string text;
            int port;
            if (!PowerMeters.TryFindById(meterId, out text, out port))
            {
                return PowerMeters.UnknownMeterId;
            }
            comPort = port;
            return PowerMeters.NoError;
        }

        public int CurrentMeterId
        {
            get { lock (selectionLock) { return currentMeterId; } }
        }

        public int CurrentComPort
        {
            get { lock (selectionLock) { return currentComPort; } }
        }

        public short SelectMeterById(int meterId)
        {
            string text;
            int port;
            if (!PowerMeters.TryFindById(meterId, out text, out port))
            {
                return PowerMeters.UnknownMeterId;
            }
            Select(meterId, port);
            return PowerMeters.NoError;
        }

        public short SelectMeterByComPort(int comPort)
        {
            int id;
            if (!PowerMeters.TryFindByComPort(comPort, out id))
            {
                return PowerMeters.UnknownComPort;
            }
            Select(id, comPort);
            return PowerMeters.NoError;
        }

        private void Select(int meterId, int comPort)
        {
            lock (selectionLock)
            {
                currentMeterId = meterId;
                currentComPort = comPort;
            }
        }
    }

    // ---------------------------------------------------------------- frequency sweep port power

    public partial interface IPortPowerCollection
    {
        /// <summary>One port's settings, without changing CurrentPortNum.</summary>
        IPortPower this[PortNumberEnum port] { get; }
    }

    public partial interface IPortPower
    {
        /// <summary>Source power of the frequency sweep on this port, in dBm.</summary>
        float Power { get; set; }
    }

    public partial class PortPowerCollection
    {
        public IPortPower this[PortNumberEnum port]
        {
            get { return Get(port); }
        }
    }

    public partial class PortPower
    {
        private float power;

        public float Power
        {
            get { return power; }
            set { power = value; }
        }
    }

    // ---------------------------------------------------------------- CW gain compression

    public partial interface ITransmissionReflection
    {
        ICWGainCompression CWGainCompression { get; }
    }

    /// <summary>Gain compression settings of a CW sweep; the compression point and manual reference are in dB.</summary>
    public partial interface ICWGainCompression
    {
        bool SelfNormalization { get; set; }
        GainCompressionReference CompressionReference { get; set; }
        double ManualCompressionReference { get; set; }
        double CompressionPoint { get; set; }
    }

    public partial class TransmissionReflection
    {
        private CWGainCompression cwGainCompression;

        public ICWGainCompression CWGainCompression
        {
            get
            {
                if (cwGainCompression == null)
                {
                    cwGainCompression = new CWGainCompression(system.Log);
                }
                return cwGainCompression;
            }
        }
    }

    /// <summary>Self normalization off, linear-gain reference, 1 dB compression point until set.</summary>
    public partial class CWGainCompression : ICWGainCompression
    {
        private readonly ServiceLog log;
        private GainCompressionReference reference = GainCompressionReference.LinearGain;

        internal CWGainCompression(ServiceLog log)
        {
            this.log = log;
            CompressionPoint = 1.0;
        }

        public bool SelfNormalization { get; set; }

        public GainCompressionReference CompressionReference
        {
            get { return reference; }
            set
            {
                log.CheckDefined(value, "Compression reference " + value + " does not exist", "CompressionReference");
                reference = value;
            }
        }

        public double ManualCompressionReference { get; set; }

        public double CompressionPoint { get; set; }
    }
}
