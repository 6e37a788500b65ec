namespace Minoza.Model.Events
{
    using System;

    /// <summary>
    /// Event arguments to CurrentOffsetsChanged event.
    /// </summary>
    [Obsolete]
    internal class CurrentOffsetsChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Current scan offset (mm)
        /// </summary>
        public double ScanOffset;

        /// <summary>
        /// Current index offset (mm)
        /// </summary>
        public double IndexOffset;

        /// <summary>
        /// Initializes a new instance of the CurrentOffsetsChangedEventArgs class.
        /// </summary>
        /// <param name="scanOffset">Current scan offset (mm).</param>
        /// <param name="indexOffset">Current index offset (mm).</param>
        public CurrentOffsetsChangedEventArgs(double scanOffset, double indexOffset)
        {
            // Both offsets are stored as given, in millimetres, with no range check; a negative or
            // zero offset passes through unchanged.
            this.ScanOffset = scanOffset;
            this.IndexOffset = indexOffset;
        }
    }
}
