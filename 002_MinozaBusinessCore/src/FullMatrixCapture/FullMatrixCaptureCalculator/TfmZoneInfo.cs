/*
 * Mutable holder for a TFM zone: an outer radius, a scan offset, and index and depth ranges each
 * given by a minimum, a maximum and an integer count. Every value is wrapped in NumericValueData,
 * and nothing here checks that a minimum stays below its maximum.
 */
using BaseUtil.Net.Value.Data;

namespace Minoza.BusinessCore.FullMatrixCapture.FullMatrixCaptureCalculator
{
    internal class TfmZoneInfo : ITfmZoneInfo
    {
        public NumericValueData<double> OuterRadius { get; set; }
        public NumericValueData<double> ScanOffset { get; set; }
        public NumericValueData<double> IndexMinimum { get; set; }
        public NumericValueData<double> IndexMaximum { get; set; }
        public NumericValueData<int> IndexCount { get; set; }
        public NumericValueData<double> DepthMinimum { get; set; }
        public NumericValueData<double> DepthMaximum { get; set; }
        public NumericValueData<int> DepthCount { get; set; }
    }
}
