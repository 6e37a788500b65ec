/*
 * Focusing by true depth or by half path, true depth first.
 */
namespace BusinessSetupHistory.V1_0R28.Setup.Enums
{
    public enum FocusingDepthType
    {
    	TrueDepthFocusing,
    	HalfPathFocusing
    }
}
