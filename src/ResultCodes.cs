using System;

namespace DorvaRio
{
    /// <summary>
    /// Status codes that the bridge methods return to the host. Every vocabulary below gives 0 for
    /// success; HandleException maps exceptions onto BridgeResultCodeList.
    /// </summary>
    public enum BridgeResultCodeList : uint
    {
        RC_OK = 0,
        RC_INVALID_SESSION = 1001,
        RC_INVALID_PORT = 1002,
        RC_INVALID_TRACE = 1003,
        RC_MEASUREMENT_IN_PROGRESS = 1005,
        RC_GENERAL_ERROR = 1100,
        /// <summary>
        /// A VNAArgumentException or VNASystemException returns this value plus its ExceptionEnum.
        /// </summary>
        RC_VNA_EXCEPTION_BASE = 1200
    }

    public enum eRetCode : uint
    {
        SUCCESS = 0,
        INST_SET_PORT_FAILED = 1006,
        NOT_APPLICABLE = 1007
    }

    public static class retCode
    {
        public const uint PASS = 0;
    }

    public enum RetCodeType : uint
    {
        Success = 0,
        NoProduct = 5000
    }

    public static class EmbeddingResultCode
    {
        public const uint Success = 0;
        public const uint VectorStarSessionNull = 2001;
        public const uint InvalidCircuitId = 2002;
        public const uint EmbeddingDeEmbeddingNotInitializedInBridge = 2003;
        public const uint NotYetImplemented = 2004;
    }

    /// <summary>
    /// Host codes of the segmented sweep: a segment table by frequency or by index.
    /// </summary>
    public enum FreqIndirection : short
    {
        modeFrequency = 0,
        modeIndex = 1
    }

    /// <summary>
    /// Host codes of the embedding/de-embedding circuits.
    /// </summary>
    public enum CalPorts
    {
        Port1 = 1,
        Port2 = 2
    }

    public enum EmbedDeEmbed
    {
        Embed = 0,
        Deembed = 1
    }

    public enum Dielectric
    {
        Air = 0,
        Teflon = 1,
        Sapphire = 2,
        Alumina = 3,
        Other = 4
    }

    /// <summary>
    /// Thrown by a bridge method that does not apply to the product in use.
    /// </summary>
    public class NotApplicableException : Exception
    {
        public NotApplicableException(string message) : base(message)
        {
        }
    }
}
