namespace Minoza.Model.UltrasoundTechnology.Sizing
{
    /// <summary>
    /// Sizing type change result.
    /// </summary>
    public enum SizingTypeChangeResult
    {
        /// <summary>
        /// Sizing type change successful.
        /// </summary>
        Success,

        /// <summary>
        /// Current DGS/DAC Compensation Gain too low to switch to DAC/DGS.
        /// </summary>
        CompensationGainTooLow,

        /// <summary>
        /// Current DGS/DAC Compensation Gain too high to switch to DAC/DGS.
        /// </summary>
        CompensationGainTooHigh,

        /// <summary>
        /// DGS to DAC conversion is not possible (first point amplitude negative or curve type straight).
        /// </summary>
        DgsConversionNotPossible,

        /// <summary>
        /// First point amplitude shall be positive.
        /// </summary>
        InvalidFirstDacPointAmplitude
    }
}
