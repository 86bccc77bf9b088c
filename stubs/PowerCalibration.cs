// Stand-in for the instrument's middle tier, which can't be had here: port powers and power calibration.
using System;
using System.Collections.Generic;
using System.Threading;
using AC_MiddleTierPublic.MTEnum;

namespace AC_MiddleTierPublic
{
    /// <summary>The port powers of the frequency sweep; CurrentPortNum chooses which CurrentPort returns (none until chosen).</summary>
    public partial class PortPowerCollection : IPortPowerCollection
    {
        private readonly SystemControl system;
        private readonly Dictionary<PortNumberEnum, PortPower> ports = new Dictionary<PortNumberEnum, PortPower>();
        private PortNumberEnum current = PortNumberEnum.PortNumberNoValue;

        internal PortPowerCollection(SystemControl system, LinearFrequencySweep sweep)
        {
            this.system = system;
            foreach (PortNumberEnum port in TestPorts.All)
            {
                ports[port] = new PortPower(system, port, sweep);
            }
        }

        /// <summary>PortNumberNoValue until a port is chosen.</summary>
        public PortNumberEnum CurrentPortNum
        {
            get { return current; }
            set
            {
                TestPorts.Check(value, system.Log, "Frequency sweep port power");
                current = value;
            }
        }

        public IPortPower CurrentPort
        {
            get { return Get(current); }
        }

        internal PortPower Get(PortNumberEnum port)
        {
            TestPorts.Check(port, system.Log, "Frequency sweep port power");
            return ports[port];
        }
    }

    public partial class PortPower : IPortPower
    {
        private readonly PowerCal flatTestPort;

        internal PortPower(SystemControl system, PortNumberEnum port, LinearFrequencySweep sweep)
        {
            Port = port;
            flatTestPort = new PowerCal(system, port, "Flatness power calibration", delegate { return new double[] { sweep.StartHz, sweep.StopHz }; });
        }

        internal PortNumberEnum Port { get; private set; }

        public IPowerCal FlatTestPort
        {
            get { return flatTestPort; }
        }

        internal PowerCal FlatnessCal
        {
            get { return flatTestPort; }
        }
    }

    /// <summary>The power sweep; it runs at CwFrequencyHz, by default the middle of the frequency sweep.</summary>
    public partial class LinearPowerSweep : ILinearPowerSweep
    {
        private readonly PowerSweepPortPowerCollection portPowers;

        internal double CwFrequencyHz;

        internal LinearPowerSweep(SystemControl system, LinearFrequencySweep frequencySweep)
        {
            CwFrequencyHz = (frequencySweep.StartHz + frequencySweep.StopHz) / 2.0;
            portPowers = new PowerSweepPortPowerCollection(system, this);
        }

        public IPowerSweepPortPowerCollection PowerSweepPortPowerCollection
        {
            get { return portPowers; }
        }

        internal PowerSweepPortPowerCollection PortPowers
        {
            get { return portPowers; }
        }
    }

    public partial class PowerSweepPortPowerCollection : IPowerSweepPortPowerCollection
    {
        private readonly SystemControl system;
        private readonly Dictionary<PortNumberEnum, PowerSweepPortPower> ports = new Dictionary<PortNumberEnum, PowerSweepPortPower>();
        private PortNumberEnum current = PortNumberEnum.PortNumberNoValue;

        internal PowerSweepPortPowerCollection(SystemControl system, LinearPowerSweep sweep)
        {
            this.system = system;
            foreach (PortNumberEnum port in TestPorts.All)
            {
                ports[port] = new PowerSweepPortPower(system, port, sweep);
            }
        }

        /// <summary>PortNumberNoValue until a port is chosen.</summary>
        public PortNumberEnum CurrentPortNum
        {
            get { return current; }
            set
            {
                TestPorts.Check(value, system.Log, "Power sweep port power");
                current = value;
            }
        }

        public IPowerSweepPortPower CurrentPort
        {
            get { return Get(current); }
        }

        internal PowerSweepPortPower Get(PortNumberEnum port)
        {
            TestPorts.Check(port, system.Log, "Power sweep port power");
            return ports[port];
        }
    }

    public partial class PowerSweepPortPower : IPowerSweepPortPower
    {
        private readonly PowerCal linearPowerCal;

        internal PowerSweepPortPower(SystemControl system, PortNumberEnum port, LinearPowerSweep sweep)
        {
            Port = port;
            linearPowerCal = new PowerCal(system, port, "Linear power calibration", delegate { return new double[] { sweep.CwFrequencyHz, sweep.CwFrequencyHz }; });
        }

        internal PortNumberEnum Port { get; private set; }

        public IPowerCal LinearPowerCal
        {
            get { return linearPowerCal; }
        }

        internal PowerCal LinearCal
        {
            get { return linearPowerCal; }
        }
    }

    /// <summary>
    /// A power calibration of one port. Perform runs on the caller's thread, never throws, and takes
    /// StepCount steps of StepDelayMs: progress (PercentageCompleteChangeEvent) above 0, then exactly 100,
    /// then CalStatusEvent. It fails when the power meter is not connected (PowerMeterErrorEvent
    /// CheckConnectivityMessage) or does not cover the calibration frequencies (WarnCalibrationOutOfRange).
    /// AbortCal during a run ends it: progress 100, CalAbortCompleteEvent and CalStatusEvent with Abort.
    /// </summary>
    public partial class PowerCal : IPowerCal
    {
        internal delegate double[] FrequencyRange();

        private readonly SystemControl system;
        private readonly PortNumberEnum port;
        private readonly string name;
        private readonly FrequencyRange frequencies;
        private readonly object sync = new object();
        private readonly ManualResetEvent abortRequested = new ManualResetEvent(false);
        private bool running;

        internal int StepCount = 10;
        internal int StepDelayMs = 50;

        /// <summary>The status of the last run (Fail before any).</summary>
        internal CalStatus LastStatus = CalStatus.Fail;

        internal PowerCal(SystemControl system, PortNumberEnum port, string name, FrequencyRange frequencies)
        {
            this.system = system;
            this.port = port;
            this.name = name;
            this.frequencies = frequencies;
        }

        public event EventHandler<OneParamEventArg<float>> PercentageCompleteChangeEvent;
        public event EventHandler<OneParamEventArg<CalStatus>> CalStatusEvent;
        public event EventHandler<TwoParamEventArgs<PowerMeterError, DisplayInfoType>> PowerMeterErrorEvent;
        public event EventHandler<OneParamEventArg<CalStatus>> CalAbortCompleteEvent;

        internal bool IsRunning
        {
            get { lock (sync) { return running; } }
        }

        public void Perform()
        {
            lock (sync)
            {
                if (running)
                {
                    system.Log.Error(name + " on " + port + " refused: it is already running");
                    return;
                }
                running = true;
                abortRequested.Reset();
            }
            try
            {
                Run();
            }
            catch (Exception ex)
            {
                // Perform runs on a worker thread of the caller: report, never throw.
                system.Log.Error(name + " on " + port + " stopped: " + ex.Message);
            }
            finally
            {
                lock (sync)
                {
                    running = false;
                }
            }
        }

        public void AbortCal()
        {
            lock (sync)
            {
                if (!running)
                {
                    system.Log.Error(name + " abort refused: no calibration is running on " + port);
                    return;
                }
                abortRequested.Set();
            }
            system.Log.Info(name + " on " + port + ": abort requested");
        }

        private void Run()
        {
            system.Log.Info(name + " on " + port + " started");
            if (!system.IsRunning)
            {
                system.Log.Error(name + " on " + port + " failed: the system is not running");
                Finish(CalStatus.Fail);
                return;
            }
            PowerMeterLink meter = system.PowerMeter;
            if (!meter.Connected)
            {
                system.Log.Error(name + " on " + port + " failed: the power meter does not answer");
                RaisePowerMeterError(PowerMeterError.CheckConnectivityMessage);
                Finish(CalStatus.Fail);
                return;
            }
            double[] range = frequencies();
            if (range[0] < meter.MinFrequencyHz || range[1] > meter.MaxFrequencyHz)
            {
                system.Log.Error(name + " on " + port + " failed: the power meter does not cover " + range[0] + " to " + range[1] + " Hz");
                RaisePowerMeterError(PowerMeterError.WarnCalibrationOutOfRange);
                Finish(CalStatus.Fail);
                return;
            }
            int steps = System.Math.Max(1, StepCount);
            for (int step = 1; step <= steps; step++)
            {
                if (abortRequested.WaitOne(System.Math.Max(0, StepDelayMs)))
                {
                    Finish(CalStatus.Abort);
                    return;
                }
                if (step < steps)
                {
                    RaiseProgress(100.0f * step / steps);
                }
            }
            Finish(CalStatus.Pass);
        }

        private void Finish(CalStatus status)
        {
            LastStatus = status;
            RaiseProgress(100.0f);
            if (status == CalStatus.Abort)
            {
                system.Log.Info(name + " on " + port + " aborted");
                EventHandler<OneParamEventArg<CalStatus>> aborted = CalAbortCompleteEvent;
                if (aborted != null)
                {
                    aborted(this, new OneParamEventArg<CalStatus>(status));
                }
            }
            else if (status == CalStatus.Pass)
            {
                system.Log.Info(name + " on " + port + " passed");
            }
            EventHandler<OneParamEventArg<CalStatus>> handler = CalStatusEvent;
            if (handler != null)
            {
                handler(this, new OneParamEventArg<CalStatus>(status));
            }
        }

        private void RaiseProgress(float percent)
        {
            EventHandler<OneParamEventArg<float>> handler = PercentageCompleteChangeEvent;
            if (handler != null)
            {
                handler(this, new OneParamEventArg<float>(percent));
            }
        }

        private void RaisePowerMeterError(PowerMeterError error)
        {
            EventHandler<TwoParamEventArgs<PowerMeterError, DisplayInfoType>> handler = PowerMeterErrorEvent;
            if (handler != null)
            {
                handler(this, new TwoParamEventArgs<PowerMeterError, DisplayInfoType>(error, default(DisplayInfoType)));
            }
        }
    }
}
