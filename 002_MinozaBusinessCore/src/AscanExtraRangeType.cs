namespace Minoza.BusinessCore
{
    /// <summary>
    /// Describes the possible A-scan extra range types.
    /// </summary>
    public enum AscanExtraRangeType
    {
        /// <summary>
        /// No extra range.
        /// </summary>
        None = 0,

        /// <summary>
        /// Range 0-10.
        /// </summary>
        Range_0_10 = 1,

        /// <summary>
        /// Range 5-5.
        /// </summary>
        Range_5_5 = 2,

        /// <summary>
        /// Range 10-10.
        /// </summary>
        Range_10_10 = 3
    }
}
