/*
 * Keeps an ordered list of sizing points, each a position and a value, starting as a single
 * default point. InsertPoint and RemovePoint edit the list and keep positions in ascending order;
 * RemovePoint will not remove the only remaining point. Each change goes through RaiseChanged,
 * which runs the OnCurveChanged hook before firing Changed, so a subclass updates its derived data
 * before subscribers react. ExtractSetup and ApplySetup convert the points to and from a setup
 * object, and ApplySetup replaces the points only when the given validator accepts the whole
 * setup. Interpolate hands the point list to SizingCurveUtils, using the method chosen by the
 * curve type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;
using Minoza.BusinessCore.Setup;
using Minoza.Model.UltrasoundTechnology.Sizing;

namespace Minoza.BusinessCore.Calibration
{
    public class SizingCurve: ISizingCurve
    {
        /// <summary>
        /// Points and EditablePoints both return this list itself, not a copy.
        /// </summary>
        private readonly List<SizingPoint> _points;
        /// <summary>
        /// Together with _defaultValue, this is the point that Clear restores and that
        /// IsDefaultCurve compares against.
        /// </summary>
        private readonly double _defaultPosition;
        private readonly double _defaultValue;

        public event Action Changed;

        public int CapabilityIndex => 0;

        public IReadOnlyList<IReadOnlySizingPoint> Points => _points;

        public IReadOnlyList<ISizingPoint> EditablePoints => _points;

        public double DelayInNanoseconds => 0;

        public SizingCurve(double defaultPosition, double defaultValue)
        {
            _defaultPosition = defaultPosition;
            _defaultValue = defaultValue;
            _points = new List<SizingPoint>
            {
                new SizingPoint(defaultPosition, defaultValue)
            };
        }

        /// <summary>
        /// Points are matched by reference, not by position or value, so a separate point with
        /// equal numbers gives -1.
        /// </summary>
        public int IndexOf(IReadOnlySizingPoint point)
        {
            return _points.FindIndex(p => ReferenceEquals(p, point));
        }

        public ISizingPoint InsertPoint(int pointIndex, double position, double value)
        {
            // An index equal to the point count is accepted and appends the point at the end.
            if (!IsPointIndexValidForInsertion(pointIndex))
            {
                throw new ArgumentOutOfRangeException(
                    "pointIndex",
                    pointIndex,
                    $"Index '{pointIndex}' is out of bounds (0..{_points.Count - 1}), cannot add requested point.");
            }

            // Positions are compared approximately, so a position that is only very close to an
            // existing one is also rejected.
            if (IsExistingPosition(position))
            {
                throw new ArgumentException(
                    $"Position {position} already exists, cannot add requested point.",
                    "position");
            }

            // Example: with points at 1.0 and 3.0, inserting 2.0 at index 1 passes, but inserting
            // it at index 0 fails because 2.0 is greater than the following 1.0.
            if (!IsInsertedPointSorted(pointIndex, position))
            {
                throw new ArgumentException(
                    $"Can't insert a point at position {position} at index {pointIndex}", "pointIndex");
            }

            var newPoint = new SizingPoint(position, value);
            _points.Insert(pointIndex, newPoint);

            RaiseChanged();
            return newPoint;
        }

        /// <summary>
        /// Failures return false rather than throwing. Passing false for raiseChanged lets a caller
        /// remove several points and then call RaiseChanged once.
        /// </summary>
        public bool RemovePoint(int pointIndex, bool raiseChanged)
        {
            // Checked before the index, so removing from a one-point curve returns false for any
            // index.
            if (IsLastPoint())
            {
                return false;
            }

            if (!IsPointIndexExisting(pointIndex))
            {
                return false;
            }

            _points.RemoveAt(pointIndex);
            if (raiseChanged)
            {
                RaiseChanged();
            }

            return true;
        }

        public void RaiseChanged()
        {
            // The hook runs first so that derived data, such as a gain map in a subclass, is
            // current by the time Changed handlers run.
            OnCurveChanged();
            Changed?.Invoke();
        }

        public SizingCurveSetup ExtractSetup()
        {
            return new SizingCurveSetup
            {
                SectionIndex = CapabilityIndex,
                Points = _points.Select(pt => pt.ExtractSetup()).ToList()
            };
        }

        public void ApplySetup(SizingCurveSetup setup, ISizingCurveValidator validator)
        {
            // An invalid or null setup is ignored and the current points stay as they are, with no
            // Changed event.
            if (!IsSetupValid(setup, validator))
            {
                return;
            }

            // The setup's Time field becomes each point's position.
            var points = setup.Points.Select(pt => new SizingPoint(pt.Time, pt.Value));
            _points.Clear();
            _points.AddRange(points);
            RaiseChanged();
        }

        public SizingCurveInterpolationResult Interpolate(double position, CurveType curveType, out double interpolatedValue)
        {
            switch (curveType)
            {
                case CurveType.Polynomial:
                    return SizingCurveUtils.PolynomialInterpolate(_points, position, out interpolatedValue);
                case CurveType.Straight:
                    return SizingCurveUtils.LinearInterpolate(_points, position, out interpolatedValue);
                default:
                    // Any curve type other than Polynomial or Straight throws.
                    throw new NotSupportedException($"Interpolation with {curveType} is not supported.");
            }
        }

        public void Clear()
        {
            // Returning early means Changed is not raised when the curve is already default.
            if (IsDefaultCurve())
            {
                return;
            }

            // Points are removed from the end down to index 1, so the first point object stays in
            // the list and is reset in place below.
            for (var i = Points.Count - 1; i > 0; i--)
            {
                _points.RemoveAt(i);
            }

            _points[0].Position = _defaultPosition;
            _points[0].Value = _defaultValue;
            RaiseChanged();
        }

        public bool IsDefaultCurve()
        {
            // Positions and values are compared approximately, so a single point that is very
            // close to the default also counts as default.
            return Points.Count == 1 &&
                   BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(Points[0].Position, _defaultPosition) &&
                   BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(Points[0].Value, _defaultValue);
        }

        /// <summary>
        /// Replaces all points with fresh copies, but neither calls OnCurveChanged nor raises
        /// Changed.
        /// </summary>
        protected void Swap(IEnumerable<IReadOnlySizingPoint> curve)
        {
            _points.Clear();
            var points = curve.Select(p => new SizingPoint(p.Position, p.Value));
            _points.AddRange(points);
        }

        protected virtual void OnCurveChanged()
        {
            // Nothing to do
        }

        /// <summary>
        /// The first point is checked on its own, and each later point is checked against the point
        /// just before it. The first pair that fails stops the check.
        /// </summary>
        private static bool IsSetupValid(SizingCurveSetup setup, ISizingCurveValidator validator)
        {
            if (setup == null || validator == null)
            {
                return false;
            }

            if (!validator.IsPointCountValid(setup.Points.Count))
            {
                return false;
            }

            for (var pointIndex = 0; pointIndex < setup.Points.Count; pointIndex++)
            {
                var pointSetup = setup.Points[pointIndex];
                if (pointIndex == 0)
                {
                    if (!validator.IsFirstPointValid(pointSetup.Time, pointSetup.Value))
                    {
                        return false;
                    }
                }
                else
                {
                    var prevPoint = setup.Points[pointIndex - 1];
                    if (!validator.AreAdjacentPointsValid(prevPoint.Time, prevPoint.Value, pointSetup.Time, pointSetup.Value))
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        private bool IsPointIndexValidForInsertion(int pointIndex)
        {
            return pointIndex >= 0 && pointIndex <= _points.Count;
        }

        private bool IsExistingPosition(double position)
        {
            return _points.Any(point => Comparison.AreApproximatelyEqual(position, point.Position));
        }

        private bool IsInsertedPointSorted(int pointIndex, double position)
        {
            // The inserted point should have a position greater than the point before
            if (pointIndex > 0 && pointIndex <= Points.Count)
            {
                var prev = Points[pointIndex - 1];
                if (position < prev.Position)
                {
                    return false;
                }
            }

            // The inserted point should have a position lower than the point after
            if (pointIndex >= 0 && pointIndex < Points.Count)
            {
                var next = Points[pointIndex];
                if (position > next.Position)
                {
                    return false;
                }
            }

            return true;
        }

        private bool IsPointIndexExisting(int pointIndex)
        {
            return pointIndex >= 0 && pointIndex < _points.Count;
        }

        private bool IsLastPoint()
        {
            return _points.Count == 1;
        }
    }
}
