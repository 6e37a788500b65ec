/*
 * Edits a private copy of a time-corrected gain curve one selected point at a time, exposing that
 * point's time and gain as bounded values whose getters, setters and limits are delegates into
 * this class. Each point's allowed time and gain derive from its predecessor: time at least the
 * predecessor plus a minimum step, gain within a slope band around the predecessor and under a
 * hardware cap lowered by two external gains and by time times an attenuation factor. Edits
 * re-clamp points from the affected index to the end in order, recompute the cached gain limits of
 * the selection, and turn the collected Changes flags into boundary and value notifications.
 * Dispose detaches the editor from the two external gain events it subscribes to in the
 * constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Builder;
using Minoza.Model.UltrasoundTechnology.Sizing;
using Minoza.BusinessCore.Capabilities;

namespace Minoza.BusinessCore.Calibration
{
    internal class TimeCorrectedGainCurveEditor : ITimeCorrectedGainCurveEditor, IDisposable
    {
        /// <summary>
        /// Bit flags naming which parts of the selected point changed: its position or gain value
        /// and each of their two limits. All sets every bit, so any HasFlag check on it succeeds.
        /// </summary>
        [Flags]
        enum Changes
        {
            None = 0x00,
            PositionValue = 0x01,
            PositionMinimum = 0x02,
            PositionMaximum = 0x04,
            GainValue = 0x10,
            GainMinimum = 0x20,
            GainMaximum = 0x40,

            All = 0xFF
        }

        private readonly MutableCurve _curve;
        /// <summary>
        /// Index of the selected point in _curve.Points, or -1 when nothing is selected; every
        /// accessor checks it against the current count and falls back to 0 outside it.
        /// </summary>
        private int _editingPointIndex;
        /// <summary>
        /// Cached gain limits of the selected point, read by the gain boundary delegates and
        /// refreshed only by UpdateCurrentPointGainLimits, which compares new and old values to
        /// report which limit moved.
        /// </summary>
        private double _currentMinGain;
        private double _currentMaxGain;
        private readonly TimeCorrectedGainCapabilities _caps;
        /// <summary>
        /// Gain per unit of time added to the base gain; with a positive factor, the later a point,
        /// the lower its hardware-capped maximum gain.
        /// </summary>
        private readonly double _specimentAttenuationFactor;
        private readonly FullBoundaryDelegated<double> _currentPositionBoundary;
        private readonly FullBoundaryDelegated<double> _currentGainBoundary;
        /// <summary>
        /// External gains whose sum is part of the base gain; not readonly so Dispose can
        /// unsubscribe and clear them.
        /// </summary>
        private IBoundedValue<double> _groupGain;
        private IBoundedValue<double> _contextGainOffset;

        /// <summary>
        /// Upper time bound used when a point's time is not fixed; the float maximum, held as a
        /// double.
        /// </summary>
        private const double MaxTimeValue = float.MaxValue;

        public IReadOnlySizingCurve Curve
        {
            get
            {
                return _curve;
            }
        }

        public BoundedValue<double> CurrentPointPosition { get; }

        public BoundedValue<double> CurrentPointGain { get; }

        IBoundedValue<double> ITimeCorrectedGainCurveEditor.CurrentPointPosition => CurrentPointPosition;

        IBoundedValue<double> ITimeCorrectedGainCurveEditor.CurrentPointGain => CurrentPointGain;

        public TimeCorrectedGainCurveEditor(IReadOnlySizingCurve curve, TimeCorrectedGainCapabilities caps, IBoundedValue<double> groupGain, IBoundedValue<double> contextGainOffset, double specimentAttenuationFactor)
        {
            // Works on a copy, so edits never touch the source curve passed in; Curve returns this
            // copy.
            _curve = new MutableCurve(curve);
            _editingPointIndex = -1;
            _caps = caps;
            _groupGain = groupGain;
            _contextGainOffset = contextGainOffset;
            _specimentAttenuationFactor = specimentAttenuationFactor;
            _currentMinGain = 0;
            _currentMaxGain = 0;
            // Any change in either external gain re-clamps points and refreshes limits; Dispose
            // removes these handlers.
            _groupGain.ValueChanged += OnExternalGainChanged;
            _contextGainOffset.ValueChanged += OnExternalGainChanged;

            // Position limits are computed by the methods below from the current selection rather
            // than cached.
            _currentPositionBoundary = new FullBoundaryDelegated<double>(GetCurrentPointMinimumPosition, GetCurrentPointMaximumPosition);
            CurrentPointPosition = new BoundedValueBuilder<double>()
                .SetBoundaryStrategy(_currentPositionBoundary)
                .SetUnitType(UnitType.Second)
                .SetValue(GetCurrentPointPosition, SetCurrentPointPosition)
                .BuildResult();

            // Gain limits are handed out from cached fields, so they change only after
            // UpdateCurrentPointGainLimits runs.
            _currentGainBoundary = new FullBoundaryDelegated<double>(GetCurrentPointMinimumGain, GetCurrentPointMaximumGain);
            CurrentPointGain = new BoundedValueBuilder<double>()
                .SetBoundaryStrategy(_currentGainBoundary)
                .SetValue(GetCurrentPointGain, SetCurrentPointGain)
                .BuildResult();
        }


        /// <summary>
        /// Non-first points must lie at least MinimumTimeStep after point 0 (the first point, not
        /// the previous one); the first point and the no-selection case allow 0.
        /// </summary>
        private double GetCurrentPointMinimumPosition()
        {
            if (_editingPointIndex >= 0 && _editingPointIndex < _curve.Points.Count)
            {
                return (_editingPointIndex == 0) ? 0 : _curve.Points[0].Position + _caps.MinimumTimeStep;
            }

            return 0;
        }

        /// <summary>
        /// The first point is pinned to time 0 when IsFirstPointTimeFixed is set; with no selection
        /// both bounds are 0.
        /// </summary>
        private double GetCurrentPointMaximumPosition()
        {
            if (_editingPointIndex >= 0 && _editingPointIndex < _curve.Points.Count)
            {
                return (_editingPointIndex == 0 && _caps.IsFirstPointTimeFixed) ? 0 : MaxTimeValue;
            }

            return 0;
        }

        private double GetCurrentPointPosition()
        {
            if (_editingPointIndex >= 0 && _editingPointIndex < _curve.Points.Count)
            {
                return _curve.Points[_editingPointIndex].Position;
            }

            return 0;
        }

        /// <summary>
        /// Moves the selected point while keeping the list sorted by position; the selected index
        /// follows the point to its new slot.
        /// </summary>
        private void SetCurrentPointPosition(double value)
        {
            var points = _curve.Points;
            if (_editingPointIndex >= 0 && _editingPointIndex < points.Count)
            {
                // A non-first point may not reach or pass the first point's time; such a value is
                // ignored and no notification is raised.
                if (_editingPointIndex > 0 && Comparison.IsSmallerThanOrEqual(value, points[0].Position))
                {
                    return;
                }

                var editingPoint = points[_editingPointIndex];
                editingPoint.Position = value;

                // True when the new time is still strictly between its neighbours, so the order
                // holds without moving the point.
                bool IsInSamePlace = (_editingPointIndex == 0 || Comparison.IsSmallerThan(points[_editingPointIndex - 1].Position, editingPoint.Position))
                                  && (_editingPointIndex == points.Count - 1 || Comparison.IsSmallerThan(editingPoint.Position, points[_editingPointIndex + 1].Position));
                int minIndexChanged = _editingPointIndex;

                if (!IsInSamePlace)
                {
                    points.Remove(editingPoint);
                    // Scans indices from the last down, takes the first whose position is at or
                    // before the new time, and adds one. Example: after removal the points are at
                    // 0, 5, 8 and the new time is 6; index 1 matches, slot 2, giving 0, 5, 6, 8.
                    // If no index matches, FirstOrDefault yields 0 and the slot is 1.
                    int newIndex = Enumerable.Range(0, points.Count)
                        .Reverse()
                        .FirstOrDefault(i => Comparison.IsSmallerThanOrEqual(points[i].Position, editingPoint.Position)
                        ) + 1;
                    points.Insert(newIndex, editingPoint);

                    _editingPointIndex = newIndex;
                    // Re-clamping must start at the earlier of the old and new slot, since every
                    // point from there on may have a new predecessor.
                    minIndexChanged = Math.Min(minIndexChanged, newIndex);
                }

                // Only the selected point's changes come back; its gain limits are then recomputed
                // for its new time and predecessor before notifying.
                var changes = AdjustAllPoints(minIndexChanged);
                changes |= UpdateCurrentPointGainLimits();
                NotifyLimitsAndValueChange(changes);
            }
        }

        private double GetCurrentPointMinimumGain()
        {
            return _currentMinGain;
        }

        private double GetCurrentPointMaximumGain()
        {
            return _currentMaxGain;
        }

        /// <summary>
        /// Recomputes the selected point's gain range and reports which limit moved. Example: group
        /// gain 20, offset 5, time 10 and factor 0.5 give base 30; with hardware maximum 80 the cap
        /// is 50. For a later point, previous gain 10, time gap 4 and MaximumSlope 2 allow plus or
        /// minus 8, so with point limits 0 and 60 the range is 2 to 18.
        /// </summary>
        private Changes UpdateCurrentPointGainLimits()
        {
            // With no valid selection both limits become 0.
            double newMinGain = 0;
            double newMaxGain = 0;
            if (_editingPointIndex >= 0 && _editingPointIndex < _curve.Points.Count)
            {
                double currentTime = _curve.Points[_editingPointIndex].Position;
                double baseTeoricalGain = _groupGain.Value + _contextGainOffset.Value + currentTime * _specimentAttenuationFactor;

                if (_editingPointIndex == 0)
                {
                    newMinGain = _caps.PointMinimumGain;
                    // A fixed first-point gain collapses the range to PointMinimumGain.
                    newMaxGain = _caps.IsFirstPointGainFixed
                        ? _caps.PointMinimumGain
                        : Math.Min(_caps.PointMaximumGain, _caps.HardwareMaximumGain - baseTeoricalGain);
                }
                else
                {
                    MutablePoint prevPoint = _curve.Points[_editingPointIndex - 1];
                    double deltaGainAllowed = Math.Abs(currentTime - prevPoint.Position) * _caps.MaximumSlope;
                    newMinGain = Math.Max(_caps.PointMinimumGain, prevPoint.Value - deltaGainAllowed);
                    newMaxGain = Math.Min(_caps.PointMaximumGain, _caps.HardwareMaximumGain - baseTeoricalGain);
                    newMaxGain = Math.Min(newMaxGain, prevPoint.Value + deltaGainAllowed);
                }
            }

            var changes = Changes.None;
            // Approximate comparison keeps floating-point noise from raising limit events.
            if (!Comparison.AreApproximatelyEqual(newMinGain, _currentMinGain))
            {
                _currentMinGain = newMinGain;
                changes |= Changes.GainMinimum;
            }

            if (!Comparison.AreApproximatelyEqual(newMaxGain, _currentMaxGain))
            {
                _currentMaxGain = newMaxGain;
                changes |= Changes.GainMaximum;
            }

            return changes;
        }

        private double GetCurrentPointGain()
        {
            if (_editingPointIndex >= 0 && _editingPointIndex < _curve.Points.Count)
            {
                return _curve.Points[_editingPointIndex].Value;
            }

            return 0;
        }

        /// <summary>
        /// Stores the gain as given and re-clamps only the points after it. Their changes are not
        /// reported, since AdjustAllPoints returns flags only for the selected index, which lies
        /// outside that range, and no limit notifications are raised here.
        /// </summary>
        private void SetCurrentPointGain(double value)
        {
            if (_editingPointIndex >= 0 && _editingPointIndex < _curve.Points.Count)
            {
                _curve.Points[_editingPointIndex].Value = value;
                AdjustAllPoints(_editingPointIndex + 1);
            }
        }

        /// <summary>
        /// The base gain, and so the hardware cap, depends on both external gains, so the selected
        /// point and every later one are re-clamped and the selection's limits recomputed; points
        /// before the selection are not revisited.
        /// </summary>
        private void OnExternalGainChanged(object sender, EventArgs args)
        {
            if (_editingPointIndex >= 0 && _editingPointIndex < _curve.Points.Count)
            {
                var changes = AdjustAllPoints(_editingPointIndex);
                changes |= UpdateCurrentPointGainLimits();
                NotifyLimitsAndValueChange(changes);
            }
        }

        /// <summary>
        /// Raises one event per set flag, position before gain and limits before values; nothing is
        /// raised without a valid selection, even when flags are set.
        /// </summary>
        private void NotifyLimitsAndValueChange(Changes changes)
        {
            if (changes != Changes.None && _editingPointIndex >= 0 && _editingPointIndex < _curve.Points.Count)
            {
                if (changes.HasFlag(Changes.PositionMinimum))
                {
                    _currentPositionBoundary.RaiseMinimumChanged();
                }

                if (changes.HasFlag(Changes.PositionMaximum))
                {
                    _currentPositionBoundary.RaiseMaximumChanged();
                }

                if (changes.HasFlag(Changes.PositionValue))
                {
                    CurrentPointPosition.NotifyValuePropertyChanged();
                }

                if (changes.HasFlag(Changes.GainMinimum))
                {
                    _currentGainBoundary.RaiseMinimumChanged();
                }

                if (changes.HasFlag(Changes.GainMaximum))
                {
                    _currentGainBoundary.RaiseMaximumChanged();
                }

                if (changes.HasFlag(Changes.GainValue))
                {
                    CurrentPointGain.NotifyValuePropertyChanged();
                }
            }
        }

        /// <summary>
        /// Derives a point's allowed time and gain from its predecessor alone, which is null for
        /// the first point. The gain band uses the position clamped into the time range, so a point
        /// about to be moved is judged at its clamped time. Here the time minimum is the previous
        /// point plus MinimumTimeStep.
        /// </summary>
        private void ComputeLimits(
            double position,
            IReadOnlySizingPoint previousPoint,
            out double minTime,
            out double maxTime,
            out double minGain,
            out double maxGain)
        {
            if (previousPoint != null)
            {
                minTime = previousPoint.Position + _caps.MinimumTimeStep;
                maxTime = MaxTimeValue;
            }
            else
            {
                minTime = 0;
                maxTime = _caps.IsFirstPointTimeFixed ? 0 : MaxTimeValue;
            }
            position = Math.Min(Math.Max(position, minTime), maxTime);

            // First point with a fixed gain: both limits are PointMinimumGain and the hardware cap
            // is not applied.
            if (previousPoint == null && _caps.IsFirstPointGainFixed)
            {
                minGain = maxGain = _caps.PointMinimumGain;
                return;
            }

            double baseTeoricalGain = _groupGain.Value
                + _contextGainOffset.Value
                + position * _specimentAttenuationFactor;

            minGain = _caps.PointMinimumGain;
            maxGain = Math.Min(_caps.PointMaximumGain, _caps.HardwareMaximumGain - baseTeoricalGain);

            if (previousPoint != null)
            {
                double deltaGainAllowed = Math.Abs(position - previousPoint.Position) * _caps.MaximumSlope;
                minGain = Math.Max(previousPoint.Value - deltaGainAllowed, minGain);
                maxGain = Math.Min(previousPoint.Value + deltaGainAllowed, maxGain);
            }
        }

        /// <summary>
        /// Points are matched by reference, so only point objects from this editor's Curve are
        /// found; any other object, even with equal values, throws.
        /// </summary>
        public void SelectPoint(IReadOnlySizingPoint point)
        {
            int index = _curve.Points.FindIndex(p => p == point);
            if (index >= 0)
            {
                SelectIndex(index, true);
            }
            else
            {
                throw new ArgumentException("Invalid selection: Point not found");
            }
        }

        /// <summary>
        /// Does nothing when the index is already selected; otherwise refreshes the gain limits and
        /// raises every notification, since position, gain and all limits may differ for the new
        /// point.
        /// </summary>
        private void SelectIndex(int index, bool forceNotify)
        {
            if (_editingPointIndex != index)
            {
                _editingPointIndex = index;
                UpdateCurrentPointGainLimits();
                NotifyLimitsAndValueChange(Changes.All);
            }
        }

        /// <summary>
        /// Inserts after the last point at or before the given time, so a tied time goes after
        /// existing points, and a time earlier than every point still lands at index 1. The new
        /// point and all later ones are then clamped, so the returned point may hold a different
        /// time and gain than requested.
        /// </summary>
        public IReadOnlySizingPoint AddPoint(double time, double gain)
        {
            if (!CanAddPoint())
            {
                throw new InvalidOperationException("Cannot add point. Try checking if you can add one through CanAddPoint() first.");
            }
            if (Comparison.IsSmallerThan(time, 0))
            {
                throw new ArgumentException("Point time value must not be negative");
            }

            var points = _curve.Points;
            int index = Enumerable.Range(0, points.Count)
                .Reverse()
                .FirstOrDefault(i => Comparison.IsSmallerThanOrEqual(points[i].Position, time)
                ) + 1;
            _curve.Points.Insert(index, new MutablePoint(time, gain));
            AdjustAllPoints(index);

            // A selection at or after the slot shifted by one; re-selecting it keeps the same
            // point selected and raises all notifications.
            if (_editingPointIndex >= index)
            {
                SelectIndex(_editingPointIndex + 1, false);
            }

            return _curve.Points[index];
        }

        /// <summary>
        /// True while the copy holds fewer points than MaximumPointQuantity; AddPoint throws
        /// otherwise.
        /// </summary>
        public bool CanAddPoint()
        {
            return _curve.Points.Count < _caps.MaximumPointQuantity;
        }

        /// <summary>
        /// Walks forward through every point from the starting index to the end of the curve. Only
        /// the selected point's changes are returned.
        /// </summary>
        private Changes AdjustAllPoints(int startingIndex)
        {
            var result = Changes.None;

            int index = startingIndex;
            Changes changes;
            // Order matters: each point is clamped against its already adjusted predecessor. A
            // negative or too large start does nothing and returns None.
            while (index >= 0 && index < _curve.Points.Count)
            {
                changes = AdjustPointPositionAndGain(index);
                if (index == _editingPointIndex)
                {
                    result = changes;
                }

                index++;
            }

            return result;
        }

        /// <summary>
        /// Clamps one point only when its time is below the minimum or its gain is out of range; a
        /// time above the maximum alone leaves the point untouched. Flags report this point's value
        /// changes.
        /// </summary>
        private Changes AdjustPointPositionAndGain(int index)
        {
            var result = Changes.None;

            if (index >= 0 && index < _curve.Points.Count)
            {
                MutablePoint point = _curve.Points[index];
                MutablePoint previousPoint = index > 0
                                           ? _curve.Points[index - 1]
                                           : null;
                ComputeLimits(point.Position, previousPoint, out double minTime, out double maxTime, out double minGain, out double maxGain);

                if (Comparison.IsSmallerThan(point.Position, minTime) || !InRange(point.Value, minGain, maxGain))
                {
                    double newTime = Clamp(point.Position, minTime, maxTime);
                    if (!Comparison.AreApproximatelyEqual(newTime, point.Position))
                    {
                        point.Position = newTime;
                        result |= Changes.PositionValue;
                    }

                    double newGain = Clamp(point.Value, minGain, maxGain);
                    if (!Comparison.AreApproximatelyEqual(newGain, point.Value))
                    {
                        point.Value = newGain;
                        result |= Changes.GainValue;
                    }
                }
            }

            return result;
        }

        private static bool InRange(double value, double lower, double upper)
        {
            return Comparison.IsGreaterThanOrEqual(value, lower) && Comparison.IsSmallerThanOrEqual(value, upper);
        }

        /// <summary>
        /// When min exceeds max the result is max: Clamp(5, 10, 8) gives 8. This happens when the
        /// hardware cap falls under PointMinimumGain.
        /// </summary>
        private static double Clamp(double value, double min, double max)
        {
            return Math.Min(Math.Max(value, min), max);
        }

        /// <summary>
        /// Removes a point matched by reference and returns false, changing nothing, when it is not
        /// in the curve. The point that takes the removed slot gets a new predecessor, so clamping
        /// restarts there.
        /// </summary>
        public bool RemovePoint(IReadOnlySizingPoint point)
        {
            int index = _curve.Points.FindIndex(p => p == point);
            if (index >= 0)
            {
                _curve.Points.RemoveAt(index);
                var changes = AdjustAllPoints(index);

                // A selection past the end, as when the removed point was the selected last one,
                // moves to the new last point.
                if (_editingPointIndex >= _curve.Points.Count)
                {
                    SelectIndex(_curve.Points.Count - 1, true);
                }
                else if (index < _editingPointIndex && _editingPointIndex > 0)
                {
                    // A removal before the selection shifts it down by one so the same point stays
                    // selected.
                    SelectIndex(_editingPointIndex - 1, false);
                }
                else if (index == _editingPointIndex)
                {
                    // The selected point was removed and its index now refers to the following
                    // point; SelectIndex would see no index change, so limits and notifications
                    // are refreshed here.
                    UpdateCurrentPointGainLimits();
                    NotifyLimitsAndValueChange(Changes.All);
                }
                else
                {
                    NotifyLimitsAndValueChange(changes);
                }

                // The curve is never left empty: a point at time 0 with gain 0 replaces the last
                // removed one.
                if (_curve.Points.Count == 0)
                {
                    _curve.Points.Add(new MutablePoint(0, 0));
                    UpdateCurrentPointGainLimits();
                    NotifyLimitsAndValueChange(Changes.All);
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Detaches from both external gain events and drops the references; repeated calls do
        /// nothing more.
        /// </summary>
        public void Dispose()
        {
            if (_groupGain != null)
            {
                _groupGain.ValueChanged -= OnExternalGainChanged;
                _groupGain = null;
            }
            if (_contextGainOffset != null)
            {
                _contextGainOffset.ValueChanged -= OnExternalGainChanged;
                _contextGainOffset = null;
            }
        }

        /// <summary>
        /// Settable point used inside the copy; the editor changes positions and values in place,
        /// so references handed out by AddPoint or Curve see later clamping.
        /// </summary>
        class MutablePoint : IReadOnlySizingPoint
        {
            public double Position { get; set; }
            public double Value { get; set; }

            public MutablePoint(IReadOnlySizingPoint point)
            {
                Position = point.Position;
                Value = point.Value;
            }

            public MutablePoint(double time, double gain)
            {
                Position = time;
                Value = gain;
            }
        }

        /// <summary>
        /// Detached copy of a curve holding mutable points; IsSynchronized is not copied and starts
        /// false.
        /// </summary>
        class MutableCurve : IReadOnlySizingCurve
        {
            public readonly List<MutablePoint> Points;
            IReadOnlyList<IReadOnlySizingPoint> IReadOnlySizingCurve.Points => Points;
            public int CapabilityIndex { get; }
            public bool IsSynchronized { get; set; }
            public double DelayInNanoseconds { get; }
            /// <summary>
            /// Subscribing throws NotSupportedException, and nothing in this class raises the
            /// event.
            /// </summary>
            public event Action Changed
            {
                add => throw new NotSupportedException();
                remove
                {
                    // Ignore this to avoid preventing anyone from subscribing
                    // and hence break the Curve builder. No point to throw as
                    // a mutable curve is not attached to the model anyway.
                }
            }

            public MutableCurve(IReadOnlySizingCurve curve)
            {
                CapabilityIndex = curve.CapabilityIndex;
                Points = curve.Points.Select(p => new MutablePoint(p)).ToList();
                DelayInNanoseconds = curve.DelayInNanoseconds;
            }

            public int IndexOf(IReadOnlySizingPoint point)
            {
                return Points.FindIndex(p => p == point);
            }

            /// <summary>
            /// Delegates to SizingCurveUtils with the live point list, so results reflect edits
            /// made so far; curve types other than polynomial and straight throw.
            /// </summary>
            public SizingCurveInterpolationResult Interpolate(double position, CurveType curveType, out double interpolatedValue)
            {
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

            /// <summary>
            /// Always reports a non-default curve.
            /// </summary>
            public bool IsDefaultCurve()
            {
                return false;
            }

            public Setup.SizingCurveSetup ExtractSetup()
            {
                // We don't need a setup.
                return null;
            }
        }
    }
}
