// Stand-in for the instrument's middle tier, which can't be had here: port powers and power calibration.
using System;
using System.Threading;
using AC_MiddleTierPublic.MTEnum;

namespace AC_MiddleTierPublic
{
    /// <summary>The port powers of the frequency sweep; CurrentPortNum chooses which CurrentPort returns (none until chosen).</summary>
    public partial class PortPowerCollection : IPortPowerCollection
    {
        private readonly TestPortTable<PortPower> ports;

        internal PortPowerCollection(SystemControl system)
        {
            ports = new TestPortTable<PortPower>(system.Log, "Frequency sweep port power",
                delegate (PortNumberEnum port) { return new PortPower(system, port); });
        }

        /// <summary>PortNumberNoValue until a port is chosen.</summary>
        public PortNumberEnum CurrentPortNum
        {
            get { return ports.Current; }
            set { ports.Current = value; }
        }

        public IPortPower CurrentPort
        {
            get { return ports[ports.Current]; }
        }

        internal PortPower Get(PortNumberEnum port)
        {
            return ports[port];
        }
    }

    public partial class PortPower : IPortPower
    {
        private readonly PowerCal flatTestPort;

        internal PortPower(SystemControl system, PortNumberEnum port)
        {
            flatTestPort = new PowerCal(system, port, "Flatness power calibration");
        }

        public IPowerCal FlatTestPort
        {
            get { return flatTestPort; }
        }
    }

    public partial class LinearPowerSweep : ILinearPowerSweep
    {
        private readonly PowerSweepPortPowerCollection portPowers;

        internal LinearPowerSweep(SystemControl system)
        {
            portPowers = new PowerSweepPortPowerCollection(system);
        }

        public IPowerSweepPortPowerCollection PowerSweepPortPowerCollection
        {
            get { return portPowers; }
        }
    }

    public partial class PowerSweepPortPowerCollection : IPowerSweepPortPowerCollection
    {
        private readonly TestPortTable<PowerSweepPortPower> ports;

        internal PowerSweepPortPowerCollection(SystemControl system)
        {
            ports = new TestPortTable<PowerSweepPortPower>(system.Log, "Power sweep port power",
                delegate (PortNumberEnum port) { return new PowerSweepPortPower(system, port); });
        }

        /// <summary>PortNumberNoValue until a port is chosen.</summary>
        public PortNumberEnum CurrentPortNum
        {
            get { return ports.Current; }
            set { ports.Current = value; }
        }

        public IPowerSweepPortPower CurrentPort
        {
            get { return ports[ports.Current]; }
        }
    }

    public partial class PowerSweepPortPower : IPowerSweepPortPower
    {
        private readonly PowerCal linearPowerCal;

        internal PowerSweepPortPower(SystemControl system, PortNumberEnum port)
        {
            linearPowerCal = new PowerCal(system, port, "Linear power calibration");
        }

        public IPowerCal LinearPowerCal
        {
            get { return linearPowerCal; }
        }
    }

    /// <summary>
    /// A power calibration of one port. Perform runs on the caller's thread, never throws, and takes
    /// StepCount steps of StepDelayMs: progress (PercentageCompleteChangeEvent) above 0, then exactly 100,
    /// then CalStatusEvent. It fails when the power meter is not connected (PowerMeterErrorEvent
    /// CheckConnectivityMessage; see <see cref="PowerMeterLink.Connected"/>).
    /// AbortCal during a run ends it: progress 100, CalAbortCompleteEvent and CalStatusEvent with Abort.
    /// </summary>
    public partial class PowerCal : IPowerCal
    {
        private readonly SystemControl system;
        private readonly PortNumberEnum port;
        private readonly string name;
        private readonly object sync = new object();
        private readonly ManualResetEvent abortRequested = new ManualResetEvent(false);
        private bool running;

        internal int StepCount = 10;
        internal int StepDelayMs = 50;

        internal PowerCal(SystemControl system, PortNumberEnum port, string name)
        {
            this.system = system;
            this.port = port;
            this.name = name;
        }

        public event EventHandler<OneParamEventArg<float>> PercentageCompleteChangeEvent;
        public event EventHandler<OneParamEventArg<CalStatus>> CalStatusEvent;
        public event EventHandler<TwoParamEventArgs<PowerMeterError, DisplayInfoType>> PowerMeterErrorEvent;
        public event EventHandler<OneParamEventArg<CalStatus>> CalAbortCompleteEvent;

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
            if (!system.PowerMeter.Connected)
            {
                system.Log.Error(name + " on " + port + " failed: the power meter does not answer");
                RaisePowerMeterError(PowerMeterError.CheckConnectivityMessage);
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
