using BaseUtil.Net.Value.Data;

namespace Minoza.BusinessCore.FullMatrixCapture
{
    /// <summary>
    /// Specify TFM zone information.
    /// </summary>
    public interface ITfmZoneInfo
    {
        /// <summary>
        /// Gets outer radius of the zone.
        /// </summary>
        NumericValueData<double> OuterRadius { get; }

        /// <summary>
        /// Gets the scan offset.
        /// </summary>
        NumericValueData<double> ScanOffset { get; }

        /// <summary>
        /// Gets the index minimum.
        /// </summary>
        NumericValueData<double> IndexMinimum { get; }

        /// <summary>
        /// Gets the index maximum.
        /// </summary>
        NumericValueData<double> IndexMaximum { get; }

        /// <summary>
        /// Gets the index count.
        /// </summary>
        NumericValueData<int> IndexCount { get; }

        /// <summary>
        /// Gets the depth minimum.
        /// </summary>
        NumericValueData<double> DepthMinimum { get; }

        /// <summary>
        /// Gets the depth maximum.
        /// </summary>
        NumericValueData<double> DepthMaximum { get; }

        /// <summary>
        /// Gets the depth count.
        /// </summary>
        NumericValueData<int> DepthCount { get; }
    }
}
