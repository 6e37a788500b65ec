namespace Minoza.Model.UltrasoundTechnology.Sizing
{
    using BaseUtil.Net.Value.Presentation;

    /// <summary>
    /// Interface of a sizing point.
    /// </summary>
    public interface ISizingPointEditor
    {
        /// <summary>
        /// Gets a value indicating whether the point is selected for removal.
        /// </summary>
        IValueProperty<bool> IsSelectedForDeletion
        {
            // Points marked here are removed together by the methods that remove all selected
            // points.
            get;
        }

        /// <summary>
        /// Gets a value indicating whether the point is currently used.
        /// So far always true.
        /// </summary>
        IValueProperty<bool> IsAvailable
        {
            // This currently always reports true.
            get;
        }

        /// <summary>
        /// Gets a value indicating whether the point can be removed from the TCG.
        /// </summary>
        IValueProperty<bool> CanRemove
        {
            // Check this before removing the point.
            get;
        }

        /// <summary>
        /// Gets the point's position.
        /// </summary>
        INumericProperty<double> Position
        {
            // Position is editable, unlike IReadOnlySizingPoint.Position.
            get;
        }

        /// <summary>
        /// Gets the point's value.
        /// </summary>
        INumericProperty<double> Value
        {
            // Value is editable, paired with Position.
            get;
        }
    }
}
