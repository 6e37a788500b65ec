namespace Minoza.BusinessCore
{
    /// <summary>
    /// Summation gain mode
    /// </summary>
    public enum SumGainMode
    {
        /// <summary>
        /// The sum gain mode is set with user value.
        /// </summary>
        Custom = 0,

        /// <summary>
        /// The sum gain mode is automatically set.
        /// </summary>
        Auto = 1
    }
}
