namespace Minoza.Model.UltrasoundTechnology.Sizing
{
    using BaseUtil.Net.Value.Presentation;

    /// <summary>
    /// Interface for the TCG section editor.
    /// </summary>
    public interface ITcgSectionEditor
    {
        /// <summary>
        /// Gets the start angle (degree).
        /// </summary>
        INumericProperty<double> StartAngle
        {
            // Angles here are in degrees.
            get;
        }

        /// <summary>
        /// Gets the end angle (degree).
        /// </summary>
        INumericProperty<double> EndAngle
        {
            // EndAngle closes the range that starts at StartAngle.
            get;
        }

        /// <summary>
        /// Gets the start index.
        /// </summary>
        INumericProperty<double> StartIndex
        {
            // StartIndex and EndIndex bound the index axis.
            get;
        }

        /// <summary>
        /// Gets the end index.
        /// </summary>
        INumericProperty<double> EndIndex
        {
            // EndIndex closes the index range that starts at StartIndex.
            get;
        }

        /// <summary>
        /// Gets the gate A median value.
        /// </summary>
        INumericProperty<double> GateAMedian
        {
            // This is the gate A median value for the section.
            get;
        }
    }
}
