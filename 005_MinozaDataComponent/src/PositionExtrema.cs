/*
 * Tracks the integer box that holds a set of positions. UpdateExtrema grows the per-axis minimum
 * and maximum arrays, and the queries (containment, count, rank, axis sizes) read them. A null
 * _min means nothing has been added yet: queries then return an empty or zero result, while
 * PositionUniqueId and Validate throw. The first position fixes the dimension and unit, only that
 * first unit is kept, and every later position must have the same number of axes.
 */
using System;
using System.Linq;

namespace Minoza.DataComponent
{
    /// <summary>
    /// The smallest and largest index on each axis of a set of positions: the box that holds them
    /// all. It starts empty and grows with UpdateExtrema.
    /// </summary>
    public class PositionExtrema : ICloneable<PositionExtrema>
    {
        /// <summary>
        /// _min and _max are either both null or both hold one entry per axis; the code sets,
        /// clears and clones them together.
        /// </summary>
        private long[] _min;
        private long[] _max;
        private PositionUnitType _unit;

        public PositionExtrema()
        {
        }

        /// <summary>
        /// The box with these two corners, given in either order.
        /// </summary>
        public PositionExtrema(IPosition corner1, IPosition corner2)
        {
            UpdateExtrema(corner1);
            UpdateExtrema(corner2);
        }

        public PositionDimension Dimension => IsInitialized() ? (PositionDimension)_min.Length : PositionDimension.Empty;

        public int DimensionQuantity()
        {
            return IsInitialized() ? _min.Length : 0;
        }

        public bool IsInitialized()
        {
            return _min != null;
        }

        public void Clear()
        {
            // Clearing also drops the dimension, so the next UpdateExtrema may start a box of any
            // dimension; _unit keeps its old value until that happens.
            _min = null;
            _max = null;
        }

        /// <summary>
        /// Widens the box to take the position in; the first position sets the dimension and unit.
        /// </summary>
        public void UpdateExtrema(IPosition position)
        {
            if (position == null)
            {
                throw new ArgumentNullException(nameof(position));
            }

            if (!IsInitialized())
            {
                // Each ToArray makes its own copy, so _min and _max never share storage and later
                // changes to the caller's index don't move the box.
                _min = position.Index.ToArray();
                _max = position.Index.ToArray();
                _unit = position.Unit;
                return;
            }

            // A mismatched dimension throws before any axis is changed, so the box is left as it
            // was.
            if (position.Index.Count != _min.Length)
            {
                throw new ArgumentException("Position dimension differs from the extrema dimension");
            }

            for (int axis = 0; axis < _min.Length; axis++)
            {
                _min[axis] = Math.Min(_min[axis], position.Index[axis]);
                _max[axis] = Math.Max(_max[axis], position.Index[axis]);
            }
        }

        public Position MinPosition()
        {
            return IsInitialized() ? new Position(_min, _unit) : new Position(_unit);
        }

        public Position MaxPosition()
        {
            return IsInitialized() ? new Position(_max, _unit) : new Position(_unit);
        }

        public bool IsPositionInside(IPosition position)
        {
            // A null position, a position of another dimension, or an empty box never counts as
            // inside; the bounds include both ends.
            if (!IsInitialized() || position == null || position.Index.Count != _min.Length)
            {
                return false;
            }

            for (int axis = 0; axis < _min.Length; axis++)
            {
                if (position.Index[axis] < _min[axis] || position.Index[axis] > _max[axis])
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// The number of positions in the box, e.g. 0..9 by 0..3 holds 40.
        /// </summary>
        public long PositionsCount()
        {
            // An empty box, or one with zero axes, counts 0 rather than the empty product 1.
            if (!IsInitialized() || _min.Length == 0)
            {
                return 0;
            }

            long count = 1;
            for (int axis = 0; axis < _min.Length; axis++)
            {
                // Each axis contributes max minus min plus one: 0..9 gives 10 and 0..3 gives 4, so
                // the count is 10 × 4 = 40.
                count *= AxisSize(axis);
            }

            return count;
        }

        /// <summary>
        /// The rank of a position in the box, the last axis running fastest: in 0..9 by 0..3,
        /// (2, 1) is 9.
        /// </summary>
        public long PositionUniqueId(IPosition position)
        {
            if (!IsPositionInside(position))
            {
                throw new ArgumentOutOfRangeException(nameof(position), "Position is outside of the extrema");
            }

            long id = 0;
            for (int axis = 0; axis < _min.Length; axis++)
            {
                // Each step scales the rank so far by the axis size and adds this axis's offset.
                // For (2, 1) in 0..9 by 0..3: 0 × 10 + 2 = 2, then 2 × 4 + 1 = 9.
                id = id * AxisSize(axis) + (position.Index[axis] - _min[axis]);
            }

            return id;
        }

        public uint Axis0SizeAsUint32()
        {
            // checked makes a size above uint.MaxValue throw OverflowException instead of
            // wrapping; an empty box gives 0.
            return checked((uint)AxisSize(0));
        }

        public uint Axis1SizeAsUint32()
        {
            // A box with fewer than two axes gives 0 here, because AxisSize returns 0 past the
            // last axis.
            return checked((uint)AxisSize(1));
        }

        public void Validate()
        {
            if (!IsInitialized())
            {
                // An empty box is rejected before the axes are checked.
                throw new ArgumentException("Extrema are not initialized");
            }

            for (int axis = 0; axis < _min.Length; axis++)
            {
                if (_min[axis] > _max[axis])
                {
                    throw new ArgumentException($"Minimum is greater than maximum on axis {axis}");
                }
            }
        }

        public PositionExtrema Clone()
        {
            // The arrays are copied, so the clone and the original grow independently; an empty
            // box clones to an empty box because of the null-conditional.
            return new PositionExtrema
            {
                _min = (long[])_min?.Clone(),
                _max = (long[])_max?.Clone(),
                _unit = _unit,
            };
        }

        public override string ToString()
        {
            return IsInitialized() ? $"{MinPosition()} - {MaxPosition()}" : "[]";
        }

        private long AxisSize(int axis)
        {
            // An axis past the last one, or any axis of an empty box, reports size 0 instead of
            // throwing.
            if (!IsInitialized() || axis >= _min.Length)
            {
                return 0;
            }

            return _max[axis] - _min[axis] + 1;
        }
    }
}
