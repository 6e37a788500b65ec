/*
 * Focusing depth choices; TrueDepthFocusing is the zero, default value.
 */
using System;

namespace BusinessSetupHistory.V1_0R42.Setup.Enums
{
    public enum FocusingDepthType
    {
        TrueDepthFocusing,
        HalfPathFocusing,
        UnfocusedFocusing
    }
}
