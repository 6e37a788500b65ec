/*
 * Four filter kinds; None is zero, so unset fields mean None.
 */
#nullable disable

namespace BusinessSetupHistory.V1_0R0.Setup.Enums
{
    public enum FilterType
    {
        None,
        LowPass,
        BandPass,
        HighPass
    }
}
