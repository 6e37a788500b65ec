namespace Minoza.BusinessCore
{
    /// <summary>
    /// Pace source.
    /// </summary>
    public enum PaceSourceType
    {
        /// <summary>
        /// Timer mode.
        /// </summary>
        Timer = 0,

        /// <summary>
        /// Encoder mode.
        /// </summary>
        Encoder = 1
    }
}
