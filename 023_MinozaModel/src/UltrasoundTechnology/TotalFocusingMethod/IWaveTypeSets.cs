namespace Minoza.Model.UltrasoundTechnology.TotalFocusingMethod
{
    /// <summary>
    /// Define all supported wave type sets.
    /// </summary>
    public enum WaveTypeSet
    {
        /// <summary>
        /// Pure Shear wave configuration.
        /// </summary>
        Shear,

        /// <summary>
        /// Pure Longitudinal wave configuration.
        /// </summary>
        Longitudinal,

        /// <summary>
        /// Composite: Shear path from source to imaged point, Shear path from imaged point to receiving aperture.
        /// </summary>
        ShearShear,

        /// <summary>
        /// Composite: Shear path from source to imaged point,
        /// Longitudinal path from imaged point to receiving aperture.
        /// </summary>
        ShearLongitudinal,

        /// <summary>
        /// Composite: Longitudinal path from source to imaged point,
        /// Shear path from imaged point to receiving aperture.
        /// </summary>
        LongitudinalShear,

        /// <summary>
        /// Composite: Longitudinal path from source to imaged point,
        /// Longitudinal path from imaged point to receiving aperture.
        /// </summary>
        LongitudinalLongitudinal,

        /// <summary>
        /// ShearShearShear wave configuration.
        /// </summary>
        ShearShearShear,

        /// <summary>
        /// Longitudinal on all three legs (tandem).
        /// </summary>
        LongitudinalLongitudinalLongitudinal
    }

    /// <summary>
    /// Define grouped based wave.
    /// </summary>
    public enum WaveTypeSets
    {
        /// <summary>
        /// Composite wave type LongitudinalLongitudinal group.
        /// </summary>
        LL,

        /// <summary>
        /// Composite wave type TransverseTransverse group.
        /// </summary>
        TT,

        /// <summary>
        /// Composite wave type TransverseTransverseTransverseTransverse group.
        /// </summary>
        TTTT,

        /// <summary>
        /// Composite wave type TransverseTransverseTransverse group.
        /// </summary>
        TTT,

        /// <summary>
        /// Composite wave type TransverseLongitudinalTransverse group.
        /// </summary>
        TLT,

        /// <summary>
        /// Composite wave type TransverseLongitudinalLongitudinal group.
        /// </summary>
        TLL,

        /// <summary>
        /// Composite wave type LongitudinalLongitudinalLongitudinal group.
        /// </summary>
        LLL,

        /// <summary>
        /// Composite wave type LongitudinalTransverseTransverse group.
        /// </summary>
        LTT,

        /// <summary>
        /// Composite wave type TransverseTransverseLongitudinal group.
        /// </summary>
        TTL,

        /// <summary>
        /// Composite wave type TransverseTransverseTransverseTransverseTransverse group.
        /// </summary>
        TTTTT,

        /// <summary>
        /// Composite wave type LongitudinalLongitudinalLongitudinalLongitudinal group.
        /// </summary>
        LLLL,

        /// <summary>
        /// Composite wave type LongitudinalLongitudinalTransverse group.
        /// </summary>
        LLT,
    }
}
