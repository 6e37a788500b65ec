using BaseUtil.Net.Value.Presentation;

namespace Minoza.Model.Inspection
{
    /// <summary>
    /// One area of the part covered by a group during the inspection: its extent and cell size
    /// along the scan and index axes.
    /// </summary>
    public interface IPatch
    {
        INumericProperty<double> ScanStart { get; }

        INumericProperty<double> ScanRange { get; }

        INumericProperty<double> ScanEnd { get; }

        INumericProperty<double> ScanResolution { get; }

        INumericProperty<double> IndexStart { get; }

        INumericProperty<double> IndexRange { get; }

        INumericProperty<double> IndexEnd { get; }

        INumericProperty<double> IndexResolution { get; }

        /// <summary>
        /// The number of cells along the scan axis.
        /// </summary>
        int ScanCellQuantity { get; }

        /// <summary>
        /// The number of cells along the index axis.
        /// </summary>
        int IndexCellQuantity { get; }
    }
}
