using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Presentation;
using Minoza.Model.Filter;

namespace Minoza.Model.UltrasoundTechnology
{
    /// <summary>
    /// Provides all filtering configuration of UT data.
    /// </summary>
    public interface IDataFilteringConfiguration
    {
        #region Properties

        /// <summary>
        /// Gets a <see cref="bool"/> value indicating whether the video filter is enabled.
        /// </summary>
        IValueProperty<bool> IsVideoFilterEnabled { get; }

        /// <summary>
        /// Gets all the available filter types along with the current selected filter type.
        /// </summary>
        IChoiceValue<FilterInfo> Filters { get; }

        /// <summary>
        /// Gets the rejection level used for the A-Scan.
        /// </summary>
        INumericProperty<double> RejectionLevel { get; }

        /// <summary>
        /// Gets the averaging frequencies.
        /// </summary>
        IChoiceProperty<uint> AveragingFactors { get; }

        /// <summary>
        /// Gets the pulser frequency, in MHz.
        /// </summary>
        INumericProperty<double> PulserFrequency { get; }

        /// <summary>
        /// Gets the pulse width.        
        /// </summary>
        INumericProperty<double> PulseWidth { get; }

        /// <summary>
        /// Gets the pulse width type.
        /// </summary>
        IChoiceProperty<PulseWidthType> PulseWidthType { get; }

        #endregion
    }
}
