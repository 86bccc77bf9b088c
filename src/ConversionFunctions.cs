/*
 * Converts between unsigned keyword values and the enum types from the AC_MiddleTierPublic
 * namespaces, in both directions. Most settings have a pair of methods. A GetAppropriate… method
 * switches on the keyword, writes the enum through a ref parameter and returns false for an
 * unknown keyword. A Convert… method switches on the enum and returns its keyword, falling back to
 * a fixed value instead of reporting failure. Several pairs also take an NIVNAProduct. For
 * Krakatoa only, they try a private extended table after the shared table misses, so one keyword
 * can be accepted on one product and refused on another. No state is shared between calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AC_MiddleTierPublic.MTEnum;
using AC_MiddleTierPublic.PostProcessing.Calibration;
using AC_MiddleTierPublic;

namespace DorvaRio
{
    /// <summary>
    /// Holds only static methods and no fields, so nothing is constructed and no call depends on an
    /// earlier one. Most keyword tables start at 0. Trace, marker and port numbers start at 1. The
    /// IF bandwidth, cal type and response tables give their higher keywords to Krakatoa only.
    /// </summary>
    public class ConversionFunctions
    {
        /// <summary>
        /// Convert integer keyword value to TraceEnum value
        /// </summary>
        /// <param name="inVal">value from SessionConstants</param>
        /// <param name="rtn">Converted value</param>
        /// <returns>True if conversion successful</returns>
        public static bool GetAppropriateTraceNumEnum(uint inVal, ref TraceEnum rtn)
        {
            // RetVal starts true and only the default branch clears it, so any keyword from 1 to
            // 12 succeeds. rtn is written before the switch, so the ref argument always leaves
            // with a defined value. For keyword 0 or 13 the caller gets Trace1 together with
            // false, so the return value, not rtn, tells whether the keyword was accepted.
            bool RetVal = true;
            rtn = TraceEnum.Trace1;
            // Keywords start at 1: keyword 5 selects Trace5, and ConvertMTTraceEnumToInt maps
            // Trace5 back to 5, so the pair round-trips for 1 through 12.
            switch (inVal)
            {
                case 1:
                    {
                        rtn = TraceEnum.Trace1;
                        break;
                    }
                case 2:
                    {
                        rtn = TraceEnum.Trace2;
                        break;
                    }
                case 3:
                    {
                        rtn = TraceEnum.Trace3;
                        break;
                    }
                case 4:
                    {
                        rtn = TraceEnum.Trace4;
                        break;
                    }
                case 5:
                    {
                        rtn = TraceEnum.Trace5;
                        break;
                    }
                case 6:
                    {
                        rtn = TraceEnum.Trace6;
                        break;
                    }
                case 7:
                    {
                        rtn = TraceEnum.Trace7;
                        break;
                    }
                case 8:
                    {
                        rtn = TraceEnum.Trace8;
                        break;
                    }
                case 9:
                    {
                        rtn = TraceEnum.Trace9;
                        break;
                    }
                case 10:
                    {
                        rtn = TraceEnum.Trace10;
                        break;
                    }
                case 11:
                    {
                        rtn = TraceEnum.Trace11;
                        break;
                    }
                case 12:
                    {
                        rtn = TraceEnum.Trace12;
                        break;
                    }
                // Zero and every keyword above 12 land here. Only the flag changes, and rtn keeps
                // the Trace1 preset.
                default:
                    {
                        RetVal = false;
                        break;
                    }
            }

            return RetVal;
        }

        /// <summary>
        /// Convert TraceEnum to keyword constant
        /// </summary>
        /// <param name="inVal"></param>
        /// <returns></returns>
        public static uint ConvertMTTraceEnumToInt(TraceEnum inVal)
        {
            // Inverse of GetAppropriateTraceNumEnum. The initial 0 is never returned, because
            // every path through the switch, default included, assigns rtn.
            uint rtn = 0;

            // Each TraceN becomes N. Trace12 gives 12, the largest keyword
            // GetAppropriateTraceNumEnum accepts.
            switch (inVal)
            {
                case TraceEnum.Trace1:
                    {
                        rtn = 1;
                        break;
                    }
                case TraceEnum.Trace2:
                    {
                        rtn = 2;
                        break;
                    }
                case TraceEnum.Trace3:
                    {
                        rtn = 3;
                        break;
                    }
                case TraceEnum.Trace4:
                    {
                        rtn = 4;
                        break;
                    }
                case TraceEnum.Trace5:
                    {
                        rtn = 5;
                        break;
                    }
                case TraceEnum.Trace6:
                    {
                        rtn = 6;
                        break;
                    }
                case TraceEnum.Trace7:
                    {
                        rtn = 7;
                        break;
                    }
                case TraceEnum.Trace8:
                    {
                        rtn = 8;
                        break;
                    }
                case TraceEnum.Trace9:
                    {
                        rtn = 9;
                        break;
                    }
                case TraceEnum.Trace10:
                    {
                        rtn = 10;
                        break;
                    }
                case TraceEnum.Trace11:
                    {
                        rtn = 11;
                        break;
                    }
                case TraceEnum.Trace12:
                    {
                        rtn = 12;
                        break;
                    }
                // Any TraceEnum value outside Trace1 to Trace12, such as an out-of-range cast, is
                // encoded as 1, the Trace1 keyword. This method therefore never reports failure,
                // and a caller that must detect such input has to check the enum itself.
                default:
                    {
                        rtn = 1;
                        break;
                    }
            }

            return rtn;
        }

        /// <summary>
        /// Convert Integer to Graph Type Enum
        /// </summary>
        /// <param name="format">Integer keyword value from SessionConstants</param>
        /// <param name="type">Converted value</param>
        /// <returns>True if conversion successful</returns>
        public static bool GetAppropriateGraphType(uint format, ref GraphTypeEnum type)
        {
            // retVal is the only success flag. Unlike the trace conversion, type is not preset, so
            // on an unknown format the caller's ref variable keeps whatever it held before the
            // call.
            bool retVal = true;

            // Keywords run from 0 to 7 in the order LogMag, Phase, Polar, SmithDefault,
            // SmithAdmittance, LinearMag, Real, ImaginaryComponent. ConvertMTGraphTypeToUint uses
            // the same order, so keyword 4 and SmithAdmittance map to each other in both
            // directions.
            switch (format)
            {
                case 0:
                    {
                        type = GraphTypeEnum.LogMag;
                        break;
                    }
                case 1:
                    {
                        type = GraphTypeEnum.Phase;
                        break;
                    }
                case 2:
                    {
                        type = GraphTypeEnum.Polar;
                        break;
                    }
                case 3:
                    {
                        type = GraphTypeEnum.SmithDefault;
                        break;
                    }
                case 4:
                    {
                        type = GraphTypeEnum.SmithAdmittance;
                        break;
                    }
                case 5:
                    {
                        type = GraphTypeEnum.LinearMag;
                        break;
                    }
                case 6:
                    {
                        type = GraphTypeEnum.Real;
                        break;
                    }
                case 7:
                    {
                        type = GraphTypeEnum.ImaginaryComponent;
                        break;
                    }
                // Keyword 8 and above fail here. Nothing is written to type in this branch.
                default:
                    {
                        retVal = false;
                        break;
                    }
            }

            return retVal;
        }

        /// <summary>
        /// Convert GraphTypeEnum to uint
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public static uint ConvertMTGraphTypeToUint(GraphTypeEnum type)
        {
            // rtn starts at 0, and the unsupported group below leaves it there. Those members
            // therefore come out as 0, the keyword LogMag also uses, and GetAppropriateGraphType
            // reads that 0 back as LogMag.
            uint rtn = 0;

            switch (type)
            {
                // LogMag's keyword 0 equals the initial rtn and the fallback for every unmatched
                // member, so a returned 0 alone does not show that the input was LogMag.
                case GraphTypeEnum.LogMag:
                    {
                        rtn = 0;
                        break;
                    }
                case GraphTypeEnum.Phase:
                    {
                        rtn = 1;
                        break;
                    }
                case GraphTypeEnum.Polar:
                    {
                        rtn = 2;
                        break;
                    }
                case GraphTypeEnum.SmithDefault:
                    {
                        rtn = 3;
                        break;
                    }
                case GraphTypeEnum.SmithAdmittance:
                    {
                        rtn = 4;
                        break;
                    }
                case GraphTypeEnum.LinearMag:
                    {
                        rtn = 5;
                        break;
                    }
                case GraphTypeEnum.Real:
                    {
                        rtn = 6;
                        break;
                    }
                case GraphTypeEnum.ImaginaryComponent:
                    {
                        rtn = 7;
                        break;
                    }
                // Not supported
                case GraphTypeEnum.GroupDelay:
                case GraphTypeEnum.ImpedanceMag:
                case GraphTypeEnum.SWR:
                case GraphTypeEnum.AntilogMag:
                // Every other GraphTypeEnum member also lands here and leaves rtn at 0. This
                // includes ZPhase and the Y and Z members that GetDataUsagePerGraphType handles.
                default:
                    {
                        break;
                    }
            }

            return rtn;
        }

        /// <summary>
        /// Convert GraphTypeEnum to DataUsage
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public static DataUsage GetDataUsagePerGraphType(GraphTypeEnum type)
        {
            // rtnVal is declared without a value. The compiler accepts the return only because
            // every branch, default included, assigns it.
            DataUsage rtnVal;

            // Sorts graph types into three DataUsage groups. Four members get DataPhaseType and
            // sixteen get DataAmplitudeType. Every other member, including LogMag, Polar, Real,
            // SmithDefault, SWR and ImpedanceMag, gets DataNone.
            switch (type)
            {
                case GraphTypeEnum.Phase:
                case GraphTypeEnum.ImaginaryComponent:
                case GraphTypeEnum.SmithAdmittance:
                case GraphTypeEnum.ZPhase:
                    {
                        rtnVal = DataUsage.DataPhaseType;
                        break;
                    }
                case GraphTypeEnum.GroupDelay:
                case GraphTypeEnum.AntilogMag:
                case GraphTypeEnum.ZOhms:
                case GraphTypeEnum.ZReal:
                case GraphTypeEnum.ZImaginary:
                case GraphTypeEnum.YMag:
                case GraphTypeEnum.YPhase:
                case GraphTypeEnum.YOhms:
                case GraphTypeEnum.YReal:
                case GraphTypeEnum.YImaginary:
                case GraphTypeEnum.ZGmZG:
                case GraphTypeEnum.LinearMag:
                case GraphTypeEnum.ZGmZL:
                case GraphTypeEnum.ZLmZL:
                case GraphTypeEnum.ZLmZG:
                case GraphTypeEnum.Z0:
                    {
                        rtnVal = DataUsage.DataAmplitudeType;
                        break;
                    }
                // The default branch also covers members of GraphTypeEnum that neither case list
                // names, so a new enum member gets DataNone until it is added to one of the lists.
                default:
                    {
                        rtnVal = DataUsage.DataNone;
                        break;
                    }
            }

            return rtnVal;
        }

        /// <summary>
        /// Convert integer keyword value to IF bandwidth in Hz
        /// </summary>
        /// <param name="inVal">value from SessionConstants</param>
        /// <param name="rtn">Converted value</param>
        /// <returns>True if conversion successful</returns>
        public static bool GetAppropriateIFBWVal(uint inVal, NIVNAProduct productName, ref double rtn)
        {
            // RetVal starts true and is cleared only by default. rtn starts at 1000.0 Hz, the same
            // value keyword 4 gives, so a failed lookup on a non-Krakatoa product leaves 1000.0 in
            // rtn.
            bool RetVal = true;
            rtn = 1000.0;

            // Keywords 0 to 7 step through 10, 30, 100, 300, 1000, 3000, 10000 and 30000 Hz, a
            // 1-3-10 pattern. Every product, Krakatoa included, reads these before any product
            // check.
            switch (inVal)
            {
                   case 0:
                    {
                        rtn = 10.0;
                        break;
                    }
                    case 1:
                    {
                        rtn = 30.0;
                        break;
                    }
                    case 2:
                    {
                        rtn = 100.0;
                        break;
                    }
                    case 3:
                    {
                        rtn = 300.0;
                        break;
                    }
                    case 4:
                    {
                        rtn = 1000.0;
                        break;
                    }
                    case 5:
                    {
                        rtn = 3000.0;
                        break;
                    }
                    case 6:
                    {
                        rtn = 10000.0;
                        break;
                    }
                    case 7:
                    {
                        rtn = 30000.0;
                        break;
                    }
                    // Keywords 8 and above fail here. The Krakatoa check after the switch decides
                    // whether they get a second lookup.
                    default:
                    {
                        RetVal = false;
                        break;
                    }
             }

            // The extended table is consulted only after the shared table fails, and only for
            // Krakatoa. Its result replaces RetVal and it overwrites rtn, so on Krakatoa a keyword
            // outside both tables returns false with rtn at 0.0. Keywords 8 to 11 appear in
            // neither switch, so they fail for every product.
            if( !RetVal && productName == NIVNAProduct.Krakatoa)
            {
                RetVal = GetAppropriateIFBWValExtendedK(inVal, ref rtn);
            }


            return RetVal;
        }

        /// <summary>
        /// Extended values of IFBW
        /// </summary>
        /// <param name="inVal"></param>
        /// <param name="rtn"></param>
        /// <returns></returns>
        private static bool GetAppropriateIFBWValExtendedK(uint inVal, ref double rtn)
        {
            // Called only from GetAppropriateIFBWVal after the shared keywords 0 to 7 have missed.
            // rtn is zeroed first, so a miss leaves 0.0 in place of the caller's preset 1000.0.
            bool retVal = true;
            rtn = 0.0;

            // Keywords 12 to 24 add the 50 and 70 steps of each decade plus the range above 30
            // kHz. For example, keyword 16 gives 5000 Hz and keyword 24 gives 1000000 Hz.
            // ConvertMTIFBWToIntExtendedK holds the inverse table with the same numbers.
            switch (inVal)
            {
                case 12:
                    {
                        rtn = 50.0;
                        break;
                    }
                case 13:
                    {
                        rtn = 70.0;
                        break;
                    }
                case 14:
                    {
                        rtn = 500.0;
                        break;
                    }
                case 15:
                    {
                        rtn = 700.0;
                        break;
                    }
                case 16:
                    {
                        rtn = 5000.0;
                        break;
                    }
                case 17:
                    {
                        rtn = 7000.0;
                        break;
                    }
                case 18:
                    {
                        rtn = 50000.0;
                        break;
                    }
                case 19:
                    {
                        rtn = 70000.0;
                        break;
                    }
                case 20:
                    {
                        rtn = 100000.0;
                        break;
                    }
                case 21:
                    {
                        rtn = 300000.0;
                        break;
                    }
                case 22:
                    {
                        rtn = 500000.0;
                        break;
                    }
                case 23:
                    {
                        rtn = 700000.0;
                        break;
                    }
                case 24:
                    {
                        rtn = 1000000.0;
                        break;
                    }
                // Any keyword outside 12 to 24 fails here with rtn left at the 0.0 set above.
                default:
                    {
                        retVal = false;
                        break;
                    }
            }

            return retVal;
        }


        /// <summary>
        /// Convert middle tier values to bridge layer values for IF Bandwidth
        /// </summary>
        /// <param name="inVal"></param>
        /// <returns></returns>
        public static uint ConvertMTIFBWToInt(IFBWEnum inVal, NIVNAProduct productName)
        {
            // rtn is the keyword returned to the caller. retVal only records whether some table
            // matched and is never returned. Every shared case sets both, so the default branch is
            // reached with retVal still false.
            uint rtn = 0;
            bool retVal = false;

            // The eight shared IFBWEnum members map to keywords 0 to 7 in the order
            // GetAppropriateIFBWVal reads them. For example, IFBW_3000 gives 5, and keyword 5
            // gives 3000.0 Hz.
            switch (inVal)
            {
                case IFBWEnum.IFBW_10:
                    {
                        rtn = 0;
                        retVal = true;
                        break;
                    }
                case IFBWEnum.IFBW_30:
                    {
                        rtn = 1;
                        retVal = true;
                        break;
                    }
                case IFBWEnum.IFBW_100:
                    {
                        rtn = 2;
                        retVal = true;
                        break;
                    }
                case IFBWEnum.IFBW_300:
                    {
                        retVal = true;
                        rtn = 3;
                        break;
                    }
                case IFBWEnum.IFBW_1000:
                    {
                        retVal = true;
                        rtn = 4;
                        break;
                    }
                case IFBWEnum.IFBW_3000:
                    {
                        retVal = true;
                        rtn = 5;
                        break;
                    }
                case IFBWEnum.IFBW_10000:
                    {
                        retVal = true;
                        rtn = 6;
                        break;
                    }
                case IFBWEnum.IFBW_30000:
                    {
                        retVal = true;
                        rtn = 7;
                        break;
                    }
                default:
                    {
                        // retVal is false on arrival here. On Krakatoa the extended table is
                        // tried. Any member it cannot place, and every extended member on other
                        // products, is encoded as 1022. For example, IFBW_500 gives 14 on Krakatoa
                        // and 1022 on any other product.
                        if (!retVal)
                        {
                            if (productName == NIVNAProduct.Krakatoa)
                            {
                                retVal = ConvertMTIFBWToIntExtendedK(inVal, ref rtn);
                                if (!retVal)
                                {
                                    // The helper writes 4 into rtn when it fails, and this line
                                    // replaces that with 1022, so the helper's own fallback never
                                    // reaches the caller.
                                    rtn = 1022;
                                }
                            }
                            else
                            {
                                rtn = 1022;
                            }
                        }
                        break;
                    }
            }
            return rtn;
        }

        /// <summary>
        /// Convert ext values
        /// </summary>
        /// <param name="inVal"></param>
        /// <param name="rtn"></param>
        /// <returns></returns>
        private static bool ConvertMTIFBWToIntExtendedK(IFBWEnum inVal, ref uint rtn)
        {
            // retVal is set true by each matched case. rtn is written only through the ref
            // parameter, so the caller's variable is what changes.
            bool retVal = false;
            // Keywords 12 to 24 in the same order as GetAppropriateIFBWValExtendedK: IFBW_50 gives
            // 12, IFBW_70 gives 13, and so on up to IFBW_1000K at 24. Each extended value
            // therefore round-trips on Krakatoa.
            switch (inVal)
            {
                case IFBWEnum.IFBW_50:
                    {
                        retVal = true;
                        rtn = 12;
                        break;
                    }
                case IFBWEnum.IFBW_70:
                    {
                        retVal = true;
                        rtn = 13;
                        break;
                    }
                case IFBWEnum.IFBW_500:
                    {
                        retVal = true;
                        rtn = 14;
                        break;
                    }
                case IFBWEnum.IFBW_700:
                    {
                        retVal = true;
                        rtn = 15;
                        break;
                    }
                case IFBWEnum.IFBW_5K:
                    {
                        retVal = true;
                        rtn = 16;
                        break;
                    }
                case IFBWEnum.IFBW_7K:
                    {
                        retVal = true;
                        rtn = 17;
                        break;
                    }
                case IFBWEnum.IFBW_50K:
                    {
                        retVal = true;
                        rtn = 18;
                        break;
                    }
                case IFBWEnum.IFBW_70K:
                    {
                        retVal = true;
                        rtn = 19;
                        break;
                    }
                case IFBWEnum.IFBW_100K:
                    {
                        retVal = true;
                        rtn = 20;
                        break;
                    }
                case IFBWEnum.IFBW_300K:
                    {
                        retVal = true;
                        rtn = 21;
                        break;
                    }
                case IFBWEnum.IFBW_500K:
                    {
                        retVal = true;
                        rtn = 22;
                        break;
                    }
                case IFBWEnum.IFBW_700K:
                    {
                        retVal = true;
                        rtn = 23;
                        break;
                    }
                case IFBWEnum.IFBW_1000K:
                    {
                        retVal = true;
                        rtn = 24;
                        break;
                    }
                default:
                    {
                        // On a miss rtn becomes 4, the 1000 Hz keyword, and false is returned. The
                        // only caller, ConvertMTIFBWToInt, then overwrites it with 1022.
                        rtn = 4;
                        break;
                    }
            }

            return retVal;
        }


        /// <summary>
        /// Convert Integer to Enum for Averaging type
        /// </summary>
        /// <param name="inVal">Integer keyword value from SessionConstants</param>
        /// <param name="rtn">Converted value</param>
        /// <returns>True if conversion successful</returns>
        public static bool GetAppropriateAveragingType(uint inVal, ref AveragingTypeEnum rtn)
        {
            // rtn is preset to FactorNFrequency, the keyword 1 value, so a rejected keyword leaves
            // that value alongside false.
            bool retVal = true;
            rtn = AveragingTypeEnum.FactorNFrequency;

            // Only two keywords exist: 0 selects FactorNPoint and 1 selects FactorNFrequency. Any
            // other number, such as 2, fails.
            switch (inVal)
            {
                case 0:
                    {
                        rtn = AveragingTypeEnum.FactorNPoint;
                        break;
                    }
                case 1:
                    {
                        rtn = AveragingTypeEnum.FactorNFrequency;
                        break;
                    }
                // No write to rtn happens here, so the FactorNFrequency preset is what the caller
                // sees on failure.
                default:
                    {
                        retVal = false;
                        break;
                    }
            }
            return retVal;
        }

        /// <summary>
        /// Convert Middle tier values to bridge layer values for Averaging type
        /// </summary>
        /// <param name="inVal">Middle tier enumertaed value</param>
        /// <returns>integer keyword value from SessionConstants</returns>
        public static uint ConvertMTAveragingTypeToInt(AveragingTypeEnum inVal)
        {
            // Inverse of GetAppropriateAveragingType for its two members.
            uint rtn = 0;

            switch (inVal)
            {
                case AveragingTypeEnum.FactorNPoint:
                    {
                        rtn = 0;
                        break;
                    }
                case AveragingTypeEnum.FactorNFrequency:
                    {
                        rtn = 1;
                        break;
                    }
                // Other enum values become 3, a keyword that GetAppropriateAveragingType rejects,
                // so such a value fails if it is converted back.
                default:
                    {
                        rtn = 3;
                        break;
                    }
            }
            return rtn;
        }

       
        /// <summary>
        /// Convert Integer to Enum for Cal Type
        /// </summary>
        /// <param name="inVal">Integer keyword value from SessionConstants</param>
        /// <param name="rtn">Converted value</param>
        /// <returns>True if conversion successful</returns>
        public static bool GetAppropriateCalType(uint inVal, NIVNAProduct productName, ref CalType rtn)
        {
            // rtn is preset to Full2Port. On Krakatoa the extended helper presets it again to
            // FullRespPort, so after a failed call the value left in rtn depends on the product.
            bool retVal = true;
            rtn = CalType.Full2Port;

            // Keywords 0 to 3 are shared by every product: Full2Port, SOLTUsing1Port,
            // SOLTUsing2Port and None. ConvertMTCalTypeToInt uses the same numbers in reverse.
            switch (inVal)
            {
                case 0:
                    {
                        rtn = CalType.Full2Port;
                        break;
                    }
                case 1:
                    {
                        rtn = CalType.SOLTUsing1Port;
                        break;
                    }
                case 2:
                    {
                        rtn = CalType.SOLTUsing2Port;
                        break;
                    }
                case 3:
                    {
                        rtn = CalType.None;
                        break;
                    }
                // Keywords 4 and above reach this branch. Whether they fail depends on the product
                // check that follows the switch.
                default:
                    {
                        retVal = false;
                        break;
                    }
             }

            // The Krakatoa table is tried only when the shared switch failed, so a shared keyword
            // never reaches it. For example, keyword 6 gives SOLR and true on Krakatoa, while any
            // other product returns false with rtn still Full2Port.
            if (!retVal)
            {
                if (productName == NIVNAProduct.Krakatoa)
                {
                    retVal = GetAppropriateCalTypeExtendedK(inVal, ref rtn);
                }
            }

             return retVal;
        }


        /// <summary>
        /// Convert Integer to Enum for Cal Type for extended K
        /// </summary>
        /// <param name="inVal"></param>
        /// <param name="rtn"></param>
        /// <returns></returns>
        private static bool GetAppropriateCalTypeExtendedK(uint inVal, ref CalType rtn)
        {
            // Reached only from GetAppropriateCalType, for Krakatoa, after keywords 0 to 3 missed.
            // Keywords 4 to 9 map to FullRespPort, TRLLine, SOLR, TRLReflect, TOM3 and
            // TOMDirectivity, mirroring ConvertMTCalTypeToIntExtendedK.
            bool retVal = true;
            rtn = CalType.FullRespPort;

            switch (inVal)
            {
                case 4:
                    {
                        rtn = CalType.FullRespPort;
                        break;
                    }
                case 5:
                    {
                        rtn = CalType.TRLLine;
                        break;
                    }
                case 6:
                    {
                        rtn = CalType.SOLR;
                        break;
                    }
                case 7:
                    {
                        rtn = CalType.TRLReflect;
                        break;
                    }
                case 8:
                    {
                        rtn = CalType.TOM3;
                        break;
                    }
                case 9:
                    {
                        rtn = CalType.TOMDirectivity;
                        break;
                    }
                // Keyword 10 and above fail here, leaving rtn at the FullRespPort preset.
                default:
                    {
                        retVal = false;
                        break;
                    }
            }
            return retVal;
        }

        /// <summary>
        /// Convert Port Number
        /// </summary>
        /// <param name="inVal"></param>
        /// <param name="rtn"></param>
        /// <returns></returns>
        public static bool GetAppropriatePortNumberEnum(uint inVal, ref PortNumberEnum rtn)
        {
            // rtn is preset to PortNumberEnum.Invalid, so a rejected keyword such as 0 or 3 leaves
            // Invalid alongside false. Port keywords start at 1.
            bool retVal = true;
            rtn = PortNumberEnum.Invalid;
            switch(inVal)
            {
                case 1:
                    {
                        rtn = PortNumberEnum.Port1;
                        break;
                    }
                case 2:
                    {
                        rtn = PortNumberEnum.Port2;
                        break;
                    }
                default:
                    {
                        retVal = false;
                        break;
                    }
            }

            return retVal;
        }

        /// <summary>
        /// Convert middle tier cal type to keyword value
        /// </summary>
        /// <param name="inVal">middle tier cal type</param>
        /// <param name="productName"></param>
        /// <returns>keyword value</returns>
        public static uint ConvertMTCalTypeToInt(CalType inVal, NIVNAProduct productName)
        {
            // keyword is an int so that the helper's -1 can mark a miss. rtn is what callers
            // receive.
            uint rtn = 0;
            int keyword = -1;

            // Shared CalType members give 0 to 3 regardless of product. Each case sets keyword
            // first and then copies it into rtn.
            switch (inVal)
            {
                case CalType.Full2Port:
                    {
                        keyword = 0;
                        rtn = (uint)keyword;
                        break;
                    }
                case CalType.SOLTUsing1Port:
                    {
                        keyword = 1;
                        rtn = (uint)keyword;
                        break;
                    }
                case CalType.SOLTUsing2Port:
                    {
                        keyword = 2;
                        rtn = (uint)keyword;
                        break;
                    }
                case CalType.None:
                    {
                        keyword = 3;
                        rtn = (uint)keyword;
                        break;
                    }
                default:
                    {
                        // keyword is still -1 in this branch. On Krakatoa the extended helper
                        // supplies 4 to 9, and its -1 becomes 1022. On other products every
                        // remaining member becomes 1022. For example, TRLLine gives 5 on Krakatoa
                        // and 1022 on any other product.
                        if (keyword == -1)
                        {
                            if (productName == NIVNAProduct.Krakatoa)
                            {
                                keyword = ConvertMTCalTypeToIntExtendedK(inVal);
                                rtn = (keyword == -1) ? 1022 : (uint)keyword;
                            }
                            else
                            {
                                rtn = 1022;
                            }
                        }
                        break;
                    }
            }
            return rtn;
        }

        /// <summary>
        /// Convert middle tier cal type to keyword value for extended K
        /// </summary>
        /// <param name="inVal"></param>
        /// <returns>keyword value or -1 when not supported</returns>
        private static int ConvertMTCalTypeToIntExtendedK(CalType inVal)
        {
            // Returns -1 instead of a success flag, so ConvertMTCalTypeToInt can tell a miss from
            // a real keyword. The default assignment repeats the initial -1.
            int rtn = -1;

            switch (inVal)
            {
                case CalType.FullRespPort:
                    {
                        rtn = 4;
                        break;
                    }
                case CalType.TRLLine:
                    {
                        rtn = 5;
                        break;
                    }
                case CalType.SOLR:
                    {
                        rtn = 6;
                        break;
                    }
                case CalType.TRLReflect:
                    {
                        rtn = 7;
                        break;
                    }
                case CalType.TOM3:
                    {
                        rtn = 8;
                        break;
                    }
                case CalType.TOMDirectivity:
                    {
                        rtn = 9;
                        break;
                    }
                default:
                    {
                        rtn = -1;
                        break;
                    }
            }
            return rtn;
        }


        /// <summary>
        /// Convert Integer to Enum for Autocal thru type
        /// </summary>
        /// <param name="inVal">Integer keyword value from SessionConstants</param>
        /// <param name="rtn">Converted value</param>
        /// <returns>True if conversion successful</returns>
        public static bool GetAppropriateAutocalThruType(uint inVal, ref TrueReciprocal rtn)
        {
            // rtn is preset to Reciprocal, so a rejected keyword leaves Reciprocal with false.
            bool retVal = true;
            rtn = TrueReciprocal.Reciprocal;

            // Keyword 0 is TrueThrough and 1 is Reciprocal. ConvertMTAutocalThruTypeToInt uses the
            // same pair.
            switch (inVal)
            {
                case 0:
                    {
                        rtn = TrueReciprocal.TrueThrough;
                        break;
                    }
                case 1:
                    {
                        rtn = TrueReciprocal.Reciprocal;
                        break;
                    }
                default:
                    {
                        retVal = false;
                        break;
                    }
            }

            return retVal;
        }

        /// <summary>
        /// Convert middle tier value to bridge layer
        /// </summary>
        /// <param name="inVal">Keyword constant</param>
        /// <returns>middle tier value</returns>
        public static uint ConvertMTAutocalThruTypeToInt(TrueReciprocal inVal)
        {
            // Unknown enum values fall to 0, the TrueThrough keyword. The forward method's preset
            // for bad input is Reciprocal, so the two fallbacks point at different members.
            uint retVal = 0;

            switch (inVal)
            {
                case TrueReciprocal.TrueThrough:
                    {
                        retVal = 0;
                        break;
                    }
                case TrueReciprocal.Reciprocal:
                    {
                        retVal = 1;
                        break;
                    }
                default:
                    {
                        retVal = 0;
                        break;
                    }
            }

            return retVal;
        }

        /// <summary>
        /// Convert Integer to Enum for Hold State
        /// </summary>
        /// <param name="inVal">Integer keyword value from SessionConstants</param>
        /// <param name="rtn">Converted value</param>
        /// <returns>True if conversion successful</returns>
        public static bool GetAppropriateHoldState(uint inVal, ref HoldFunctionEnum rtn)
        {
            // rtn is preset to SINGLE, matching the reverse method's fallback keyword 1.
            bool retVal = true;
            rtn = HoldFunctionEnum.SINGLE;

            // Keywords 0, 1 and 2 select CONTINUOUS, SINGLE and GROUP.
            switch (inVal)
            {
                case 0:
                    {
                        rtn = HoldFunctionEnum.CONTINUOUS;
                        break;
                    }
                case 1:
                    {
                        rtn = HoldFunctionEnum.SINGLE;
                        break;
                    }
                case 2:
                    {
                        rtn = HoldFunctionEnum.GROUP;
                        break;
                    }
                default:
                    {
                        retVal = false;
                        break;
                    }
            }

            return retVal;
        }

        /// <summary>
        /// Convert middle tier value to bridge layer
        /// </summary>
        /// <param name="inVal">Keyword constant</param>
        /// <returns>middle tier value</returns>
        public static uint ConvertMTHoldStateToInt(HoldFunctionEnum inVal)
        {
            // Inverse of GetAppropriateHoldState. An unknown value becomes 1, so it reads back as
            // SINGLE.
            uint retVal = 0;

            switch (inVal)
            {
                case HoldFunctionEnum.CONTINUOUS:
                    {
                        retVal = 0;
                        break;
                    }
                case HoldFunctionEnum.SINGLE:
                    {
                        retVal = 1;
                        break;
                    }
                case HoldFunctionEnum.GROUP:
                    {
                        retVal = 2;
                        break;
                    }
                default:
                    {
                        retVal = 1;
                        break;
                    }
            }

            return retVal;
        }

        /// <summary>
        /// Convert Integer to Enum for MarkerEnum
        /// </summary>
        /// <param name="inVal">Integer keyword value from SessionConstants</param>
        /// <param name="rtn">Converted value</param>
        /// <returns>True if conversion successful</returns>
        public static bool GetAppropriateMarkerNum(uint inVal, ref MarkerEnum rtn)
        {
            // Marker keywords start at 1, like trace keywords: 1 to 6 succeed, while 0 and 7 fail
            // with rtn left at Marker1.
            bool retVal = true;
            rtn = MarkerEnum.Marker1;

            switch (inVal)
            {
                case 1:
                    {
                        rtn = MarkerEnum.Marker1;
                        break;
                    }
                case 2:
                    {
                        rtn = MarkerEnum.Marker2;
                        break;
                    }
                case 3:
                    {
                        rtn = MarkerEnum.Marker3;
                        break;
                    }
                case 4:
                    {
                        rtn = MarkerEnum.Marker4;
                        break;
                    }
                case 5:
                    {
                        rtn = MarkerEnum.Marker5;
                        break;
                    }
                case 6:
                    {
                        rtn = MarkerEnum.Marker6;
                        break;
                    }
                default:
                    {
                        retVal = false;
                        break;
                    }
            }

            return retVal;

        }

        /// <summary>
        /// Convert middle tier value to bridge layer
        /// </summary>
        /// <param name="inVal">Keyword constant</param>
        /// <returns>middle tier value</returns>
        public static uint ConvertMTMarkerNumToInt(MarkerEnum inVal)
        {
            // Inverse of GetAppropriateMarkerNum. The initial 0 is never returned, because each
            // branch assigns retVal.
            uint retVal = 0;

            switch (inVal)
            {
                case MarkerEnum.Marker1:
                    {
                        retVal = 1;
                        break;
                    }
                case MarkerEnum.Marker2:
                    {
                        retVal = 2;
                        break;
                    }
                case MarkerEnum.Marker3:
                    {
                        retVal = 3;
                        break;
                    }
                case MarkerEnum.Marker4:
                    {
                        retVal = 4;
                        break;
                    }
                case MarkerEnum.Marker5:
                    {
                        retVal = 5;
                        break;
                    }
                case MarkerEnum.Marker6:
                    {
                        retVal = 6;
                        break;
                    }
                // An unknown member becomes 1, which reads back as Marker1, the same enum the
                // forward method presets.
                default:
                    {
                        retVal = 1;
                        break;
                    }
            }

            return retVal;
        }

        /// <summary>
        /// Convert Integer to Enum for Marker Search
        /// </summary>
        /// <param name="inVal">Integer keyword value from SessionConstants</param>
        /// <param name="rtn">Converted value</param>
        /// <returns>True if conversion successful</returns>
        public static bool GetAppropriateMarkerSearchType(uint inVal, ref MarkerSearchType rtn)
        {
            // rtn is preset to MeanSearch, the keyword 0 value.
            bool retVal = true;
            rtn = MarkerSearchType.MeanSearch;

            // Keywords 0 to 3 are MeanSearch, MinSearch, MaxSearch and TargSearch, the same order
            // ConvertMTMarkerSearchTypeToInt writes.
            switch (inVal)
            {
                case 0:
                    {
                        rtn = MarkerSearchType.MeanSearch;
                        break;
                    }
                case 1:
                    {
                        rtn = MarkerSearchType.MinSearch;
                        break;
                    }
                case 2:
                    {
                        rtn = MarkerSearchType.MaxSearch;
                        break;
                    }
                case 3:
                    {
                        rtn = MarkerSearchType.TargSearch;
                        break;
                    }
                default:
                    {
                        retVal = false;
                        break;
                    }
            }

            return retVal;

        }

        /// <summary>
        /// Convert middle tier value to bridge layer
        /// </summary>
        /// <param name="inVal">Keyword constant</param>
        /// <returns>middle tier value</returns>
        public static uint ConvertMTMarkerSearchTypeToInt(MarkerSearchType inVal)
        {
            // Inverse of GetAppropriateMarkerSearchType. An unknown member is encoded as 0 and so
            // reads back as MeanSearch.
            uint retVal = 0;

            switch (inVal)
            {
                case MarkerSearchType.MeanSearch:
                    {
                        retVal = 0;
                        break;
                    }
                case MarkerSearchType.MinSearch:
                    {
                        retVal = 1;
                        break;
                    }
                case MarkerSearchType.MaxSearch:
                    {
                        retVal = 2;
                        break;
                    }
                case MarkerSearchType.TargSearch:
                    {
                        retVal = 3;
                        break;
                    }
                default:
                    {
                        retVal = 0;
                        break;
                    }
            }

            return retVal;
        }

        /// <summary>
        /// Convert from keyword value to Transition Polarity for markers
        /// </summary>
        /// <param name="inVal">From SessionConstants</param>
        /// <param name="rtn">Converted value</param>
        /// <returns></returns>
        public static bool GetAppropriateMarkerPolarityType(uint inVal, ref TransitionEnum rtn)
        {
            // rtn is preset to Both, which is keyword 2, so a failed call leaves Both rather than
            // the keyword 0 value Positive.
            bool retVal = true;
            rtn = TransitionEnum.Both;

            // Keywords: 0 Positive, 1 Negative, 2 Both.
            switch (inVal)
            {
                case 0:
                    {
                        rtn = TransitionEnum.Positive;
                        break;
                    }
                case 1:
                    {
                        rtn = TransitionEnum.Negative;
                        break;
                    }
                case 2:
                    {
                        rtn = TransitionEnum.Both;
                        break;
                    }

                default:
                    {
                        retVal = false;
                        break;
                    }
            }
            return retVal;
        }

        /// <summary>
        /// Convert from transition to keyword constant
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public static uint ConvertMarkerPolarityToUint32(TransitionEnum type)
        {
            // This switch has no default. A TransitionEnum value outside the three cases keeps
            // retVal at 0 and is encoded as the Positive keyword.
            uint retVal = 0;

            switch (type)
            {
                case TransitionEnum.Positive:
                    {
                        retVal = 0;
                        break;
                    }
                case TransitionEnum.Negative:
                    {
                        retVal = 1;
                        break;
                    }
                case TransitionEnum.Both:
                    {
                        retVal = 2;
                        break;
                    }
            }
            return retVal;
        }

        /// <summary>
        /// Convert from keyword value to TyepEnum
        /// </summary>
        /// <param name="inVal">from SessionConstants</param>
        /// <param name="rtn">Converted value</param>
        /// <returns></returns>
        public static bool GetAppropriateLimitTestingType(uint inVal, ref LimitTestType rtn)
        {
            // rtn is preset to BothLimits, keyword 0, so a failed call and keyword 0 leave the
            // same enum. Only the return value separates them.
            bool retVal = true;
            rtn = LimitTestType.BothLimits;

            // Keywords: 0 BothLimits, 1 UpperLimit, 2 LowerLimit.
            switch (inVal)
            {
                case 0:
                    {
                        rtn = LimitTestType.BothLimits;
                        break;
                    }
                case 1:
                    {
                        rtn = LimitTestType.UpperLimit;
                        break;
                    }
                case 2:
                    {
                        rtn = LimitTestType.LowerLimit;
                        break;
                    }
                default:
                    {
                        retVal = false;
                        break;
                    }
            }
            return retVal;
        }

        /// <summary>
        /// Convert from limit test type to keyword value
        /// </summary>
        /// <param name="type">type enum at middle tier</param>
        /// <returns>uint with keyword constant</returns>
        public static uint ConvertLimitTestTypeToUint32(LimitTestType type)
        {
            // Inverse of GetAppropriateLimitTestingType. An unknown member is encoded as 0, which
            // reads back as BothLimits.
            uint retVal = 0;

            switch (type)
            {
                case LimitTestType.BothLimits:
                    {
                        retVal = 0;
                        break;
                    }
                case LimitTestType.UpperLimit:
                    {
                        retVal = 1;
                        break;
                    }
                case LimitTestType.LowerLimit:
                    {
                        retVal = 2;
                        break;
                    }
                default:
                    {
                        retVal = 0;
                        break;
                    }
            }
            return retVal;
        }

        /// <summary>
        /// Convert from keyword value to enum
        /// </summary>
        /// <param name="inVal">from SessionConstants</param>
        /// <param name="rtn">Converted value</param>
        /// <returns></returns>
        public static bool GetAppropriateTenMHzReference(uint inVal, ref TenMHzReference rtn)
        {
            // rtn is preset to Internal, the keyword 0 value.
            bool retVal = true;
            rtn = TenMHzReference.Internal;

            // Keywords 0, 1 and 2 are Internal, External and NoExternal. The HundredMHzReference
            // methods below use the same three numbers for their own enum.
            switch (inVal)
            {
                case 0:
                    {
                        rtn = TenMHzReference.Internal;
                        break;
                    }
                case 1:
                    {
                        rtn = TenMHzReference.External;
                        break;
                    }
                case 2:
                    {
                        rtn = TenMHzReference.NoExternal;
                        break;
                    }
                default:
                    {
                        retVal = false;
                        break;
                    }
            }
            return retVal;
        }

        /// <summary>
        /// Convert from Enum for TenMHzReference to keyword / unsigned value
        /// </summary>
        /// <param name="inVal"></param>
        /// <returns></returns>
        public static uint ConvertMTTenMhzReferenceToInt(TenMHzReference inVal)
        {
            // No default branch: any other TenMHzReference value keeps retVal at 0 and becomes the
            // Internal keyword.
            uint retVal = 0;

            switch (inVal)
            {
                case TenMHzReference.Internal:
                    {
                        retVal = 0;
                        break;
                    }
                case TenMHzReference.External:
                    {
                        retVal = 1;
                        break;
                    }
                case TenMHzReference.NoExternal:
                    {
                        retVal = 2;
                        break;
                    }
            }
            return retVal;
        }

        /// <summary>
        /// Convert from Enum for HundredMHzReference to keyword / unsigned value
        /// </summary>
        /// <param name="inVal"></param>
        /// <returns></returns>
        public static uint ConvertMTHundredMHzReferenceToInt(HundredMHzReference inVal)
        {
            // Same scheme as ConvertMTTenMhzReferenceToInt, but for the separate
            // HundredMHzReference enum. Unmatched values also give 0.
            uint retVal = 0;

            switch (inVal)
            {
                case HundredMHzReference.Internal:
                    {
                        retVal = 0;
                        break;
                    }
                case HundredMHzReference.External:
                    {
                        retVal = 1;
                        break;
                    }
                case HundredMHzReference.NoExternal:
                    {
                        retVal = 2;
                        break;
                    }
            }
            return retVal;
        }

        /// <summary>
        /// Convert from keyword value to enum used for hundredMHzReference
        /// </summary>
        /// <param name="inVal">from SessionConstants</param>
        /// <param name="rtn">Converted value</param>
        /// <returns></returns>
        public static bool GetAppropriateHundredMHzReference(uint inVal, ref HundredMHzReference rtn)
        {
            // rtn is preset to Internal. Keywords 0 to 2 give Internal, External and NoExternal,
            // and anything else fails.
            bool retVal = true;
            rtn = HundredMHzReference.Internal;

            switch (inVal)
            {
                case 0:
                    {
                        rtn = HundredMHzReference.Internal;
                        break;
                    }
                case 1:
                    {
                        rtn = HundredMHzReference.External;
                        break;
                    }
                case 2:
                    {
                        rtn = HundredMHzReference.NoExternal;
                        break;
                    }
                default:
                    {
                        retVal = false;
                        break;
                    }
            }
            return retVal;
        }

        /// <summary>
        /// Convert from keyword value to enum used for trigger mode
        /// </summary>
        /// <param name="inVal">from SessionConstants</param>
        /// <param name="rtn">Converted value</param>
        /// <returns></returns>
        public static bool GetAppropriateTriggerMode(uint inVal, ref TriggerMode rtn)
        {
            // rtn is preset to TriggerFree, the keyword 0 value. Keywords 1 and 2 give
            // StandardTrigger and ExternalReference.
            bool retVal = true;
            rtn = TriggerMode.TriggerFree;

            switch (inVal)
            {
                case 0:
                    {
                        rtn = TriggerMode.TriggerFree;
                        break;
                    }
                case 1:
                    {
                        rtn = TriggerMode.StandardTrigger;
                        break;
                    }
                case 2:
                    {
                        rtn = TriggerMode.ExternalReference;
                        break;
                    }
                default:
                    {
                        retVal = false;
                        break;
                    }
            }
            return retVal;
        }

        /// <summary>
        /// Convert from enum for Trigger mode to keyword / unsigned value
        /// </summary>
        /// <param name="inVal"></param>
        /// <returns></returns>
        public static uint ConvertMTTriggerModeToInt(TriggerMode inVal)
        {
            // No default: an unmatched TriggerMode keeps 0 and reads back as TriggerFree.
            uint retVal = 0;

            switch (inVal)
            {
                case TriggerMode.TriggerFree:
                    {
                        retVal = 0;
                        break;
                    }
                case TriggerMode.StandardTrigger:
                    {
                        retVal = 1;
                        break;
                    }
                case TriggerMode.ExternalReference:
                    {
                        retVal = 2;
                        break;
                    }
            }
            return retVal;
        }

        /// <summary>
        /// Convert from keyword value to enum
        /// </summary>
        /// <param name="inVal">from SessionConstants</param>
        /// <param name="rtn">Converted value</param>
        /// <returns></returns>
        public static bool GetAppropriateBackplaneTriggerLines(uint inVal, ref BackPlaneTriggerLines rtn)
        {
            // Trigger line keywords start at 0: keyword 3 gives TriggerLine3. Anything from 8 up
            // fails with rtn left at TriggerLine0.
            bool retVal = true;
            rtn = BackPlaneTriggerLines.TriggerLine0;

            switch (inVal)
            {
                case 0:
                    {
                        rtn = BackPlaneTriggerLines.TriggerLine0;
                        break;
                    }
                case 1:
                    {
                        rtn = BackPlaneTriggerLines.TriggerLine1;
                        break;
                    }
                case 2:
                    {
                        rtn = BackPlaneTriggerLines.TriggerLine2;
                        break;
                    }
                case 3:
                    {
                        rtn = BackPlaneTriggerLines.TriggerLine3;
                        break;
                    }
                case 4:
                    {
                        rtn = BackPlaneTriggerLines.TriggerLine4;
                        break;
                    }
                case 5:
                    {
                        rtn = BackPlaneTriggerLines.TriggerLine5;
                        break;
                    }
                case 6:
                    {
                        rtn = BackPlaneTriggerLines.TriggerLine6;
                        break;
                    }
                case 7:
                    {
                        rtn = BackPlaneTriggerLines.TriggerLine7;
                        break;
                    }
                default:
                    {
                        retVal = false;
                        break;
                    }
            }
            return retVal;
        }

        /// <summary>
        /// Convert from enum for backplane trigger lines to keyword / unsigned value
        /// </summary>
        /// <param name="inVal">middle tier enum</param>
        /// <returns></returns>
        public static uint ConvertMTBackplaneTriggerLinesToInt(BackPlaneTriggerLines inVal)
        {
            // Inverse of GetAppropriateBackplaneTriggerLines. An unknown member becomes 0, which
            // reads back as TriggerLine0.
            uint retVal = 0;

            switch (inVal)
            {
                case BackPlaneTriggerLines.TriggerLine0:
                    {
                        retVal = 0;
                        break;
                    }
                case BackPlaneTriggerLines.TriggerLine1:
                    {
                        retVal = 1;
                        break;
                    }
                case BackPlaneTriggerLines.TriggerLine2:
                    {
                        retVal = 2;
                        break;
                    }
                case BackPlaneTriggerLines.TriggerLine3:
                    {
                        retVal = 3;
                        break;
                    }
                case BackPlaneTriggerLines.TriggerLine4:
                    {
                        retVal = 4;
                        break;
                    }
                case BackPlaneTriggerLines.TriggerLine5:
                    {
                        retVal = 5;
                        break;
                    }
                case BackPlaneTriggerLines.TriggerLine6:
                    {
                        retVal = 6;
                        break;
                    }
                case BackPlaneTriggerLines.TriggerLine7:
                    {
                        retVal = 7;
                        break;
                    }
                default:
                    {
                        retVal = 0;
                        break;
                    }

            }
            return retVal;
        }

        /// <summary>
        /// Convert from middle tier param value to bridge layer design constant
        /// </summary>
        /// <param name="type">Middle tier enum</param>
        /// <returns>parameter value</returns>
        public static uint ConvertParamDefineToUint32(ParamDefEnum type)
        {
            // Maps Param1 to Param5 onto keywords 0 to 4, so ParamN becomes N minus 1. Any other
            // member also gives 0, the same as Param1.
            uint rtn = 0;

            switch (type)
            {
                case ParamDefEnum.Param1:
                    {
                        rtn = 0;
                        break;
                    }
                case ParamDefEnum.Param2:
                    {
                        rtn = 1;
                        break;
                    }
                case ParamDefEnum.Param3:
                    {
                        rtn = 2;
                        break;
                    }
                case ParamDefEnum.Param4:
                    {
                        rtn = 3;
                        break;
                    }
                case ParamDefEnum.Param5:
                    {
                        rtn = 4;
                        break;
                    }
                default:
                    {
                        rtn = 0;
                        break;
                    }
            }
            return rtn;
        }

        /// <summary>
        /// Convert from keyword / unsigned value to enum for response types
        /// </summary>
        /// <param name="inVal">from SessionConstants</param>
        /// <returns>Converted value</returns>
        public static bool GetAppropriateResponseType(uint inVal, NIVNAProduct productName, ref ResponseEnum rtn)
        {
            // retVal starts true. The switch below can clear it either in default or, for keywords
            // 3 and 4, when the product is not Krakatoa.
            bool retVal = true;
            rtn = ResponseEnum.MagnitudeAndPhase;

            switch (inVal)
            {
                case 0:
                    {
                        rtn = ResponseEnum.MagnitudeAndPhase;
                        break;
                    }
                case 1:
                    {
                        rtn = ResponseEnum.LogarithmicMagnitude;
                        break;
                    }
                case 2:
                    {
                        rtn = ResponseEnum.Radian;
                        break;
                    }
                // Keywords 3 and 4 write rtn on every product but count as success only on
                // Krakatoa. On another product keyword 3 returns false while rtn holds
                // DecibelAndDegrees, so callers must go by the return value.
                case 3:
                    {
                        rtn = ResponseEnum.DecibelAndDegrees;
                        retVal = productName == NIVNAProduct.Krakatoa;
                        break;
                    }
                case 4:
                    {
                        rtn = ResponseEnum.MagnitudeAndRadians;
                        retVal = productName == NIVNAProduct.Krakatoa;
                        break;
                    }
                // Keyword 5 and above fail here on every product before the Krakatoa check below.
                default:
                    {
                        retVal = false;
                        break;
                    }
            }

            // Krakatoa has more settings
            if (!retVal)
            {
                // On Krakatoa this runs only for keywords outside 0 to 4, since 3 and 4 already
                // succeeded above. The helper accepts only 3 and 4, so here it fails and resets
                // rtn to MagnitudeAndPhase.
                if (productName == NIVNAProduct.Krakatoa)
                {
                    retVal = GetAppropriateResponseTypeExtendedK(inVal, ref rtn);
                }
            }


            return retVal;
        }

        /// <summary>
        /// Convert from keyword / unsigned value to enum for response types for extended k
        /// </summary>
        /// <param name="inVal">from SessionConstants</param>
        /// <returns>Converted value</returns>
        public static bool GetAppropriateResponseTypeExtendedK(uint inVal, ref ResponseEnum rtn)
        {
            // Public, unlike the other extended helpers, so it can be called directly. It accepts
            // only 3 and 4 and presets rtn to MagnitudeAndPhase, so any other keyword leaves that
            // value with false.
            bool retVal = true;
            rtn = ResponseEnum.MagnitudeAndPhase;

            switch (inVal)
            {
                case 3:
                    {
                        rtn = ResponseEnum.DecibelAndDegrees;
                        break;
                    }
                case 4:
                    {
                        rtn = ResponseEnum.MagnitudeAndRadians;
                        break;
                    }
                default:
                    {
                        retVal = false;
                        break;
                    }
            }
            return retVal;
        }


        /// <summary>
        /// Convert middle tier value to bridge layer value
        /// </summary>
        /// <param name="type"></param>
        /// <param name="productName"></param>
        /// <returns></returns>
        public static uint ConvertResponseTypeToUint32(ResponseEnum type, NIVNAProduct productName)
        {
            // rtn has no initial value. Every branch assigns it, which the compiler requires
            // before the return.
            uint rtn;

            // Keywords 0 to 2 are shared by all products, in the order MagnitudeAndPhase,
            // LogarithmicMagnitude, Radian.
            switch (type)
            {
                case ResponseEnum.MagnitudeAndPhase:
                    {
                        rtn = 0;
                        break;
                    }
                case ResponseEnum.LogarithmicMagnitude:
                    {
                        rtn = 1;
                        break;
                    }
                case ResponseEnum.Radian:
                    {
                        rtn = 2;
                        break;
                    }
                default:
                    {
                        // DecibelAndDegrees and MagnitudeAndRadians reach this branch. Only
                        // Krakatoa gives them the keywords 3 and 4. Every other product gets 1022,
                        // and the reverse method refuses 3 and 4 for it as well.
                        if (productName == NIVNAProduct.Krakatoa)
                        {
                            rtn = ConvertResponseTypeToUint32ExtendedK(type);
                        }
                        else
                        {
                            rtn = 1022;
                        }
                        break;
                    }
            }

            return rtn;
        }

        /// <summary>
        /// Convert middle tier value to bridge layer value for k
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        private static uint ConvertResponseTypeToUint32ExtendedK(ResponseEnum type)
        {
            // rtn starts at 1022 and the switch has no default. On Krakatoa, any ResponseEnum
            // value other than the two cases, for example an out-of-range cast, is therefore also
            // encoded as 1022.
            uint rtn = 1022;
            switch (type)
            {
                case ResponseEnum.DecibelAndDegrees:
                    {
                        rtn = 3;
                        break;
                    }
                case ResponseEnum.MagnitudeAndRadians:
                    {
                        rtn = 4;
                        break;
                    }


            }
           return rtn;
        }

        /// <summary>
        /// Convert from keyword / unsigned value to enum for error terms
        /// </summary>
        /// <param name="inVal">from SessionConstants</param>
        /// <returns>Converted value</returns>
        public static bool GetAppropriateErrorTerms(uint inVal, ref ErrorTerms rtn)
        {
            // rtn is preset to Directivity_1, the keyword 0 term.
            bool retVal = true;
            rtn = ErrorTerms.Directivity_1;

            // Keywords 0 to 3 are Directivity, SourceMatch, TransmissionTrackingMatch and
            // ReflectionTrackingMatch with suffix _1, and 4 to 7 are the same four with suffix _2.
            // Keywords 8 to 11 alternate: LoadMatch_1, Isolation_1, LoadMatch_2, Isolation_2.
            switch (inVal)
            {
                case 0:
                    {
                        rtn = ErrorTerms.Directivity_1;
                        break;
                    }
                case 1:
                    {
                        rtn = ErrorTerms.SourceMatch_1;
                        break;
                    }
                case 2:
                    {
                        rtn = ErrorTerms.TransmissionTrackingMatch_1;
                        break;
                    }
                case 3:
                    {
                        rtn = ErrorTerms.ReflectionTrackingMatch_1;
                        break;
                    }
                case 4:
                    {
                        rtn = ErrorTerms.Directivity_2;
                        break;
                    }
                case 5:
                    {
                        rtn = ErrorTerms.SourceMatch_2;
                        break;
                    }
                case 6:
                    {
                        rtn = ErrorTerms.TransmissionTrackingMatch_2;
                        break;
                    }
                case 7:
                    {
                        rtn = ErrorTerms.ReflectionTrackingMatch_2;
                        break;
                    }
                case 8:
                    {
                        rtn = ErrorTerms.LoadMatch_1;
                        break;
                    }
                case 9:
                    {
                        rtn = ErrorTerms.Isolation_1;
                        break;
                    }
                case 10:
                    {
                        rtn = ErrorTerms.LoadMatch_2;
                        break;
                    }
                case 11:
                    {
                        rtn = ErrorTerms.Isolation_2;
                        break;
                    }
                // Keyword 12 and above fail with rtn left at Directivity_1.
                default:
                    {
                        retVal = false;
                        break;
                    }
            }
            return retVal;
        }

        /// <summary>
        /// Convert error term enum to keyword constant
        /// </summary>
        /// <param name="terms">Middle tier enum</param>
        /// <returns>keyword constant</returns>
        public static uint ConvertErrorTermsToUint32(ErrorTerms terms)
        {
            // Inverse of GetAppropriateErrorTerms. Isolation_1, for instance, gives 9, and 9 reads
            // back as Isolation_1. Unknown members become 0, Directivity_1.
            uint retVal = 0;
            switch (terms)
            {
                case ErrorTerms.Directivity_1:
                    {
                        retVal = 0;
                        break;
                    }
                case ErrorTerms.SourceMatch_1:
                    {
                        retVal = 1;
                        break;
                    }
                case ErrorTerms.TransmissionTrackingMatch_1:
                    {
                        retVal = 2;
                        break;
                    }
                case ErrorTerms.ReflectionTrackingMatch_1:
                    {
                        retVal = 3;
                        break;
                    }
                case ErrorTerms.Directivity_2:
                    {
                        retVal = 4;
                        break;
                    }
                case ErrorTerms.SourceMatch_2:
                    {
                        retVal = 5;
                        break;
                    }
                case ErrorTerms.TransmissionTrackingMatch_2:
                    {
                        retVal = 6;
                        break;
                    }
                case ErrorTerms.ReflectionTrackingMatch_2:
                    {
                        retVal = 7;
                        break;
                    }
                case ErrorTerms.LoadMatch_1:
                    {
                        retVal = 8;
                        break;
                    }
                case ErrorTerms.Isolation_1:
                    {
                        retVal = 9;
                        break;
                    }
                case ErrorTerms.LoadMatch_2:
                    {
                        retVal = 10;
                        break;
                    }
                case ErrorTerms.Isolation_2:
                    {
                        retVal = 11;
                        break;
                    }
                default:
                    {
                        retVal = 0;
                        break;
                    }
            }
            return retVal;
        }

        /// <summary>
        /// Convert from keyword / unsigned value to enum for SXP File Type
        /// </summary>
        /// <param name="type">from SessionConstants</param>
        /// <returns>Converted value</returns>
        public static bool GetAppropriateSXPFileType(uint type, ref SXPFileType rtn)
        {
            // rtn is preset to State. Keyword 0 is State, 1 is Data, and all others fail.
            bool retVal = true;
            rtn = SXPFileType.State;

            switch (type)
            {
                case 0:
                    {
                        rtn = SXPFileType.State;
                        break;
                    }
                case 1:
                    {
                        rtn = SXPFileType.Data;
                        break;
                    }
                default:
                    {
                        retVal = false;
                        break;
                    }
            }
            return retVal;
        }

        /// <summary>
        /// Convert to unsigned constant
        /// </summary>
        /// <param name="inVal">Middle tier enum</param>
        /// <returns>keyword constant</returns>
        public static uint ConvertMTSxpFileTypeToInt(SXPFileType inVal)
        {
            // rtn is left unassigned until the switch. The default gives 1, the Data keyword,
            // whereas GetAppropriateSXPFileType falls back to State.
            uint rtn;
            switch (inVal)
            {
                case SXPFileType.Data:
                    {
                        rtn = 1;
                        break;
                    }
                case SXPFileType.State:
                    {
                        rtn = 0;
                        break;
                    }
                default:
                    {
                        rtn = 1;
                        break;
                    }
            }
            return rtn;
        }

        /// <summary>
        /// Convert from keyword / unsigned value to enum for math operations
        /// </summary>
        /// <param name="op">from SessionConstants</param>
        /// <returns>Converted value</returns>
        public static bool GetAppropriateMathOpEnum(uint op, ref MathOperationEnum rtn)
        {
            // rtn is preset to MathOpNONE, which is keyword 3, not 0. Keyword 0 selects MathOpADD.
            bool retVal = true;
            rtn = MathOperationEnum.MathOpNONE;

            // Keywords: 0 add, 1 subtract, 2 multiply, 3 none. ConvertMTMathOperationToUint32
            // writes the same numbers.
            switch (op)
            {
                case 0:
                    {
                        rtn = MathOperationEnum.MathOpADD;
                        break;
                    }
                case 1:
                    {
                        rtn = MathOperationEnum.MathOpSUBT;
                        break;
                    }
                case 2:
                    {
                        rtn = MathOperationEnum.MathOpMULT;
                        break;
                    }
                case 3:
                    {
                        rtn = MathOperationEnum.MathOpNONE;
                        break;
                    }
                default:
                    {
                        retVal = false;
                        break;
                    }
            }
            return retVal;
        }

        /// <summary>
        /// Convert from model math value to bridge layer unit 32
        /// </summary>
        /// <param name="op">middle tier math operation</param>
        /// <returns>value from SessionConstants</returns>
        public static uint ConvertMTMathOperationToUint32(MathOperationEnum op)
        {
            // Inverse of GetAppropriateMathOpEnum. Unknown members are encoded as 3, so they read
            // back as MathOpNONE, the same enum the forward method presets.
            uint rtn = 0;

            switch (op)
            {
                case MathOperationEnum.MathOpADD:
                    {
                        rtn = 0;
                        break;
                    }
                case MathOperationEnum.MathOpSUBT:
                    {
                        rtn = 1;
                        break;
                    }
                case MathOperationEnum.MathOpMULT:
                    {
                        rtn = 2;
                        break;
                    }
                case MathOperationEnum.MathOpNONE:
                    {
                        rtn = 3;
                        break;
                    }
                default:
                    {
                        rtn = 3;
                        break;
                    }
            }
            return rtn;
        }

        /// <summary>
        /// Convert from keyword / unsigned value to enum for ViewTrace types
        /// </summary>
        /// <param name="type">from SessionConstants</param>
        /// <returns>Converted value</returns>
        public static bool GetAppropriateViewTraceModeEnum(uint type, ref ViewTraceEnum rtn)
        {
            // rtn is preset to VIEW_TRAC_1 although keyword 0 maps to VIEW_TRAC_NONE, so a failed
            // call leaves trace 1 in rtn.
            bool retVal = true;
            rtn = ViewTraceEnum.VIEW_TRAC_1;

            // Keyword 0 means no trace, and 1 to 4 select VIEW_TRAC_1 to VIEW_TRAC_4, so keyword N
            // picks trace N.
            switch (type)
            {
                case 0:
                    {
                        rtn = ViewTraceEnum.VIEW_TRAC_NONE;
                        break;
                    }
                case 1:
                    {
                        rtn = ViewTraceEnum.VIEW_TRAC_1;
                        break;
                    }
                case 2:
                    {
                        rtn = ViewTraceEnum.VIEW_TRAC_2;
                        break;
                    }
                case 3:
                    {
                        rtn = ViewTraceEnum.VIEW_TRAC_3;
                        break;
                    }
                case 4:
                    {
                        rtn = ViewTraceEnum.VIEW_TRAC_4;
                        break;
                    }
                default:
                    {
                        retVal = false;
                        break;
                    }
            }
            return retVal;
        }

        /// <summary>
        /// Convert from enum for ViewTrace types to keyword / unsigned value
        /// </summary>
        /// <param name="type">middle tier enum</param>
        /// <returns>Converted value</returns>
        public static uint ConvertMTViewTraceModeToUint32(ViewTraceEnum type)
        {
            // An unknown member becomes 4 and reads back as VIEW_TRAC_4, not as the forward
            // method's preset VIEW_TRAC_1.
            uint retVal = 0;

            switch (type)
            {
                case ViewTraceEnum.VIEW_TRAC_NONE:
                    {
                        retVal = 0;
                        break;
                    }
                case ViewTraceEnum.VIEW_TRAC_1:
                    {
                        retVal = 1;
                        break;
                    }
                case ViewTraceEnum.VIEW_TRAC_2:
                    {
                        retVal = 2;
                        break;
                    }
                case ViewTraceEnum.VIEW_TRAC_3:
                    {
                        retVal = 3;
                        break;
                    }
                case ViewTraceEnum.VIEW_TRAC_4:
                    {
                        retVal = 4;
                        break;
                    }
                default:
                    {
                        retVal = 4;
                        break;
                    }
            }
            return retVal;
        }

        /// <summary>
        /// Convert from keyword / unsigned value to enum for time domain types
        /// </summary>
        /// <param name="type">from SessionConstants</param>
        /// <returns>Converted value</returns>
        public static bool GetAppropriateTimeDomainTypeEnum(uint type, ref TDModeEnum rtn)
        {
            // rtn is preset to Low_Pass_Impluse, keyword 0.
            bool retVal = true;
            rtn = TDModeEnum.Low_Pass_Impluse;

            // Keywords 0 to 2 pick Low_Pass_Impluse, Low_Pass_Step and Band_Pass, and 3 picks
            // NotTimeDomain. The reverse method uses the same numbering.
            switch (type)
            {
                case 0:
                    {
                        rtn = TDModeEnum.Low_Pass_Impluse;
                        break;
                    }
                case 1:
                    {
                        rtn = TDModeEnum.Low_Pass_Step;
                        break;
                    }
                case 2:
                    {
                        rtn = TDModeEnum.Band_Pass;
                        break;
                    }
                case 3:
                    {
                        rtn = TDModeEnum.NotTimeDomain;
                        break;
                    }
                default:
                    {
                        retVal = false;
                        break;
                    }
            }
            return retVal;
        }


        /// <summary>
        /// Convert from middle tier time domain type to bridge layer value
        /// </summary>
        /// <param name="enumTimeDomainType">middle tier time domain type</param>
        /// <returns>value from SessionConstants</returns>
        public static uint ConvertMTTimeDomainTypeToUint32(TDModeEnum enumTimeDomainType)
        {
            // Inverse of GetAppropriateTimeDomainTypeEnum. Unknown members become 0, so they read
            // back as Low_Pass_Impluse rather than NotTimeDomain.
            uint rtn = 0;

            switch (enumTimeDomainType)
            {
                case TDModeEnum.Low_Pass_Impluse:
                    {
                        rtn = 0;
                        break;
                    }
                case TDModeEnum.Low_Pass_Step:
                    {
                        rtn = 1;
                        break;
                    }
                case TDModeEnum.Band_Pass:
                    {
                        rtn = 2;
                        break;
                    }
                case TDModeEnum.NotTimeDomain:
                    {
                        rtn = 3;
                        break;
                    }
                default:
                    {
                        rtn = 0;
                        break;
                    }
            }
            return rtn;
        }

        /// <summary>
        /// Convert from keyword / unsigned value to enum for time domain display unit
        /// </summary>
        /// <param name="type">from SessionConstants</param>
        /// <returns>Converted value</returns>
        public static bool GetAppropriateTimeDomainDisplayUnitEnum(uint type, ref TDDisplayUnitEnum rtn)
        {
            // Only two keywords: 0 Seconds and 1 Meters. rtn is preset to Seconds.
            bool retVal = true;
            rtn = TDDisplayUnitEnum.Seconds;

            switch (type)
            {
                case 0:
                    {
                        rtn = TDDisplayUnitEnum.Seconds;
                        break;
                    }
                case 1:
                    {
                        rtn = TDDisplayUnitEnum.Meters;
                        break;
                    }
                default:
                    {
                        retVal = false;
                        break;
                    }
            }
            return retVal;
        }


        /// <summary>
        /// Convert from middle tier time domain display unit to bridge layer value
        /// </summary>
        /// <param name="enumTimeDomainDisplayUnit">middle tier display unit</param>
        /// <returns>value from SessionConstants</returns>
        public static uint ConvertMTTimeDomainDisplayUnitToUint32(TDDisplayUnitEnum enumTimeDomainDisplayUnit)
        {
            // Inverse of GetAppropriateTimeDomainDisplayUnitEnum. Unknown members give 0, Seconds.
            uint rtn = 0;

            switch (enumTimeDomainDisplayUnit)
            {
                case TDDisplayUnitEnum.Seconds:
                    {
                        rtn = 0;
                        break;
                    }
                case TDDisplayUnitEnum.Meters:
                    {
                        rtn = 1;
                        break;
                    }
                default:
                    {
                        rtn = 0;
                        break;
                    }
            }
            return rtn;
        }


        /// <summary>
        /// Convert from keyword / unsigned value to enum for time domain trip definition 
        /// </summary>
        /// <param name="type">from SessionConstants</param>
        /// <returns>Converted value</returns>
        public static bool GetAppropriateTimeDomainTripDefinitionEnum(uint type, ref TDTripDefinitionEnum rtn)
        {
            // rtn is preset to MaxPeak, keyword 0. The order puts FirstPeakAndMaxPeak at 1 and
            // FirstPeak at 2.
            bool retVal = true;
            rtn = TDTripDefinitionEnum.MaxPeak;

            switch (type)
            {
                case 0:
                    {
                        rtn = TDTripDefinitionEnum.MaxPeak;
                        break;
                    }
                case 1:
                    {
                        rtn = TDTripDefinitionEnum.FirstPeakAndMaxPeak;
                        break;
                    }
                case 2:
                    {
                        rtn = TDTripDefinitionEnum.FirstPeak;
                        break;
                    }
                default:
                    {
                        retVal = false;
                        break;
                    }
            }
            return retVal;
        }

        /// <summary>
        /// Convert from middle tier time domain trip definition to bridge layer value
        /// </summary>
        /// <param name="enumTimeDomainTripDefinition">middle tier trip definition</param>
        /// <returns>value from SessionConstants</returns>
        public static uint ConvertMTTimeDomainTripDefinitionToUint32(TDTripDefinitionEnum enumTimeDomainTripDefinition)
        {
            // Uses the same order as the forward method, so FirstPeak gives 2 and
            // FirstPeakAndMaxPeak gives 1. Unknown members give 0, MaxPeak.
            uint rtn = 0;

            switch (enumTimeDomainTripDefinition)
            {
                case TDTripDefinitionEnum.MaxPeak:
                    {
                        rtn = 0;
                        break;
                    }
                case TDTripDefinitionEnum.FirstPeakAndMaxPeak:
                    {
                        rtn = 1;
                        break;
                    }
                case TDTripDefinitionEnum.FirstPeak:
                    {
                        rtn = 2;
                        break;
                    }
                default:
                    {
                        rtn = 0;
                        break;
                    }
            }
            return rtn;
        }

        /// <summary>
        /// Convert from keyword / unsigned value to enum for time domain window shape
        /// </summary>
        /// <param name="windowShape">from SessionConstants</param>
        /// <returns>Converted value</returns>
        public static bool GetAppropriateTimeDomainWindowShapeEnum(uint windowShape, ref TDWindowShapeEnum rtn)
        {
            // rtn is preset to Minimum, keyword 0.
            bool retVal = true;
            rtn = TDWindowShapeEnum.Minimum;

            // Six window shapes use keywords 0 to 5: Minimum, Nominal, NominalInterpolated,
            // MaxSideLobe, Maximum, MaximumInterpolated. The gate shape methods below use the same
            // numbering for TDGateShapeEnum.
            switch (windowShape)
            {
                case 0:
                    {
                        rtn = TDWindowShapeEnum.Minimum;
                        break;
                    }
                case 1:
                    {
                        rtn = TDWindowShapeEnum.Nominal;
                        break;
                    }
                case 2:
                    {
                        rtn = TDWindowShapeEnum.NominalInterpolated;
                        break;
                    }
                case 3:
                    {
                        rtn = TDWindowShapeEnum.MaxSideLobe;
                        break;
                    }
                case 4:
                    {
                        rtn = TDWindowShapeEnum.Maximum;
                        break;
                    }
                case 5:
                    {
                        rtn = TDWindowShapeEnum.MaximumInterpolated;
                        break;
                    }
                default:
                    {
                        retVal = false;
                        break;
                    }
            }
            return retVal;
        }

        /// <summary>
        /// Convert from middle tier time domain window shape to bridge layer value
        /// </summary>
        /// <param name="enumTimeDomainWindowShape">middle tier window shape</param>
        /// <returns>value from SessionConstants</returns>
        public static uint ConvertMTTimeDomainWindowShapeToUint32(TDWindowShapeEnum enumTimeDomainWindowShape)
        {
            // Inverse of GetAppropriateTimeDomainWindowShapeEnum. Unknown members give 0, Minimum.
            uint rtn = 0;

            switch (enumTimeDomainWindowShape)
            {
                case TDWindowShapeEnum.Minimum:
                    {
                        rtn = 0;
                        break;
                    }
                case TDWindowShapeEnum.Nominal:
                    {
                        rtn = 1;
                        break;
                    }
                case TDWindowShapeEnum.NominalInterpolated:
                    {
                        rtn = 2;
                        break;
                    }
                case TDWindowShapeEnum.MaxSideLobe:
                    {
                        rtn = 3;
                        break;
                    }
                case TDWindowShapeEnum.Maximum:
                    {
                        rtn = 4;
                        break;
                    }
                case TDWindowShapeEnum.MaximumInterpolated:
                    {
                        rtn = 5;
                        break;
                    }
                default:
                    {
                        rtn = 0;
                        break;
                    }
            }
            return rtn;
        }

        /// <summary>
        /// Convert from keyword / unsigned value to enum for time domain gate function
        /// </summary>
        /// <param name="gateFunction">from SessionConstants</param>
        /// <returns>Converted value</returns>
        public static bool GetAppropriateTimeDomainGateFunctionEnum(uint gateFunction, ref TDGateFunctionEnum rtn)
        {
            // rtn is preset to BandReject, keyword 1, while keyword 0 is Bandpass, so a failed
            // call leaves BandReject.
            bool retVal = true;
            rtn = TDGateFunctionEnum.BandReject;

            // Keywords: 0 Bandpass, 1 BandReject, 2 None.
            switch (gateFunction)
            {
                case 0:
                    {
                        rtn = TDGateFunctionEnum.Bandpass;
                        break;
                    }
                case 1:
                    {
                        rtn = TDGateFunctionEnum.BandReject;
                        break;
                    }
                case 2:
                    {
                        rtn = TDGateFunctionEnum.None;
                        break;
                    }
                default:
                    {
                        retVal = false;
                        break;
                    }
            }
            return retVal;
        }

        /// <summary>
        /// Convert from enum for time domain gate function to keyword / unsigned value
        /// </summary>
        /// <param name="enumTimeDomainGateFunction">middle tier gate function</param>
        /// <returns>Converted value</returns>
        public static uint ConvertMTTimeDomainGateFunctionToUint32(TDGateFunctionEnum enumTimeDomainGateFunction)
        {
            // An unknown value is encoded as the Bandpass keyword.
            uint rtn = 0;

            // Follows the forward method's numbering, so None gives 2 and reads back as None.
            switch (enumTimeDomainGateFunction)
            {
                case TDGateFunctionEnum.Bandpass:
                    {
                        rtn = 0;
                        break;
                    }
                case TDGateFunctionEnum.BandReject:
                    {
                        rtn = 1;
                        break;
                    }
                case TDGateFunctionEnum.None:
                    {
                        rtn = 2;
                        break;
                    }
                default:
                    {
                        rtn = 0;
                        break;
                    }
            }

            return rtn;
        }

        /// <summary>
        /// Convert from keyword / unsigned value to enum for time domain gate shape
        /// </summary>
        /// <param name="gateShape">from SessionConstants</param>
        /// <returns>Converted value</returns>
        public static bool GetAppropriateTimeDomainGateShapeEnum(uint gateShape, ref TDGateShapeEnum rtn)
        {
            // rtn is preset to Minimum. Keywords 0 to 5 follow the window shape order, so keyword
            // 3 gives MaxSideLobe.
            bool retVal = true;
            rtn = TDGateShapeEnum.Minimum;

            switch (gateShape)
            {
                case 0:
                    {
                        rtn = TDGateShapeEnum.Minimum;
                        break;
                    }
                case 1:
                    {
                        rtn = TDGateShapeEnum.Nominal;
                        break;
                    }
                case 2:
                    {
                        rtn = TDGateShapeEnum.NominalInterpolated;
                        break;
                    }
                case 3:
                    {
                        rtn = TDGateShapeEnum.MaxSideLobe;
                        break;
                    }
                case 4:
                    {
                        rtn = TDGateShapeEnum.Maximum;
                        break;
                    }
                case 5:
                    {
                        rtn = TDGateShapeEnum.MaximumInterpolated;
                        break;
                    }
                default:
                    {
                        retVal = false;
                        break;
                    }
            }
            return retVal;
        }

        /// <summary>
        /// Convert from enum for time domain gate shape to keyword / unsigned value
        /// </summary>
        /// <param name="enumTimeDomainGateShape">middle tier gate shape</param>
        /// <returns>Converted value</returns>
        public static uint ConvertMTTimeDomainGateShapeToUint32(TDGateShapeEnum enumTimeDomainGateShape)
        {
            // Inverse of GetAppropriateTimeDomainGateShapeEnum. Unknown members give 0, Minimum.
            uint rtn = 0;

            switch (enumTimeDomainGateShape)
            {
                case TDGateShapeEnum.Minimum:
                    {
                        rtn = 0;
                        break;
                    }
                case TDGateShapeEnum.Nominal:
                    {
                        rtn = 1;
                        break;
                    }
                case TDGateShapeEnum.NominalInterpolated:
                    {
                        rtn = 2;
                        break;
                    }
                case TDGateShapeEnum.MaxSideLobe:
                    {
                        rtn = 3;
                        break;
                    }
                case TDGateShapeEnum.Maximum:
                    {
                        rtn = 4;
                        break;
                    }
                case TDGateShapeEnum.MaximumInterpolated:
                    {
                        rtn = 5;
                        break;
                    }
                default:
                    {
                        rtn = 0;
                        break;
                    }
            }
            return rtn;
        }

        /// <summary>
        /// Convert from middle tier real and imaginary to bridge layer constant
        /// </summary>
        /// <param name="enumTimeDomainResponse"></param>
        /// <returns></returns>
        public static uint ConvertMTTimeDomainResponseToUint32(TDResponseEnum enumTimeDomainResponse)
        {
            // Real gives 0 and Imaginary 1. Anything else also gives 0, so it reads back as Real.
            uint rtn = 0;

            switch (enumTimeDomainResponse)
            {
                case TDResponseEnum.Real:
                    {
                        rtn = 0;
                        break;
                    }
                case TDResponseEnum.Imaginary:
                    {
                        rtn = 1;
                        break;
                    }
                default:
                    {
                        rtn = 0;
                        break;
                    }
            }
            return rtn;
        }

        /// <summary>
        /// Convert from keyword / unsigned value to enum for time domain response
        /// </summary>
        /// <param name="response">from SessionConstants</param>
        /// <returns>Converted value</returns>
        public static bool GetAppropriateTimeDomainResponseEnum(uint response, ref TDResponseEnum rtn)
        {
            // rtn is preset to Real. Only keywords 0 and 1 succeed.
            bool retVal = true;
            rtn = TDResponseEnum.Real;

            switch (response)
            {
                case 0:
                    {
                        rtn = TDResponseEnum.Real;
                        break;
                    }
                case 1:
                    {
                        rtn = TDResponseEnum.Imaginary;
                        break;
                    }
                default:
                    {
                        retVal = false;
                        break;
                    }
            }
            return retVal;
        }

        /// <summary>
        /// Convert from keyword / unsigned value to enum for time domain dc term extrapolation
        /// </summary>
        /// <param name="extrapolation">from SessionConstants</param>
        /// <returns>Converted value</returns>
        public static bool GetAppropriateTimeDomainExtrapolationTypeEnum(uint extrapolation, ref TDDCTerm rtn)
        {
            // rtn is preset to LowPass_ZeroHertz. Keyword 0 selects it and keyword 1 selects
            // NotTimeDomain.
            bool retVal = true;
            rtn = TDDCTerm.LowPass_ZeroHertz;

            switch (extrapolation)
            {
                case 0:
                    {
                        rtn = TDDCTerm.LowPass_ZeroHertz;
                        break;
                    }
                case 1:
                    {
                        rtn = TDDCTerm.NotTimeDomain;
                        break;
                    }
                default:
                    {
                        retVal = false;
                        break;
                    }
            }
            return retVal;
        }

        /// <summary>
        /// Convert from DC term enum to keyword / unsigned value
        /// </summary>
        /// <param name="enumTimeDomainDCTerm">middle tier DC term</param>
        /// <returns>Converted value</returns>
        public static uint ConvertMTTimeDomainExtrapolationTypeToUint32(TDDCTerm enumTimeDomainDCTerm)
        {
            // Inverse of GetAppropriateTimeDomainExtrapolationTypeEnum. Unknown members give 0,
            // LowPass_ZeroHertz.
            uint rtn = 0;

            switch (enumTimeDomainDCTerm)
            {
                case TDDCTerm.LowPass_ZeroHertz:
                    {
                        rtn = 0;
                        break;
                    }
                case TDDCTerm.NotTimeDomain:
                    {
                        rtn = 1;
                        break;
                    }
                default:
                    {
                        rtn = 0;
                        break;
                    }
            }
            return rtn;
        }

        /// <summary>
        /// Convert from keyword / unsigned value to enum for time domain extrapolation method
        /// </summary>
        /// <param name="extrapolationMethod">from SessionConstants</param>
        /// <returns>Converted value</returns>
        public static bool GetAppropriateTimeDomainExtrapolationMethodTypeEnum(uint extrapolationMethod, ref TDExtrapolationMethodType rtn)
        {
            // rtn is preset to Minimum. The order is Minimum 0, Maximum 1, Nominal 2. This differs
            // from the window and gate shape tables, where Nominal is 1 and Maximum is 4.
            bool retVal = true;
            rtn = TDExtrapolationMethodType.Minimum;

            switch (extrapolationMethod)
            {
                case 0:
                    {
                        rtn = TDExtrapolationMethodType.Minimum;
                        break;
                    }
                case 1:
                    {
                        rtn = TDExtrapolationMethodType.Maximum;
                        break;
                    }
                case 2:
                    {
                        rtn = TDExtrapolationMethodType.Nominal;
                        break;
                    }
                default:
                    {
                        retVal = false;
                        break;
                    }
            }
            return retVal;
        }


        /// <summary>
        /// Convert from time domain extrapolation method enum to keyword value
        /// </summary>
        /// <param name="enumTimeDomainExtrapolationMethodType">middle tier extrapolation method</param>
        /// <returns>Converted value</returns>
        public static uint ConvertMTTimeDomainExtrapolationMethodTypeToUint32(TDExtrapolationMethodType enumTimeDomainExtrapolationMethodType)
        {
            // Uses the same order as the forward method, so Nominal gives 2. Unknown members give
            // 0, Minimum.
            uint rtn = 0;

            switch (enumTimeDomainExtrapolationMethodType)
            {
                case TDExtrapolationMethodType.Minimum:
                    {
                        rtn = 0;
                        break;
                    }
                case TDExtrapolationMethodType.Maximum:
                    {
                        rtn = 1;
                        break;
                    }
                case TDExtrapolationMethodType.Nominal:
                    {
                        rtn = 2;
                        break;
                    }
                default:
                    {
                        rtn = 0;
                        break;
                    }
            }
            return rtn;
        }

        /// <summary>
        /// Convert from keyword / unsigned value to enum for Connector type
        /// </summary>
        /// <param name="type">from SessionConstants</param>
        /// <returns>Converted value</returns>
        public static bool GetAppropriateConnectorTypeEnum(uint type, ref CalKitConst.SOLXConnectorId id, ref ConnectorSex connectorSex)
        {
            // Decodes one keyword into two outputs, a connector id and a sex. Both are preset to
            // the keyword 0 pair, APC_3POINT5_SOCKET and Female, so a rejected keyword leaves that
            // pair with false.
            bool retVal = true;
            id = CalKitConst.SOLXConnectorId.APC_3POINT5_SOCKET;
            connectorSex = ConnectorSex.Female;

            // The 24 keywords come in pairs per connector: the even keyword is Female and the next
            // odd one is Male. The keyword divided by 2 is the connector's position in the list,
            // and the remainder is the sex. For example, keyword 7 is N_SOCKET, Male.
            // ConvertMTConnectorTypeToUint32 encodes the same layout.
            switch (type)
            {
                case 0:
                    {
                        id = CalKitConst.SOLXConnectorId.APC_3POINT5_SOCKET;
                        connectorSex = ConnectorSex.Female;
                        break;
                    }
                case 1:
                    {
                        id = CalKitConst.SOLXConnectorId.APC_3POINT5_SOCKET;
                        connectorSex = ConnectorSex.Male;
                        break;
                    }
                case 2:
                    {
                        id = CalKitConst.SOLXConnectorId.APC_7_SOCKET;
                        connectorSex = ConnectorSex.Female;
                        break;
                    }
                case 3:
                    {
                        id = CalKitConst.SOLXConnectorId.APC_7_SOCKET;
                        connectorSex = ConnectorSex.Male;
                        break;
                    }
                case 4:
                    {
                        id = CalKitConst.SOLXConnectorId.N_PROBE;
                        connectorSex = ConnectorSex.Female;
                        break;
                    }
                case 5:
                    {
                        id = CalKitConst.SOLXConnectorId.N_PROBE;
                        connectorSex = ConnectorSex.Male;
                        break;
                    }
                case 6:
                    {
                        id = CalKitConst.SOLXConnectorId.N_SOCKET;
                        connectorSex = ConnectorSex.Female;
                        break;
                    }
                case 7:
                    {
                        id = CalKitConst.SOLXConnectorId.N_SOCKET;
                        connectorSex = ConnectorSex.Male;
                        break;
                    }
                case 8:
                    {
                        id = CalKitConst.SOLXConnectorId.AN75_BROAD_FLANGE;
                        connectorSex = ConnectorSex.Female;
                        break;
                    }
                case 9:
                    {
                        id = CalKitConst.SOLXConnectorId.AN75_BROAD_FLANGE;
                        connectorSex = ConnectorSex.Male;
                        break;
                    }
                case 10:
                    {
                        id = CalKitConst.SOLXConnectorId.AN75_COMBO_FLANGE;
                        connectorSex = ConnectorSex.Female;
                        break;
                    }
                case 11:
                    {
                        id = CalKitConst.SOLXConnectorId.AN75_COMBO_FLANGE;
                        connectorSex = ConnectorSex.Male;
                        break;
                    }
                case 12:
                    {
                        id = CalKitConst.SOLXConnectorId.AN75_NARROW_FLANGE_1800_MHZ;
                        connectorSex = ConnectorSex.Female;
                        break;
                    }
                case 13:
                    {
                        id = CalKitConst.SOLXConnectorId.AN75_NARROW_FLANGE_1800_MHZ;
                        connectorSex = ConnectorSex.Male;
                        break;
                    }
                case 14:
                    {
                        id = CalKitConst.SOLXConnectorId.AN75_UBAND_FLANGE;
                        connectorSex = ConnectorSex.Female;
                        break;
                    }
                case 15:
                    {
                        id = CalKitConst.SOLXConnectorId.AN75_UBAND_FLANGE;
                        connectorSex = ConnectorSex.Male;
                        break;
                    }
                case 16:
                    {
                        id = CalKitConst.SOLXConnectorId.AN75_WIDE_FLANGE_2000_MHZ;
                        connectorSex = ConnectorSex.Female;
                        break;
                    }
                case 17:
                    {
                        id = CalKitConst.SOLXConnectorId.AN75_WIDE_FLANGE_2000_MHZ;
                        connectorSex = ConnectorSex.Male;
                        break;
                    }
                case 18:
                    {
                        id = CalKitConst.SOLXConnectorId.IMSB_1800_MHZ;
                        connectorSex = ConnectorSex.Female;
                        break;
                    }
                case 19:
                    {
                        id = CalKitConst.SOLXConnectorId.IMSB_1800_MHZ;
                        connectorSex = ConnectorSex.Male;
                        break;
                    }
                case 20:
                    {
                        id = CalKitConst.SOLXConnectorId.IMSB_2000_MHZ;
                        connectorSex = ConnectorSex.Female;
                        break;
                    }
                case 21:
                    {
                        id = CalKitConst.SOLXConnectorId.IMSB_2000_MHZ;
                        connectorSex = ConnectorSex.Male;
                        break;
                    }
                case 22:
                    {
                        id = CalKitConst.SOLXConnectorId.WRD650KA;
                        connectorSex = ConnectorSex.Female;
                        break;
                    }
                case 23:
                    {
                        id = CalKitConst.SOLXConnectorId.WRD650KA;
                        connectorSex = ConnectorSex.Male;
                        break;
                    }
                // Keyword 24 and above fail here, with id and sex left at the preset pair.
                default:
                    {
                        retVal = false;
                        break;
                    }
            }
            return retVal;
        }

        /// <summary>
        /// From connector keyword to the connector id only and no sex
        /// </summary>
        /// <param name="type"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        public static bool GetAppropriateConnectorIdEnum(uint type, ref CalKitConst.ConnetorId id)
        {
            // This table has no sex, so the 12 connectors take keywords 0 to 11 in the same
            // connector order as the sexed table. Keyword 3 is SOLX_N_SOCKET here but APC_7_SOCKET
            // Male in GetAppropriateConnectorTypeEnum. id is preset to SOLX_APC_3POINT5_SOCKET,
            // the keyword 0 value.
            bool retVal = true;
            id = CalKitConst.ConnetorId.SOLX_APC_3POINT5_SOCKET;

            switch (type)
            {
                case 0:
                    {
                        id = CalKitConst.ConnetorId.SOLX_APC_3POINT5_SOCKET;
                        break;
                    }
                case 1:
                    {
                        id = CalKitConst.ConnetorId.SOLX_APC_7_SOCKET;
                        break;
                    }
                case 2:
                    {
                        id = CalKitConst.ConnetorId.SOLX_N_PROBE;
                        break;
                    }
                case 3:
                    {
                        id = CalKitConst.ConnetorId.SOLX_N_SOCKET;
                        break;
                    }
                case 4:
                    {
                        id = CalKitConst.ConnetorId.SOLX_AN75_BROAD_FLANGE;
                        break;
                    }
                case 5:
                    {
                        id = CalKitConst.ConnetorId.SOLX_AN75_COMBO_FLANGE;
                        break;
                    }
                case 6:
                    {
                        id = CalKitConst.ConnetorId.SOLX_AN75_NARROW_FLANGE_1800_MHZ;
                        break;
                    }
                case 7:
                    {
                        id = CalKitConst.ConnetorId.SOLX_AN75_UBAND_FLANGE;
                        break;
                    }
                case 8:
                    {
                        id = CalKitConst.ConnetorId.SOLX_AN75_WIDE_FLANGE_2000_MHZ;
                        break;
                    }
                case 9:
                    {
                        id = CalKitConst.ConnetorId.SOLX_IMSB_1800_MHZ;
                        break;
                    }
                case 10:
                    {
                        id = CalKitConst.ConnetorId.SOLX_IMSB_2000_MHZ;
                        break;
                    }
                case 11:
                    {
                        id = CalKitConst.ConnetorId.SOLX_WRD650KA;
                        break;
                    }
                default:
                    {
                        retVal = false;
                        break;
                    }
            }
            return retVal;
        }

        /// <summary>
        /// Convert to connector ID
        /// </summary>
        /// <param name="enumConnectorId"></param>
        /// <param name="enumCoaxConnectorId"></param>
        /// <returns></returns>
        public static bool ConvertConnectorIDToCoaxConnectorId(CalKitConst.ConnetorId enumConnectorId, ref CalKitConst.SOLXCoaxialConnectorId enumCoaxConnectorId)
        {
            // Translates between two enums for the same 12 connectors, matched by name. The output
            // is preset to APC_3POINT5_SOCKET, which is also what a ConnetorId outside the twelve
            // leaves, together with false.
            bool retVal = true;
            enumCoaxConnectorId = CalKitConst.SOLXCoaxialConnectorId.APC_3POINT5_SOCKET;

            switch (enumConnectorId)
            {
                case CalKitConst.ConnetorId.SOLX_APC_3POINT5_SOCKET:
                    {
                        enumCoaxConnectorId = CalKitConst.SOLXCoaxialConnectorId.APC_3POINT5_SOCKET;
                        break;
                    }
                case CalKitConst.ConnetorId.SOLX_APC_7_SOCKET:
                    {
                        enumCoaxConnectorId = CalKitConst.SOLXCoaxialConnectorId.APC_7_SOCKET;
                        break;
                    }
                case CalKitConst.ConnetorId.SOLX_N_PROBE:
                    {
                        enumCoaxConnectorId = CalKitConst.SOLXCoaxialConnectorId.N_PROBE;
                        break;
                    }
                case CalKitConst.ConnetorId.SOLX_N_SOCKET:
                    {
                        enumCoaxConnectorId = CalKitConst.SOLXCoaxialConnectorId.N_SOCKET;
                        break;
                    }
                case CalKitConst.ConnetorId.SOLX_AN75_BROAD_FLANGE:
                    {
                        enumCoaxConnectorId = CalKitConst.SOLXCoaxialConnectorId.AN75_BROAD_FLANGE;
                        break;
                    }
                case CalKitConst.ConnetorId.SOLX_AN75_COMBO_FLANGE:
                    {
                        enumCoaxConnectorId = CalKitConst.SOLXCoaxialConnectorId.AN75_COMBO_FLANGE;
                        break;
                    }
                case CalKitConst.ConnetorId.SOLX_AN75_NARROW_FLANGE_1800_MHZ:
                    {
                        enumCoaxConnectorId = CalKitConst.SOLXCoaxialConnectorId.AN75_NARROW_FLANGE_1800_MHZ;
                        break;
                    }
                case CalKitConst.ConnetorId.SOLX_AN75_UBAND_FLANGE:
                    {
                        enumCoaxConnectorId = CalKitConst.SOLXCoaxialConnectorId.AN75_UBAND_FLANGE;
                        break;
                    }
                case CalKitConst.ConnetorId.SOLX_AN75_WIDE_FLANGE_2000_MHZ:
                    {
                        enumCoaxConnectorId = CalKitConst.SOLXCoaxialConnectorId.AN75_WIDE_FLANGE_2000_MHZ;
                        break;
                    }
                case CalKitConst.ConnetorId.SOLX_IMSB_1800_MHZ:
                    {
                        enumCoaxConnectorId = CalKitConst.SOLXCoaxialConnectorId.IMSB_1800_MHZ;
                        break;
                    }
                case CalKitConst.ConnetorId.SOLX_IMSB_2000_MHZ:
                    {
                        enumCoaxConnectorId = CalKitConst.SOLXCoaxialConnectorId.IMSB_2000_MHZ;
                        break;
                    }
                case CalKitConst.ConnetorId.SOLX_WRD650KA:
                    {
                        enumCoaxConnectorId = CalKitConst.SOLXCoaxialConnectorId.WRD650KA;
                        break;
                    }
                default:
                    {
                        retVal = false;
                        break;
                    }
            }
            return retVal;
        }

        /// <summary>
        /// Convert from user connector ID to connector id
        /// </summary>
        /// <param name="enumCoaxConnectorId"></param>
        /// <param name="enumConnectorId"></param>
        /// <returns></returns>
        public static bool ConvertCoaxConnectorIDToConnectorId(CalKitConst.SOLXCoaxialConnectorId enumCoaxConnectorId, ref CalKitConst.ConnetorId enumConnectorId)
        {
            // Exact reverse of ConvertConnectorIDToCoaxConnectorId over the same 12 names. The
            // output is preset to SOLX_APC_3POINT5_SOCKET for the failure case.
            bool retVal = true;
            enumConnectorId = CalKitConst.ConnetorId.SOLX_APC_3POINT5_SOCKET;

            switch (enumCoaxConnectorId)
            {
                case CalKitConst.SOLXCoaxialConnectorId.APC_3POINT5_SOCKET:
                    {
                        enumConnectorId = CalKitConst.ConnetorId.SOLX_APC_3POINT5_SOCKET;
                        break;
                    }
                case CalKitConst.SOLXCoaxialConnectorId.APC_7_SOCKET:
                    {
                        enumConnectorId = CalKitConst.ConnetorId.SOLX_APC_7_SOCKET;
                        break;
                    }
                case CalKitConst.SOLXCoaxialConnectorId.N_PROBE:
                    {
                        enumConnectorId = CalKitConst.ConnetorId.SOLX_N_PROBE;
                        break;
                    }
                case CalKitConst.SOLXCoaxialConnectorId.N_SOCKET:
                    {
                        enumConnectorId = CalKitConst.ConnetorId.SOLX_N_SOCKET;
                        break;
                    }
                case CalKitConst.SOLXCoaxialConnectorId.AN75_BROAD_FLANGE:
                    {
                        enumConnectorId = CalKitConst.ConnetorId.SOLX_AN75_BROAD_FLANGE;
                        break;
                    }
                case CalKitConst.SOLXCoaxialConnectorId.AN75_COMBO_FLANGE:
                    {
                        enumConnectorId = CalKitConst.ConnetorId.SOLX_AN75_COMBO_FLANGE;
                        break;
                    }
                case CalKitConst.SOLXCoaxialConnectorId.AN75_NARROW_FLANGE_1800_MHZ:
                    {
                        enumConnectorId = CalKitConst.ConnetorId.SOLX_AN75_NARROW_FLANGE_1800_MHZ;
                        break;
                    }
                case CalKitConst.SOLXCoaxialConnectorId.AN75_UBAND_FLANGE:
                    {
                        enumConnectorId = CalKitConst.ConnetorId.SOLX_AN75_UBAND_FLANGE;
                        break;
                    }
                case CalKitConst.SOLXCoaxialConnectorId.AN75_WIDE_FLANGE_2000_MHZ:
                    {
                        enumConnectorId = CalKitConst.ConnetorId.SOLX_AN75_WIDE_FLANGE_2000_MHZ;
                        break;
                    }
                case CalKitConst.SOLXCoaxialConnectorId.IMSB_1800_MHZ:
                    {
                        enumConnectorId = CalKitConst.ConnetorId.SOLX_IMSB_1800_MHZ;
                        break;
                    }
                case CalKitConst.SOLXCoaxialConnectorId.IMSB_2000_MHZ:
                    {
                        enumConnectorId = CalKitConst.ConnetorId.SOLX_IMSB_2000_MHZ;
                        break;
                    }
                case CalKitConst.SOLXCoaxialConnectorId.WRD650KA:
                    {
                        enumConnectorId = CalKitConst.ConnetorId.SOLX_WRD650KA;
                        break;
                    }
                default:
                    {
                        retVal = false;
                        break;
                    }
            }
            return retVal;
        }

        /// <summary>
        /// Convert from user connector keyword to coaxial connector id
        /// </summary>
        /// <param name="coaxUserDefinedConnectorId"></param>
        /// <param name="enumCoaxConnectorId"></param>
        /// <returns></returns>
        public static bool GetAppropriateCoaxConnectorId(uint coaxUserDefinedConnectorId, ref CalKitConst.SOLXCoaxialConnectorId enumCoaxConnectorId)
        {
            // The output is preset to AN75_BROAD_FLANGE, not the keyword 0 connector, so a
            // rejected keyword leaves AN75_BROAD_FLANGE with false.
            bool retVal = true;
            enumCoaxConnectorId = CalKitConst.SOLXCoaxialConnectorId.AN75_BROAD_FLANGE;
            // This keyword order differs from the ConnetorId table at its start. Here 1 is
            // N_SOCKET, 2 APC_7_SOCKET and 3 N_PROBE, while GetAppropriateConnectorIdEnum uses 1
            // APC_7, 2 N_PROBE, 3 N_SOCKET. From 4 to 11 the two tables agree, so keywords from
            // one family cannot be passed to the other's decoder.
            switch (coaxUserDefinedConnectorId)
            {
                case 0:
                    {
                        enumCoaxConnectorId = CalKitConst.SOLXCoaxialConnectorId.APC_3POINT5_SOCKET;
                        break;
                    }
                case 1:
                    {
                        enumCoaxConnectorId = CalKitConst.SOLXCoaxialConnectorId.N_SOCKET;
                        break;
                    }
                case 2:
                    {
                        enumCoaxConnectorId = CalKitConst.SOLXCoaxialConnectorId.APC_7_SOCKET;
                        break;
                    }
                case 3:
                    {
                        enumCoaxConnectorId = CalKitConst.SOLXCoaxialConnectorId.N_PROBE;
                        break;
                    }
                case 4:
                    {
                        enumCoaxConnectorId = CalKitConst.SOLXCoaxialConnectorId.AN75_BROAD_FLANGE;
                        break;
                    }
                case 5:
                    {
                        enumCoaxConnectorId = CalKitConst.SOLXCoaxialConnectorId.AN75_COMBO_FLANGE;
                        break;
                    }
                case 6:
                    {
                        enumCoaxConnectorId = CalKitConst.SOLXCoaxialConnectorId.AN75_NARROW_FLANGE_1800_MHZ;
                        break;
                    }
                case 7:
                    {
                        enumCoaxConnectorId = CalKitConst.SOLXCoaxialConnectorId.AN75_UBAND_FLANGE;
                        break;
                    }
                case 8:
                    {
                        enumCoaxConnectorId = CalKitConst.SOLXCoaxialConnectorId.AN75_WIDE_FLANGE_2000_MHZ;
                        break;
                    }
                case 9:
                    {
                        enumCoaxConnectorId = CalKitConst.SOLXCoaxialConnectorId.IMSB_1800_MHZ;
                        break;
                    }
                case 10:
                    {
                        enumCoaxConnectorId = CalKitConst.SOLXCoaxialConnectorId.IMSB_2000_MHZ;
                        break;
                    }
                case 11:
                    {
                        enumCoaxConnectorId = CalKitConst.SOLXCoaxialConnectorId.WRD650KA;
                        break;
                    }
                default:
                    {
                        retVal = false;
                        break;
                    }
            }
            return retVal;
        }


        /// <summary>
        /// Convert from restore cal kit keyword to coaxial connector id
        /// </summary>
        /// <param name="restoreCalKit"></param>
        /// <param name="restoreCalKitSelection"></param>
        /// <returns></returns>
        public static bool GetAppropriateRestoreConnectorIdEnum(uint restoreCalKit, ref CalKitConst.SOLXCoaxialConnectorId restoreCalKitSelection)
        {
            // Accepts only keywords 0 to 3, in the same order as GetAppropriateCoaxConnectorId:
            // APC_3POINT5_SOCKET, N_SOCKET, APC_7_SOCKET, N_PROBE. Keywords 4 and up fail with the
            // output left at APC_3POINT5_SOCKET.
            bool retVal = true;
            restoreCalKitSelection = CalKitConst.SOLXCoaxialConnectorId.APC_3POINT5_SOCKET;
            switch (restoreCalKit)
            {
                case 0:
                    {
                        restoreCalKitSelection = CalKitConst.SOLXCoaxialConnectorId.APC_3POINT5_SOCKET;
                        break;
                    }
                case 1:
                    {
                        restoreCalKitSelection = CalKitConst.SOLXCoaxialConnectorId.N_SOCKET;
                        break;
                    }
                case 2:
                    {
                        restoreCalKitSelection = CalKitConst.SOLXCoaxialConnectorId.APC_7_SOCKET;
                        break;
                    }
                case 3:
                    {
                        restoreCalKitSelection = CalKitConst.SOLXCoaxialConnectorId.N_PROBE;
                        break;
                    }
                default:
                    {
                        retVal = false;
                        break;
                    }
            }
            return retVal;
        }




        /// <summary>
        /// Convert from keyword / unsigned value to enum for Cal Kit file typt
        /// </summary>
        /// <param name="type">from SessionConstants</param>
        /// <param name="fileType">converted value</param>
        /// <returns>Converted value</returns>
        public static bool GetAppropriateUDCFileTypeEnum(uint type, ref CalKitConst.UDCFileType fileType)
        {
            // fileType is preset to UDC_FILE_TYPE_SOL, keyword 0. Keyword 1 gives
            // UDC_FILE_TYPE_FOL and all others fail.
            bool retVal = true;
            fileType = CalKitConst.UDCFileType.UDC_FILE_TYPE_SOL;

            switch (type)
            {
                case 0:
                    {
                        fileType = CalKitConst.UDCFileType.UDC_FILE_TYPE_SOL;
                        break;
                    }
                case 1:
                    {
                        fileType = CalKitConst.UDCFileType.UDC_FILE_TYPE_FOL;
                        break;
                    }
                default:
                    {
                        retVal = false;
                        break;
                    }
            }
            return retVal;
        }


        /// <summary>
        /// Convert the connector id to keyword value for id only and not sex
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static uint ConvertMTConnectorIdToUint32(CalKitConst.ConnetorId id)
        {
            // Inverse of GetAppropriateConnectorIdEnum, the unsexed 0 to 11 table. An unknown id
            // gives 0 and reads back as SOLX_APC_3POINT5_SOCKET.
            uint rtn;
            switch (id)
            {
                case CalKitConst.ConnetorId.SOLX_APC_3POINT5_SOCKET:
                    {
                        rtn = 0;
                        break;
                    }
                case CalKitConst.ConnetorId.SOLX_APC_7_SOCKET:
                    {
                        rtn = 1;
                        break;
                    }
                case CalKitConst.ConnetorId.SOLX_N_PROBE:
                    {
                        rtn = 2;
                        break;
                    }
                case CalKitConst.ConnetorId.SOLX_N_SOCKET:
                    {
                        rtn = 3;
                        break;
                    }
                case CalKitConst.ConnetorId.SOLX_AN75_BROAD_FLANGE:
                    {
                        rtn = 4;
                        break;
                    }
                case CalKitConst.ConnetorId.SOLX_AN75_COMBO_FLANGE:
                    {
                        rtn = 5;
                        break;
                    }
                case CalKitConst.ConnetorId.SOLX_AN75_NARROW_FLANGE_1800_MHZ:
                    {
                        rtn = 6;
                        break;
                    }
                case CalKitConst.ConnetorId.SOLX_AN75_UBAND_FLANGE:
                    {
                        rtn = 7;
                        break;
                    }
                case CalKitConst.ConnetorId.SOLX_AN75_WIDE_FLANGE_2000_MHZ:
                    {
                        rtn = 8;
                        break;
                    }
                case CalKitConst.ConnetorId.SOLX_IMSB_1800_MHZ:
                    {
                        rtn = 9;
                        break;
                    }
                case CalKitConst.ConnetorId.SOLX_IMSB_2000_MHZ:
                    {
                        rtn = 10;
                        break;
                    }
                case CalKitConst.ConnetorId.SOLX_WRD650KA:
                    {
                        rtn = 11;
                        break;
                    }
                default:
                    {
                        rtn = 0;
                        break;
                    }
            }
            return rtn;
        }

        /// <summary>
        /// Convert from keyword / unsigned value to enum for Cal Kit user DEFINED Id
        /// </summary>
        /// <param name="type">from SessionConstants</param>
        /// <param name="id">converted value</param>
        /// <returns>Converted value</returns>
        public static bool GetAppropriateUserConnectorIdEnum(uint type, ref CalKitConst.ConnetorId id)
        {
            // This table covers only the eight connectors from SOLX_AN75_BROAD_FLANGE to
            // SOLX_WRD650KA and numbers them from 0. Keyword 0 is SOLX_AN75_BROAD_FLANGE here but
            // SOLX_APC_3POINT5_SOCKET in GetAppropriateConnectorIdEnum. id is preset to
            // SOLX_APC_3POINT5_SOCKET, a value no keyword here produces.
            bool retVal = true;
            id = CalKitConst.ConnetorId.SOLX_APC_3POINT5_SOCKET;
            switch (type)
            {
                case 0:
                    {
                        id = CalKitConst.ConnetorId.SOLX_AN75_BROAD_FLANGE;
                        break;
                    }
                case 1:
                    {
                        id = CalKitConst.ConnetorId.SOLX_AN75_COMBO_FLANGE;
                        break;
                    }
                case 2:
                    {
                        id = CalKitConst.ConnetorId.SOLX_AN75_NARROW_FLANGE_1800_MHZ;
                        break;
                    }
                case 3:
                    {
                        id = CalKitConst.ConnetorId.SOLX_AN75_UBAND_FLANGE;
                        break;
                    }
                case 4:
                    {
                        id = CalKitConst.ConnetorId.SOLX_AN75_WIDE_FLANGE_2000_MHZ;
                        break;
                    }
                case 5:
                    {
                        id = CalKitConst.ConnetorId.SOLX_IMSB_1800_MHZ;
                        break;
                    }
                case 6:
                    {
                        id = CalKitConst.ConnetorId.SOLX_IMSB_2000_MHZ;
                        break;
                    }
                case 7:
                    {
                        id = CalKitConst.ConnetorId.SOLX_WRD650KA;
                        break;
                    }
                default:
                    {
                        retVal = false;
                        break;
                    }
            }
            return retVal;
        }

        /// <summary>
        /// Convert to keyword constant
        /// </summary>
        /// <param name="id">Middle tier enum</param>
        /// <returns>constant (keyword)</returns>
        public static uint ConvertMTUserConnectorIdToUint32(CalKitConst.ConnetorId id)
        {
            // Inverse of GetAppropriateUserConnectorIdEnum. A ConnetorId outside this table, such
            // as SOLX_N_SOCKET, falls to 0 and reads back as SOLX_AN75_BROAD_FLANGE.
            uint rtn;

            switch (id)
            {
                case CalKitConst.ConnetorId.SOLX_AN75_BROAD_FLANGE:
                    {
                        rtn = 0;
                        break;
                    }
                case CalKitConst.ConnetorId.SOLX_AN75_COMBO_FLANGE:
                    {
                        rtn = 1;
                        break;
                    }
                case CalKitConst.ConnetorId.SOLX_AN75_NARROW_FLANGE_1800_MHZ:
                    {
                        rtn = 2;
                        break;
                    }
                case CalKitConst.ConnetorId.SOLX_AN75_UBAND_FLANGE:
                    {
                        rtn = 3;
                        break;
                    }
                case CalKitConst.ConnetorId.SOLX_AN75_WIDE_FLANGE_2000_MHZ:
                    {
                        rtn = 4;
                        break;
                    }
                case CalKitConst.ConnetorId.SOLX_IMSB_1800_MHZ:
                    {
                        rtn = 5;
                        break;
                    }
                case CalKitConst.ConnetorId.SOLX_IMSB_2000_MHZ:
                    {
                        rtn = 6;
                        break;
                    }
                case CalKitConst.ConnetorId.SOLX_WRD650KA:
                    {
                        rtn = 7;
                        break;
                    }
                default:
                    {
                        rtn = 0;
                        break;
                    }
            }
            return rtn;
        }

        /// <summary>
        /// Convert connector id and sex to keyword constant
        /// </summary>
        /// <param name="type">Middle tier connector id</param>
        /// <param name="connSex">Connector sex</param>
        /// <returns>constant (keyword)</returns>
        public static uint ConvertMTConnectorTypeToUint32(CalKitConst.SOLXConnectorId type, ConnectorSex connSex)
        {
            // female is the only use of connSex: Female picks the even keyword and any other
            // ConnectorSex value picks the odd one.
            uint rtn;
            bool female = (connSex == ConnectorSex.Female);

            // Each connector owns two adjacent keywords: twice its position for Female and one
            // more otherwise. IMSB_1800_MHZ is at position 9, so it gives 18 or 19. An unknown
            // connector gives 0 whatever the sex.
            switch (type)
            {
                case CalKitConst.SOLXConnectorId.APC_3POINT5_SOCKET:
                    {
                        rtn = female ? 0u : 1u;
                        break;
                    }
                case CalKitConst.SOLXConnectorId.APC_7_SOCKET:
                    {
                        rtn = female ? 2u : 3u;
                        break;
                    }
                case CalKitConst.SOLXConnectorId.N_PROBE:
                    {
                        rtn = female ? 4u : 5u;
                        break;
                    }
                case CalKitConst.SOLXConnectorId.N_SOCKET:
                    {
                        rtn = female ? 6u : 7u;
                        break;
                    }
                case CalKitConst.SOLXConnectorId.AN75_BROAD_FLANGE:
                    {
                        rtn = female ? 8u : 9u;
                        break;
                    }
                case CalKitConst.SOLXConnectorId.AN75_COMBO_FLANGE:
                    {
                        rtn = female ? 10u : 11u;
                        break;
                    }
                case CalKitConst.SOLXConnectorId.AN75_NARROW_FLANGE_1800_MHZ:
                    {
                        rtn = female ? 12u : 13u;
                        break;
                    }
                case CalKitConst.SOLXConnectorId.AN75_UBAND_FLANGE:
                    {
                        rtn = female ? 14u : 15u;
                        break;
                    }
                case CalKitConst.SOLXConnectorId.AN75_WIDE_FLANGE_2000_MHZ:
                    {
                        rtn = female ? 16u : 17u;
                        break;
                    }
                case CalKitConst.SOLXConnectorId.IMSB_1800_MHZ:
                    {
                        rtn = female ? 18u : 19u;
                        break;
                    }
                case CalKitConst.SOLXConnectorId.IMSB_2000_MHZ:
                    {
                        rtn = female ? 20u : 21u;
                        break;
                    }
                case CalKitConst.SOLXConnectorId.WRD650KA:
                    {
                        rtn = female ? 22u : 23u;
                        break;
                    }
                default:
                    {
                        rtn = 0;
                        break;
                    }
            }
            return rtn;
        }

        /// <summary>
        /// Convert to enum used for Cal stadnard
        /// </summary>
        /// <param name="type">from SessionConstants</param>
        /// <param name="rtn">converted value</param>
        /// <returns>Converted value</returns>
        public static bool GetAppropriateCalStandard(uint type, ref CalStandardModel rtn)
        {
            // rtn is preset to Mechanical, keyword 0. Keywords 1 and 2 give ElectronicSOL and
            // Customer, and anything else fails.
            bool retVal = true;
            rtn = CalStandardModel.Mechanical;

            switch (type)
            {
                case 0:
                    {
                        rtn = CalStandardModel.Mechanical;
                        break;
                    }
                case 1:
                    {
                        rtn = CalStandardModel.ElectronicSOL;
                        break;
                    }
                case 2:
                    {
                        rtn = CalStandardModel.Customer;
                        break;
                    }
                default:
                    {
                        retVal = false;
                        break;
                    }
            }
            return retVal;
        }

        /// <summary>
        /// Convert to enum used for Port Number
        /// </summary>
        /// <param name="portNum">from SessionConstants</param>
        /// <param name="rtn">converted value</param>
        /// <returns>Converted value</returns>
        public static bool GetAppropriatePortNum(uint portNum, ref PortNumberEnum rtn)
        {
            // Delegates to GetAppropriatePortNumberEnum, so both names accept exactly keywords 1
            // and 2 and leave Invalid on failure.
            return GetAppropriatePortNumberEnum(portNum, ref rtn);
        }

        /// <summary>
        /// Convert to enum channel and subchannel layout
        /// </summary>
        /// <param name="layoutType">from SessionConstants</param>
        /// <param name="rtnVal">converted value</param>
        /// <returns>Converted value</returns>
        public static bool GetAppropriateChannelSubChannelLayout(uint layoutType, ref ChannelSubChannelLayoutEnum rtnVal)
        {
            // rtnVal is preset to SCRC_CHAN, keyword 0. Keywords 0 to 11 each select one layout,
            // and ConvertChannelSubChannelLayoutToInt writes the same numbers.
            bool retVal = true;
            rtnVal = ChannelSubChannelLayoutEnum.SCRC_CHAN;

            switch (layoutType)
            {
                case 0:
                    {
                        rtnVal = ChannelSubChannelLayoutEnum.SCRC_CHAN;
                        break;
                    }
                case 1:
                    {
                        rtnVal = ChannelSubChannelLayoutEnum.CRC_CHAN;
                        break;
                    }
                case 2:
                    {
                        rtnVal = ChannelSubChannelLayoutEnum.CSRC_CHAN;
                        break;
                    }
                case 3:
                    {
                        rtnVal = ChannelSubChannelLayoutEnum.SC_CHAN;
                        break;
                    }
                case 4:
                    {
                        rtnVal= ChannelSubChannelLayoutEnum.CS_CHAN;
                        break;
                    }
                case 5:
                    {
                        rtnVal= ChannelSubChannelLayoutEnum.R_CHAN;
                        break;
                    }
                case 6:
                    {
                        rtnVal = ChannelSubChannelLayoutEnum.S_CHAN;
                        break;
                    }
                case 7:
                    {
                        rtnVal = ChannelSubChannelLayoutEnum.C_CHAN;
                        break;
                    }
                case 8:
                    {
                        rtnVal = ChannelSubChannelLayoutEnum.A_CHAN;
                        break;
                    }
                case 9:
                    {
                        rtnVal = ChannelSubChannelLayoutEnum.B_CHAN;
                        break;
                    }
                case 10:
                    {
                        rtnVal =ChannelSubChannelLayoutEnum.G_CHAN;
                        break;
                    }
                case 11:
                    {
                        rtnVal = ChannelSubChannelLayoutEnum.I_CHAN;
                        break;
                    }
                // Keyword 12 and above fail with rtnVal left at SCRC_CHAN.
                default:
                    {
                        retVal = false;
                        break;
                    }

            }

            return retVal;

        }


        /// <summary>
        /// Convert from dielectric to middle tier
        /// </summary>
        /// <param name="type">from SessionConstants</param>
        /// <param name="rtn">converted value</param>
        /// <returns>Converted value</returns>
        public static bool GetAppropriateMTDielectric(uint type, ref DielectricEnum rtn)
        {
            // rtn is preset to Air, keyword 0. Keywords 1 to 4 select Polythethylene,
            // Teflon_Filled, Teflon_P and Semi_Rigid.
            bool retVal = true;
            rtn = DielectricEnum.Air;

           switch (type)
            {
                case 0:
                    {
                        rtn = DielectricEnum.Air;
                        break;
                    }
                case 1:
                    {
                        rtn = DielectricEnum.Polythethylene;
                        break;
                    }
                case 2:
                    {
                        rtn = DielectricEnum.Teflon_Filled;
                        break;
                    }
                case 3:
                    {
                        rtn = DielectricEnum.Teflon_P;
                        break;
                    }
                case 4:
                    {
                        rtn = DielectricEnum.Semi_Rigid;
                        break;
                    }
                default:
                    {
                        retVal = false;
                        break;
                    }
            }
            return retVal;
        }


        /// <summary>
        /// Convert middle tier to bridge layer
        /// </summary>
        /// <param name="dielectric"></param>
        /// <returns></returns>
        public static uint ConvertMTDielectricToInt(DielectricEnum dielectric)
        {
            // No default branch: a DielectricEnum value outside the five cases keeps rtn at 0 and
            // reads back as Air.
            uint rtn = 0;

            switch (dielectric)
            {
                case DielectricEnum.Air:
                    {
                        rtn = 0;
                        break;
                    }
                case DielectricEnum.Polythethylene:
                    {
                        rtn = 1;
                        break;
                    }
                case DielectricEnum.Teflon_Filled:
                    {
                        rtn = 2;
                        break;
                    }
                case DielectricEnum.Teflon_P:
                    {
                        rtn = 3;
                        break;
                    }
                case DielectricEnum.Semi_Rigid:
                    {
                        rtn = 4;
                        break;
                    }

            }
            return rtn;
        }



        /// <summary>
        /// Convert middle tier to bridge layer for CHAN layout
        /// </summary>
        /// <param name="layout"></param>
        /// <returns></returns>
        public static uint ConvertChannelSubChannelLayoutToInt(ChannelSubChannelLayoutEnum layout)
        {
            // Inverse of GetAppropriateChannelSubChannelLayout. The switch has no default, so an
            // unmatched layout keeps 0 and reads back as SCRC_CHAN.
            uint rtn = 0;

            switch (layout)
            {
                case ChannelSubChannelLayoutEnum.SCRC_CHAN:
                    {
                        rtn = 0;
                        break;
                    }
                case ChannelSubChannelLayoutEnum.CRC_CHAN:
                    {
                        rtn = 1;
                        break;
                    }
                case ChannelSubChannelLayoutEnum.CSRC_CHAN:
                    {
                        rtn = 2;
                        break;
                    }
                case ChannelSubChannelLayoutEnum.SC_CHAN:
                    {
                        rtn = 3;
                        break;
                    }
                case ChannelSubChannelLayoutEnum.CS_CHAN:
                    {
                        rtn = 4;
                        break;
                    }
                case ChannelSubChannelLayoutEnum.R_CHAN:
                    {
                        rtn = 5;
                        break;
                    }
                case ChannelSubChannelLayoutEnum.S_CHAN:
                    {
                        rtn = 6;
                        break;
                    }
                case ChannelSubChannelLayoutEnum.C_CHAN:
                    {
                        rtn = 7;
                        break;
                    }
                case ChannelSubChannelLayoutEnum.A_CHAN:
                    {
                        rtn = 8;
                        break;
                    }
                case ChannelSubChannelLayoutEnum.B_CHAN:
                    {
                        rtn = 9;
                        break;
                    }
                case ChannelSubChannelLayoutEnum.G_CHAN:
                    {
                        rtn = 10;
                        break;
                    }
                case ChannelSubChannelLayoutEnum.I_CHAN:
                    {
                        rtn = 11;
                        break;
                    }

            }

            return rtn;
        }


        /// <summary>
        /// Negative input rounds the same way on the other side of zero, so -1236 gives -1240. The
        /// multiplication by 10 is done on the long before the result becomes a double.
        /// </summary>
        public static double GetCorrectPrecision(double value)
        {
            // Rounds to the nearest multiple of 10, for example 1234 gives 1230 and 1236 gives
            // 1240. Math.Round uses banker's rounding by default, so an exact half goes to the
            // even tens digit: 25 gives 20 and 35 gives 40. The result passes through long before
            // it comes back as a double, so multi-gigahertz values do not overflow.
            return (long)System.Math.Round(value/10) *10;
        }


        /// <summary>
        /// Convert middle tier cal port to transmission port 
        /// </summary>
        /// <param name="p"></param>
        /// <returns></returns>
        public static TransmissionPort ConvertsCalPortToTransmissionPort(CalPort p)
        {
            // rtn is preset to S12 and the switch has no default. Any CalPort other than the six
            // pairs, including Port1, Port2 and Invalid, comes back as S12. The six pairs are
            // copied by name.
            TransmissionPort rtn = TransmissionPort.S12;

            switch (p)
            {
                case CalPort.S12:
                    {
                        rtn = TransmissionPort.S12;
                        break;
                    }
                case CalPort.S13:
                    {
                        rtn = TransmissionPort.S13;
                        break;
                    }
                case CalPort.S14:
                    {
                        rtn = TransmissionPort.S14;
                        break;
                    }
                case CalPort.S23:
                    {
                        rtn = TransmissionPort.S23;
                        break;
                    }
                case CalPort.S24:
                    {
                        rtn = TransmissionPort.S24;
                        break;
                    }
                case CalPort.S34:
                    {
                        rtn = TransmissionPort.S34;
                        break;
                    }
            }

            return rtn;
        }


        /// <summary>
        /// Convert CalPort to PortNumber
        /// </summary>
        /// <param name="p"></param>
        /// <returns></returns>
        public static short ConvertCalPorttoPortNumber(CalPort p)
        {
            // Port1 and Port2 give 1 and 2, and S12 gives 12, its two port digits written
            // together. Every other CalPort, S13 among them, falls back to 1.
            // ConvertPortNumbertoCalPort reverses exactly these three values.
            short portNumber = 1;
            switch (p)
            {
                case CalPort.Port1:
                    {
                        portNumber = 1;
                        break;
                    }
                case CalPort.Port2:
                    {
                        portNumber = 2;
                        break;
                    }
                case CalPort.S12:
                    {
                        portNumber = 12;
                        break;
                    }
                default:
                    {
                        portNumber = 1;
                        break;
                    }
            }
            return portNumber;
        }


        /// <summary>
        /// Convert port number to cal port
        /// </summary>
        /// <param name="portNumber"></param>
        /// <param name="rtn"></param>
        /// <returns></returns>
        public static bool ConvertPortNumbertoCalPort(short portNumber, out CalPort rtn)
        {
            // rtn is an out parameter, so it is assigned Invalid first to satisfy the compiler.
            // Only 1, 2 and 12 succeed, and anything else, 13 for example, returns false with
            // Invalid.
            bool retVal = true;
            rtn = CalPort.Invalid;

            switch (portNumber)
            {
                case 1:
                    {
                        rtn = CalPort.Port1;
                        break;
                    }
                case 2:
                    {
                        rtn = CalPort.Port2;
                        break;
                    }
                case 12:
                    {
                        rtn = CalPort.S12;
                        break;
                    }
                default:
                    {
                        retVal = false;
                        break;
                    }
            }
            return retVal;
        }

        /// <summary>
        /// Convert power meter error to VI status codes
        /// </summary>
        /// <param name="powerMeterError"></param>
        /// <param name="vistatus"></param>
        public static void ConvertPowerMeterErrorToViStatus(short powerMeterError, ref uint vistatus)
        {

            // Error code 0 gives status 0, and codes 1 and 2 give 1074 and 1075. There is no
            // default, so any other code leaves vistatus exactly as the caller passed it in, and
            // callers need to set it beforehand.
            switch (powerMeterError)
            {
                case 0:
                    {
                        vistatus = 0;
                        break;
                    }
                case 1:
                    {
                        vistatus = 1074;

                        break;
                    }
                case 2:
                    {
                        vistatus = 1075;

                        break;
                    }
            }
        }

        /// <summary>
        /// Convert from keyword / unsigned value to enum for SweepType
        /// </summary>
        /// <param name="sweepType">from SessionConstants</param>
        /// <returns>Converted value</returns>
        public static bool GetAppropriateSweepType(uint sweepType, ref SweepTypeEnum mtSweepType)
        {
            // mtSweepType is not preset, so on an unknown keyword the method returns false and the
            // caller's variable keeps its previous value.
            bool retVal = true;

            // Keywords: 0 Linear, 1 Logarithmic, 2 Virtual, 3 List.
            switch (sweepType)
            {
                case 0:
                    {
                        mtSweepType = SweepTypeEnum.Linear;
                        break;
                    }
                case 1:
                    {
                        mtSweepType = SweepTypeEnum.Logarithmic;
                        break;
                    }
                case 2:
                    {
                        mtSweepType = SweepTypeEnum.Virtual;
                        break;
                    }
                case 3:
                    {
                        mtSweepType = SweepTypeEnum.List;
                        break;
                    }
                default:
                    {
                        retVal = false;
                        break;
                    }
            }
            return retVal;
        }

        /// <summary>
        /// Convert from enum for SweepType to keyword value
        /// </summary>
        /// <param name="sweepType">middle tier sweep type</param>
        /// <returns>Converted value</returns>
        public static short ConvertSweepTypeToShort(SweepTypeEnum sweepType, NIVNAProduct productName)
        {
            // Returns short, while the other encoders return uint. The switch has no default, so
            // an unmatched SweepTypeEnum value keeps 0 and reads back as Linear.
            short rVal = 0;
            
            switch (sweepType)
            {
                case SweepTypeEnum.Linear:
                    {
                        rVal = 0;
                        break;
                    }
                case SweepTypeEnum.Logarithmic:
                    {
                        rVal = 1;
                        break;
                    }
                case SweepTypeEnum.Virtual:
                    {
                        rVal = 2;
                        break;
                    }
                case SweepTypeEnum.List:
                    {
                        rVal = 3;
                        break;
                    }
            }

            return rVal;
        }
    }
}
