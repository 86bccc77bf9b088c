// Stand-in for the instrument's middle tier (namespaces), which can't be had here.
//
// The bridge sources carry `using` directives for these namespaces but use no type from them.
// A C# namespace exists only through the types declared in it, so a namespace with no types
// would leave those `using` lines unresolved (CS0246). Each namespace below therefore holds
// one small internal placeholder type, NamespaceAnchor, which nothing uses; being internal,
// it is invisible to the bridge and cannot clash with anything there.
//
// Namespaces that hold real stand-in types are not listed here (AC_MiddleTierPublic,
// .MTEnum, .VNAException, .Conversion, .PostProcessing.Calibration, .Sweep, ObneTec.MTEnum,
// the driver namespaces), nor those that exist through a namespace listed inside them
// (.RemoteControl.Commands, .RemoteControl.Commands.RefPlaneSetup, .SystemSetup).
// AC_MiddleTierPublic.PostProcessing.Calibration.CalKitConst must stay a namespace
// (BridgeClass.cs imports it); the type CalKitConst is AC_MiddleTierPublic.CalKitConst.

namespace AC_MiddleTierPublic.AC
{
    internal static class NamespaceAnchor
    {
    }
}

namespace AC_MiddleTierPublic.Calibration
{
    internal static class NamespaceAnchor
    {
    }
}

namespace AC_MiddleTierPublic.Events
{
    internal static class NamespaceAnchor
    {
    }
}

namespace AC_MiddleTierPublic.FileFormat
{
    internal static class NamespaceAnchor
    {
    }
}

namespace AC_MiddleTierPublic.FileHelpers
{
    internal static class NamespaceAnchor
    {
    }
}

namespace AC_MiddleTierPublic.FOM
{
    internal static class NamespaceAnchor
    {
    }
}

namespace AC_MiddleTierPublic.Information
{
    internal static class NamespaceAnchor
    {
    }
}

namespace AC_MiddleTierPublic.Instrument
{
    internal static class NamespaceAnchor
    {
    }
}

namespace AC_MiddleTierPublic.MapEnum
{
    internal static class NamespaceAnchor
    {
    }
}

namespace AC_MiddleTierPublic.MarkerAnalysis
{
    internal static class NamespaceAnchor
    {
    }
}

namespace AC_MiddleTierPublic.Math
{
    internal static class NamespaceAnchor
    {
    }
}

namespace AC_MiddleTierPublic.Measure
{
    internal static class NamespaceAnchor
    {
    }
}

namespace AC_MiddleTierPublic.MiscParams
{
    internal static class NamespaceAnchor
    {
    }
}

namespace AC_MiddleTierPublic.PostProcessing.Calibration.CalKitConst
{
    internal static class NamespaceAnchor
    {
    }
}

namespace AC_MiddleTierPublic.PostProcessing.Calibration.RfCalConst
{
    internal static class NamespaceAnchor
    {
    }
}

namespace AC_MiddleTierPublic.PowerLossCorrection
{
    internal static class NamespaceAnchor
    {
    }
}

namespace AC_MiddleTierPublic.RemoteControl.Commands.Receiver.LinearMagDisp
{
    internal static class NamespaceAnchor
    {
    }
}

namespace AC_MiddleTierPublic.RemoteControl.Commands.RefPlaneSetup.PortDefine
{
    internal static class NamespaceAnchor
    {
    }
}

namespace AC_MiddleTierPublic.SystemSetup.MapDataStore
{
    internal static class NamespaceAnchor
    {
    }
}

namespace AC_MiddleTierPublic.Trace
{
    internal static class NamespaceAnchor
    {
    }
}

namespace AC_MiddleTierPublic.Utilities
{
    internal static class NamespaceAnchor
    {
    }
}

namespace ObneTec.MT
{
    internal static class NamespaceAnchor
    {
    }
}

namespace lorbeRo_CommonInterfaces
{
    internal static class NamespaceAnchor
    {
    }
}

namespace lorbeRo_MiddleTier
{
    internal static class NamespaceAnchor
    {
    }
}

namespace NMathFunctions
{
    internal static class NamespaceAnchor
    {
    }
}
