using System;
using BaseUtil.Net.Extensions;
using BaseUtil.Net.Interval;
using BaseUtil.Net.Math;
using BaseUtil.Net.Unit;

namespace BaseUtil.Net.Data
{
    /// <summary>
    /// Discrete axis on which a range of discrete value can be represented and moved.
    /// Discrete axis have a start, a range, a discrete number of steps and each step a resolution of resolution.
    /// 
    /// Helper methods allow to set a start, start+end, start+count or to shift the axis.
    /// </summary>
    public class DiscreteAxis : IReadOnlyDiscreteAxis, IReadOnlyAxis, IDiscreteToRealConverter
    {
        /// <summary>
        /// The inner interval containing the axis range.
        /// </summary>
        private readonly DiscreteClosedInterval _interval;

        /// <summary>
        /// Unit type that the axis represent.
        /// </summary>
        public UnitType Unit { get; private set; }

        /// <summary>
        /// Event raised when something got changed in the axis.
        /// </summary>
        public event Action<object> Changed;

        /// <summary>
        /// The start.
        /// </summary>
        public double Start
        {
            get { return _interval.LowerBoundary; }
            // Keeps End fixed and moves only the start. A value above End gives a negative range,
            // which ResizeRange rejects with an ArgumentException.
            set { ResizeEnd(value, End); }
        }

        /// <summary>
        /// The range.
        /// </summary>
        public double Range
        {
            get { return _interval.Length; }
            // Keeps Start and the current resolution, so the end moves. A negative value is
            // rejected by ResizeRange.
            set { ResizeRange(Start, value); }
        }
        
        /// <summary>
        /// The end.
        /// </summary>
        public double End { get { return _interval.UpperBoundary; } }

        /// <summary>
        /// The count of discrete steps
        /// </summary>
        public int Count { get { return _interval.Count; } }

        /// <summary>
        /// The resolution of each value.
        /// </summary>
        public double Resolution
        {
            get { return _interval.Resolution; }
            set { ChangeResolution(value); }
        }

        /// <summary>
        /// Is empty meaning the axis will only return the same value.
        /// </summary>
        public bool IsEmpty { get; private set; }

        /// <summary>
        /// Handler of strings.
        /// Typically, method like Log.Warning can be used as a handler.
        /// </summary>
        public Action<string> LogHandler { get; set; }

        /// <summary>
        /// Creates a new instance of BaseUtil.Data.DiscreteAxis given a start and a end.
        /// </summary>
        /// <param name="start">Start of the axis.</param>
        /// <param name="end">End of the axis.</param>
        /// <param name="resolution">Resolution of the axis.</param>
        /// <returns></returns>
        public static DiscreteAxis CreateStartEnd(double start, double end, double resolution = 1d)
        {
            return new DiscreteAxis(start, end - start, resolution);
        }

        /// <summary>
        /// Creates a new instance of BaseUtil.Data.DiscreteAxis given a start and a end.
        /// </summary>
        /// <param name="unit">The unit of the axis.</param>
        /// <param name="start">Start of the axis.</param>
        /// <param name="end">End of the axis.</param>
        /// <param name="resolution">Resolution of the axis.</param>
        /// <returns></returns>
        public static DiscreteAxis CreateStartEnd(UnitType unit, double start, double end, double resolution = 1d)
        {
            return new DiscreteAxis(unit, start, end-start, resolution);
        }

        /// <summary>
        /// Creates a new instance of BaseUtil.Data.DiscreteAxis given a start and a range.
        /// </summary>
        /// <param name="start">The start of the axis.</param>
        /// <param name="range">The range of the axis.</param>
        /// <param name="resolution">The resolution of the discrete values.</param>
        public DiscreteAxis(double start, double range, double resolution = 1d)
            : this(UnitType.None, start, range, resolution)
        {
        }

        /// <summary>
        /// Creates a new instance of BaseUtil.Data.DiscreteAxis given a unit.
        /// </summary>
        public DiscreteAxis(UnitType unitType)
            : this(unitType, 0d, 0d, 1d)
        {
        }

        /// <summary>
        /// Creates a new instance of BaseUtil.Data.DiscreteAxis given another axis.
        /// </summary>
        public DiscreteAxis(IReadOnlyDiscreteAxis other) : this(other.Unit, other.Start, other.Range, other.Resolution)
        {
        }

        /// <summary>
        /// Creates a new instance of BaseUtil.Data.DiscreteAxis given another axis.
        /// </summary>
        public DiscreteAxis(IReadOnlyAxis other) : this(other.Unit, other.Start, other.Range, 1d)
        {
        }

        /// <summary>
        /// Creates a new instance of BaseUtil.Data.DiscreteAxis given a unit, a start, a range and a resolution.
        /// </summary>
        public DiscreteAxis(UnitType unitType, double start, double range, double resolution = 1d)
        {
            Unit = unitType;
            _interval = new DiscreteClosedInterval(start, start + range, resolution, null)
            {
                AutoAdjustUpperdiscreteBoundary = true
            };
            // IsEmpty is read back from the interval after it is built, so it reflects the range
            // the interval actually holds.
            UpdateIsEmpty();
            // The interval's changes are relayed as this axis's Changed event only from this point
            // on.
            _interval.Changed += OnInnerIntervalChanged;
        }

        /// <summary>
        /// Resizes the axis by changing its range.
        /// </summary>
        /// <param name="start">The new start.</param>
        /// <param name="range">The new range.</param>
        public void ResizeRange(double start, double range)
        {
            ResizeRange(Unit, start, range, _interval.Resolution);
        }

        /// <summary>
        /// Resizes the axis by changing its range.
        /// </summary>
        /// <param name="start">The new start.</param>
        /// <param name="range">The new range.</param>
        /// <param name="resolution">The new resolution.</param>
        public void ResizeRange(double start, double range, double resolution)
        {
            ResizeRange(Unit, start, range, resolution);
        }

        /// <summary>
        /// Resizes the axis by changing its range.
        /// </summary>
        /// <param name="unitType">The new unit.</param>
        /// <param name="start">The new start.</param>
        /// <param name="range">The new range.</param>
        public void ResizeRange(UnitType unitType, double start, double range)
        {
            ResizeRange(unitType, start, range, _interval.Resolution);
        }

        /// <summary>
        /// Resizes the axis by changing its range.
        /// </summary>
        /// <param name="unitType">The new unit.</param>
        /// <param name="start">The new start.</param>
        /// <param name="range">The new range.</param>
        /// <param name="resolution">The new resolution.</param>
        public void ResizeRange(UnitType unitType, double start, double range, double resolution)
        {
            // Zero passes for both range and resolution. Only a negative value throws, and it
            // throws before the unit or the interval is touched.
            EnsurePositiveOrNull(range);
            EnsurePositiveOrNull(resolution);
            // A range that is not a multiple of the resolution is only logged. The resize still
            // goes ahead.
            LogResolutionWarning(range, resolution);

            // Unit and IsEmpty are set before the boundaries change, so code reacting to the
            // interval's Changed event already sees the new values.
            Unit = unitType;
            UpdateIsEmpty(range);
            _interval.ChangeBoundaries(start, start+range, resolution);
        }

        /// <summary>
        /// Resizes the axis by changing its end.
        /// </summary>
        /// <param name="valueA">One bound to set as a new end.</param>
        /// <param name="valueB">One bound to set as a new end.</param>
        public void Resize(double valueA, double valueB)
        {
            // The bounds may come in either order. Equal values give an empty axis.
            if (valueA > valueB) ResizeEnd(valueB, valueA);
            else ResizeEnd(valueA, valueB);
        }

        /// <summary>
        /// Resizes the axis by changing its end.
        /// </summary>
        /// <param name="start">The new start.</param>
        /// <param name="end">The new end.</param>
        public void ResizeEnd(double start, double end)
        {
            ResizeEnd(Unit, start, end, _interval.Resolution);
        }

        /// <summary>
        /// Resizes the axis by changing its end.
        /// </summary>
        /// <param name="start">The new start.</param>
        /// <param name="end">The new end.</param>
        /// <param name="resolution">The new resolution.</param>
        public void ResizeEnd(double start, double end, double resolution)
        {
            ResizeEnd(Unit, start, end, resolution);
        }

        /// <summary>
        /// Resizes the axis by changing its end.
        /// </summary>
        /// <param name="unitType">The new unit.</param>
        /// <param name="start">The new start.</param>
        /// <param name="end">The new end.</param>
        public void ResizeEnd(UnitType unitType, double start, double end)
        {
            ResizeEnd(unitType, start, end, _interval.Resolution);
        }

        /// <summary>
        /// Resizes the axis by changing its end.
        /// </summary>
        /// <param name="unitType">The new unit.</param>
        /// <param name="start">The new start.</param>
        /// <param name="end">The new end.</param>
        /// <param name="resolution">The new resolution.</param>
        public void ResizeEnd(UnitType unitType, double start, double end, double resolution)
        {
            ResizeRange(unitType, start, end - start, resolution);
        }

        /// <summary>
        /// Resizes the axis given the new start, range and count.
        /// </summary>
        /// <param name="start">The new start.</param>
        /// <param name="range">The new range.</param>
        /// <param name="count">The new count.</param>
        public void ResizeStartRangeCount(double start, double range, int count)
        {
            ResizeStartRangeCount(Unit, start, range, count);
        }

        /// <summary>
        /// Resizes the axis given the new start, range and count.
        /// </summary>
        /// <param name="unitType">The new unit.</param>
        /// <param name="start">The new start.</param>
        /// <param name="range">The new range.</param>
        /// <param name="count">The new count.</param>        
        public void ResizeStartRangeCount(UnitType unitType, double start, double range, int count)
        {
            // A single step ignores the given range: the axis collapses to the start with
            // resolution 1.
            if (count == 1)
            {
                ResizeRange(unitType, start, 0d, 1d);
            }
            else
            {
                // Count counts points, not gaps. For example, range 10 with count 5 gives
                // resolution 2.5 and steps 0, 2.5, 5, 7.5, 10. Count 0 or below gives a negative
                // resolution, which is rejected unless the range is zero.
                ResizeRange(unitType, start, range, CalculateResolution(range, count));
            }
        }
       
        /// <summary>
        /// Resizes the axis given the new start, end and count.
        /// </summary>
        /// <param name="start">The new start.</param>
        /// <param name="end">The new end.</param>
        /// <param name="count">The new count.</param>
        public void ResizeStartEndCount(double start, double end, int count)
        {
            ResizeStartEndCount(Unit, start, end, count);
        }

        /// <summary>
        /// Resizes the axis given the new start, end and count.
        /// </summary>
        /// <param name="unitType">The new unit.</param>
        /// <param name="start">The new start.</param>
        /// <param name="end">The new end.</param>
        /// <param name="count">The new count.</param>        
        public void ResizeStartEndCount(UnitType unitType, double start, double end, int count)
        {
            // An end below the start gives a negative range, which ResizeRange rejects.
            var range = end - start;
            ResizeStartRangeCount(unitType, start, range, count);
        }

        /// <summary>
        /// Resizes the axis by changing its resolution.
        /// Start and range won't change, hence the end might change.
        /// </summary>
        /// <param name="resolution">The new resolution.</param>
        public void ChangeResolution(double resolution)
        {
            // Start and range are kept as they are. With range 10, a new resolution of 3 no longer
            // divides the range, so only the warning is raised.
            ResizeRange(Unit, _interval.LowerBoundary, Range, resolution);
        }

        /// <summary>
        /// Resizes the axis by changing its count.
        /// Changing the count changes the size of the resolution without changing the start, range and end.
        /// </summary>
        /// <param name="count">The new count.</param>
        public void ChangeCount(int count)
        {
            // Zero and negative counts are rejected here, unlike in ResizeStartRangeCount.
            if (!(count > 0)) throw new ArgumentOutOfRangeException(nameof(count), "Count must a positive non null integer.");
            // No resize is done when the count already matches.
            if (Count == count) return;
            
            var range = Range;
            // Count 1 collapses the range to zero, so the end moves onto the start.
            if (count == 1)
            {
                ResizeRange(Unit, _interval.LowerBoundary, 0d, 1d);
            }
            else
            {
                ResizeRange(Unit, _interval.LowerBoundary, range, CalculateResolution(range, count));
            }
        }

        /// <summary>
        /// Appends a value to the axis.
        /// If the value is not in the range OR the axis range is 0, the axis is resize so that the value is in the axis.
        /// </summary>
        public void Append(double value)
        {
            // A value already inside the axis leaves it untouched, whatever the range.
            if (_interval.Contains(value)) return;

            var comparer = _interval.Comparer;
            // Values below the start extend the start. Any other value outside the axis extends
            // the end. The resolution is kept in both cases.
            if (comparer.Compare(value, _interval.LowerBoundary) < 0)
            {
                ResizeEnd(value, End);
            }
            else ResizeEnd(Start, value); 
        }

        /// <summary>
        /// Appends an axis.
        /// </summary>
        public void Append(IReadOnlyAxis axis)
        {
            axis.ThrowIfNull(nameof(axis));

            // Units are compared exactly. Axes with different units are never merged.
            if (axis.Unit != Unit) throw new ArgumentException("Given axis unit does not match this axis unit.");

            var axisStart = axis.Start;
            var axisEnd = axis.End;

            // Both ends of the other axis go into Min and Max, so its start and end may come in
            // either order. For example, 0..10 appended with 15..20 gives 0..20, and the gap
            // becomes part of this axis.
            var start = System.Math.Min(Start, axisStart);
            start = System.Math.Min(start, axisEnd);
            var end = System.Math.Max(End, axisStart);
            end = System.Math.Max(end, axisEnd);

            ResizeEnd(start, end);
        }

        /// <summary>
        /// Moves the axis by a specified value.
        /// </summary>
        /// <param name="value">The value of the shift.</param>
        public void Move(double value)
        {
            // The range and resolution are unchanged. A shift that is not a multiple of the
            // resolution moves every grid point off its old positions.
            var start = Start + value;
            var end = End + value;
            ResizeEnd(start, end);
        }

        /// <summary>
        /// Test if a value equals to a point on the discretized scale.
        /// </summary>
        public bool IsValueMatchResolution(double value)
        {
            // Measured from the start, not from zero. For example, with start 1 and resolution
            // 0.5, the value 2.5 matches and 2.7 does not.
            var diff = value - _interval.LowerBoundary;
            return Comparison.IsDivisibleBy(diff, _interval.Resolution, 1e-12);
        }

        /// <summary>
        /// Converts a value to an integer.
        /// </summary>
        public int ToInt(double value)
        {
            return _interval.ToCount(value);
        }

        /// <summary>
        /// Converts an integer to a double.
        /// </summary>
        public double ToDouble(int value)
        {
            return _interval.ToValue(value);
        }

        /// <summary>
        /// Clone the axis.
        /// </summary>
        public IReadOnlyAxis CloneAxis()
        {
            return CloneDiscreteAxis();
        }

        /// <summary>
        /// Clone the axis.
        /// </summary>
        public IReadOnlyDiscreteAxis CloneDiscreteAxis()
        {
            // The clone copies only unit, start, range and resolution. LogHandler and Changed
            // subscribers are not carried over.
            return new DiscreteAxis(Unit, Start, Range, Resolution);
        }

        public override int GetHashCode()
        {
            // Unit is left out of the hash. Axes that differ only by unit share a hash, which
            // stays consistent because Equals also needs equal intervals.
            return _interval.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as DiscreteAxis);
        }

        public bool Equals(DiscreteAxis other)
        {
            if (ReferenceEquals(this, other)) return true;
            if (other == null) return false;
            // LogHandler and event subscribers play no part in equality.
            return Unit == other.Unit && _interval.Equals(other._interval);
        }

        /// <summary>
        /// Calculate minimum start limit (similar to minimum double value).
        /// </summary>
        public double CalculateMinimumStart()
        {
            return _interval.CalculateMinimumLowerBound();
        }

        /// <summary>
        /// Calculate maximum range limit (similar to maximum double value).
        /// </summary>
        public double CalculateMaximumRange()
        {
            return _interval.CalculateMaximumLength();
        }

        /// <summary>
        /// Calculate maximum end limit (similar to maximum double value).
        /// </summary>
        public double CalculateMaximumEnd()
        {
            return _interval.CalculateMaximumUpperBound();
        }

        /// <summary>
        /// Calculate minimum resolution limit (similar to minimum double positive value).
        /// </summary>
        public double CalculateMinimumResolution()
        {
            return _interval.CalculateMinimumResolution();
        }

        private static void EnsurePositiveOrNull(double value)
        {
            // "Null" here means zero. Zero is accepted and only values below zero throw.
            if (Comparison.IsSmallerThan(value, 0d))
                throw new ArgumentException("Value must be positive or null.");
        }

        private void LogResolutionWarning(double range, double resolution)
        {
            // Silent without a handler or for an empty axis. Otherwise it warns when the range is
            // not a multiple of the resolution within 1e-12. For example, range 10 with resolution
            // 3 warns and range 10 with resolution 2.5 does not.
            if (LogHandler == null) return;
            if (Comparison.AreApproximatelyEqual(0d, range)) return;
            if (Comparison.IsDivisibleBy(range, resolution, 1e-12)) return;

            LogHandler($"Range {range} does not match resolution {resolution} : resulting data count will be clipped.");
        }

        private double CalculateResolution(double range, int count)
        {
            // A zero range gets resolution 1 rather than 0 divided by the gaps.
            if (Comparison.AreApproximatelyEqual(range, 0d)) return 1d;

            // Callers route count 1 elsewhere, since zero gaps would divide by zero.
            var numberOfGaps = count - 1;
            return range / numberOfGaps;
        }

        private void OnInnerIntervalChanged(object sender)
        {
            // Subscribers receive this axis as sender, never the inner interval.
            Changed?.Invoke(this);
        }

        private void UpdateIsEmpty()
        {
            UpdateIsEmpty(Range);
        }

        private void UpdateIsEmpty(double range)
        {
            // Approximate comparison, so a range within tolerance of zero also counts as empty.
            IsEmpty = Comparison.AreApproximatelyEqual(0d, range);
        }
    }
}
