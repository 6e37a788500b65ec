namespace Minoza.Model.UltrasoundTechnology.Sizing.Dac
{
    using System;
    using BaseUtil.Net.Collections;

    /// <summary>
    /// Edition of a distance amplitude correction for one capability.
    /// </summary>
    public interface IDistanceAmplitudeCorrection
    {
        /// <summary>
        /// Event to notify that curve data has changed.
        /// </summary>
        event Action Changed;

        /// <summary>
        /// Gets the section index of this distance amplitude correction.
        /// </summary>
        int SectionIndex
        {
            // Each correction belongs to one section index.
            get;
        }

        /// <summary>
        /// Gets a value indicating whether the group is synchronized or unsynchronized.
        /// </summary>
        bool IsSynchronized
        {
            // The correction can be synchronized or unsynchronized.
            get;
        }

        /// <summary>
        /// Gets read only access to distance amplitude correction points.
        /// </summary>
        IObservableReadOnlyList<ISizingPoint> Points
        {
            // The points are observable; Changed reports changes to the curve data.
            get;
        }
    }
}
