// Stand-in for the instrument's middle tier (embedding/de-embedding enumerations), which can't be had here.
//
// Only the members that EmbeddingDeEmbedding.cs uses. CalPort is deliberately not declared
// here: the circuits use AC_MiddleTierPublic.MTEnum.CalPort (gaps.md 3.3, S5).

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
    /// AC_MiddleTierPublic.MTEnum.DielectricEnum (gaps.md 3.3); nothing crosses between the two.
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
