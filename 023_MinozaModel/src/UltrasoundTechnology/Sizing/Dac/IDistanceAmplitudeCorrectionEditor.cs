namespace Minoza.Model.UltrasoundTechnology.Sizing.Dac
{
    using System;
    using BaseUtil.Net.Collections;
    using BaseUtil.Net.Value.Presentation;

    /// <summary>
    /// Edition of a distance amplitude correction for one section.
    /// </summary>
    public interface IDistanceAmplitudeCorrectionEditor : IDisposable
    {
        /// <summary>
        /// Gets read only access to distance amplitude correction points.
        /// </summary>
        IObservableReadOnlyList<ISizingPointEditor> Points
        {
            get;
        }

        /// <summary>
        /// Gets a value indicating whether the "append point" action is available.
        /// </summary>
        IValueProperty<bool> CanAddPoint
        {
            // Check this before calling AppendPoint.
            get;
        }

        /// <summary>
        /// Gets a value indicating whether the modification is local to the current context or affular to all active contexts.
        /// </summary>
        IValueProperty<bool> IsModificationByContext
        {
            // When this is true, edits stay in the current context; when false, they apply to all
            // active contexts.
            get;
        }

        /// <summary>
        /// Appends a point on the end of the distance amplitude correction curve.
        /// </summary>
        void AppendPoint();

        /// <summary>
        /// Inserts a point on the distance amplitude correction curve, after an existing index.
        /// </summary>
        /// <param name="pointIndex">The index of an existing point, after that a new point is added.</param>
        /// <returns>The index of the new point.</returns>
        int InsertPointAfter(int pointIndex);

        /// <summary>
        /// Removes a point from the distance amplitude correction curve.
        /// </summary>
        /// <param name="pointIndex">The index of the point to remove.</param>
        void RemovePoint(int pointIndex);

        /// <summary>
        /// Removes all selected points from the distance amplitude correction curve.
        /// </summary>
        void RemoveAllSelectedPoints();

        /// <summary>
        /// Removes all points from the distance amplitude correction curve.
        /// </summary>
        void Clear();

        /// <summary>
        /// Sets the context index to edit the DAC.
        /// </summary>
        void SetContextIndex(int contextIndex);
    }
}
