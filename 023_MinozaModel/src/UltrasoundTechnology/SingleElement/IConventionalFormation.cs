namespace Minoza.Model.UltrasoundTechnology.SingleElement
{
    using BaseUtil.Net.Value.Presentation;

    /// <summary>
    /// Interface for managing the configuration of a conventional group.
    /// </summary>
    public interface IConventionalFormation : IUltrasoundFormation
    {
        /// <summary>
        /// Gets inspection technique object.
        /// </summary>
        IChoiceProperty<InspectionTechnique> InspectionTechnique
        {
            // The TOFD distance settings below apply to the Tofd technique.
            get;
        }

        /// <summary>
        /// Gets refracted angle setting object.
        /// </summary>
        INumericProperty<double> RefractedAngle
        {
            // The refracted angle is a single value for a conventional formation.
            get;
        }

        /// <summary>
        /// Gets index setting object.
        /// </summary>
        INumericProperty<double> IndexOffset
        {
            // IndexOffset and ScanOffset place the formation on two separate axes.
            get;
        }

        /// <summary>
        /// Gets scan setting object.
        /// </summary>
        INumericProperty<double> ScanOffset
        {
            // ScanOffset works on the scan axis, alongside IndexOffset on the index axis.
            get;
        }

        /// <summary>
        /// Gets TOFD entry point distance setting object.
        /// </summary>
        INumericProperty<double> TofdTargetEntryPointDistance
        {
            // This distance is used with the Tofd inspection technique.
            get;
        }

        /// <summary>
        /// Gets TOFD backwall point distance setting object.
        /// </summary>
        INumericProperty<double> TofdTargetBackwallDistance
        {
            // This distance is used with the Tofd inspection technique, paired with
            // TofdTargetEntryPointDistance.
            get;
        }
    }
}
