/*
 * Filter types; None holds value 0, so an unset value is None.
 */
namespace BusinessSetupHistory.V1_0R50.Setup.Enums
{
    public enum FilterType
    {
        None,
        LowPass,
        BandPass,
        HighPass
    }
}
