/*
 * Positions are lists of long indexes, one per axis, tagged with a unit, and the enums here
 * describe their axis count, their unit and their status against stored data. Each constructor
 * ends in the collection constructor, which copies the indexes and caches the hash. Equality
 * compares the unit and the index sequence with any IPosition. GetHashCode returns the cached
 * value, so _index and Unit must not change unless BuildHashCode is run again.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Minoza.DataComponent
{
    /// <summary>
    /// Number of axes of a position; the value is the axis count.
    /// </summary>
    public enum PositionDimension
    {
        /// <summary>
        /// Dimension reports Invalid for any position with more than three indexes.
        /// </summary>
        Invalid = -1,
        Empty = 0,
        OneDimension = 1,
        TwoDimension = 2,
        ThreeDimension = 3,
    }

    /// <summary>
    /// What the indexes of a position count.
    /// </summary>
    public enum PositionUnitType
    {
        PositionIndex,
        PatchIndex,
        Millimeter,
    }

    /// <summary>
    /// Where a position stands with respect to the stored data.
    /// </summary>
    public enum PositionStatus
    {
        PositionInUse,
        PositionInsideButUnused,
        OutsidePatch,
    }

    /// <summary>
    /// An immutable position: one index per axis and the unit they count in. The hash code is
    /// computed once; derived classes that change the index rebuild it with BuildHashCode.
    /// </summary>
    public class Position : IPosition, ICloneable<Position>
    {
        protected List<long> _index;
        protected int _hashCode;

        public Position()
            : this(default(PositionUnitType))
        {
        }

        /// <summary>
        /// This gives an empty position: Dimension is Empty and IsValid is false.
        /// </summary>
        public Position(PositionUnitType unit)
            : this(new long[0], unit)
        {
        }

        public Position(int index)
            : this(new long[] { index }, default(PositionUnitType))
        {
        }

        public Position(long index)
            : this(new[] { index }, default(PositionUnitType))
        {
        }

        public Position(long index, PositionUnitType unit)
            : this(new[] { index }, unit)
        {
        }

        public Position(int index0, int index1)
            : this(new long[] { index0, index1 }, default(PositionUnitType))
        {
        }

        public Position(long index0, long index1)
            : this(new[] { index0, index1 }, default(PositionUnitType))
        {
        }

        public Position(long index0, long index1, PositionUnitType unit)
            : this(new[] { index0, index1 }, unit)
        {
        }

        public Position(IReadOnlyCollection<long> indexes, PositionUnitType unit)
        {
            if (indexes == null)
            {
                throw new ArgumentNullException(nameof(indexes));
            }

            // The indexes are copied, so later changes to the caller's collection neither alter
            // this position nor leave its cached hash stale.
            _index = new List<long>(indexes);
            Unit = unit;
            _hashCode = BuildHashCode();
        }

        public IReadOnlyList<long> Index => _index;

        public PositionUnitType Unit { get; protected set; }

        /// <summary>
        /// The index count is cast straight to the enum: two indexes give TwoDimension, none gives
        /// Empty, and four or more give Invalid.
        /// </summary>
        public PositionDimension Dimension =>
            _index.Count <= (int)PositionDimension.ThreeDimension ? (PositionDimension)_index.Count : PositionDimension.Invalid;

        public bool IsValid => Dimension != PositionDimension.Empty && Dimension != PositionDimension.Invalid;

        public Position Clone()
        {
            // The constructor copies _index, so the clone does not share its list with this
            // position.
            return new Position(_index, Unit);
        }

        IPosition ICloneable<IPosition>.Clone()
        {
            return Clone();
        }

        public bool Equals(IPosition other)
        {
            if (other is null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // The concrete type is not checked: any IPosition with the same unit and the same
            // indexes in the same order counts as equal.
            return Unit == other.Unit && _index.SequenceEqual(other.Index);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as IPosition);
        }

        public override int GetHashCode()
        {
            return _hashCode;
        }

        public override string ToString()
        {
            return $"({string.Join(", ", _index)}) {Unit}";
        }

        protected int BuildHashCode()
        {
            unchecked
            {
                int hash = (int)Unit;
                foreach (long index in _index)
                {
                    // The multiplication wraps on overflow because of unchecked. For indexes (2,
                    // 3) in PositionIndex, the hash starts at 0, becomes 0 ^ 2 = 2, then (2 * 397)
                    // ^ 3 = 794 ^ 3 = 793.
                    hash = (hash * 397) ^ index.GetHashCode();
                }

                return hash;
            }
        }
    }
}
