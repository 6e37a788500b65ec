using System;
using System.Linq;

namespace Minoza.DataComponent.RawCycleStream
{
    /// <summary>
    /// The number of cells on each axis of a patch, e.g. (100, 64) is 100 scan positions of 64
    /// cells. Invalid has no axis.
    /// </summary>
    public class Size
    {
        public static readonly Size Invalid = new Size(new long[0]);

        private readonly long[] _counts;

        public Size(long count)
            : this(new[] { count })
        {
        }

        public Size(long count0, long count1)
            : this(new[] { count0, count1 })
        {
        }

        private Size(long[] counts)
        {
            if (counts.Any(count => count < 0))
            {
                throw new ArgumentOutOfRangeException(nameof(counts), "A size can not be negative");
            }

            _counts = counts;
        }

        public PositionDimension Dimension => (PositionDimension)_counts.Length;

        public long this[int axis] => _counts[axis];

        /// <summary>
        /// The number of cells of the whole patch; 0 for Invalid.
        /// </summary>
        public long TotalCount()
        {
            return _counts.Length == 0 ? 0 : _counts.Aggregate(1L, (total, count) => total * count);
        }

        public bool IsEmpty()
        {
            return TotalCount() == 0;
        }

        public override bool Equals(object obj)
        {
            return obj is Size other && _counts.SequenceEqual(other._counts);
        }

        public override int GetHashCode()
        {
            return _counts.Aggregate(17, (hash, count) => unchecked(hash * 31 + count.GetHashCode()));
        }

        public override string ToString()
        {
            return $"[{string.Join(" x ", _counts)}]";
        }
    }
}
