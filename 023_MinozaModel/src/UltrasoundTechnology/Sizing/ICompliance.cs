namespace Minoza.Model.UltrasoundTechnology.Sizing
{
    using BaseUtil.Net.Collections;
    using BaseUtil.Net.Value.Presentation;
    
    /// <summary>
    /// Interface to manage the Compliance mode.
    /// </summary>
    public interface ICompliance
    {
        /// <summary>
        /// Gets the selected curve family (from standards).
        /// </summary>
        IChoiceProperty<CurveFamilyType> CurveFamily
        {
            // Choosing None means no signal correction is applied.
            get;
        }

        /// <summary>
        /// Gets the selected curve type.
        /// </summary>
        IChoiceProperty<CurveType> CurveType
        {
            // This selects straight or polynomial curves for the family.
            get;
        }

        /// <summary>
        /// Gets the actual number of curves per sizing.
        /// </summary>
        INumericProperty<int> CurveQuantity
        {
            // CurrentCurve indexes into the curves counted here.
            get;
        }

        
        /// <summary>
        /// Gets or sets selected curve index and invokes selected curve change.
        /// </summary>
        IChoiceProperty<int> CurrentCurve
        {
            // Setting this changes which curve is selected and raises the change for the selected
            // curve.
            get;
        }

        /// <summary>
        /// Gets the selected curve offset (dB).
        /// </summary>
        INumericProperty<double> CurrentCurveOffSet
        {
            // The offset is in dB and applies to the selected curve only.
            get;
        }

        /// <summary>
        /// Gets the selected curve offsets (dB).
        /// </summary>
        IObservableList<double> Offsets
        {
            // Offsets holds one dB value for each curve.
            get;
        }

        /// <summary>
        /// Gets information if the curve is in edition.
        /// </summary>
        IValueProperty<bool> IsEditing
        {
            // IsEditing is observable, so watchers are told when editing starts and stops.
            get;
        }
    }
}
