/*
 * Filter choices: none, or a low-, band- or high-pass filter.
 */
namespace BusinessSetupHistory.V1_0R29.Setup.Enums
{
    public enum FilterType
    {
    	None,
    	LowPass,
    	BandPass,
    	HighPass
    }
}
