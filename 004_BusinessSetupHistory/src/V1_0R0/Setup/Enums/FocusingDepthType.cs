/*
 * Type of CompoundBeamFormationSetup.FocusingDepthType; TrueDepthFocusing is the default.
 */
#nullable disable

namespace BusinessSetupHistory.V1_0R0.Setup.Enums
{
    public enum FocusingDepthType
    {
        TrueDepthFocusing,
        HalfPathFocusing
    }
}
