/*
 * C-scan palette mode: either compression or exclusion.
 */
using System;

namespace UltrasoundFoundation.Enums
{
    [Obsolete("Should be moved to specific components")]
    public enum CScanPaletteMode
    {
        Compression,
        Exclusion
    }
}
