/*
 * Amplitude sizing method to apply, with None meaning no sizing.
 */
namespace Minoza.BusinessCore.Setup.Enums
{
    public enum SizingType
    {
        None,
        TimeCorrectedGain,
        DistanceAttenuationCorrection,
        DistanceGainSizing
    }
}
