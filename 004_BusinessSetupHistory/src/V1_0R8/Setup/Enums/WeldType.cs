/*
 * Weld shapes: VShape is 0, UShape is 1.
 */
using System;

namespace BusinessSetupHistory.V1_0R8.Setup.Enums
{
    public enum WeldType
    {
        VShape,
        UShape
    };
}
