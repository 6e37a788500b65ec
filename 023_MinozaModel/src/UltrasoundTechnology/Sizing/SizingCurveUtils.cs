/*
 * Evaluates sizing curves, which are lists of position/value points with positions in seconds, at
 * a given position. The list overloads first check that the curve is non-empty and that the
 * position lies between the first and last points. They then either interpolate linearly between
 * neighbours or fit a cubic spline or polynomial through all points. The array overload skips that
 * check. Points are expected in ascending position order, since the range test reads only the two
 * ends of the list. TcgAveragePoint, a small immutable record of an angle range and an average
 * position, also lives here.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using BaseUtil.Net.Math;
using BaseUtil.Net.Math.Interpolation;


namespace Minoza.Model.UltrasoundTechnology.Sizing
{

    public static class SizingCurveUtils
    {
        #region interpolation

        /// <summary>
        /// On any result other than Valid, the out value is 0.
        /// </summary>
        public static SizingCurveInterpolationResult LinearInterpolate(IReadOnlyList<IReadOnlySizingPoint> sizingCurvePoints, Double positionInSeconds, out Double interpolatedValue)
        {
            interpolatedValue = 0.0;

            var result = ValidatePositionToEvaluate(sizingCurvePoints, positionInSeconds);

            if (result != SizingCurveInterpolationResult.Valid)
            {
                return result;
            }

            // Scans in order for the first point past the target. Take points (0, 10) and (2, 20)
            // at position 1: point 0 is neither past nor equal, and point 1 is past, so the line
            // through (0, 10) and (2, 20) is evaluated at 1.
            for (var i = 0; i < sizingCurvePoints.Count; ++i)
            {
                var currentPoint = sizingCurvePoints[i];

                if (currentPoint.Position > positionInSeconds)
                {
                    // Validation puts the target at or after the first point, so in ascending
                    // input the first point past it is never index 0. The guard only avoids index
                    // -1.
                    var previousPointIndex = i > 0 ? i - 1 : 0;
                    var previousPoint = sizingCurvePoints[previousPointIndex];
                    interpolatedValue = Linear.Evaluate(previousPoint.Position, previousPoint.Value, currentPoint.Position, currentPoint.Value, positionInSeconds);
                    return SizingCurveInterpolationResult.Valid;
                }

                // A hit within tolerance returns the stored value without interpolating, which
                // also covers a target at the last point.
                if (Comparison.AreApproximatelyEqual(currentPoint.Position, positionInSeconds))
                {
                    interpolatedValue = currentPoint.Value;
                    return SizingCurveInterpolationResult.Valid;
                }
            }

            // Reached only when no point lies past or on the target.
            return SizingCurveInterpolationResult.Invalid;
        }

        public static SizingCurveInterpolationResult PolynomialInterpolate(IReadOnlyList<IReadOnlySizingPoint> sizingCurvePoints, Double positionInSeconds, out Double interpolatedValue)
        {
            var result = ValidatePositionToEvaluate(sizingCurvePoints, positionInSeconds);
            if (result != SizingCurveInterpolationResult.Valid)
            {
                interpolatedValue = 0.0;
                return result;
            }

            ExtractSizingPointComponents(sizingCurvePoints, out var positions, out var values);

            // The order is one less than the point count. Three points fit a quadratic polynomial,
            // while four or more use a cubic spline.
            var polynomialOrder = sizingCurvePoints.Count - 1;

            if (CanUseCubicSplineInterpolation(polynomialOrder))
            {
                var interpolator = CubicSpline.Interpolate(positions, values);
                interpolatedValue = interpolator.Evaluate(positionInSeconds);
            }
            else
            {
                var interpolator = Polynomial.Interpolate(positions, values, polynomialOrder);
                interpolatedValue = interpolator.Evaluate(positionInSeconds);
            }

            return result;
        }

        /// <summary>
        /// Will interpolate sizing curve data at corresponding positionsToInterpolate
        /// </summary>
        public static double[] PolynomialInterpolate(double[] sizingCurvePositions, double[] sizingCurveValues,
            double[] positionsToInterpolate)
        {
            // No emptiness or range check happens here, and the two arrays are taken as parallel,
            // one value per position.
            Func<Double, Double> interpolationFunc;
            var polynomialOrder = sizingCurvePositions.Length - 1;
            if (CanUseCubicSplineInterpolation(polynomialOrder))
            {
                var interpolator = CubicSpline.Interpolate(sizingCurvePositions, sizingCurveValues);
                interpolationFunc = interpolator.Evaluate;
            }
            else
            {
                var interpolator = Polynomial.Interpolate(sizingCurvePositions, sizingCurveValues, polynomialOrder);
                interpolationFunc = interpolator.Evaluate;
            }

            // The same interpolator evaluates each requested position, and the results keep the
            // input order.
            double[] interpolatedSizingCurveValues = positionsToInterpolate.Select(interpolationFunc).ToArray();
            return interpolatedSizingCurveValues;
        }

        private static SizingCurveInterpolationResult ValidatePositionToEvaluate(IReadOnlyList<IReadOnlySizingPoint> sizingCurvePoints, Double positionToEvaluate)
        {
            if (sizingCurvePoints.Count == 0)
            {
                return SizingCurveInterpolationResult.SizingCurveEmpty;
            }

            var firstSizingPointPosition = sizingCurvePoints[0].Position;
            var lastSizingPointPosition = sizingCurvePoints[sizingCurvePoints.Count - 1].Position;

            // Both ends are inclusive, so the first and last positions themselves are valid.
            var isPositionIn = positionToEvaluate >= firstSizingPointPosition &&
                               positionToEvaluate <= lastSizingPointPosition;

            if (!isPositionIn)
            {
                return SizingCurveInterpolationResult.InputPositionOutOfRange;
            }

            return SizingCurveInterpolationResult.Valid;
        }

        /// <summary>
        /// Splits the points into two arrays in list order, so index i of both arrays comes from
        /// point i.
        /// </summary>
        private static void ExtractSizingPointComponents(IReadOnlyList<IReadOnlySizingPoint> sizingCurvePoints, out Double[] positions, out Double[] values)
        {
            positions = new Double[sizingCurvePoints.Count];
            values = new Double[sizingCurvePoints.Count];
            for (var i = 0; i < sizingCurvePoints.Count; ++i)
            {
                positions[i] = sizingCurvePoints[i].Position;
                values[i] = sizingCurvePoints[i].Value;
            }
        }

        private static bool CanUseCubicSplineInterpolation(int polynomialOrder)
        {
            // Cubic spline works for a polynomial order of 3 or higher.
            return polynomialOrder >= 3;
        }

        #endregion
    }

    #region TcgAveragePoint

    /// <summary>
    /// Immutable record. The constructor's first and last angle-or-VPA values are stored as
    /// FirstAngle and LastAngle.
    /// </summary>
    public sealed class TcgAveragePoint
    {
        public TcgAveragePoint(Double firstAngleOrVpa, Double lastAngleOrVpa, Double averagePosition)
        {
            FirstAngle = firstAngleOrVpa;
            LastAngle = lastAngleOrVpa;
            AveragePosition = averagePosition;
        }

        public Double AveragePosition { get; }

        public Double LastAngle { get; }

        public Double FirstAngle { get; }
    }

    #endregion
}
