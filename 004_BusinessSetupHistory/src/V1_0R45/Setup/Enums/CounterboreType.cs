/*
 * Four corner positions numbered 0 to 3, with TopLeft as default.
 */
using System;

namespace BusinessSetupHistory.V1_0R45.Setup.Enums
{
    public enum CounterboreType
    {
        TopLeft,
        TopRight,
        BottomLeft,
        BottomRight
    }
}
