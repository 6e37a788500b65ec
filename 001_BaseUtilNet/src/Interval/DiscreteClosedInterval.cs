using System;
using System.Collections.Generic;
using BaseUtil.Net.Math;

namespace BaseUtil.Net.Interval
{
    /// <summary>
    /// Represents a discretized version of a closed interval
    /// </summary>
    public class DiscreteClosedInterval
    {
        private readonly Interval _interval;
        private readonly IComparer<double> _comparer;

        private int _lowerDiscreteBoundary;
        private int _upperDiscreteBoundary;
        private double _resolution;

        /// <summary>
        /// Represents the lower value closed boundary
        /// </summary>
        public double LowerBoundary => _interval.LowerBoundary;

        /// <summary>
        /// Represents the upper value closed boundary
        /// </summary>
        public double UpperBoundary => _interval.UpperBoundary;

        /// <summary>
        /// Represents the length of the interval
        /// </summary>
        public double Length => _interval.Length;

        /// <summary>
        /// Represents lower value boundary openness
        /// </summary>
        public BoundaryOpenness LowerBoundaryOpenness => _interval.LowerBoundaryOpenness;

        /// <summary>
        /// Represents upper value boundary openness
        /// </summary>
        public BoundaryOpenness UpperBoundaryOpenness => _interval.UpperBoundaryOpenness;

        /// <summary>
        /// Raised everytime the interval is changed
        /// </summary>
        public event Action<object> Changed;

        /// <summary>
        /// Represents the lower closed boundary of the possible count
        /// </summary>
        public int LowerDiscreteBoundary => _lowerDiscreteBoundary;

        /// <summary>
        /// Represents the upper closed boundary of the possible count
        /// </summary>
        public int UpperDiscreteBoundary => _upperDiscreteBoundary;

        /// <summary>
        /// Represents the resolution of the discretized interval
        /// </summary>
        public double Resolution => _resolution;

        /// <summary>
        /// Represents the number of elements in the closed interval
        /// </summary>
        public int Count { get; private set; }

        /// <summary>
        /// If true, upper closed discrete boundary is calculated using lower discrete boundary and length
        /// </summary>
        public bool AutoAdjustUpperdiscreteBoundary { get; set; }

        internal IComparer<double> Comparer => _comparer;

        /// <summary>
        /// Initializes a new instance of <see cref="DiscreteClosedInterval"/>
        /// </summary>
        /// <param name="lowerBoundary">The lower boundary</param>
        /// <param name="upperBoundary">The upper boundary</param>
        /// <param name="lowerDiscreteBoundary">The lower discrete boundary</param>
        /// <param name="upperDiscreteBoundary">The upper discrete boundary</param>
        /// <param name="resolution">The discretization resolution</param>
        /// <param name="comparer">The comparison tool</param>
        public DiscreteClosedInterval(double lowerBoundary, double upperBoundary, int lowerDiscreteBoundary, int upperDiscreteBoundary, double resolution, IComparer<double> comparer = null)
        {
            _comparer = comparer ?? CreateDefaultComparer();
            _interval = new Interval(lowerBoundary, upperBoundary, BoundaryOpenness.Closed, BoundaryOpenness.Closed, _comparer);

            AutoAdjustUpperdiscreteBoundary = false;
            // The flag is set false before this call because ChangeDiscreteBoundaries throws when
            // automatic adjustment is on.
            ChangeDiscreteBoundaries(lowerDiscreteBoundary, upperDiscreteBoundary, resolution);
        }

        /// <summary>
        /// Initializes a new instance of <see cref="DiscreteClosedInterval"/>
        /// </summary>
        /// <param name="lowerBoundary">The lower boundary</param>
        /// <param name="upperBoundary">The upper boundary</param>
        /// <param name="resolution">The discretization resolution</param>
        /// <param name="comparer">The comparison tool</param>
        public DiscreteClosedInterval(double lowerBoundary, double upperBoundary, double resolution, IComparer<double> comparer = null)
        {
            _comparer = comparer ?? CreateDefaultComparer();
            _interval = new Interval(lowerBoundary, upperBoundary, BoundaryOpenness.Closed, BoundaryOpenness.Closed, _comparer);

            AutoAdjustUpperdiscreteBoundary = true;
            // The lower discrete boundary is fixed at 0 and the upper one is derived, so indices
            // run from 0 to Count - 1. For example, 0 to 10 at resolution 2.5 gives 5 points and
            // an upper discrete boundary of 4.
            InternalChangeBoundaries(lowerBoundary, 0, upperBoundary, AutoCalculateUpperDiscreteBoundary(lowerBoundary, upperBoundary, resolution), resolution);
        }

        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="other">The other closed interval</param>
        public DiscreteClosedInterval(DiscreteClosedInterval other)
            : this(other.LowerBoundary, other.UpperBoundary, other._lowerDiscreteBoundary, other._upperDiscreteBoundary, other.Resolution, other._comparer)
        {
        }

        /// <summary>
        /// Changes the discrete boundaries of the interval
        /// </summary>
        /// <param name="resolution">The discretization resolution</param>
        public void ChangeResolution(double resolution)
        {
            // This goes through ChangeBoundaries so automatic adjustment, when on, recomputes the
            // upper discrete boundary for the new resolution.
            ChangeBoundaries(LowerBoundary, UpperBoundary, resolution);
        }

        /// <summary>
        /// Changes the discrete boundaries of the interval
        /// </summary>
        /// <param name="lowerBoundary">The lower discrete boundary</param>
        /// <param name="upperBoundary">The upper discrete boundary</param>
        /// <param name="resolution">The discretization resolution</param>
        public void ChangeDiscreteBoundaries(int lowerBoundary, int upperBoundary, double resolution)
        {
            // In automatic mode the discrete boundaries are derived from the values and the
            // resolution, so setting them directly is refused.
            if (AutoAdjustUpperdiscreteBoundary) throw new InvalidOperationException("You ask to automatically adjust boundaries but you try to change them.");

            // No need to adjust boundaries because it is not linked to boundaries
            InternalChangeBoundaries(LowerBoundary, lowerBoundary, UpperBoundary, upperBoundary, resolution);
        }

        /// <summary>
        /// Changes the continuous boundaries of the interval
        /// </summary>
        /// <param name="lowerBoundary">The lower boundary</param>
        /// <param name="upperBoundary">The upper boundary</param>
        public void ChangeBoundaries(double lowerBoundary, double upperBoundary)
        {
            ChangeBoundaries(lowerBoundary, upperBoundary, _resolution);
        }

        /// <summary>
        /// Changes the continuous boundaries of the interval
        /// </summary>
        /// <param name="lowerBoundary">The lower boundary</param>
        /// <param name="upperBoundary">The upper boundary</param>
        /// <param name="resolution">The discretization resolution</param>
        public void ChangeBoundaries(double lowerBoundary, double upperBoundary, double resolution)
        {
            // In automatic mode the discrete range is rebuilt from 0 every time. Otherwise the
            // current discrete boundaries are kept, even though the values or the resolution
            // change.
            if (AutoAdjustUpperdiscreteBoundary)
            {
                int upper = AutoCalculateUpperDiscreteBoundary(lowerBoundary, upperBoundary, resolution);
                InternalChangeBoundaries(lowerBoundary, 0, upperBoundary, upper, resolution);
            }
            else
            {
                InternalChangeBoundaries(lowerBoundary, _lowerDiscreteBoundary, upperBoundary, _upperDiscreteBoundary, resolution);
            }
        }

        /// <summary>
        /// Changes both continuous and discrete boundaries and the discretization resolution of the interval
        /// </summary>
        /// <param name="lowerBoundary">The lower boundary</param>
        /// <param name="lowerDiscreteBoundary">The lower boundary</param>
        /// <param name="upperBoundary">The upper boundary</param>
        /// <param name="upperDiscreteBoundary">The lower boundary</param>
        /// <param name="resolution">The discretization resolution</param>
        public void ChangeBoundaries(double lowerBoundary, int lowerDiscreteBoundary, double upperBoundary, int upperDiscreteBoundary, double resolution)
        {
            // This overload sets the discrete boundaries explicitly, which conflicts with
            // automatic mode in the same way as ChangeDiscreteBoundaries.
            if (AutoAdjustUpperdiscreteBoundary) throw new InvalidOperationException("You ask to automatically adjust boundaries but you try to change them.");

            InternalChangeBoundaries(lowerBoundary, lowerDiscreteBoundary, upperBoundary, upperDiscreteBoundary, resolution);
        }

        /// <summary>
        /// Verifies the underlying value is contained inside the interval
        /// </summary>
        /// <param name="value">The value to find</param>
        /// <returns>Return true if the underlying value is contained inside the interval</returns>
        public bool Contains(double value)
        {
            return _interval.Contains(value);
        }

        /// <summary>
        /// Verifies that this interval intersects with another interval
        /// </summary>
        /// <param name="other">The other interval</param>
        /// <returns>Return true if two intervals intersect</returns>
        public bool HasIntersectionWith(Interval other)
        {
            return _interval.HasIntersectionWith(other);
        }

        /// <summary>
        /// Verifies that this interval intersects with another interval
        /// </summary>
        /// <param name="other">The other interval</param>
        /// <returns>Return true if two intervals intersect</returns>
        public bool HasIntersectionWith(DiscreteClosedInterval other)
        {
            return _interval.HasIntersectionWith(other._interval);
        }

        /// <summary>
        /// Verifies that this interval has some common element with another interval
        /// </summary>
        /// <param name="other">The other interval</param>
        /// <returns>Return true if two intervals have an union</returns>
        public bool HasUnionWith(Interval other)
        {
            return _interval.HasUnionWith(other);
        }

        /// <summary>
        /// Verifies that this interval has some common element with another interval
        /// </summary>
        /// <param name="other">The other interval</param>
        /// <returns>Return true if two intervals have an union</returns>
        public bool HasUnionWith(DiscreteClosedInterval other)
        {
            return _interval.HasUnionWith(other._interval);
        }

        /// <summary>
        /// Test the equality with another closed interval
        /// </summary>
        /// <param name="other">Other closed interval</param>
        /// <returns>True if the two closed intervals are equals</returns>
        public bool Equals(DiscreteClosedInterval other)
        {
            if (other == null) return false;

            // Discrete boundaries must match exactly. The resolution and the value boundaries are
            // compared through the comparer, so any tolerance in the comparer applies to them.
            return
                _lowerDiscreteBoundary == other._lowerDiscreteBoundary
                && _upperDiscreteBoundary == other._upperDiscreteBoundary
                && _comparer.Compare(_resolution, other._resolution) == 0
                && _interval.Equals(other._interval);
        }

        /// <summary>
        /// Test the equality with another object
        /// </summary>
        /// <param name="obj">Another object</param>
        /// <returns>True if the two objects are equals</returns>
        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            return Equals(obj as DiscreteClosedInterval);
        }

        /// <summary>
        /// Gets the hash code
        /// </summary>
        /// <returns>The hash code</returns>
        public override int GetHashCode()
        {
            unchecked
            {
                int hash = _interval.GetHashCode();
                // The multiply-and-xor runs in an unchecked block, so overflow wraps instead of
                // throwing.
                hash = (hash * 397) ^ EqualityComparer<double>.Default.GetHashCode(_resolution);
                hash = (hash * 397) ^ _lowerDiscreteBoundary;
                hash = (hash * 397) ^ _upperDiscreteBoundary;

                return hash;
            }
        }

        /// <summary>
        /// Convert a discret value to continuous value
        /// </summary>
        /// <param name="count">Discret values to convert</param>
        /// <returns>Corresponding value</returns>
        public double ToValue(int count)
        {
            // This is the inverse of ToCount. For example, with lower boundary 2, resolution 0.5
            // and lower discrete boundary 10, index 13 gives 2 + 3 * 0.5 = 3.5. Indices outside
            // the discrete range are not rejected and give values outside the interval.
            int count1 = count - _lowerDiscreteBoundary;
            double timeShift = count1 * _resolution;
            double result = LowerBoundary + timeShift;
            return result;
        }

        /// <summary>
        /// Convert a continuous value to discrete value
        /// </summary>
        /// <param name="value">Continuous value to convert</param>
        /// <returns>Corresponding value</returns>
        public int ToCount(double value)
        {
            // The offset from the lower boundary is expressed in steps and rounded to a whole
            // step. Using the same example as ToValue, value 3.5 gives 3 steps and index 13.
            // Values outside the interval are not clamped.
            double fcount = (value - LowerBoundary) / _resolution;
            double fcount1 = Rounding.RoundToResolutionLikeMXU42(fcount, 1d);
            // The cast truncates the rounded double. A value that is very far away, or a NaN,
            // gives an unspecified int.
            var icount1 = (int)fcount1;
            int result = icount1 + _lowerDiscreteBoundary;
            return result;
        }

        /// <summary>
        /// Calculates the count for discretized values
        /// </summary>
        /// <param name="lower">The lower boundary</param>
        /// <param name="upper">The upper boundary</param>
        /// <param name="resolution">The resolution</param>
        /// <returns>The count</returns>
        public static int CalculateCount(double lower, double upper, double resolution)
        {
            // Only the length matters, so the count is the same wherever the interval sits.
            return CalculateCount(upper - lower, resolution);
        }

        /// <summary>
        /// Calculates the count for discretized values
        /// </summary>
        /// <param name="length">The length</param>
        /// <param name="resolution">The resolution</param>
        /// <returns>The count</returns>
        public static int CalculateCount(double length, double resolution)
        {
            // The count includes both closed ends. For example, length 10 at resolution 3 gives a
            // quotient of 3.33, a floor of 3 and 4 points: 0, 3, 6 and 9.
            double count = length / resolution;
            double floorCount = System.Math.Floor(count);
            double ceilingCount = System.Math.Ceiling(count);

            // Verifies if double problem is avoidable and if so trust ceiling value instead of floor value
            if (Comparison.IsSmallerThanOrEqual(ceilingCount - count, 0.000000000001))
            {
                // Called function verifies the integer size
                EnsureCountFitsPositiveInt(ceilingCount);
                // The limit of 2147483646 leaves room for the + 1 without passing int.MaxValue.
                return (int)ceilingCount + 1;
            }

            // Called function verifies the integer size
            EnsureCountFitsPositiveInt(floorCount);
            return (int)floorCount + 1;
        }

        /// <summary>
        /// Calculates minimum lower bound to have the maximum interval length.
        /// </summary>
        /// <returns>Minimum lower bound</returns>
        public double CalculateMinimumLowerBound()
        {
            // This is the lowest lower boundary that keeps the count within the int limit at the
            // current resolution and the current upper boundary.
            return _interval.UpperBoundary - CalculateMaximumLength();
        }

        /// <summary>
        /// Calculates maximum upper bound to have the maximum interval length.
        /// </summary>
        /// <returns>Maximum upper bound</returns>
        public double CalculateMaximumUpperBound()
        {
            return _interval.LowerBoundary + CalculateMaximumLength();
        }

        /// <summary>
        /// Calculates the maximum imgth element
        /// </summary>
        /// <returns>The maximum length</returns>
        public double CalculateMaximumLength()
        {
            // 2147483646 steps is the largest step count that CalculateCount accepts before adding
            // the end point.
            return 2147483646d * _resolution;
        }

        /// <summary>
        /// Calculates the minimum imgth element
        /// </summary>
        /// <returns>The minimum resolution</returns>
        public double CalculateMinimumResolution()
        {
            // This is the smallest resolution for which the current length still gives an accepted
            // count.
            return _interval.Length / 2147483646d;
        }

        private void InternalChangeBoundaries(double lowerBoundary, int lowerDiscreteBoundary, double upperBoundary, int upperDiscreteBoundary, double resolution)
        {
            // Changes that are approximately equal on every value, with identical discrete
            // boundaries, are ignored entirely: nothing is validated, nothing is stored and
            // Changed is not raised.
            if
            (
                Comparison.AreApproximatelyEqual(lowerBoundary, _interval.LowerBoundary)
                && Comparison.AreApproximatelyEqual(upperBoundary, _interval.UpperBoundary)
                && lowerDiscreteBoundary == _lowerDiscreteBoundary
                && upperDiscreteBoundary == _upperDiscreteBoundary
                && Comparison.AreApproximatelyEqual(resolution, _resolution)
            )
            {
                return;
            }

            // Everything is validated before any field is written, so a throw leaves the previous
            // state intact.
            EnsureValid(lowerBoundary, lowerDiscreteBoundary, upperBoundary, upperDiscreteBoundary, resolution);

            // The inner interval raises its own Changed event. That event goes to the inner
            // instance's subscribers, not to this class's Changed.
            _interval.ChangeBoundaries(lowerBoundary, upperBoundary);
            _lowerDiscreteBoundary = lowerDiscreteBoundary;
            _upperDiscreteBoundary = upperDiscreteBoundary;
            _resolution = resolution;

            // The count must be recomputed after the resolution and length are stored, because it
            // reads both.
            UpdateCount();
            RaiseChanged();
        }

        private void UpdateCount()
        {
            Count = CalculateCount(Length, _resolution);
        }

        private void EnsureValid(double lowerValue, int lowerDiscrete, double upperValue, int upperDiscrete, double resolution)
        {
            // Validation uses the inner interval's rules for closed ends, so a zero-length
            // interval such as [3, 3] is accepted.
            _interval.EnsureBoundariesAreValid(lowerValue, upperValue, BoundaryOpenness.Closed, BoundaryOpenness.Closed);

            if (lowerDiscrete > upperDiscrete) throw new ArgumentOutOfRangeException($"{nameof(lowerDiscrete)} must be greater or equal to {nameof(upperDiscrete)}.");
            if (_comparer.Compare(resolution, 0d) <= 0) throw new ArgumentOutOfRangeException($"{nameof(resolution)} must be positive non null.");
            // A single-point interval maps to exactly one index.
            if (_comparer.Compare(lowerValue, upperValue) == 0 && lowerDiscrete != upperDiscrete) throw new ArgumentException("When boundaries are same, discrete boundary must be the same too.");

            // The span of the discrete range is checked against the same limit as the value count.
            EnsureCountFitsPositiveInt(upperDiscrete - lowerDiscrete);
        }

        private static int AutoCalculateUpperDiscreteBoundary(double lower, double upper, double resolution)
        {
            int count = CalculateCount(lower, upper, resolution);
            // The upper discrete boundary is count - 1, so that counting from 0 covers every
            // point.
            int result = count - 1;
            return result;
        }

        private void RaiseChanged()
        {
            Changed?.Invoke(this);
        }

        private static DelegatingComparer<double> CreateDefaultComparer()
        {
            Func<double, double, bool> fAreEquals = (x, y) => x.CompareTo(y) == 0;
            Func<double, double, bool> fIsLess = (x, y) => x.CompareTo(y) < 0;

            return new DelegatingComparer<double>(fAreEquals, fIsLess, false);
        }

        private static void EnsureCountFitsPositiveInt(double count)
        {
            // The limit is int.MaxValue - 1, so that callers can add one point without overflow.
            if (Comparison.IsGreaterThan(count, 2147483646d))
            {
                throw new ArgumentException("Given length and resolution result in an invalid count.");
            }
        }
    }
}
