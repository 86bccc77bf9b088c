using System;
using AC_MiddleTierPublic;
using AC_MiddleTierPublic.MTEnum;
using AC_MiddleTierPublic.VNAException;

namespace DorvaRio
{
    /// <summary>
    /// Gain compression at a CW frequency: self normalization, the compression reference (a host
    /// code), the manual reference value and the compression point. Every call validates the
    /// session and acts on it only when validation returns 0; otherwise the validation code is
    /// passed back. The settings live in the session's TRApp.CWGainCompression.
    /// </summary>
    internal class CWFrequencyGainCompression
    {
        private static CWFrequencyGainCompression instance;

        /// <summary>
        /// Created lazily on first use, without locking, like the other handlers.
        /// </summary>
        public static CWFrequencyGainCompression Instance()
        {
            if (instance == null)
            {
                instance = new CWFrequencyGainCompression();
            }
            return instance;
        }

        public uint SetCWFrequencyGainCompressionSelfNormalization(IBridgeClass bridge, ISessionObj sessionObject,
            uint sessionId, bool selfNormalization)
        {
            NIVNAProduct product = NIVNAProduct.Unassigned;
            uint err = bridge.ValidateSession(sessionId, out product);
            if (err == (uint)BridgeResultCodeList.RC_OK)
            {
                sessionObject.TRApp.CWGainCompression.SelfNormalization = selfNormalization;
            }
            return err;
        }

        public uint GetCWFrequencyGainCompressionSelfNormalization(IBridgeClass bridge, ISessionObj sessionObject,
            uint sessionId, ref bool selfNormalization)
        {
            NIVNAProduct product = NIVNAProduct.Unassigned;
            uint err = bridge.ValidateSession(sessionId, out product);
            if (err == (uint)BridgeResultCodeList.RC_OK)
            {
                selfNormalization = sessionObject.TRApp.CWGainCompression.SelfNormalization;
            }
            return err;
        }

        /// <summary>
        /// Host codes: 0 linear gain, 1 maximum gain, 2 manual (the value set by
        /// SetCWFrequencyGainCompressionManualCompressionReference). Any other code throws an
        /// argument exception, which the bridge turns into a status.
        /// </summary>
        public uint SetCWFrequencyGainCompressionCompressionReference(IBridgeClass bridge, ISessionObj sessionObject,
            uint sessionId, short compressionReference)
        {
            NIVNAProduct product = NIVNAProduct.Unassigned;
            GainCompressionReference reference = GainCompressionReference.LinearGain;
            uint err = bridge.ValidateSession(sessionId, out product);
            if (err == (uint)BridgeResultCodeList.RC_OK)
            {
                if (!GetAppropriateCompressionReference(compressionReference, ref reference))
                {
                    throw new VNAArgumentException(ExceptionEnum.enumArgumentInvalidException, "Invalid range.", "Invalid");
                }
                sessionObject.TRApp.CWGainCompression.CompressionReference = reference;
            }
            return err;
        }

        public uint GetCWFrequencyGainCompressionCompressionReference(IBridgeClass bridge, ISessionObj sessionObject,
            uint sessionId, ref short compressionReference)
        {
            NIVNAProduct product = NIVNAProduct.Unassigned;
            uint err = bridge.ValidateSession(sessionId, out product);
            if (err == (uint)BridgeResultCodeList.RC_OK)
            {
                compressionReference = ConvertMTCompressionReferenceToShort(sessionObject.TRApp.CWGainCompression.CompressionReference);
            }
            return err;
        }

        /// <summary>
        /// The value is passed through unchanged; it is used when the reference is manual.
        /// </summary>
        public uint SetCWFrequencyGainCompressionManualCompressionReference(IBridgeClass bridge, ISessionObj sessionObject,
            uint sessionId, double manualCompressionReference)
        {
            NIVNAProduct product = NIVNAProduct.Unassigned;
            uint err = bridge.ValidateSession(sessionId, out product);
            if (err == (uint)BridgeResultCodeList.RC_OK)
            {
                sessionObject.TRApp.CWGainCompression.ManualCompressionReference = manualCompressionReference;
            }
            return err;
        }

        public uint GetCWFrequencyGainCompressionManualCompressionReference(IBridgeClass bridge, ISessionObj sessionObject,
            uint sessionId, ref double manualCompressionReference)
        {
            NIVNAProduct product = NIVNAProduct.Unassigned;
            uint err = bridge.ValidateSession(sessionId, out product);
            if (err == (uint)BridgeResultCodeList.RC_OK)
            {
                manualCompressionReference = sessionObject.TRApp.CWGainCompression.ManualCompressionReference;
            }
            return err;
        }

        /// <summary>
        /// The compression point is passed through unchanged.
        /// </summary>
        public uint SetCWFrequencyGainCompressionCompressionPoint(IBridgeClass bridge, ISessionObj sessionObject,
            uint sessionId, double compressionPoint)
        {
            NIVNAProduct product = NIVNAProduct.Unassigned;
            uint err = bridge.ValidateSession(sessionId, out product);
            if (err == (uint)BridgeResultCodeList.RC_OK)
            {
                sessionObject.TRApp.CWGainCompression.CompressionPoint = compressionPoint;
            }
            return err;
        }

        public uint GetCWFrequencyGainCompressionCompressionPoint(IBridgeClass bridge, ISessionObj sessionObject,
            uint sessionId, ref double compressionPoint)
        {
            NIVNAProduct product = NIVNAProduct.Unassigned;
            uint err = bridge.ValidateSession(sessionId, out product);
            if (err == (uint)BridgeResultCodeList.RC_OK)
            {
                compressionPoint = sessionObject.TRApp.CWGainCompression.CompressionPoint;
            }
            return err;
        }

        /// <summary>
        /// Host code to middle-tier reference. ConversionFunctions has no table for it, so it is
        /// kept here; change it together with ConvertMTCompressionReferenceToShort.
        /// </summary>
        private static bool GetAppropriateCompressionReference(short inVal, ref GainCompressionReference rtn)
        {
            bool retVal = true;
            switch (inVal)
            {
                case 0:
                    rtn = GainCompressionReference.LinearGain;
                    break;
                case 1:
                    rtn = GainCompressionReference.MaxGain;
                    break;
                case 2:
                    rtn = GainCompressionReference.Manual;
                    break;
                default:
                    retVal = false;
                    break;
            }
            return retVal;
        }

        private static short ConvertMTCompressionReferenceToShort(GainCompressionReference inVal)
        {
            short retVal = 0;
            switch (inVal)
            {
                case GainCompressionReference.LinearGain:
                    retVal = 0;
                    break;
                case GainCompressionReference.MaxGain:
                    retVal = 1;
                    break;
                case GainCompressionReference.Manual:
                    retVal = 2;
                    break;
            }
            return retVal;
        }
    }
}
