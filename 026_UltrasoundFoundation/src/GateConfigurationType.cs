/*
 * Gate configured either along the sound path or in true depth.
 */
using System;

namespace UltrasoundFoundation
{
    [Obsolete("Should be moved to specific components")]
    public enum GateConfigurationType
    {
        SoundPath,
        TrueDepth
    }
}
