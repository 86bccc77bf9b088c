// Stand-in for the instrument's middle tier, which can't be had here: segmented sweep tables.
using System;
using System.Collections.Generic;
using AC_MiddleTierPublic.MTEnum;

namespace AC_MiddleTierPublic.Sweep
{
    /// <summary>A frequency-based and an index-based segment table; they are separate.</summary>
    public partial class LinearSegmentedSweep : ILinearSegmentedSweep
    {
        private readonly SegmentTable freqBased;
        private readonly SegmentTable indexBased;

        internal LinearSegmentedSweep(ServiceLog log)
        {
            freqBased = new SegmentTable(log, "FreqBased");
            indexBased = new SegmentTable(log, "IndexBased");
        }

        public ISegmentTable FreqBased
        {
            get { return freqBased; }
        }

        public ISegmentTable IndexBased
        {
            get { return indexBased; }
        }
    }

    /// <summary>
    /// A segment table. SaveSegmentTable writes a plain-text file (first line "SegmentTable kind", then
    /// one "Segment key=value;…" line per segment) that RecallSegmentTable reads back, replacing the table.
    /// </summary>
    public partial class SegmentTable : ISegmentTable
    {
        internal const string FileHeader = "SegmentTable";
        internal const string SegmentPrefix = "Segment ";

        private readonly ServiceLog log;
        private readonly string kind;
        private readonly SegmentCollection segments;

        internal SegmentTable(ServiceLog log, string kind)
        {
            this.log = log;
            this.kind = kind;
            segments = new SegmentCollection(log, kind);
        }

        public ISegmentCollection Segments
        {
            get { return segments; }
        }

        /// <summary>Appends a segment that starts where the last one stops and takes over its IFBW, averaging and powers.</summary>
        public void AddSegment()
        {
            Segment last = segments.Last();
            Segment added = last == null ? new Segment(log) : Segment.After(last);
            segments.Add(added);
            log.Info(kind + " segment table: segment " + (segments.Count - 1) + " added");
        }

        public void DeleteSegmentAt(uint index)
        {
            if (index >= (uint)segments.Count)
            {
                throw log.RejectIndex("index", index, kind + " segment table: no segment " + index + " to delete (" + segments.Count + " segments)");
            }
            segments.RemoveAt((int)index);
            log.Info(kind + " segment table: segment " + index + " deleted");
        }

        public void ClearAllSegments()
        {
            segments.Replace(new List<Segment>());
            log.Info(kind + " segment table cleared");
        }

        public void SaveSegmentTable(string fileName)
        {
            List<string> lines = new List<string>();
            lines.Add(FileHeader + " " + kind);
            foreach (Segment segment in segments.Snapshot())
            {
                lines.Add(SegmentPrefix + StandInText.Fields(segment.ToFields()));
            }
            StandInText.WriteLines(fileName, lines, log, kind + " segment table");
            log.Info(kind + " segment table saved to " + fileName + " (" + (lines.Count - 1) + " segments)");
        }

        public void RecallSegmentTable(string fileName)
        {
            List<string> content = StandInText.ContentLines(StandInText.ReadLines(fileName, log, kind + " segment table"));
            if (content.Count == 0 || !(content[0] == FileHeader || content[0].StartsWith(FileHeader + " ", StringComparison.Ordinal)))
            {
                throw log.RejectFile(kind + " segment table recall rejected: not a segment table file", fileName);
            }
            List<Segment> recalled = new List<Segment>();
            for (int i = 1; i < content.Count; i++)
            {
                Dictionary<string, string> fields;
                Segment segment;
                if (!content[i].StartsWith(SegmentPrefix, StringComparison.Ordinal)
                    || !StandInText.TryParseFields(content[i].Substring(SegmentPrefix.Length), out fields)
                    || !Segment.TryFromFields(log, fields, out segment))
                {
                    throw log.RejectFile(kind + " segment table recall rejected: line " + (i + 1) + " is not a segment", fileName);
                }
                recalled.Add(segment);
            }
            segments.Replace(recalled);
            log.Info(kind + " segment table recalled from " + fileName + " (" + recalled.Count + " segments)");
        }
    }

    public partial class SegmentCollection : ISegmentCollection
    {
        private readonly ServiceLog log;
        private readonly string kind;
        private readonly List<Segment> segments = new List<Segment>();

        internal SegmentCollection(ServiceLog log, string kind)
        {
            this.log = log;
            this.kind = kind;
        }

        public int Count
        {
            get { lock (segments) { return segments.Count; } }
        }

        public ISegment this[int index]
        {
            get
            {
                lock (segments)
                {
                    if (index < 0 || index >= segments.Count)
                    {
                        throw log.RejectIndex("index", index, kind + " segment table: no segment " + index + " (" + segments.Count + " segments)");
                    }
                    return segments[index];
                }
            }
        }

        internal Segment Last()
        {
            lock (segments) { return segments.Count > 0 ? segments[segments.Count - 1] : null; }
        }

        internal void Add(Segment segment)
        {
            lock (segments) { segments.Add(segment); }
        }

        internal void RemoveAt(int index)
        {
            lock (segments) { segments.RemoveAt(index); }
        }

        internal void Replace(List<Segment> replacement)
        {
            lock (segments)
            {
                segments.Clear();
                segments.AddRange(replacement);
            }
        }

        internal List<Segment> Snapshot()
        {
            lock (segments) { return new List<Segment>(segments); }
        }
    }

    /// <summary>
    /// One segment; it keeps what is set. Rejected: frequencies and step below 0, fewer than 1 point,
    /// an IFBW not above 0, an averaging factor below 1, a span type that does not exist.
    /// </summary>
    public partial class Segment : ISegment
    {
        private readonly ServiceLog log;
        private readonly SegmentPowerCollection powers;
        private bool cwMode;
        private VariableSpanTypeEnum spanType = VariableSpanTypeEnum.vVariableRange;
        private double startFreq;
        private double cwFreq;
        private double stopFreq;
        private double stepSize;
        private int numPoints = 1;
        private double ifbw = 1000.0;
        private int averaging = 1;

        internal Segment(ServiceLog log)
        {
            this.log = log;
            powers = new SegmentPowerCollection(log);
        }

        internal static Segment After(Segment previous)
        {
            Segment next = new Segment(previous.log);
            next.startFreq = previous.stopFreq;
            next.stopFreq = previous.stopFreq;
            next.cwFreq = previous.stopFreq;
            next.ifbw = previous.ifbw;
            next.averaging = previous.averaging;
            foreach (PortNumberEnum port in TestPorts.All)
            {
                next.powers.Get(port).SrcPower = previous.powers.Get(port).SrcPower;
            }
            return next;
        }

        public bool CwMode
        {
            get { return cwMode; }
            set { cwMode = value; }
        }

        public VariableSpanTypeEnum VariableSpanType
        {
            get { return spanType; }
            set
            {
                log.CheckDefined(value, "Segment span type " + value + " does not exist", "VariableSpanType");
                spanType = value;
            }
        }

        public double StartFreq
        {
            get { return startFreq; }
            set { startFreq = NonNegative(value, "StartFreq"); }
        }

        public double CwFreq
        {
            get { return cwFreq; }
            set { cwFreq = NonNegative(value, "CwFreq"); }
        }

        public double StopFreq
        {
            get { return stopFreq; }
            set { stopFreq = NonNegative(value, "StopFreq"); }
        }

        public double StepSize
        {
            get { return stepSize; }
            set { stepSize = NonNegative(value, "StepSize"); }
        }

        public int NumPoints
        {
            get { return numPoints; }
            set { numPoints = AtLeastOne(value, "points", "NumPoints"); }
        }

        public double SegmentIFBW
        {
            get { return ifbw; }
            set
            {
                if (double.IsNaN(value) || double.IsInfinity(value) || value <= 0)
                {
                    throw log.RejectArgument("Segment IFBW " + value + " rejected: it must be above 0 Hz", "SegmentIFBW");
                }
                ifbw = value;
            }
        }

        public int AveragingFactor
        {
            get { return averaging; }
            set { averaging = AtLeastOne(value, "averaging factor", "AveragingFactor"); }
        }

        public ISegmentPowerCollection PowerCollections
        {
            get { return powers; }
        }

        private double NonNegative(double value, string what)
        {
            if (double.IsNaN(value) || double.IsInfinity(value) || value < 0)
            {
                throw log.RejectArgument("Segment " + what + " " + value + " rejected: it must be 0 Hz or more", what);
            }
            return value;
        }

        private int AtLeastOne(int value, string what, string parameter)
        {
            if (value < 1)
            {
                throw log.RejectArgument("Segment " + what + " " + value + " rejected: at least 1", parameter);
            }
            return value;
        }

        internal List<KeyValuePair<string, string>> ToFields()
        {
            List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
            fields.Add(new KeyValuePair<string, string>("CwMode", cwMode.ToString()));
            fields.Add(new KeyValuePair<string, string>("VariableSpanType", spanType.ToString()));
            fields.Add(new KeyValuePair<string, string>("StartFreq", StandInText.Number(startFreq)));
            fields.Add(new KeyValuePair<string, string>("CwFreq", StandInText.Number(cwFreq)));
            fields.Add(new KeyValuePair<string, string>("StopFreq", StandInText.Number(stopFreq)));
            fields.Add(new KeyValuePair<string, string>("StepSize", StandInText.Number(stepSize)));
            fields.Add(new KeyValuePair<string, string>("NumPoints", StandInText.Number(numPoints)));
            fields.Add(new KeyValuePair<string, string>("SegmentIFBW", StandInText.Number(ifbw)));
            fields.Add(new KeyValuePair<string, string>("AveragingFactor", StandInText.Number(averaging)));
            foreach (PortNumberEnum port in TestPorts.All)
            {
                fields.Add(new KeyValuePair<string, string>("SrcPower." + port, StandInText.Number(powers.Get(port).SrcPower)));
            }
            return fields;
        }

        /// <summary>Every field must be present and pass the same checks as the setters.</summary>
        internal static bool TryFromFields(ServiceLog log, Dictionary<string, string> fields, out Segment segment)
        {
            segment = null;
            string text;
            bool cw;
            VariableSpanTypeEnum span;
            int points, averages;
            double start, cwFrequency, stop, step, bandwidth;
            if (fields.Count != 9 + TestPorts.All.Length
                || !fields.TryGetValue("CwMode", out text) || !StandInText.TryBool(text, out cw)
                || !fields.TryGetValue("VariableSpanType", out text) || !StandInText.TryEnum(text, out span)
                || !fields.TryGetValue("NumPoints", out text) || !StandInText.TryInteger(text, out points) || points < 1
                || !fields.TryGetValue("AveragingFactor", out text) || !StandInText.TryInteger(text, out averages) || averages < 1
                || !TryNonNegative(fields, "StartFreq", out start)
                || !TryNonNegative(fields, "CwFreq", out cwFrequency)
                || !TryNonNegative(fields, "StopFreq", out stop)
                || !TryNonNegative(fields, "StepSize", out step)
                || !TryNonNegative(fields, "SegmentIFBW", out bandwidth) || bandwidth <= 0)
            {
                return false;
            }
            Segment parsed = new Segment(log)
            {
                cwMode = cw,
                spanType = span,
                startFreq = start,
                cwFreq = cwFrequency,
                stopFreq = stop,
                stepSize = step,
                numPoints = points,
                ifbw = bandwidth,
                averaging = averages,
            };
            foreach (PortNumberEnum port in TestPorts.All)
            {
                double power;
                if (!fields.TryGetValue("SrcPower." + port, out text) || !StandInText.TryNumber(text, out power))
                {
                    return false;
                }
                parsed.powers.Get(port).SrcPower = power;
            }
            segment = parsed;
            return true;
        }

        private static bool TryNonNegative(Dictionary<string, string> fields, string key, out double value)
        {
            string text;
            value = 0.0;
            return fields.TryGetValue(key, out text) && StandInText.TryNumber(text, out value) && value >= 0;
        }
    }

    public partial class SegmentPowerCollection : ISegmentPowerCollection
    {
        private readonly TestPortTable<SegmentPortPower> ports;

        internal SegmentPowerCollection(ServiceLog log)
        {
            ports = new TestPortTable<SegmentPortPower>(log, "Segment source power", delegate { return new SegmentPortPower(log); });
        }

        public ISegmentPortPower this[PortNumberEnum port]
        {
            get { return ports[port]; }
        }

        internal SegmentPortPower Get(PortNumberEnum port)
        {
            return ports[port];
        }
    }

    /// <summary>Source power of a port in one segment, in dBm; 0 dBm until set.</summary>
    public partial class SegmentPortPower : ISegmentPortPower
    {
        private readonly ServiceLog log;
        private double srcPower;

        internal SegmentPortPower(ServiceLog log)
        {
            this.log = log;
        }

        public double SrcPower
        {
            get { return srcPower; }
            set
            {
                if (double.IsNaN(value) || double.IsInfinity(value))
                {
                    throw log.RejectArgument("Segment source power must be a finite number", "SrcPower");
                }
                srcPower = value;
            }
        }
    }
}
