namespace Minoza.Model.UltrasoundTechnology.Sizing
{
    /// <summary>
    /// Types of sizing.
    /// </summary>
    public enum SizingType
    {
        /// <summary>
        /// No sizing.
        /// </summary>
        None,

        /// <summary>
        /// TCG.
        /// </summary>
        TimeCorrectedGain,

        /// <summary>
        /// DAC.
        /// </summary>
        DistanceAttenuationCorrection,

        /// <summary>
        /// DGS.
        /// </summary>
        DistanceGainSizing
    }
}
