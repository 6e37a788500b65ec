namespace Minoza.BusinessCore.Calibration
{
    /// <summary>
    /// Type of calibration performed on a context group
    /// </summary>
    public enum CalibrationType
    {
        /// <summary>
        /// Numeric values are fixed explicitly, so they stay stable when stored or exchanged.
        /// </summary>
        Velocity = 0,

        Sensitivity = 1,

        WedgeDelay = 2,

        TimeCorrectedGain = 3,

        DistanceAttenuationCorrection = 4,

        DistanceGainSizing = 5
    }
}
