// Stand-in for the instrument's middle tier, which can't be had here: traces and their time domain.
using System;
using System.Collections.Generic;
using AC_MiddleTierPublic.MTEnum;

namespace AC_MiddleTierPublic
{
    /// <summary>The traces of a channel, one per TraceEnum value; Trace1 is the active trace.</summary>
    public partial class TraceCollection : ITraceCollection
    {
        private readonly SystemControl system;
        private readonly Dictionary<TraceEnum, VnaTrace> traces = new Dictionary<TraceEnum, VnaTrace>();
        private readonly TraceEnum activeTrace = TraceEnum.Trace1;

        internal TraceCollection(SystemControl system)
        {
            this.system = system;
            foreach (TraceEnum trace in Enum.GetValues(typeof(TraceEnum)))
            {
                traces[trace] = new VnaTrace(system, trace);
            }
        }

        public ITrace ActiveTrace
        {
            get { return traces[activeTrace]; }
        }

        public ITrace this[TraceEnum trace]
        {
            get
            {
                VnaTrace found;
                if (!traces.TryGetValue(trace, out found))
                {
                    throw system.Log.RejectArgument("No trace " + trace, "trace");
                }
                return found;
            }
        }
    }

    public partial class VnaTrace : ITrace
    {
        private readonly TimeDomain timeDomain;

        internal VnaTrace(SystemControl system, TraceEnum id)
        {
            timeDomain = new TimeDomain(system, id);
        }

        public ITimeDomain TimeDomain
        {
            get { return timeDomain; }
        }
    }

    /// <summary>Time-domain settings of one trace; not in the time domain until DomainType is set.</summary>
    public partial class TimeDomain : ITimeDomain
    {
        private readonly SystemControl system;
        private readonly TraceEnum trace;
        private readonly TDRangeSetup rangeSetup;
        private TDModeEnum domainType = TDModeEnum.NotTimeDomain;
        private TDDisplayUnitEnum displayUnit = TDDisplayUnitEnum.SECONDS;
        private TDTripDefinitionEnum tripDefinition = TDTripDefinitionEnum.DEFAULT;

        internal TimeDomain(SystemControl system, TraceEnum trace)
        {
            this.system = system;
            this.trace = trace;
            rangeSetup = new TDRangeSetup(system, trace);
        }

        public TDModeEnum DomainType
        {
            get { return domainType; }
            set { domainType = Checked(value, "time-domain type"); }
        }

        public TDDisplayUnitEnum DisplayUnitType
        {
            get { return displayUnit; }
            set { displayUnit = Checked(value, "time-domain display unit"); }
        }

        public TDTripDefinitionEnum TripDefinition
        {
            get { return tripDefinition; }
            set { tripDefinition = Checked(value, "time-domain trip definition"); }
        }

        public ITDRangeSetup RangeSetup
        {
            get { return rangeSetup; }
        }

        /// <summary>Rebuilds the time axis from the range: PointCount times from Start to Stop.</summary>
        public void RecomputeTimeDomainData()
        {
            rangeSetup.Recompute();
            system.Log.Info(trace + ": time-domain data recomputed (" + domainType + ", " + rangeSetup.PointCount + " points)");
        }

        /// <summary>The value to store, once its enum is known to have it; logged as the setting taken.</summary>
        private T Checked<T>(T value, string what) where T : struct
        {
            system.Log.CheckDefined(value, trace + ": " + what + " " + value + " does not exist", what);
            system.Log.Info(trace + ": " + what + " " + value);
            return value;
        }
    }

    /// <summary>
    /// The time-domain range in seconds. Start and Stop are kept; Center and Span follow from them.
    /// Moving Start past Stop (or Stop before Start) drags the other along; a Center keeps the span,
    /// a Span keeps the center; a negative span is rejected.
    /// </summary>
    public partial class TDRangeSetup : ITDRangeSetup
    {
        private readonly SystemControl system;
        private readonly TraceEnum trace;
        private double start = 0.0;
        private double stop = 20.0e-9;
        private List<double> timeList;

        internal int PointCount = 201;

        internal TDRangeSetup(SystemControl system, TraceEnum trace)
        {
            this.system = system;
            this.trace = trace;
        }

        public double Start
        {
            get { return start; }
            set
            {
                CheckFinite(value, "Start");
                start = value;
                if (stop < start)
                {
                    stop = start;
                }
            }
        }

        public double Stop
        {
            get { return stop; }
            set
            {
                CheckFinite(value, "Stop");
                stop = value;
                if (start > stop)
                {
                    start = stop;
                }
            }
        }

        public double Center
        {
            get { return (start + stop) / 2.0; }
            set
            {
                CheckFinite(value, "Center");
                double halfSpan = (stop - start) / 2.0;
                start = value - halfSpan;
                stop = value + halfSpan;
            }
        }

        public double Span
        {
            get { return stop - start; }
            set
            {
                CheckFinite(value, "Span");
                if (value < 0)
                {
                    throw system.Log.RejectArgument(trace + ": a time-domain span cannot be negative", "Span");
                }
                double center = (start + stop) / 2.0;
                start = center - value / 2.0;
                stop = center + value / 2.0;
            }
        }

        public List<double> TimeList
        {
            get { return timeList; }
        }

        internal void Recompute()
        {
            int points = System.Math.Max(1, PointCount);
            List<double> list = new List<double>(points);
            for (int i = 0; i < points; i++)
            {
                list.Add(points == 1 ? start : start + (stop - start) * i / (points - 1));
            }
            timeList = list;
        }

        private void CheckFinite(double value, string what)
        {
            if (double.IsNaN(value) || double.IsInfinity(value))
            {
                throw system.Log.RejectArgument(trace + ": time-domain " + what + " must be a finite number", what);
            }
        }
    }
}
