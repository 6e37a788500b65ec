using System;
using MathNet.Numerics.Interpolation;

namespace BaseUtil.Net.Math.Interpolation
{
    public static class Linear
    {
        /// <summary>
        ///     Evaluates a linear interpolation given two points in the form (<paramref name="x1" />, <paramref name="y1" />) and
        ///     (<paramref name="x2" />, <paramref name="y2" />).
        /// </summary>
        /// <param name="x1">The x-coordinate of the first control point.</param>
        /// <param name="y1">The y-coordinate of the first control point.</param>
        /// <param name="x2">The x-coordinate of the second control point.</param>
        /// <param name="y2">The y-coordinate of the second control point.</param>
        /// <param name="x">
        ///     Any point in between (<paramref name="x1" />, <paramref name="y1" />) and
        ///     (<paramref name="x2" />, <paramref name="y2" />).
        /// </param>
        /// <returns>The estimated y-coordinate for the specified <paramref name="x" />.</returns>
        /// <exception cref="ArgumentException">
        ///     Thrown if <paramref name="x1" /> and <paramref name="x2" /> doesn't have different
        ///     values.
        /// </exception>
        /// <seealso cref="LinearSpline" />
        public static double Evaluate(double x1, double y1, double x2, double y2, double x)
        {
            // Equal x values would make the slope a division by zero, so near-equal ones are
            // rejected up front.
            if (Comparison.AreApproximatelyEqual(x1, x2)) throw new ArgumentException("x1 and x2 must be different");

            // Example: points (0, 10) and (2, 20) give slope 5, so x = 1 yields 15. An x outside
            // the two points extrapolates along the same line.
            double slope = (y2 - y1) / (x2 - x1);
            return slope * (x - x1) + y1;
        }
    }
}
