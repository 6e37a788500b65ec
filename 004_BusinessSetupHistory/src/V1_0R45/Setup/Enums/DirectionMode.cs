/*
 * Three direction modes numbered 0 to 2, with Bidirectional as default.
 */
using System;

namespace BusinessSetupHistory.V1_0R45.Setup.Enums
{
    public enum DirectionMode
    {
        Bidirectional,
        UnidirectionalContinuous,
        UnidirectionalFixedPolarity
    }
}
