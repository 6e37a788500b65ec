/*
 * Tests the value semantics of Position: equality and hash depend on the index values, their axis
 * order and the unit type, in one and two dimensions. A subclass edits the protected index array
 * directly, showing that every such edit must be followed by BuildHashCode so hash-based
 * collections still find the position. The last test uses PositionExtrema as an inclusive bounding
 * box that counts, ranks and grows.
 */
using System.Collections.Generic;
using Minoza.DataComponent;
using Xunit;

namespace Minoza.DataComponent.Tests
{
    public class PositionTests
    {
        // Edits the index the way the file layer's EditablePosition does.
        private class Editable : Position
        {
            public Editable(long index0, long index1) : base(new[] { index0, index1 }, PositionUnitType.PatchIndex) { }

            /// <summary>
            /// Writes into the protected _index and then rebuilds _hashCode; without the rebuild
            /// the hash would go stale and HashSet lookups would miss.
            /// </summary>
            public void Set(int axis, long value)
            {
                _index[axis] = value;
                _hashCode = BuildHashCode();
            }
        }

        [Fact]
        public void EqualityHashAndCloneOverOneAndTwoDimensions()
        {
            var p1 = new Position(0);
            Assert.Equal(PositionDimension.OneDimension, p1.Dimension);
            Assert.Equal(new[] { 0L }, p1.Index);
            Assert.Equal(new Position(0L, PositionUnitType.PositionIndex), p1);
            // Same index with a different unit type is unequal; the one-argument constructor
            // compares equal to PositionIndex here.
            Assert.NotEqual(new Position(0L, PositionUnitType.PatchIndex), p1);

            var p2 = new Position(3, 7, PositionUnitType.PatchIndex);
            var clone = p2.Clone();
            Assert.NotSame(p2, clone);
            Assert.Equal(p2, clone);
            Assert.Equal(p2.GetHashCode(), clone.GetHashCode());
            Assert.Equal(PositionDimension.TwoDimension, clone.Dimension);
            // Axis order matters, so (7,3) differs from (3,7).
            Assert.NotEqual(new Position(7, 3, PositionUnitType.PatchIndex), p2);

            // A position that has a unit but no index is not valid.
            Assert.False(new Position(PositionUnitType.Millimeter).IsValid);
            Assert.Equal(PositionDimension.Empty, new Position().Dimension);

            var set = new HashSet<Position> { p2, new Position(3, 7, PositionUnitType.PatchIndex) };
            Assert.Single(set);
        }

        [Fact]
        public void EditedPositionRebuildsItsHash()
        {
            var edited = new Editable(1, 2);
            var target = new Position(1, 5, PositionUnitType.PatchIndex);
            Assert.NotEqual<IPosition>(target, edited);

            edited.Set(1, 5);
            Assert.Equal<IPosition>(target, edited);
            Assert.Equal(target.GetHashCode(), edited.GetHashCode());
            Assert.Contains(target, new HashSet<Position> { edited });
        }

        [Fact]
        public void ExtremaBoxCountsAndRanksPositions()
        {
            var box = new PositionExtrema(new Position(9, 3), new Position(0, 0));
            // Box from (0,0) to (9,3), both corners inclusive: 10 × 4 = 40 positions.
            Assert.Equal(40, box.PositionsCount());
            // The expected 9 equals 2 × 4 + 1: the first index times the extent of the second axis
            // (4), plus the second index.
            Assert.Equal(9, box.PositionUniqueId(new Position(2, 1)));
            Assert.True(box.IsPositionInside(new Position(9, 0)));
            // The max corner is inclusive, so 9 is inside on the first axis and 10 is not.
            Assert.False(box.IsPositionInside(new Position(10, 0)));

            // UpdateExtrema grows the box axis by axis: the first axis max becomes 10 and the
            // second keeps 3.
            box.UpdateExtrema(new Position(10, 0));
            Assert.Equal(new Position(10, 3), box.MaxPosition());
        }
    }
}
