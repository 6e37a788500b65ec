using BaseUtil.Net.Value.Presentation;

namespace Minoza.Model.Specimen
{
    /// <summary>
    /// Represents a bar part.
    /// </summary>
    public interface IBar
    {
        /// <summary>
        /// Gets or sets the bar radius.
        /// </summary>
        INumericProperty<double> Radius { get; }

        /// <summary>
        /// Gets or sets the bar diameter.
        /// </summary>
        INumericProperty<double> Diameter { get; }

        /// <summary>
        /// Gets or sets the bar length.
        /// </summary>
        INumericProperty<double> Length { get; }

        /// <summary>
        /// Gets or sets the scan orientation.
        /// </summary>
        IChoiceProperty<ScanOrientation> ScanOrientation { get; }
    }
}
