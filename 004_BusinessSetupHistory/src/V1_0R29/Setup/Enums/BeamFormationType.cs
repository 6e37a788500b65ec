/*
 * Lists the ways a beam can be formed, stored as a named choice.
 */
namespace BusinessSetupHistory.V1_0R29.Setup.Enums
{
    public enum BeamFormationType
    {
    	Custom,
    	Conventional,
    	Linear,
    	LinearAtZero,
    	CouplingCheck,
    	Sectorial,
    	Compound,
    	TotalFocusingMethod
    }
}
