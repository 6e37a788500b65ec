namespace Minoza.Model.UltrasoundTechnology.Sizing
{
    using System;
    using Minoza.Model.UltrasoundTechnology.Calibration;

    /// <summary>
    /// Interface for TCG section.
    /// </summary>
    public interface ITcgSection : IContextRange
    {
        /// <summary>
        /// Occurs when the selected index has been changed.
        /// </summary>
        event Action IndexChanged;

        /// <summary>
        /// Gets the start index.
        /// </summary>
        double StartIndex
        {
            // StartIndex and EndIndex bound the section on the index axis.
            get;
        }

        /// <summary>
        /// Gets the end index.
        /// </summary>
        double EndIndex
        {
            // EndIndex closes the index range that starts at StartIndex.
            get;
        }

        /// <summary>
        /// Gets the first context angle (degree).
        /// </summary>
        double FirstContextAngle
        {
            // FirstContextAngle and LastContextAngle are in degrees.
            get;
        }

        /// <summary>
        /// Gets the last context angle (degree).
        /// </summary>
        double LastContextAngle
        {
            // LastContextAngle closes the angle range that starts at FirstContextAngle.
            get;
        }

        /// <summary>
        /// Gets the first context VPA.
        /// </summary>
        int FirstContextVpa
        {
            // The VPA bounds are integers, unlike the angle bounds.
            get;
        }

        /// <summary>
        /// Gets the last context VPA.
        /// </summary>
        int LastContextVpa
        {
            // LastContextVpa closes the range that starts at FirstContextVpa.
            get;
        }
    }
}
