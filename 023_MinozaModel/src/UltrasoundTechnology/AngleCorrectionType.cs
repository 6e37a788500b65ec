namespace Minoza.Model.UltrasoundTechnology
{
    /// <summary>
    /// Angle correction type describing the method used to calculate the depth from the echo delay when the angle correction
    /// is enabled.
    /// </summary>
    public enum AngleCorrectionType
    {
        /// <summary>
        /// The refracted angle is not corrected.
        /// Valid only for 0° wedge.
        /// </summary>
        None,

        /// <summary>
        /// The refracted angle is corrected to obtained true-depth.
        /// </summary>
        TrueDepth
    }
}
