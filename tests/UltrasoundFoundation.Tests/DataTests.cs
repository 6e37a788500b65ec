using System;
using UltrasoundFoundation.Data;
using Xunit;

#pragma warning disable 618

namespace UltrasoundFoundation.Tests
{
    public class DataTests
    {
        /// <summary>
        /// Returns zero and null for everything; an instance serves only as the owner the
        /// collections are built with.
        /// </summary>
        private class Source : IUltrasoundData
        {
            public ulong ConfigurationNumber => 0;
            public ulong CycleID => 0;
            public TimeStamps PublishedTimeStamps => null;
        }

        [Fact]
        public void ContextWithGatesButNoPointsCopiesNothing()
        {
            var source = new Source();
            var gate = new BunchedCScanPointCollectionByGate<float, float>(source);
            gate.Add(0, new BunchedCScanPointCollectionByEventType<float, float>(source));
            var context = new BunchedCScanPointCollectionByContext<float, float>(source);
            context.Add(0, gate);
            // The context holds one gate with one event type and no points, so every copy below
            // has nothing to move.
            context.UpdateSharedMemory();

            // The one-element array is never filled; the copies must simply leave it and return.
            var points = new CScanPoint<float, float>[1];
            context.CopyTo(points, 0);
            context.CopyTo(new BunchedCScanPointCollectionByContext<float, float>(source));
            gate.CopyTo(points, 0);
            var references = new BunchedCScanPointReferences<float, float>(context);
            references.Add(0, gate);
            references.UpdateSharedMemory();
            references.CopyTo(points, 0);
        }

        [Fact]
        public void MemoryZoneCopiesIntoAllocatedZoneUpToItsCapacity()
        {
            // The allocator holds 9 ints, and the three zones below take 3 each.
            var allocator = new MemoryAllocator<int>(9);
            var source = allocator.Allocate(3, 3);
            source[0] = 1; source[1] = 2; source[2] = 3;
            var destination = allocator.Allocate(3);
            var copy = allocator.Allocate(3);

            // CopyTo returns how many items it copied, here all 3.
            Assert.Equal(3, source.CopyTo(destination));
            Assert.Equal(new[] { 1, 2, 3 }, new[] { destination[0], destination[1], destination[2] });
            Assert.Equal(3, copy.CopyFrom(source));
            // The zone's Count becomes 3 after CopyFrom, the number of items it took in.
            Assert.Equal(3, copy.Count);
        }

        [Fact]
        public void MemoryZoneCollectionCanBeBuilt()
        {
            // Only checks that construction and Clear run.
            new MemoryZonecollection<int>().Clear();
        }

        [Fact]
        public void OverlappingRangesAreKeptWhenMergeThrows()
        {
            // The ranges are unsorted, and (0,3) overlaps (2,4).
            var ranges = new IndexRangeCollection { new IndexRange(5, 6), new IndexRange(0, 3), new IndexRange(2, 4) };

            Assert.Throws<ArgumentException>(() => ranges.MergeAdjacents());
            // The failed merge leaves all three ranges in place.
            Assert.Equal(3, ranges.Count);
        }

        [Fact]
        public void MergedTimeStampsKeepTheirOwnStamps()
        {
            var source = new TimeStamps();
            source.Set("b", 20);
            source.Set("c", 30);
            // GetOldest is called on the source before the merge, so the merge must still see its
            // stamps.
            source.GetOldest();
            var stamps = new TimeStamps();
            stamps.Set("a", 10);

            stamps.Set(source);

            // After the merge the stamps run from a = 10 to c = 30, so the oldest is 10 and the
            // span is 30 − 10 = 20.
            Assert.Equal(10, stamps.GetOldest());
            Assert.Equal(20, stamps.TotalSpan());
        }
    }
}
