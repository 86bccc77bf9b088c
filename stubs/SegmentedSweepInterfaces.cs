// Stand-in for the instrument's middle tier, which can't be had here: segmented sweep interfaces.
using AC_MiddleTierPublic.MTEnum;

namespace AC_MiddleTierPublic.Sweep
{
    public partial interface ILinearSegmentedSweep
    {
        ISegmentTable FreqBased { get; }
        ISegmentTable IndexBased { get; }
    }

    public partial interface ISegmentTable
    {
        ISegmentCollection Segments { get; }
        void AddSegment();
        void DeleteSegmentAt(uint index);
        void ClearAllSegments();
        void SaveSegmentTable(string fileName);
        void RecallSegmentTable(string fileName);
    }

    public partial interface ISegmentCollection
    {
        int Count { get; }
        ISegment this[int index] { get; }
    }

    public partial interface ISegment
    {
        bool CwMode { get; set; }
        VariableSpanTypeEnum VariableSpanType { get; set; }
        double StartFreq { get; set; }
        double CwFreq { get; set; }
        double StopFreq { get; set; }
        double StepSize { get; set; }
        int NumPoints { get; set; }
        double SegmentIFBW { get; set; }
        int AveragingFactor { get; set; }
        ISegmentPowerCollection PowerCollections { get; }
    }

    public partial interface ISegmentPowerCollection
    {
        ISegmentPortPower this[PortNumberEnum port] { get; }
    }

    public partial interface ISegmentPortPower
    {
        /// <summary>Source power in dBm.</summary>
        double SrcPower { get; set; }
    }
}
