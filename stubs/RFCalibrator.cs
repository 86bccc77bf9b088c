// Stand-in for the instrument's middle tier, which can't be had here: RF calibration and automatic calibration.
using System;
using System.Collections.Generic;
using AC_MiddleTierPublic.MTEnum;
using AC_MiddleTierPublic.PostProcessing.Calibration;
using SOLXConnectorId = AC_MiddleTierPublic.CalKitConst.SOLXConnectorId;

namespace AC_MiddleTierPublic
{
    /// <summary>
    /// The RF calibrator. Each Measure… call measures its standard at once and reports it through
    /// CalMeasureTableEvent twice: started (IsDone false), then done (IsDone true). The reflection
    /// standards and matches take a test port, the lines, thru and isolation the path S12.
    /// MeasureTransmission reports Through, or ThroughReciprocal when ThruType is Reciprocal.
    /// </summary>
    public partial class RFCalibrator : IRFCalibrator
    {
        private readonly SystemControl system;
        private readonly ACParams acParams;
        private readonly SolxParams solxParams;
        private bool highSensitivityMode;

        /// <summary>The thru standard: a true thru (the default) or a reciprocal thru.</summary>
        internal TrueReciprocal ThruType = TrueReciprocal.TrueThrough;

        internal RFCalibrator(SystemControl system)
        {
            this.system = system;
            solxParams = new SolxParams(system);
            acParams = new ACParams(system, this);
        }

        public event EventHandler<ThreeParamEventArgs<CalMeasurementEventArgs>> CalMeasureTableEvent;
        public event EventHandler<ThreeParamEventArgs<bool>> CalCompleteEvent;

        public IACParams ACParams
        {
            get { return acParams; }
        }

        public ISolxParams SolxParams
        {
            get { return solxParams; }
        }

        internal ACParams AutoCal
        {
            get { return acParams; }
        }

        internal SolxParams Solx
        {
            get { return solxParams; }
        }

        public bool HighSensitivityMode
        {
            get { return highSensitivityMode; }
            set
            {
                highSensitivityMode = value;
                system.Log.Info("High sensitivity mode " + (value ? "on" : "off"));
            }
        }

        public void MeasureLoad(PortNumberEnum port) { MeasureAtPort(CalMeasurementType.IntTerminationMatch, port); }
        public void MeasureOpen(PortNumberEnum port) { MeasureAtPort(CalMeasurementType.Open, port); }
        public void MeasureShort(PortNumberEnum port) { MeasureAtPort(CalMeasurementType.Short, port); }
        public void MeasureSlidingLoad1(PortNumberEnum port) { MeasureAtPort(CalMeasurementType.SlidingLoad1, port); }
        public void MeasureSlidingLoad2(PortNumberEnum port) { MeasureAtPort(CalMeasurementType.SlidingLoad2, port); }
        public void MeasureSlidingLoad3(PortNumberEnum port) { MeasureAtPort(CalMeasurementType.SlidingLoad3, port); }
        public void MeasureSlidingLoad4(PortNumberEnum port) { MeasureAtPort(CalMeasurementType.SlidingLoad4, port); }
        public void MeasureSlidingLoad5(PortNumberEnum port) { MeasureAtPort(CalMeasurementType.SlidingLoad5, port); }
        public void MeasureSlidingLoad6(PortNumberEnum port) { MeasureAtPort(CalMeasurementType.SlidingLoad6, port); }

        public void MeasureDevice1Line(TransmissionPort path) { MeasureOnPath(CalMeasurementType.Device1Line, path); }
        public void MeasureDevice2Line(TransmissionPort path) { MeasureOnPath(CalMeasurementType.Device2Line, path); }
        public void MeasureDevice3Line(TransmissionPort path) { MeasureOnPath(CalMeasurementType.Device3Line, path); }
        public void MeasureDevice4Line(TransmissionPort path) { MeasureOnPath(CalMeasurementType.Device4Line, path); }
        public void MeasureDevice1Match(PortNumberEnum port) { MeasureAtPort(CalMeasurementType.Device1Match, port); }
        public void MeasureDevice2Match(PortNumberEnum port) { MeasureAtPort(CalMeasurementType.Device2Match, port); }
        public void MeasureDevice3Match(PortNumberEnum port) { MeasureAtPort(CalMeasurementType.Device3Match, port); }
        public void MeasureDevice4Match(PortNumberEnum port) { MeasureAtPort(CalMeasurementType.Device4Match, port); }

        public void MeasureTransmission(TransmissionPort path)
        {
            MeasureOnPath(ThruType == TrueReciprocal.Reciprocal ? CalMeasurementType.ThroughReciprocal : CalMeasurementType.Through, path);
        }

        public void MeasureIsolation(TransmissionPort path)
        {
            MeasureOnPath(CalMeasurementType.Isolation, path);
        }

        private void MeasureAtPort(CalMeasurementType standard, PortNumberEnum port)
        {
            TestPorts.Check(port, system.Log, "Measure " + standard);
            Measure(standard, port.ToString());
        }

        private void MeasureOnPath(CalMeasurementType standard, TransmissionPort path)
        {
            TestPorts.CheckPath(path, system.Log, "Measure " + standard);
            Measure(standard, path.ToString());
        }

        private void Measure(CalMeasurementType standard, string where)
        {
            if (!system.IsRunning)
            {
                throw system.Log.RejectState("Measure " + standard + " refused: the system is not running", "Measure");
            }
            RaiseMeasureTable(standard, false);
            system.Log.Info("Calibration standard " + standard + " measured on " + where);
            RaiseMeasureTable(standard, true);
        }

        private void RaiseMeasureTable(CalMeasurementType standard, bool done)
        {
            EventHandler<ThreeParamEventArgs<CalMeasurementEventArgs>> handler = CalMeasureTableEvent;
            if (handler != null)
            {
                handler(this, new ThreeParamEventArgs<CalMeasurementEventArgs>(new CalMeasurementEventArgs(standard, done)));
            }
        }

        internal void RaiseCalComplete(bool passed)
        {
            EventHandler<ThreeParamEventArgs<bool>> handler = CalCompleteEvent;
            if (handler != null)
            {
                handler(this, new ThreeParamEventArgs<bool>(passed));
            }
        }
    }

    /// <summary>
    /// Automatic calibration with the AC module. BeginCalibration plans its steps from the state and
    /// reports each through PercentCompleteChangeEvent, waiting at a prompt for its answer:
    /// AdapterInsertRemoval (when both port connectors are set, of the same type and the same sex:
    /// not insertable) → ContinueAdapterRemovalCalibration; Port2Installed (when ModuleMovesToPort2) →
    /// CalComplete(true); ExternalIsolation, the true-thru prompt (when the thru is a true thru, the
    /// default) → MeasureTrueThru; TrueThruExternal, the isolation prompt (when ExternalIsolation) →
    /// MeasureIsolationExternal. Then Done (100) and CalCompleteEvent(true). Port connectors of
    /// different types give ErrorInconsistentConnectorStyle. AbortCalibration during a run reports
    /// UserAbort and CalCompleteEvent(false).
    /// </summary>
    public partial class ACParams : IACParams
    {
        internal enum Step
        {
            AdapterRemoval,
            ModuleToPort2,
            TrueThru,
            ExternalIsolation,
        }

        private readonly SystemControl system;
        private readonly RFCalibrator calibrator;
        private readonly object sync = new object();
        private readonly List<Step> steps = new List<Step>();
        private string comPortName = string.Empty;
        private bool running;
        private int nextStep;
        private Step? awaiting;

        /// <summary>The AC module has one port and must be moved to port 2 during the calibration.</summary>
        internal bool ModuleMovesToPort2 = false;

        /// <summary>The calibration includes an external isolation measurement.</summary>
        internal bool ExternalIsolation = false;

        internal ACParams(SystemControl system, RFCalibrator calibrator)
        {
            this.system = system;
            this.calibrator = calibrator;
        }

        public event EventHandler<TwoParamEventArgs<ACEnum, int>> PercentCompleteChangeEvent;

        public string ACComPortName
        {
            get { return comPortName; }
            set
            {
                comPortName = value ?? string.Empty;
                system.Log.Info("AC module port " + comPortName);
            }
        }

        internal bool IsRunning
        {
            get { lock (sync) { return running; } }
        }

        public void BeginCalibration()
        {
            if (!system.IsRunning)
            {
                throw system.Log.RejectState("Automatic calibration refused: the system is not running", "BeginCalibration");
            }
            SOLXConnector port1 = calibrator.Solx.Connector(PortNumberEnum.Port1);
            SOLXConnector port2 = calibrator.Solx.Connector(PortNumberEnum.Port2);
            bool bothSet = port1.ConnectorType != SOLXConnectorId.Unassigned && port2.ConnectorType != SOLXConnectorId.Unassigned;
            lock (sync)
            {
                if (running)
                {
                    system.Log.Error("Automatic calibration refused: one is already running");
                    return;
                }
                running = true;
                nextStep = 0;
                awaiting = null;
                steps.Clear();
                if (bothSet && port1.ConnectorSex == port2.ConnectorSex && port1.ConnectorType == port2.ConnectorType)
                {
                    steps.Add(Step.AdapterRemoval);
                }
                if (ModuleMovesToPort2)
                {
                    steps.Add(Step.ModuleToPort2);
                }
                if (calibrator.ThruType == TrueReciprocal.TrueThrough)
                {
                    steps.Add(Step.TrueThru);
                }
                if (ExternalIsolation)
                {
                    steps.Add(Step.ExternalIsolation);
                }
            }
            system.Log.Info("Automatic calibration started (" + steps.Count + " prompts)");
            if (bothSet && port1.ConnectorType != port2.ConnectorType)
            {
                system.Log.Error("Automatic calibration: port connectors " + port1.ConnectorType + " and " + port2.ConnectorType + " are not of one style");
                Raise(ACEnum.ErrorInconsistentConnectorStyle, 0);
                if (IsRunning)
                {
                    // The handler of the error did not abort: the run ends here.
                    Stop(false);
                }
                return;
            }
            Advance();
        }

        public void ContinueAdapterRemovalCalibration()
        {
            Answer(Step.AdapterRemoval, "ContinueAdapterRemovalCalibration");
        }

        public void CalComplete(bool moduleConnected)
        {
            if (!moduleConnected)
            {
                lock (sync)
                {
                    if (!running || awaiting != Step.ModuleToPort2)
                    {
                        system.Log.Error("CalComplete(false) refused: the calibration is not waiting for the module on port 2");
                        return;
                    }
                }
                system.Log.Info("Automatic calibration: the module was not connected to port 2");
                AbortCalibration(true);
                return;
            }
            Answer(Step.ModuleToPort2, "CalComplete");
        }

        public void MeasureTrueThru()
        {
            Answer(Step.TrueThru, "MeasureTrueThru");
        }

        public void MeasureIsolationExternal()
        {
            Answer(Step.ExternalIsolation, "MeasureIsolationExternal");
        }

        public void AbortCalibration(bool discardMeasurements)
        {
            int percent;
            lock (sync)
            {
                if (!running)
                {
                    system.Log.Error("Automatic calibration abort refused: none is running");
                    return;
                }
                percent = Percent();
            }
            system.Log.Info("Automatic calibration aborted" + (discardMeasurements ? ", measurements discarded" : string.Empty));
            lock (sync)
            {
                running = false;
                awaiting = null;
            }
            Raise(ACEnum.UserAbort, percent);
            calibrator.RaiseCalComplete(false);
        }

        private void Answer(Step step, string call)
        {
            lock (sync)
            {
                if (!running || awaiting != step)
                {
                    system.Log.Error(call + " refused: the automatic calibration is not waiting for it");
                    return;
                }
                awaiting = null;
                nextStep++;
            }
            system.Log.Info("Automatic calibration: " + step + " done");
            Advance();
        }

        /// <summary>Reports the next prompt and waits for it, or finishes.</summary>
        private void Advance()
        {
            Step step = Step.TrueThru;
            int percent = 100;
            bool finished;
            lock (sync)
            {
                if (!running)
                {
                    return;
                }
                finished = nextStep >= steps.Count;
                if (finished)
                {
                    running = false;
                    awaiting = null;
                }
                else
                {
                    step = steps[nextStep];
                    awaiting = step;
                    percent = Percent();
                }
            }
            if (finished)
            {
                system.Log.Info("Automatic calibration done");
                Raise(ACEnum.Done, 100);
                calibrator.RaiseCalComplete(true);
                return;
            }
            Raise(PromptFor(step), percent);
        }

        private void Stop(bool passed)
        {
            lock (sync)
            {
                running = false;
                awaiting = null;
            }
            calibrator.RaiseCalComplete(passed);
        }

        /// <summary>Share of the run done when the next prompt is reported; only Done reports 100.</summary>
        private int Percent()
        {
            return steps.Count == 0 ? 0 : (100 * nextStep) / (steps.Count + 1);
        }

        /// <summary>The code of each prompt, as the bridge reads them (true thru and isolation are crossed).</summary>
        private static ACEnum PromptFor(Step step)
        {
            switch (step)
            {
                case Step.AdapterRemoval: return ACEnum.AdapterInsertRemoval;
                case Step.ModuleToPort2: return ACEnum.Port2Installed;
                case Step.TrueThru: return ACEnum.ExternalIsolation;
                default: return ACEnum.TrueThruExternal;
            }
        }

        private void Raise(ACEnum code, int percent)
        {
            EventHandler<TwoParamEventArgs<ACEnum, int>> handler = PercentCompleteChangeEvent;
            if (handler != null)
            {
                handler(this, new TwoParamEventArgs<ACEnum, int>(code, percent));
            }
        }
    }

    public partial class SolxParams : ISolxParams
    {
        private readonly SolxPortConnectorCollection connectors;

        internal SolxParams(SystemControl system)
        {
            connectors = new SolxPortConnectorCollection(system);
        }

        public ISolxPortConnectorCollection PortConnectors
        {
            get { return connectors; }
        }

        internal SOLXConnector Connector(PortNumberEnum port)
        {
            return connectors.Get(port).Solx;
        }
    }

    public partial class SolxPortConnectorCollection : ISolxPortConnectorCollection
    {
        private readonly TestPortTable<SolxPortConnector> ports;

        internal SolxPortConnectorCollection(SystemControl system)
        {
            ports = new TestPortTable<SolxPortConnector>(system.Log, "Port connector",
                delegate (PortNumberEnum port) { return new SolxPortConnector(new SOLXConnector(system.Log, port)); });
        }

        public ISolxPortConnector this[PortNumberEnum port]
        {
            get { return ports[port]; }
        }

        internal SolxPortConnector Get(PortNumberEnum port)
        {
            return ports[port];
        }
    }

    public partial class SolxPortConnector : ISolxPortConnector
    {
        private readonly SOLXConnector connector;

        internal SolxPortConnector(SOLXConnector connector)
        {
            this.connector = connector;
        }

        public ISOLXConnector Connector
        {
            get { return connector; }
        }

        internal SOLXConnector Solx
        {
            get { return connector; }
        }
    }
}

namespace AC_MiddleTierPublic.PostProcessing.Calibration
{
    /// <summary>The connector of a test port; Unassigned and None until set.</summary>
    public partial class SOLXConnector : ISOLXConnector
    {
        private readonly ServiceLog log;
        private readonly PortNumberEnum port;
        private SOLXConnectorId type = SOLXConnectorId.Unassigned;
        private ConnectorSex sex = ConnectorSex.None;

        internal SOLXConnector(ServiceLog log, PortNumberEnum port)
        {
            this.log = log;
            this.port = port;
        }

        public SOLXConnectorId ConnectorType
        {
            get { return type; }
            set
            {
                log.CheckDefined(value, port + ": connector type " + value + " does not exist", "ConnectorType");
                type = value;
                log.Info(port + ": connector type " + value);
            }
        }

        public ConnectorSex ConnectorSex
        {
            get { return sex; }
            set
            {
                log.CheckDefined(value, port + ": connector sex " + value + " does not exist", "ConnectorSex");
                sex = value;
                log.Info(port + ": connector sex " + value);
            }
        }
    }
}
