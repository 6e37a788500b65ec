/*
 * Filter kinds: None is 0, then LowPass, BandPass and HighPass up to 3.
 */
namespace BusinessSetupHistory.V1_0R27.Setup.Enums
{
    public enum FilterType
    {
    	None,
    	LowPass,
    	BandPass,
    	HighPass
    }
}
