/*
 * Wraps a MathNet natural cubic spline so callers can build one from knot coordinates and evaluate
 * it; the private constructor makes Interpolate the only way to create an instance.
 */
using System.Collections.Generic;
using MathNet.Numerics.Interpolation;

namespace BaseUtil.Net.Math.Interpolation
{
    public sealed class CubicSpline
    {
        readonly MathNet.Numerics.Interpolation.CubicSpline _cubicSplineInterpolation;

        CubicSpline(MathNet.Numerics.Interpolation.CubicSpline cubicSplineInterpolation)
        {
            _cubicSplineInterpolation = cubicSplineInterpolation;
        }

        /// <summary>
        /// X and Y knots are paired by position, so both sequences must list the same points in the
        /// same order.
        /// </summary>
        public static CubicSpline Interpolate(IEnumerable<double> knotsX, IEnumerable<double> knotsY)
        {
            // The end points have a second derivative of 0
            MathNet.Numerics.Interpolation.CubicSpline cubicSplineInterpolation =
                MathNet.Numerics.Interpolation.CubicSpline.InterpolateNatural(knotsX, knotsY);
            return new CubicSpline(cubicSplineInterpolation);
        }

        public double Evaluate(double x)
        {
            return _cubicSplineInterpolation.Interpolate(x);
        }
    }
}
