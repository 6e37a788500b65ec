namespace Minoza.BusinessCore.Data.Process
{
    /// <summary>
    /// What a converter must do with a cycle after looking up the configuration the cycle was
    /// acquired with.
    /// </summary>
    internal enum MatchingConfigurationResult
    {
        /// <summary>
        /// The cycle has the configuration already in use.
        /// </summary>
        Unchanged,

        /// <summary>
        /// The cycle has another configuration, now the last matched one: rebuild from it.
        /// </summary>
        Updated,

        /// <summary>
        /// No known configuration matches the cycle: drop its data.
        /// </summary>
        InvalidateData,
    }
}
