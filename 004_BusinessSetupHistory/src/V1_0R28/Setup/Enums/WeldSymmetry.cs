/*
 * Lists three weld symmetry options, numbered 0 to 2 in declared order.
 */
namespace BusinessSetupHistory.V1_0R28.Setup.Enums
{
    public enum WeldSymmetry
    {
    	Symmetric,
    	StraightLeft,
    	StraightRight
    }
}
