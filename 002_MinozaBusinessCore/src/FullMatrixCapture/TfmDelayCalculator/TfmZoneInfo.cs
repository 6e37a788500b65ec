/*
 * Carries the bounds of a TFM computation zone as plain settable values: an outer radius, a scan
 * offset, and index and depth ranges, each given by a minimum, a maximum and a count.
 */
using Minoza.BusinessCore.FullMatrixCapture.Tfm;
using Minoza.Model.UltrasoundTechnology.TotalFocusingMethod;
using BaseUtil.Net.Value.Data;

namespace Minoza.BusinessCore.FullMatrixCapture.TfmDelayCalculator
{
    /// <summary>
    /// Every property is an independent auto-property, so nothing ties a minimum to its maximum or
    /// a count to its range; callers must keep them consistent.
    /// </summary>
    internal class TfmZoneInfo : ITfmZoneInfo
    {
        #region Interface implementation : ITfmZoneInfo

        /// <inheritdoc/>
        public NumericValueData<double> OuterRadius { get; set; }

        /// <inheritdoc/>
        public NumericValueData<double> ScanOffset { get; set; }

        /// <inheritdoc/>
        public NumericValueData<double> IndexMinimum { get; set; }

        /// <inheritdoc/>
        public NumericValueData<double> IndexMaximum { get; set; }

        /// <inheritdoc/>
        public NumericValueData<int> IndexCount { get; set; }

        /// <inheritdoc/>
        public NumericValueData<double> DepthMinimum { get; set; }

        /// <inheritdoc/>
        public NumericValueData<double> DepthMaximum { get; set; }

        /// <inheritdoc/>
        public NumericValueData<int> DepthCount { get; set; }

        #endregion
    }
}
