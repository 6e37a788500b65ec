namespace Minoza.Model.UltrasoundTechnology.Sizing
{
    using Minoza.Model.UltrasoundTechnology.Sizing.Dgs;
    using BaseUtil.Net.Value;
    using BaseUtil.Net.Value.Presentation;

    /// <summary>
    /// Interface for managing the sizing options.
    /// </summary>
    public interface ISizing
    {
        /// <summary>
        /// Gets the setting containing the sizing type.
        /// </summary>
        IReadOnlyChoiceProperty<SizingType> SizingType
        {
            // The sizing type is read-only here; change it through SetSizingType, which returns a
            // result that can refuse the change.
            get;
        }

        /// <summary>
        /// Gets the selected sizing point.
        /// </summary>
        IObservableValue<int> SelectedSizingPointIndex
        {
            // The selected index is observable, so selection changes are notified.
            get;
        }

        /// <summary>
        /// Gets the compliance interface.
        /// So far, no client code is supposed to call this method, as compliance mode shall be changed by calling the method on IDgsEditor
        /// </summary>
        ICompliance Compliance
        {
            // Change the compliance mode through IDgsEditor rather than through this property.
            get;
        }

        /// <summary>
        /// Sets the current sizing type.
        /// </summary>
        /// <param name="sizingType">The sizing type.</param>
        /// <returns>The reason if the sizing type was not available.</returns>
        SizingTypeChangeResult SetSizingType(SizingType sizingType);

        /// <summary>
        /// Resets current sizing curve to compliance mode.
        /// </summary>
        void ResetCurrentSizingCurve();
    }
}
