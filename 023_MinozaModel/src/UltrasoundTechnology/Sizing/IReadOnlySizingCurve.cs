namespace Minoza.Model.UltrasoundTechnology.Sizing
{
    using System;
    using System.Collections.Generic;
    using Minoza.BusinessCore.Setup;

    /// <summary>
    /// Edition of a sizing curve for one capability.
    /// </summary>
    public interface IReadOnlySizingCurve
    {
        /// <summary>
        /// Event to notify that curve data has changed.
        /// </summary>
        event Action Changed;

        /// <summary>
        /// Gets read only access to sizing curve points.
        /// </summary>
        IReadOnlyList<IReadOnlySizingPoint> Points
        {
            // The list is read-only; listen to Changed to learn about updates, because the list
            // itself does not notify.
            get;
        }

        /// <summary>
        /// Gets the capability index of this curve.
        /// </summary>
        int CapabilityIndex
        {
            // Each curve belongs to exactly one capability index.
            get;
        }

        /// <summary>
        /// Gets the delay offset of the sizing curve in nanoseconds.
        /// </summary> 
        double DelayInNanoseconds
        {
            // The delay is in nanoseconds, not in depth units.
            get;
        }

        /// <summary>
        /// Gets the index in the point list of a given sizing curve point if it exists.
        /// </summary>
        /// <param name="point">Reference to the sizing curve</param>
        /// <returns>The index of the reference sizing curve point in the sizing curve, -1 if the sizing curve point was not found.</returns>
        int IndexOf(IReadOnlySizingPoint point);

        /// <summary>
        /// Gets the interpolated amplitude value at a sizing curve position (depth or angle).
        /// </summary>
        /// <param name="position">Point start or point end position.</param>
        /// <param name="curveType">Linear or polynomial interpolation type.</param>
        /// <param name="interpolatedValue">Output value interpolated at the input position.</param>
        /// <returns>A SizingCurveInterpolationResult.</returns>
        SizingCurveInterpolationResult Interpolate(double position, CurveType curveType, out double interpolatedValue);

        /// <summary>
        /// Gets a value indicating whether this sizing curve is the default one.
        /// </summary>
        bool IsDefaultCurve();

        /// <summary>
        /// Gets the data needed to save the Tcg calibration in an inspection setup.
        /// </summary>
        SizingCurveSetup ExtractSetup();
    }
}
