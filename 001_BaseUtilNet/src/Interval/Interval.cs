using System;
using System.Collections.Generic;
using BaseUtil.Net.Math;

namespace BaseUtil.Net.Interval
{
    /// <summary>
    /// Represents an interval
    /// </summary>
    public class Interval : IEquatable<Interval>
    {
        private readonly IComparer<double> _comparer;
        /// <summary>
        /// These fields hold the invariant lower &lt;= upper under the comparer, and lower == upper
        /// only when both ends are closed.
        /// </summary>
        private double _lowerBoundary;
        private double _upperBoundary;
        private double _length;

        /// <summary>
        /// Represents the lower boundary
        /// </summary>
        public double LowerBoundary => _lowerBoundary;

        /// <summary>
        /// Represents the upper boundary
        /// </summary>
        public double UpperBoundary => _upperBoundary;

        /// <summary>
        /// Represents the length of the interval
        /// </summary>
        public double Length => _length;

        /// <summary>
        /// Represents lower boundary openness
        /// </summary>
        public BoundaryOpenness LowerBoundaryOpenness { get; private set; }

        /// <summary>
        /// Represents upper boundary openness
        /// </summary>
        public BoundaryOpenness UpperBoundaryOpenness { get; private set; }

        internal IComparer<double> Comparer => _comparer;

        /// <summary>
        /// Raised everytime the interval is changed
        /// </summary>
        public event Action<object> Changed;

        /// <summary>
        /// Initialize a new instance of <see cref="Interval"/> that is closed
        /// </summary>
        /// <param name="lowerBoundary">Lower boundary of the new object</param>
        /// <param name="upperBoundary">Upper boundary of the new object</param>
        /// <param name="comparer">The comparer</param>
        public Interval(double lowerBoundary, double upperBoundary, IComparer<double> comparer = null)
            : this(lowerBoundary, upperBoundary, BoundaryOpenness.Closed, BoundaryOpenness.Closed, comparer)
        {
        }

        /// <summary>
        /// Initialize a new instance of <see cref="Interval"/>
        /// </summary>
        /// <param name="lowerBoundary">Lower boundary of the new object</param>
        /// <param name="upperBoundary">Upper boundary of the new object</param>
        /// <param name="lowerBoundaryOpenness">Lower boundary openness of the new object</param>
        /// <param name="upperBoundaryOpenness">Upper boundary openness of the new object</param>
        /// <param name="comparer">The comparer</param>
        public Interval(double lowerBoundary, double upperBoundary, BoundaryOpenness lowerBoundaryOpenness, BoundaryOpenness upperBoundaryOpenness, IComparer<double> comparer = null)
        {
            _comparer = comparer ?? CreateDefaultComparer();
            // Validation runs before any assignment, so a failed construction never yields an
            // invalid instance.
            EnsureBoundariesAreValid(lowerBoundary, upperBoundary, lowerBoundaryOpenness, upperBoundaryOpenness);

            _lowerBoundary = lowerBoundary;
            _upperBoundary = upperBoundary;
            LowerBoundaryOpenness = lowerBoundaryOpenness;
            UpperBoundaryOpenness = upperBoundaryOpenness;
            UpdateLength();
        }

        /// <summary>
        /// Similar to a copy constructor
        /// </summary>
        /// <param name="other"></param>
        public Interval(Interval other)
        {
            // No validation runs here, because the source instance already holds the invariants.
            _lowerBoundary = other.LowerBoundary;
            _upperBoundary = other.UpperBoundary;
            LowerBoundaryOpenness = other.LowerBoundaryOpenness;
            UpperBoundaryOpenness = other.UpperBoundaryOpenness;
            // The comparer is shared with the source, so both instances compare boundaries the
            // same way.
            _comparer = other._comparer;
            UpdateLength();
        }

        /// <summary>
        /// Changes the interval bounds and the openness.
        /// </summary>
        /// <param name="lowerBoundary">The lower double</param>
        /// <param name="upperBoundary">The upper double</param>
        public void ChangeBoundaries(double lowerBoundary, double upperBoundary)
        {
            ChangeBoundaries(lowerBoundary, upperBoundary, LowerBoundaryOpenness, UpperBoundaryOpenness);
        }

        /// <summary>
        /// Changes the interval bounds and the openness.
        /// </summary>
        /// <param name="lowerBoundary">The lower double</param>
        /// <param name="upperBoundary">The upper double</param>
        /// <param name="lowerBoundaryOpenness">The lower boundary openness</param>
        /// <param name="upperBoundaryOpenness">The upper boundary openness</param>
        public void ChangeBoundaries(double lowerBoundary, double upperBoundary, BoundaryOpenness lowerBoundaryOpenness, BoundaryOpenness upperBoundaryOpenness)
        {
            // An approximately equal change with the same openness is a no-op and raises no event.
            if
            (
                Comparison.AreApproximatelyEqual(lowerBoundary, _lowerBoundary)
                && Comparison.AreApproximatelyEqual(upperBoundary, _upperBoundary)
                && lowerBoundaryOpenness == LowerBoundaryOpenness
                && upperBoundaryOpenness == UpperBoundaryOpenness
            )
            {
                return;
            }

            // InternalChangeBoundaries validates before it writes, so a throw leaves the old
            // boundaries and raises no event.
            InternalChangeBoundaries(lowerBoundary, upperBoundary, lowerBoundaryOpenness, upperBoundaryOpenness);
            RaiseChanged();
        }

        /// <summary>
        /// Verifies if the interval contains a double or not
        /// </summary>
        /// <param name="value">The value we want to know if the interval contains</param>
        /// <returns>Return true if the interval contains the double</returns>
        public bool Contains(double value)
        {
            // Both comparisons go through the comparer, so any tolerance it has widens or narrows
            // the boundaries as seen here.
            int a = _comparer.Compare(value, _lowerBoundary);
            int b = _comparer.Compare(value, _upperBoundary);
            if (a < 0) return false;
            // Equality with an opened boundary excludes the value. For example, 1 is not in (1,
            // 2].
            if (LowerBoundaryOpenness == BoundaryOpenness.Opened && a == 0) return false;
            if (b > 0) return false;
            if (UpperBoundaryOpenness == BoundaryOpenness.Opened && b == 0) return false;

            return true;
        }

        /// <summary>
        /// Verifies if two intervals intersect
        /// </summary>
        /// <param name="otherInterval">Another interval</param>
        /// <returns>True if intervals overlap</returns>
        public bool HasIntersectionWith(Interval otherInterval)
        {
            // When both intervals span more than one point, equal lower or equal upper ends mean
            // overlap whatever their openness.
            bool bothHaveExtent = _comparer.Compare(_lowerBoundary, _upperBoundary) < 0 && _comparer.Compare(otherInterval.LowerBoundary, otherInterval.UpperBoundary) < 0;

            // Verifies if a boundary of this interval touches or lies inside the other interval
            bool toucheLow = _comparer.Compare(_lowerBoundary, otherInterval.LowerBoundary) == 0 && ((LowerBoundaryOpenness == BoundaryOpenness.Closed && otherInterval.LowerBoundaryOpenness == BoundaryOpenness.Closed) || bothHaveExtent);
            // A strictly inside lower boundary always means overlap, whatever the openness.
            toucheLow |= _comparer.Compare(_lowerBoundary, otherInterval.LowerBoundary) > 0 && _comparer.Compare(_lowerBoundary, otherInterval.UpperBoundary) < 0;
            // Touching at a single shared point counts only when both touching ends are closed.
            // For example, [0, 1] and [1, 2] intersect, but [0, 1) and [1, 2] do not.
            toucheLow |= _comparer.Compare(_lowerBoundary, otherInterval.UpperBoundary) == 0 && LowerBoundaryOpenness == BoundaryOpenness.Closed && otherInterval.UpperBoundaryOpenness == BoundaryOpenness.Closed;

            if (toucheLow) return true;

            bool toucheHigh = _comparer.Compare(_upperBoundary, otherInterval.UpperBoundary) == 0 && ((UpperBoundaryOpenness == BoundaryOpenness.Closed && otherInterval.UpperBoundaryOpenness == BoundaryOpenness.Closed) || bothHaveExtent);
            toucheHigh |= _comparer.Compare(_upperBoundary, otherInterval.LowerBoundary) > 0 && _comparer.Compare(_upperBoundary, otherInterval.UpperBoundary) < 0;
            toucheHigh |= _comparer.Compare(_upperBoundary, otherInterval.LowerBoundary) == 0 && UpperBoundaryOpenness == BoundaryOpenness.Closed && otherInterval.LowerBoundaryOpenness == BoundaryOpenness.Closed;

            if (toucheHigh) return true;

            // That test verify that each boundary of the other interval is inside this one
            bool subSetLowLow = Contains(otherInterval.LowerBoundary) && Contains(otherInterval.UpperBoundary);
            if (subSetLowLow) return true;

            // Test if this interval and the other are the same and have no zero length
            bool sameInterval = _comparer.Compare(_lowerBoundary, otherInterval.LowerBoundary) == 0 && _comparer.Compare(_upperBoundary, otherInterval.UpperBoundary) == 0 && _comparer.Compare(_lowerBoundary, _upperBoundary) != 0;
            return sameInterval;
        }

        /// <summary>
        /// Verifies if two intervals can form an union.
        /// </summary>
        /// <param name="otherInterval">Another interval</param>
        /// <returns>True if intervals overlap</returns>
        public bool HasUnionWith(Interval otherInterval)
        {
            if (HasIntersectionWith(otherInterval)) return true;
            // Besides overlapping, intervals also join when they meet at one point and at least
            // one side includes that point. For example, [0, 1) and [1, 2] join, but [0, 1) and
            // (1, 2] do not.
            if (_comparer.Compare(_lowerBoundary, otherInterval.UpperBoundary) == 0 && (LowerBoundaryOpenness == BoundaryOpenness.Closed || otherInterval.UpperBoundaryOpenness == BoundaryOpenness.Closed)) return true;
            if (_comparer.Compare(_upperBoundary, otherInterval.LowerBoundary) == 0 && (UpperBoundaryOpenness == BoundaryOpenness.Closed || otherInterval.LowerBoundaryOpenness == BoundaryOpenness.Closed)) return true;

            return false;
        }

        /// <summary>
        /// Computes and returns the union of the two intervals
        /// </summary>
        /// <param name="otherInterval">Another interval</param>
        /// <returns>The union</returns>
        public Interval UnionWith(Interval otherInterval)
        {
            if (!HasUnionWith(otherInterval)) throw new InvalidOperationException("Intervals can't form an union");

            double lower;
            double upper;
            BoundaryOpenness lowerBoundaryOpenness;
            BoundaryOpenness upperBoundaryOpenness;

            int lowcomp = _comparer.Compare(_lowerBoundary, otherInterval.LowerBoundary);
            if (lowcomp < 0)
            {
                lower = _lowerBoundary;
                lowerBoundaryOpenness = LowerBoundaryOpenness;
            }
            else if (lowcomp > 0)
            {
                lower = otherInterval.LowerBoundary;
                lowerBoundaryOpenness = otherInterval.LowerBoundaryOpenness;
            }
            else
            {
                lower = _lowerBoundary;
                // When the lower boundaries are equal, the union includes the point if either side
                // does, so the result is opened only when both are opened.
                lowerBoundaryOpenness = LowerBoundaryOpenness == BoundaryOpenness.Opened && otherInterval.LowerBoundaryOpenness == BoundaryOpenness.Opened ? BoundaryOpenness.Opened : BoundaryOpenness.Closed;
            }

            int upcomp = _comparer.Compare(_upperBoundary, otherInterval.UpperBoundary);
            if (upcomp > 0)
            {
                upper = _upperBoundary;
                upperBoundaryOpenness = UpperBoundaryOpenness;
            }
            else if (upcomp < 0)
            {
                upper = otherInterval.UpperBoundary;
                upperBoundaryOpenness = otherInterval.UpperBoundaryOpenness;
            }
            else
            {
                upper = _upperBoundary;
                upperBoundaryOpenness = UpperBoundaryOpenness == BoundaryOpenness.Opened && otherInterval.UpperBoundaryOpenness == BoundaryOpenness.Opened ? BoundaryOpenness.Opened : BoundaryOpenness.Closed;
            }

            // The result carries this instance's comparer, not the other instance's.
            return new Interval(lower, upper, lowerBoundaryOpenness, upperBoundaryOpenness, _comparer);
        }

        /// <summary>
        /// Computes and returns the union of the two intervals
        /// </summary>
        /// <param name="otherInterval">Another interval</param>
        /// <returns>The Intersection</returns>
        public Interval IntersectionWith(Interval otherInterval)
        {
            if (!HasIntersectionWith(otherInterval))
            {
                throw new InvalidOperationException("Intervals can't form an intersection");
            }

            double lower;
            double upper;
            BoundaryOpenness lowerBoundaryOpenness;
            BoundaryOpenness upperBoundaryOpenness;

            int lowcomp = _comparer.Compare(_lowerBoundary, otherInterval.LowerBoundary);
            if (lowcomp > 0)
            {
                lower = _lowerBoundary;
                lowerBoundaryOpenness = LowerBoundaryOpenness;
            }
            else if (lowcomp < 0)
            {
                lower = otherInterval.LowerBoundary;
                lowerBoundaryOpenness = otherInterval.LowerBoundaryOpenness;
            }
            else
            {
                lower = _lowerBoundary;
                // When the lower boundaries are equal, the intersection includes the point only if
                // both sides do, so the result is opened when either is opened.
                lowerBoundaryOpenness = LowerBoundaryOpenness == BoundaryOpenness.Opened || otherInterval.LowerBoundaryOpenness == BoundaryOpenness.Opened ? BoundaryOpenness.Opened : BoundaryOpenness.Closed;
            }

            int upcomp = _comparer.Compare(_upperBoundary, otherInterval.UpperBoundary);
            if (upcomp < 0)
            {
                upper = _upperBoundary;
                upperBoundaryOpenness = UpperBoundaryOpenness;
            }
            else if (upcomp > 0)
            {
                upper = otherInterval.UpperBoundary;
                upperBoundaryOpenness = otherInterval.UpperBoundaryOpenness;
            }
            else
            {
                upper = _upperBoundary;
                upperBoundaryOpenness = UpperBoundaryOpenness == BoundaryOpenness.Opened || otherInterval.UpperBoundaryOpenness == BoundaryOpenness.Opened ? BoundaryOpenness.Opened : BoundaryOpenness.Closed;
            }

            // Construction revalidates the result. An intersection that reduces to a single point
            // must be closed at both ends, or it throws.
            return new Interval(lower, upper, lowerBoundaryOpenness, upperBoundaryOpenness, _comparer);
        }

        /// <summary>
        /// Scale the interval by a factor
        /// </summary>
        /// <param name="scaleFactor">Scaling factor</param>
        /// <returns>Scaled interval</returns>
        public Interval Scale(double scaleFactor)
        {
            // The result is closed at both ends and uses the default comparer, whatever this
            // instance has.
            return new Interval(_lowerBoundary * scaleFactor, _upperBoundary * scaleFactor);
        }

        /// <summary>
        /// Test the equality with another interval
        /// </summary>
        /// <param name="other">Other interval</param>
        /// <returns>True if the two intervals are equals</returns>
        public bool Equals(Interval other)
        {
            if (other == null) return false;
            // Openness must match exactly, and the boundaries are compared with this instance's
            // comparer.
            return LowerBoundaryOpenness == other.LowerBoundaryOpenness && UpperBoundaryOpenness == other.UpperBoundaryOpenness && _comparer.Compare(_lowerBoundary, other.LowerBoundary) == 0 && _comparer.Compare(_upperBoundary, other.UpperBoundary) == 0;
        }

        /// <summary>
        /// Test the equality with another object
        /// </summary>
        /// <param name="obj">Another object</param>
        /// <returns>True if the two objects are equals</returns>
        public override bool Equals(object obj)
        {
            if (obj == null) return false;

            return Equals(obj as Interval);
        }

        /// <summary>
        /// Gets the hash code
        /// </summary>
        /// <returns>The hash code</returns>
        public override int GetHashCode()
        {
            unchecked
            {
                // The hash uses the exact boundary values, not the comparer.
                int hash = EqualityComparer<double>.Default.GetHashCode(_lowerBoundary);
                hash = (hash * 397) ^ EqualityComparer<double>.Default.GetHashCode(_upperBoundary);
                hash = (hash * 397) ^ (int)LowerBoundaryOpenness;
                hash = (hash * 397) ^ (int)UpperBoundaryOpenness;

                return hash;
            }
        }

        internal void EnsureBoundariesAreValid(double lower, double upper, BoundaryOpenness lowerOpenness, BoundaryOpenness upperOpenness)
        {
            // A reversed range throws an ArgumentOutOfRangeException. A zero-length range is
            // allowed only as a single closed point, and anything else throws an
            // InvalidOperationException.
            int ret = _comparer.Compare(lower, upper);
            if (ret > 0) throw new ArgumentOutOfRangeException("upper", "Upper boundary can't be lower than the lower boundary");

            // For example, [3, 3] is accepted, while [3, 3) and (3, 3] are rejected.
            bool degenerateIsClosed = lowerOpenness == BoundaryOpenness.Closed && upperOpenness == BoundaryOpenness.Closed;
            if (ret == 0 && !degenerateIsClosed) throw new InvalidOperationException("Closed interval can't be empty");
        }

        private void InternalChangeBoundaries(double lowerBoundary, double upperBoundary, BoundaryOpenness lowerBoundaryOpenness, BoundaryOpenness upperBoundaryOpenness)
        {
            EnsureBoundariesAreValid(lowerBoundary, upperBoundary, lowerBoundaryOpenness, upperBoundaryOpenness);

            _lowerBoundary = lowerBoundary;
            _upperBoundary = upperBoundary;
            LowerBoundaryOpenness = lowerBoundaryOpenness;
            UpperBoundaryOpenness = upperBoundaryOpenness;
            UpdateLength();
        }

        private void RaiseChanged()
        {
            Changed?.Invoke(this);
        }

        private void UpdateLength()
        {
            // The length is cached and has to be recomputed after every change to the boundaries.
            _length = _upperBoundary - _lowerBoundary;
        }

        private static DelegatingComparer<double> CreateDefaultComparer()
        {
            // The default comparer uses double.CompareTo with no tolerance, so 0.1 + 0.2 and 0.3
            // count as different boundaries.
            Func<double, double, bool> fAreEquals = (x, y) => x.CompareTo(y) == 0;
            Func<double, double, bool> fIsLess = (x, y) => x.CompareTo(y) < 0;

            return new DelegatingComparer<double>(fAreEquals, fIsLess, false);
        }
    }

    /// <summary>
    /// Represents an interval
    /// </summary>
    /// <typeparam name="T">Type of the underlying bounds variable</typeparam>
    [Obsolete("Replaced by Interval (A reference type version)")]
    public struct SimpleInterval<T> : IEquatable<SimpleInterval<T>> where T : IComparable
    {
        /// <summary>
        /// As a struct created with default, this has a null comparer, and any comparison then
        /// fails.
        /// </summary>
        private readonly IComparer<T> _comparer;

        /// <summary>
        /// Represents the lower boundary
        /// </summary>
        public T LowerBoundary { get; }

        /// <summary>
        /// Represents the upper boundary
        /// </summary>
        public T UpperBoundary { get; }

        /// <summary>
        /// Represents lower boundary openness
        /// </summary>
        public BoundaryOpenness LowerBoundaryOpenness { get; }

        /// <summary>
        /// Represents upper boundary openness
        /// </summary>
        public BoundaryOpenness UpperBoundaryOpenness { get; }

        /// <summary>
        /// Initialize a new instance of <see cref="SimpleInterval{T}"/> that is closed
        /// </summary>
        /// <param name="lowerBoundary">Lower boundary of the new object</param>
        /// <param name="upperBoundary">Upper boundary of the new object</param>
        /// <param name="comparer">The comparer</param>
        public SimpleInterval(T lowerBoundary, T upperBoundary, IComparer<T> comparer = null)
            : this(lowerBoundary, upperBoundary, BoundaryOpenness.Closed, BoundaryOpenness.Closed, comparer)
        {
        }

        /// <summary>
        /// Initialize a new instance of <see cref="SimpleInterval{T}"/>
        /// </summary>
        /// <param name="lowerBoundary">Lower boundary of the new object</param>
        /// <param name="upperBoundary">Upper boundary of the new object</param>
        /// <param name="lowerBoundaryOpenness">Lower boundary openness of the new object</param>
        /// <param name="upperBoundaryOpenness">Upper boundary openness of the new object</param>
        /// <param name="comparer">The comparer</param>
        public SimpleInterval(T lowerBoundary, T upperBoundary, BoundaryOpenness lowerBoundaryOpenness, BoundaryOpenness upperBoundaryOpenness, IComparer<T> comparer = null)
        {
            _comparer = comparer ?? CreateDefaultComparer();
            // The same invariants as Interval apply here: lower <= upper, and zero length only
            // when both ends are closed.
            int ret = _comparer.Compare(lowerBoundary, upperBoundary);
            if (ret > 0) throw new ArgumentOutOfRangeException("upperBoundary", "Upper boundary can't be lower than the lower boundary");

            bool degenerateIsClosed = lowerBoundaryOpenness == BoundaryOpenness.Closed && upperBoundaryOpenness == BoundaryOpenness.Closed;
            if (ret == 0 && !degenerateIsClosed) throw new InvalidOperationException("Simple interval can't be empty");

            LowerBoundary = lowerBoundary;
            UpperBoundary = upperBoundary;
            LowerBoundaryOpenness = lowerBoundaryOpenness;
            UpperBoundaryOpenness = upperBoundaryOpenness;
        }

        /// <summary>
        /// Similar to a copy constructor
        /// </summary>
        /// <param name="other"></param>
        public SimpleInterval(SimpleInterval<T> other)
        {
            LowerBoundary = other.LowerBoundary;
            UpperBoundary = other.UpperBoundary;
            LowerBoundaryOpenness = other.LowerBoundaryOpenness;
            UpperBoundaryOpenness = other.UpperBoundaryOpenness;
            _comparer = other._comparer;
        }

        /// <summary>
        /// Verifies if the interval contains a value or not
        /// </summary>
        /// <param name="value">The value we want to know if the interval contains</param>
        /// <returns>Return true if the interval contains the value</returns>
        public bool Contains(T value)
        {
            int lGap = _comparer.Compare(value, LowerBoundary);
            int hGap = _comparer.Compare(value, UpperBoundary);

            if (lGap < 0) return false;
            if (LowerBoundaryOpenness == BoundaryOpenness.Opened && lGap == 0) return false;
            if (hGap > 0) return false;
            if (UpperBoundaryOpenness == BoundaryOpenness.Opened && hGap == 0) return false;

            return true;
        }

        /// <summary>
        /// Verifies if two simple intervals intersect
        /// </summary>
        /// <param name="otherInterval">Another simple interval</param>
        /// <returns>True if intervals overlap</returns>
        public bool HasIntersectionWith(SimpleInterval<T> otherInterval)
        {
            // When both intervals span more than one point, equal lower or equal upper ends mean
            // overlap whatever their openness.
            bool bothHaveExtent = _comparer.Compare(LowerBoundary, UpperBoundary) < 0 && _comparer.Compare(otherInterval.LowerBoundary, otherInterval.UpperBoundary) < 0;

            // Verifies if a boundary of this interval touches or lies inside the other interval
            bool touchingLow = _comparer.Compare(LowerBoundary, otherInterval.LowerBoundary) == 0 && ((LowerBoundaryOpenness == BoundaryOpenness.Closed && otherInterval.LowerBoundaryOpenness == BoundaryOpenness.Closed) || bothHaveExtent);
            // The intersection rules mirror Interval.HasIntersectionWith. A shared endpoint counts
            // only if both touching ends are closed.
            touchingLow |= _comparer.Compare(LowerBoundary, otherInterval.LowerBoundary) > 0 && _comparer.Compare(LowerBoundary, otherInterval.UpperBoundary) < 0;
            touchingLow |= _comparer.Compare(LowerBoundary, otherInterval.UpperBoundary) == 0 && LowerBoundaryOpenness == BoundaryOpenness.Closed && otherInterval.UpperBoundaryOpenness == BoundaryOpenness.Closed;

            if (touchingLow) return true;

            bool touchingHigh = _comparer.Compare(UpperBoundary, otherInterval.UpperBoundary) == 0 && ((UpperBoundaryOpenness == BoundaryOpenness.Closed && otherInterval.UpperBoundaryOpenness == BoundaryOpenness.Closed) || bothHaveExtent);
            touchingHigh |= _comparer.Compare(UpperBoundary, otherInterval.LowerBoundary) > 0 && _comparer.Compare(UpperBoundary, otherInterval.UpperBoundary) < 0;
            touchingHigh |= _comparer.Compare(UpperBoundary, otherInterval.LowerBoundary) == 0 && UpperBoundaryOpenness == BoundaryOpenness.Closed && otherInterval.LowerBoundaryOpenness == BoundaryOpenness.Closed;

            if (touchingHigh) return true;

            // That test verify that each boundary of the other interval is inside this one
            bool subSetLowLow = Contains(otherInterval.LowerBoundary) && Contains(otherInterval.UpperBoundary);
            if (subSetLowLow) return true;

            // Test if this interval and the other are the same and have no zero length
            bool sameInterval = _comparer.Compare(LowerBoundary, otherInterval.LowerBoundary) == 0 && _comparer.Compare(UpperBoundary, otherInterval.UpperBoundary) == 0 && _comparer.Compare(LowerBoundary, UpperBoundary) != 0;
            return sameInterval;
        }

        /// <summary>
        /// Verifies if two simple intervals can form an union.
        /// </summary>
        /// <param name="otherInterval">Another simple interval</param>
        /// <returns>True if intervals overlap</returns>
        public bool HasUnionWith(SimpleInterval<T> otherInterval)
        {
            if (HasIntersectionWith(otherInterval))
            {
                return true;
            }

            // Ranges that only touch still join when at least one side includes the shared point.
            if (_comparer.Compare(LowerBoundary, otherInterval.UpperBoundary) == 0 && (LowerBoundaryOpenness == BoundaryOpenness.Closed || otherInterval.UpperBoundaryOpenness == BoundaryOpenness.Closed))
            {
                return true;
            }

            if (_comparer.Compare(UpperBoundary, otherInterval.LowerBoundary) == 0 && (UpperBoundaryOpenness == BoundaryOpenness.Closed || otherInterval.LowerBoundaryOpenness == BoundaryOpenness.Closed))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Computes and returns the union of the two intervals
        /// </summary>
        /// <param name="otherInterval">Another interval</param>
        /// <returns>The union</returns>
        public SimpleInterval<T> UnionWith(SimpleInterval<T> otherInterval)
        {
            if (!HasUnionWith(otherInterval))
            {
                throw new InvalidOperationException("Intervals can't form an union");
            }

            T lower;
            T upper;
            BoundaryOpenness lowerBoundaryOpenness;
            BoundaryOpenness upperBoundaryOpenness;

            int lowcomp = _comparer.Compare(LowerBoundary, otherInterval.LowerBoundary);
            if (lowcomp < 0)
            {
                lower = LowerBoundary;
                lowerBoundaryOpenness = LowerBoundaryOpenness;
            }
            else if (lowcomp > 0)
            {
                lower = otherInterval.LowerBoundary;
                lowerBoundaryOpenness = otherInterval.LowerBoundaryOpenness;
            }
            else
            {
                lower = LowerBoundary;
                // For equal lower boundaries in a union, the range is opened only when both sides
                // are opened.
                lowerBoundaryOpenness = LowerBoundaryOpenness == BoundaryOpenness.Opened && otherInterval.LowerBoundaryOpenness == BoundaryOpenness.Opened ? BoundaryOpenness.Opened : BoundaryOpenness.Closed;
            }

            int upcomp = _comparer.Compare(UpperBoundary, otherInterval.UpperBoundary);
            if (upcomp > 0)
            {
                upper = UpperBoundary;
                upperBoundaryOpenness = UpperBoundaryOpenness;
            }
            else if (upcomp < 0)
            {
                upper = otherInterval.UpperBoundary;
                upperBoundaryOpenness = otherInterval.UpperBoundaryOpenness;
            }
            else
            {
                upper = UpperBoundary;
                upperBoundaryOpenness = UpperBoundaryOpenness == BoundaryOpenness.Opened && otherInterval.UpperBoundaryOpenness == BoundaryOpenness.Opened ? BoundaryOpenness.Opened : BoundaryOpenness.Closed;
            }

            return new SimpleInterval<T>(lower, upper, lowerBoundaryOpenness, upperBoundaryOpenness, _comparer);
        }

        /// <summary>
        /// Computes and returns the union of the two intervals
        /// </summary>
        /// <param name="otherInterval">Another interval</param>
        /// <returns>The Intersection</returns>
        public SimpleInterval<T> IntersectionWith(SimpleInterval<T> otherInterval)
        {
            if (!HasIntersectionWith(otherInterval))
            {
                throw new InvalidOperationException("Intervals can't form an intersection");
            }

            T lower;
            T upper;
            BoundaryOpenness lowerBoundaryOpenness;
            BoundaryOpenness upperBoundaryOpenness;

            int lowcomp = _comparer.Compare(LowerBoundary, otherInterval.LowerBoundary);
            if (lowcomp > 0)
            {
                lower = LowerBoundary;
                lowerBoundaryOpenness = LowerBoundaryOpenness;
            }
            else if (lowcomp < 0)
            {
                lower = otherInterval.LowerBoundary;
                lowerBoundaryOpenness = otherInterval.LowerBoundaryOpenness;
            }
            else
            {
                lower = LowerBoundary;
                // For equal lower boundaries in an intersection, the range is opened when either
                // side is opened.
                lowerBoundaryOpenness = LowerBoundaryOpenness == BoundaryOpenness.Opened || otherInterval.LowerBoundaryOpenness == BoundaryOpenness.Opened ? BoundaryOpenness.Opened : BoundaryOpenness.Closed;
            }

            int upcomp = _comparer.Compare(UpperBoundary, otherInterval.UpperBoundary);
            if (upcomp < 0)
            {
                upper = UpperBoundary;
                upperBoundaryOpenness = UpperBoundaryOpenness;
            }
            else if (upcomp > 0)
            {
                upper = otherInterval.UpperBoundary;
                upperBoundaryOpenness = otherInterval.UpperBoundaryOpenness;
            }
            else
            {
                upper = UpperBoundary;
                upperBoundaryOpenness = UpperBoundaryOpenness == BoundaryOpenness.Opened || otherInterval.UpperBoundaryOpenness == BoundaryOpenness.Opened ? BoundaryOpenness.Opened : BoundaryOpenness.Closed;
            }

            // Construction revalidates the result, so an intersection that reduces to a single
            // point with an opened end throws.
            return new SimpleInterval<T>(lower, upper, lowerBoundaryOpenness, upperBoundaryOpenness, _comparer);
        }

        /// <summary>
        /// Test the equality with another simple interval
        /// </summary>
        /// <param name="other">Other simple simple interval</param>
        /// <returns>True if the two simple intervals are equals</returns>
        public bool Equals(SimpleInterval<T> other)
        {
            return LowerBoundaryOpenness == other.LowerBoundaryOpenness && UpperBoundaryOpenness == other.UpperBoundaryOpenness && _comparer.Compare(LowerBoundary, other.LowerBoundary) == 0 && _comparer.Compare(UpperBoundary, other.UpperBoundary) == 0;
        }

        /// <summary>
        /// Test the equality with another object
        /// </summary>
        /// <param name="obj">Another object</param>
        /// <returns>True if the two objects are equals</returns>
        public override bool Equals(object obj)
        {
            if (obj == null) return false;

            // The type test comes first because the struct cannot be reached through an as cast.
            return (obj is SimpleInterval<T>) && Equals((SimpleInterval<T>)obj);
        }

        /// <summary>
        /// Gets the hash code
        /// </summary>
        /// <returns>The hash code</returns>
        public override int GetHashCode()
        {
            unchecked
            {
                int hash = EqualityComparer<T>.Default.GetHashCode(LowerBoundary);
                hash = (hash * 397) ^ EqualityComparer<T>.Default.GetHashCode(UpperBoundary);
                hash = (hash * 397) ^ (int)LowerBoundaryOpenness;
                hash = (hash * 397) ^ (int)UpperBoundaryOpenness;

                return hash;
            }
        }

        private static DelegatingComparer<T> CreateDefaultComparer()
        {
            Func<T, T, bool> fAreEquals = (x, y) => x.CompareTo(y) == 0;
            Func<T, T, bool> fIsLess = (x, y) => x.CompareTo(y) < 0;

            return new DelegatingComparer<T>(fAreEquals, fIsLess, false);
        }
    }

    /// <summary>
    /// Extension method for simple interval
    /// </summary>
    public static class SimpleIntervalExtensions
    {

        /// <summary>
        /// Scale the simple interval by a factor
        /// </summary>
        /// <param name="simpleInterval">Simple interval to scale</param>
        /// <param name="scaleFactor">Scaling factor</param>
        /// <returns>Scaled interval</returns>
        [Obsolete("Replaced by Interval.Scale")]
        public static SimpleInterval<double> Scale(this SimpleInterval<double> simpleInterval, double scaleFactor)
        {
            // The result is closed at both ends and uses the default comparer.
            return new SimpleInterval<double>(simpleInterval.LowerBoundary * scaleFactor, simpleInterval.UpperBoundary * scaleFactor);
        }
    }
}
