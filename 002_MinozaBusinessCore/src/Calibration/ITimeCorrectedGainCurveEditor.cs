using BaseUtil.Net.Value;
using Minoza.Model.UltrasoundTechnology.Sizing;
using System;

namespace Minoza.BusinessCore.Calibration
{
    /// <summary>
    /// Provides access to the methods to create a tcg curve
    /// </summary>
    public interface ITimeCorrectedGainCurveEditor : IDisposable
    {
        #region Public Members

        /// <summary>
        /// Curve being edited.
        /// </summary>
        IReadOnlySizingCurve Curve { get; }

        /// <summary>
        /// Gets the Position value
        /// </summary>
        IBoundedValue<double> CurrentPointPosition { get; }

        /// <summary>
        /// Gets the amplitude gain
        /// </summary>
        IBoundedValue<double> CurrentPointGain { get; }

        /// <summary>
        /// Selects the specified point
        /// </summary>
        /// <param name="point">A point in the curve</param>
        void SelectPoint(IReadOnlySizingPoint point);

        /// <summary>
        /// Adds a point to the editor
        /// </summary>
        /// <returns> Returns the new point </returns>
        IReadOnlySizingPoint AddPoint(double time, double gain);

        /// <summary>
        /// This function check if it is possible to add a new point to the editor
        /// </summary>
        /// <returns>Returns a boolean that tell if there is already the maximum amount of points</returns>
        bool CanAddPoint();

        /// <summary>
        /// Removes the specified point from the editor
        /// </summary>
        /// <param name="point">point of the curve</param>
        /// <returns>Returns if the point has been removed or not</returns>
        bool RemovePoint(IReadOnlySizingPoint point);

        #endregion
    }
}
