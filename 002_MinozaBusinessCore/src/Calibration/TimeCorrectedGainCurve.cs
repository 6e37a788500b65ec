/*
 * Holds a gain-correction curve as a capability index, a copied list of sizing points and a delay
 * in nanoseconds, and answers interpolation queries by passing its points to SizingCurveUtils for
 * the chosen curve type. Equality compares the index, the delay within half a nanosecond and the
 * points in order. The hash uses only the index and the point count, so equal curves hash alike.
 * Static helpers build a one-point (0, 0) curve and recognize such a curve, or a missing or
 * pointless one, as empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Minoza.Model.UltrasoundTechnology.Sizing;
using Minoza.BusinessCore.Capabilities;
using BaseUtil.Net.Math;
using Minoza.BusinessCore.Setup;

namespace Minoza.BusinessCore.Calibration
{
    public class TimeCorrectedGainCurve : IReadOnlySizingCurve
    {
        #region Private member.

        private readonly List<IReadOnlySizingPoint> _points;
        #endregion

        #region Properties.

        public int CapabilityIndex { get; }

        public IReadOnlyList<IReadOnlySizingPoint> Points => _points;

        public bool IsSynchronized { get; set; }

        public double DelayInNanoseconds { get; }

        #endregion

        #region Events.

        public event Action Changed
        {
            add
            {
                // Not implemented.
                throw new NotSupportedException();
            }
            remove
            {
            }
        }

        #endregion

        #region Constructors.

        public TimeCorrectedGainCurve(int tcgIndex, IEnumerable<IReadOnlySizingPoint> points, double delayInNanoseconds = 0.0)
        {
            CapabilityIndex = tcgIndex;
            // Copying into a new list means later changes to the caller's sequence do not alter
            // this curve.
            _points = new List<IReadOnlySizingPoint>(points);

            DelayInNanoseconds = delayInNanoseconds;
        }

        #endregion

        #region ISizingCurve Implementation

        /// <summary>
        /// Returns the index of points in data.
        /// </summary>
        public int IndexOf(IReadOnlySizingPoint point)
        {
            return this._points.IndexOf(point);
        }

        /// <summary>
        /// Interpolates the value of a point at the given position linearly or with a spline function.
        /// </summary>
        public SizingCurveInterpolationResult Interpolate(double position, CurveType curveType, out double interpolatedValue)
        {
            // Polynomial and Straight are the only supported types; any other value throws
            // NotSupportedException.
            switch (curveType)
            {
                case CurveType.Polynomial:
                    return SizingCurveUtils.PolynomialInterpolate(Points, position, out interpolatedValue);
                case CurveType.Straight:
                    return SizingCurveUtils.LinearInterpolate(Points, position, out interpolatedValue);
                default:
                    throw new NotSupportedException($"Interpolation with {curveType} is not supported.");
            }
        }

        public bool IsDefaultCurve()
        {
            return false;
        }

        #endregion

        #region Ovverride method.

        public override bool Equals(object obj)
        {
            // Any IReadOnlySizingCurve can compare equal, not only another TimeCorrectedGainCurve.
            if (!(obj is IReadOnlySizingCurve other))
            {
                return false;
            }

            // Delays within 0.5 ns match, so 10.0 and 10.4 match but 10.0 and 10.5 do not. Points
            // are compared pairwise in order with their own Equals, so the counts must match too.
            return CapabilityIndex == other.CapabilityIndex &&
                   Math.Abs(DelayInNanoseconds - other.DelayInNanoseconds) < 0.5f &&
                   Points.SequenceEqual(other.Points);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                var hashCode = CapabilityIndex;
                // For example, index 2 with 3 points gives (2 * 397) ^ 3 = 794 ^ 3 = 793.
                hashCode = (hashCode * 397) ^ (Points != null
                               ? Points.Count
                               : 0);
                return hashCode;
            }
        }

        public static bool operator ==(TimeCorrectedGainCurve c1, TimeCorrectedGainCurve c2)
        {
            // Null on the left equals only null on the right; otherwise identity is checked first
            // and then Equals.
            if (c1 is null)
            {
                return c2 is null;
            }
            return ReferenceEquals(c1, c2) || c1.Equals(c2);
        }

        public static bool operator !=(TimeCorrectedGainCurve c1, TimeCorrectedGainCurve c2)
        {
            return !(c1 == c2);
        }

        public override string ToString()
        {
            return $"{{TCGIndex: {CapabilityIndex}, IsSynchro: {IsSynchronized}, Points: [{string.Join(", ", Points)}], Delay : {DelayInNanoseconds} nanoseconds}}";
        }

        #endregion

        #region Extensions Methods.

        public static bool IsEmptyCurve(IReadOnlySizingCurve curve)
        {
            if (curve?.Points == null)
            {
                return true;
            }
            // Taking at most two points is enough to tell a single point from several without
            // enumerating the whole curve.
            List<IReadOnlySizingPoint> twoFirstPoints = curve.Points.Take(2).ToList();
            // Empty means no points, or exactly one point at approximately (0, 0); a curve of two
            // or more points is never empty, even if all of them are zero.
            return twoFirstPoints.Count == 0 ||
                (twoFirstPoints.Count == 1 &&
                Comparison.AreApproximatelyEqual(twoFirstPoints[0].Position, 0) &&
                Comparison.AreApproximatelyEqual(twoFirstPoints[0].Value, 0));
        }

        public static TimeCorrectedGainCurve MakeEmptyCurve()
        {
            // One (0, 0) point with index 0 and zero delay is exactly the shape IsEmptyCurve
            // reports as empty.
            List<IReadOnlySizingPoint> timeCorrectedPoints = new List<IReadOnlySizingPoint>()
            {
                new SizingPoint(0, 0)
            };
            TimeCorrectedGainCurve timeCorrectedGainCurve = new TimeCorrectedGainCurve(0, timeCorrectedPoints);

            return timeCorrectedGainCurve;
        }

        public SizingCurveSetup ExtractSetup()
        {
            return null;
        }
        #endregion
    }
}
