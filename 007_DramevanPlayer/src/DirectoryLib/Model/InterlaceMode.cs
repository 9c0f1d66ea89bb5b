/*
 * Defines video interlace modes named after Media Foundation constants; every member has an
 * explicit value, so casts to and from int keep those numbers.
 */
using DirectoryLib.Model;

namespace DirectoryLib.Model
{
    /// <summary>
    /// Specifies the video interlace modes.
    /// </summary>
    public enum InterlaceMode
    {
        MFVideoInterlace_Unknown = 0,
        /// <summary>
        /// Value 1 is skipped.
        /// </summary>
        MFVideoInterlace_Progressive = 2,
        MFVideoInterlace_FieldInterleavedUpperFirst = 3,
        MFVideoInterlace_FieldInterleavedLowerFirst = 4,
        MFVideoInterlace_FieldSingleUpper = 5,
        MFVideoInterlace_FieldSingleLower = 6,
        MFVideoInterlace_MixedInterlaceOrProgressive = 7,
        MFVideoInterlace_Last = 8,
        MFVideoInterlace_ForceDWORD = 0x7fffffff
    }
}
