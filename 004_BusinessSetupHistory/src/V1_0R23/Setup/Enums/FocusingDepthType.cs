/*
 * Focusing depth basis: TrueDepthFocusing is 0, HalfPathFocusing is 1.
 */
namespace BusinessSetupHistory.V1_0R23.Setup.Enums
{
    public enum FocusingDepthType
    {
    	TrueDepthFocusing,
    	HalfPathFocusing
    }
}
