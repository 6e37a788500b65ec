namespace Minoza.BusinessCore.FullMatrixCapture
{
    /// <summary>
    /// Update strategies.
    /// </summary>
    internal enum UpdateStrategy
    {
        /// <summary>
        /// Fixed step.
        /// </summary>
        FixedStep = 0,

        /// <summary>
        /// Automatic step.
        /// </summary>
        AutoStep = 1
    }
}
