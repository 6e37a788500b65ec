/*
 * Phased-array probe kinds, numbered 0 to 9 in declared order.
 */
namespace BusinessSetupHistory.V1_0R26.Setup.Enums
{
    public enum PhasedArrayProbeType
    {
    	Custom,
    	IntegratedWedge,
    	AngleBeam1,
    	AngleBeam2,
    	Contact,
    	Immersion1,
    	Immersion2,
    	Immersion3,
    	Dual,
    	SpotWeld
    }
}
