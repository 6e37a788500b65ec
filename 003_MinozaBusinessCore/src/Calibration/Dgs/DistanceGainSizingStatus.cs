/*
 * Outcome values for a distance-gain sizing calculation: success, exceeding the maximum gain, or
 * failure.
 */
namespace Minoza.BusinessCore.Calibration.Dgs
{
    public enum DistanceGainSizingStatus
    {
        Succeeded,
        GainMaximumExceeded,
        Failed,
    }
}
