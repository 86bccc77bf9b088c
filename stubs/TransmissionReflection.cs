// Stand-in for the instrument's middle tier, which can't be had here: the transmission/reflection application.
using System;
using System.Collections.Generic;
using AC_MiddleTierPublic.MTEnum;
using AC_MiddleTierPublic.Sweep;

namespace AC_MiddleTierPublic
{
    /// <summary>
    /// The measurement application of a channel; it is also the channel's <see cref="IApplication"/>.
    /// Commit runs the channel's sweep at once. Setting RegenerateWholeSweep to true reports the start
    /// of a whole-sweep regeneration (event value true); the next sweep ends it (event value false).
    /// </summary>
    public partial class TransmissionReflection : ITransmissionReflection, IApplication
    {
        private readonly SystemControl system;
        private readonly Channel channel;
        private readonly TraceCollection traces;
        private readonly EmbeddingDeembedding ede;
        private readonly ChannelAccessPoint accessPoint;
        private readonly LinearFrequencySweep frequencySweep;
        private readonly LinearPowerSweep powerSweep;
        private readonly RcvrCalModule receiverCal;
        private readonly RFCalibrator calibrator;
        private readonly LinearSegmentedSweep segmentedSweep;
        private readonly ReferencePlane referencePlane;
        private readonly MultipleSource multipleSource;
        private readonly object regenerationLock = new object();
        private bool regenerationRequested;
        private AppConfigType appConfigType = AppConfigType.Normal;

        internal TransmissionReflection(SystemControl system, Channel channel)
        {
            this.system = system;
            this.channel = channel;
            traces = new TraceCollection(system);
            ede = new EmbeddingDeembedding(system);
            accessPoint = new ChannelAccessPoint(ede);
            frequencySweep = new LinearFrequencySweep(system);
            powerSweep = new LinearPowerSweep(system);
            receiverCal = new RcvrCalModule(system);
            calibrator = new RFCalibrator(system);
            segmentedSweep = new LinearSegmentedSweep(system.Log);
            referencePlane = new ReferencePlane();
            multipleSource = new MultipleSource(system.Log);
        }

        public event EventHandler<ThreeParamEventArgs<bool>> RegenerateWholeSweepChangeEvent;

        public ITraceCollection TraceCollection
        {
            get { return traces; }
        }

        public IChannelAccessPoint AppAccessPoint
        {
            get { return accessPoint; }
        }

        public ILinearFrequencySweep LinearFrequencySweep
        {
            get { return frequencySweep; }
        }

        public ILinearPowerSweep LinearPowerSweep
        {
            get { return powerSweep; }
        }

        public IRcvrCalModule RcvrCalModule
        {
            get { return receiverCal; }
        }

        public IRFCalibrator RFCalibrator
        {
            get { return calibrator; }
        }

        public IEmbeddingDeembedding EmbeddingDeembedding
        {
            get { return ede; }
        }

        public ILinearSegmentedSweep LinearSegmentedSweep
        {
            get { return segmentedSweep; }
        }

        public IReferencePlane ReferencePlane
        {
            get { return referencePlane; }
        }

        public IMultipleSource MultipleSource
        {
            get { return multipleSource; }
        }

        public AppConfigType AppConfigType
        {
            get { return appConfigType; }
            set
            {
                system.Log.CheckDefined(value, "Application configuration " + value + " does not exist", "AppConfigType");
                appConfigType = value;
                system.Log.Info("Application configuration " + value);
            }
        }

        /// <summary>True from the request of a whole-sweep regeneration until the sweep that performs it.</summary>
        public bool RegenerateWholeSweep
        {
            get { lock (regenerationLock) { return regenerationRequested; } }
            set
            {
                lock (regenerationLock)
                {
                    if (regenerationRequested == value)
                    {
                        return;
                    }
                    regenerationRequested = value;
                }
                system.Log.Info(value ? "Whole-sweep regeneration started" : "Whole-sweep regeneration withdrawn");
                RaiseRegeneration(value);
            }
        }

        public void Commit()
        {
            system.RunSweep(channel);
        }

        internal void EndRegeneration()
        {
            lock (regenerationLock)
            {
                if (!regenerationRequested)
                {
                    return;
                }
                regenerationRequested = false;
            }
            RaiseRegeneration(false);
        }

        private void RaiseRegeneration(bool started)
        {
            EventHandler<ThreeParamEventArgs<bool>> handler = RegenerateWholeSweepChangeEvent;
            if (handler != null)
            {
                handler(this, new ThreeParamEventArgs<bool>(started));
            }
        }

        internal EmbeddingDeembedding Ede
        {
            get { return ede; }
        }

        internal LinearFrequencySweep FrequencySweep
        {
            get { return frequencySweep; }
        }

        internal RFCalibrator Calibrator
        {
            get { return calibrator; }
        }

        internal ReferencePlane Plane
        {
            get { return referencePlane; }
        }

        internal MultipleSource MultiSource
        {
            get { return multipleSource; }
        }
    }

    /// <summary>The application's components; its embedding/de-embedding is the application's own object.</summary>
    public partial class ChannelAccessPoint : IChannelAccessPoint
    {
        private readonly EmbeddingDeembedding ede;

        internal ChannelAccessPoint(EmbeddingDeembedding ede)
        {
            this.ede = ede;
        }

        public IEmbeddingDeembedding EmbeddingDeembedding
        {
            get { return ede; }
        }
    }

    /// <summary>The reference plane; its dielectric is vacuum (1.0) until a recalled setup changes it.</summary>
    public partial class ReferencePlane : IReferencePlane
    {
        internal double Dielectric = 1.0;

        public double DielectricVal
        {
            get { return Dielectric; }
        }
    }

    /// <summary>
    /// The linear frequency sweep: StartHz to StopHz in PointCount points. Its frequency list is
    /// built by each sweep; FreqListReady is true once one has run.
    /// </summary>
    public partial class LinearFrequencySweep : ILinearFrequencySweep
    {
        private readonly Frequency frequency = new Frequency();
        private readonly PortPowerCollection portPowers;

        internal double StartHz = 1.0e6;
        internal double StopHz = 6.0e9;
        internal int PointCount = 201;

        internal LinearFrequencySweep(SystemControl system)
        {
            portPowers = new PortPowerCollection(system);
        }

        public IFrequency Frequency
        {
            get { return frequency; }
        }

        public IPortPowerCollection PortPowerCollection
        {
            get { return portPowers; }
        }

        internal void BuildFrequencyList()
        {
            int points = System.Math.Max(1, PointCount);
            List<double> list = new List<double>(points);
            for (int i = 0; i < points; i++)
            {
                list.Add(points == 1 ? StartHz : StartHz + (StopHz - StartHz) * i / (points - 1));
            }
            frequency.List = list;
        }
    }

    public partial class Frequency : IFrequency
    {
        /// <summary>The frequencies of the last sweep, in Hz.</summary>
        internal volatile List<double> List;

        public bool FreqListReady
        {
            get { return List != null; }
        }
    }
}
