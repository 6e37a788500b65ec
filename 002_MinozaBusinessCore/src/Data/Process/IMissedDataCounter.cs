namespace Minoza.BusinessCore.Data.Process
{
    /// <summary>
    /// Represents a Missed Data Counter for Data Process.
    /// </summary>
    internal interface IMissedDataCounter
    {
        /// <summary>
        /// Add missed data count.
        /// </summary>
        /// <param name="count">number of additional missed data</param>
        void AddMissedDataCount(int count);

        /// <summary>
        /// Resets missed data count.
        /// </summary>
        void ResetMissedDataCount();
    }
}
