namespace Minoza.Model.UltrasoundTechnology.Sizing
{
    using BaseUtil.Net.Unit;
    
    /// <summary>
    /// Structure that represents one added point.
    /// </summary>
    public interface IAddedPoint
    {
        /// <summary>
        /// Gets the capability index.
        /// </summary>
        int Index
        {
            // Index is the capability index the point was added for.
            get;
        }

        /// <summary>
        /// Gets first angle or depth.
        /// </summary>
        double First
        {
            // First and Last hold either angles or depths; PositionUnit tells which.
            get;
        }

        /// <summary>
        /// Gets last angle or depth.
        /// </summary>
        double Last
        {
            // Last is the upper end of the range that starts at First.
            get;
        }

        /// <summary>
        /// Gets average position of added point.
        /// </summary>
        double AveragePosition
        {
            // For example, a First of 40 and a Last of 50 give an AveragePosition of 45 if the two
            // ends are averaged.
            get;
        }

        /// <summary>
        /// Gets position unit of added point.
        /// </summary>
        UnitType PositionUnit
        {
            // Read this before interpreting First, Last or AveragePosition.
            get;
        }

        /// <summary>
        /// Gets formatted display range of added point.
        /// </summary>
        string DisplayRange
        {
            // DisplayRange is text that is already formatted, for display only, and is not meant
            // to be parsed.
            get;
        }
    }
}
