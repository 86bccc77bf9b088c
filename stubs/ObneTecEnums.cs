// Stand-in for the instrument's middle tier (embedding/de-embedding enumerations), which can't be had here.
//
// Only the members that EmbeddingDeEmbedding.cs uses. CalPort is deliberately not declared
// here: the circuits use AC_MiddleTierPublic.MTEnum.CalPort, the type
// ConversionFunctions.ConvertCalPorttoPortNumber takes.

namespace ObneTec.MTEnum
{
    /// <summary>Whether a two-port circuit is embedded or de-embedded.</summary>
    public enum EmbedType
    {
        Embed,
        Deembed
    }

    /// <summary>
    /// Dielectric of an embedding/de-embedding line. Not the same set as
    /// AC_MiddleTierPublic.MTEnum.DielectricEnum; nothing crosses between the two.
    /// </summary>
    public enum DielectricEnum
    {
        Air,
        Teflon,
        Sapphire,
        Alumina,
        Other
    }
}
