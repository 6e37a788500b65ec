/*
 * Two focusing kinds. TrueDepthFocusing is value 0 and thus the default.
 */
using System;

namespace BusinessSetupHistory.V1_0R9.Setup.Enums
{
    public enum FocusingDepthType
    {
        TrueDepthFocusing,
        HalfPathFocusing
    }
}
