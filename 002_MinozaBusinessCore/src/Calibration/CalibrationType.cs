/*
 * Lists the calibration kinds, each pinned to an explicit integer from 0 to 5 so its value does
 * not depend on member order.
 */
namespace Minoza.BusinessCore.Calibration
{
    /// <summary>
    ///     Calibration types.
    /// </summary>
    public enum CalibrationType
    {
        Velocity = 0,
        Sensitivity = 1,
        WedgeDelay = 2,
        TimeCorrectedGain = 3,
        DistanceAttenuationCorrection = 4,
        DistanceGainSizing = 5
    }
}
