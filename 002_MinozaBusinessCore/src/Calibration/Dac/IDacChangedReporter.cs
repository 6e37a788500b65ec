namespace Minoza.BusinessCore.Calibration.Dac
{
    /// <summary>
    /// Reports adds, removes and discards; moved points are reported through IPointMovedReporter.
    /// </summary>
    public interface IDacChangedReporter
    {
        /// <summary>
        /// Updates the applied DAC after a DAC point is added or removed or an entire DAC was discarded.
        /// </summary>
        /// <param name="isDefaultCurve">Boolean value indicating what curve is applied.</param>
        void OnDacChanged(bool isDefaultCurve);
    }
}
