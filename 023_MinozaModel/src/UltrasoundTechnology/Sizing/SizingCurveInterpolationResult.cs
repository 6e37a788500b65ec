namespace Minoza.Model.UltrasoundTechnology.Sizing
{
    /// <summary>
    /// Sizing curve interpolation result.
    /// </summary>
    public enum SizingCurveInterpolationResult
    {
        /// <summary>
        /// Current sizing curve is valid.
        /// </summary>
        Valid,

        /// <summary>
        /// Current sizing curve is empty.
        /// </summary>
        SizingCurveEmpty,

        /// <summary>
        /// Input position dos not fall within the sizing curve points.
        /// </summary>
        InputPositionOutOfRange,

        /// <summary>
        /// Sizing curve interpolation is invalid.
        /// </summary>
        Invalid
    }
}
