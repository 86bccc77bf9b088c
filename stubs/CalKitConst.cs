// Stand-in for the instrument's middle tier (calibration kit constants), which can't be had here.
//
// CalKitConst is a class, not a namespace: BridgeClass.cs also has
// `using AC_MiddleTierPublic.PostProcessing.Calibration.CalKitConst;`, which needs a namespace of
// that name (see Namespaces.cs), and a type of the same name inside
// AC_MiddleTierPublic.PostProcessing.Calibration would collide with it (CS0101, CS0104).
// Only the members that the bridge sources use; declared in the order of the client codes in
// ConversionFunctions.cs.

namespace AC_MiddleTierPublic
{
    public class CalKitConst
    {
        /// <summary>
        /// Connector of a SOLX calibration port (the sex is kept separately). Unassigned is the
        /// "not chosen yet" value.
        /// </summary>
        public enum SOLXConnectorId
        {
            Unassigned,
            APC_3POINT5_SOCKET,
            APC_7_SOCKET,
            N_PROBE,
            N_SOCKET,
            AN75_BROAD_FLANGE,
            AN75_COMBO_FLANGE,
            AN75_NARROW_FLANGE_1800_MHZ,
            AN75_UBAND_FLANGE,
            AN75_WIDE_FLANGE_2000_MHZ,
            IMSB_1800_MHZ,
            IMSB_2000_MHZ,
            WRD650KA
        }

        /// <summary>Connector id without sex, client codes 0..11 (the spelling is the sources').</summary>
        public enum ConnetorId
        {
            SOLX_APC_3POINT5_SOCKET,
            SOLX_APC_7_SOCKET,
            SOLX_N_PROBE,
            SOLX_N_SOCKET,
            SOLX_AN75_BROAD_FLANGE,
            SOLX_AN75_COMBO_FLANGE,
            SOLX_AN75_NARROW_FLANGE_1800_MHZ,
            SOLX_AN75_UBAND_FLANGE,
            SOLX_AN75_WIDE_FLANGE_2000_MHZ,
            SOLX_IMSB_1800_MHZ,
            SOLX_IMSB_2000_MHZ,
            SOLX_WRD650KA
        }

        /// <summary>Coaxial connector id of a user-defined kit, client codes 0..11.</summary>
        public enum SOLXCoaxialConnectorId
        {
            APC_3POINT5_SOCKET,
            N_SOCKET,
            APC_7_SOCKET,
            N_PROBE,
            AN75_BROAD_FLANGE,
            AN75_COMBO_FLANGE,
            AN75_NARROW_FLANGE_1800_MHZ,
            AN75_UBAND_FLANGE,
            AN75_WIDE_FLANGE_2000_MHZ,
            IMSB_1800_MHZ,
            IMSB_2000_MHZ,
            WRD650KA
        }

        /// <summary>User-defined cal kit file type, client codes 0..1.</summary>
        public enum UDCFileType
        {
            UDC_FILE_TYPE_SOL,
            UDC_FILE_TYPE_FOL
        }
    }
}
