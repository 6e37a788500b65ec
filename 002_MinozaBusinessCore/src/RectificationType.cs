namespace Minoza.BusinessCore
{
    /// <summary>
    /// Describes the possible signal rectification types.
    /// </summary>
    public enum RectificationType
    {
        /// <summary>
        /// No rectification.
        /// </summary>
        NoRectification = 0,

        /// <summary>
        /// Positive half wave.
        /// </summary>
        PositiveHalfWave = 1,

        /// <summary>
        /// Negative half wave.
        /// </summary>
        NegativeHalfWave = 2,

        /// <summary>
        /// Absolute (full wave).
        /// </summary>
        Absolute = 3
    }
}
