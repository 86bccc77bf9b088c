// Stand-in for the instrument's middle tier, which can't be had here: receiver calibration.
using System;
using System.Threading;
using AC_MiddleTierPublic.MTEnum;

namespace AC_MiddleTierPublic
{
    /// <summary>
    /// Receiver calibration runs at once: it passes when the system is running, stores the status on
    /// the receiver's port (reference or test receiver) and sets CalCompleteAutoEvent.
    /// </summary>
    public partial class RcvrCalModule : IRcvrCalModule
    {
        private readonly SystemControl system;
        private readonly AutoResetEvent calComplete = new AutoResetEvent(false);
        private readonly RcvrCalCoeffPortCollection ports;

        internal RcvrCalModule(SystemControl system)
        {
            this.system = system;
            ports = new RcvrCalCoeffPortCollection(system);
        }

        public AutoResetEvent CalCompleteAutoEvent
        {
            get { return calComplete; }
        }

        public IRcvrCalCoeffPortCollection RcvrCalCoeffPorts
        {
            get { return ports; }
        }

        public void PerformRcvrCal(MeasChannelEnum receiverType, PortNumberEnum receiverPort, PortNumberEnum drivingPort)
        {
            system.Log.CheckDefined(receiverType, "Receiver calibration: no receiver type " + receiverType, "receiverType");
            TestPorts.Check(receiverPort, system.Log, "Receiver calibration receiver port");
            TestPorts.Check(drivingPort, system.Log, "Receiver calibration driving port");

            CalStatus status = system.IsRunning ? CalStatus.Pass : CalStatus.Fail;
            RcvrCalCoeffPort coefficients = ports.Get(receiverPort);
            RcvrCal calibration = receiverType == MeasChannelEnum.Reference ? coefficients.Reference : coefficients.Test;
            calibration.StatusRecord.LastCalPerformStatus = status;
            if (status == CalStatus.Pass)
            {
                system.Log.Info("Receiver calibration of the " + receiverType + " receiver of " + receiverPort + ", driven from " + drivingPort + ": passed");
            }
            else
            {
                system.Log.Error("Receiver calibration of the " + receiverType + " receiver of " + receiverPort + " failed: the system is not running");
            }
            calComplete.Set();
        }
    }

    public partial class RcvrCalCoeffPortCollection : IRcvrCalCoeffPortCollection
    {
        private readonly TestPortTable<RcvrCalCoeffPort> ports;

        internal RcvrCalCoeffPortCollection(SystemControl system)
        {
            ports = new TestPortTable<RcvrCalCoeffPort>(system.Log, "Receiver calibration coefficients",
                delegate { return new RcvrCalCoeffPort(); });
        }

        public IRcvrCalCoeffPort this[PortNumberEnum port]
        {
            get { return ports[port]; }
        }

        internal RcvrCalCoeffPort Get(PortNumberEnum port)
        {
            return ports[port];
        }
    }

    public partial class RcvrCalCoeffPort : IRcvrCalCoeffPort
    {
        private readonly RcvrCal reference = new RcvrCal();
        private readonly RcvrCal test = new RcvrCal();

        public IRcvrCal RefRcvrCal
        {
            get { return reference; }
        }

        public IRcvrCal TestRcvrCal
        {
            get { return test; }
        }

        internal RcvrCal Reference
        {
            get { return reference; }
        }

        internal RcvrCal Test
        {
            get { return test; }
        }
    }

    public partial class RcvrCal : IRcvrCal
    {
        private readonly RcvrCalStatus status = new RcvrCalStatus();

        public IRcvrCalStatus Status
        {
            get { return status; }
        }

        internal RcvrCalStatus StatusRecord
        {
            get { return status; }
        }
    }

    /// <summary>The status of the last receiver calibration; Fail until one has passed.</summary>
    public partial class RcvrCalStatus : IRcvrCalStatus
    {
        private volatile int status = (int)CalStatus.Fail;

        public CalStatus LastCalPerformStatus
        {
            get { return (CalStatus)status; }
            internal set { status = (int)value; }
        }
    }
}
