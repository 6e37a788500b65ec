/*
 * Tests the memory-zone types, which are windows on a shared array: copying in and out, filling,
 * comparing, bounds checks, merging adjacent zones in a collection, and mapping consecutive areas
 * of a SharedArray. Every write goes through to the backing array.
 */
using System;
using BaseUtil.Net.MemoryZone;
using Xunit;

namespace BaseUtilNet.Tests
{
	public class MemoryZoneTests
	{
		[Fact]
		public void ZoneCopiesFillsAndComparesItsOwnRange()
		{
			var buffer = new[] { 0, 1, 2, 3, 4, 5, 6, 7 };
			// The zone covers buffer elements 2 to 4, so its contents are 2, 3 and 4.
			var zone = new MemoryZone<int>(buffer, 2, 3);

			var copy = new int[5];
			// The three elements are written at indices 1 to 3 of the target, and the other slots
			// keep their zeros.
			Assert.Equal(3, zone.CopyTo(copy, 1));
			Assert.Equal(new[] { 0, 2, 3, 4, 0 }, copy);

			var bytes = new byte[12];
			// Three ints fill the 12 bytes; read back with BitConverter, bytes 4 to 7 hold the
			// zone's second element, 3.
			zone.CopyTo(bytes);
			Assert.Equal(3, BitConverter.ToInt32(bytes, 4));

			// Writing through the zone changes only buffer indices 2 to 4.
			Assert.Equal(3, zone.CopyFrom(new[] { 20, 30, 40 }));
			Assert.Equal(new[] { 0, 1, 20, 30, 40, 5, 6, 7 }, buffer);
			Assert.True(zone.ContentEquals(new[] { 20, 30, 40 }));
			Assert.False(zone.ContentEquals(new[] { 20, 30, 41 }));

			var other = new MemoryZone<int>(new int[3]);
			Assert.Equal(3, other.CopyFrom(zone));
			Assert.True(other.ContentEquals(zone));

			zone.Fill(0);
			Assert.Equal(new[] { 0, 1, 0, 0, 0, 5, 6, 7 }, buffer);
		}

		[Fact]
		public void CopyToAnArrayTooSmallThrows()
		{
			var zone = new MemoryZone<int>(new int[8], 0, 4);
			// Four elements written from index 2 would need indices 2 to 5 of a five-slot array,
			// so the copy throws.
			Assert.Throws<ArgumentOutOfRangeException>(() => zone.CopyTo(new int[5], 2));
		}

		[Fact]
		public void CollectionMergesAdjacentZonesAndCopiesInOrder()
		{
			var allocator = new MemoryAllocator<int>(10);
			var first = allocator.Allocate(3, 3);
			var second = allocator.Allocate(2, 2);
			var collection = new MemoryZoneCollection<int>();
			collection.Add(first);
			collection.Add(second);

			// The test expects the two allocations to merge into a single adjacent zone; the first
			// zone takes 1, 2, 3 and the second takes 4, 5.
			Assert.Equal(5, collection.CopyFrom(new[] { 1, 2, 3, 4, 5 }));
			Assert.Single(collection.AdjacentsMemoryZones);
			Assert.Equal(new[] { 4, 5 }, new[] { second[0], second[1] });

			var copy = new int[5];
			Assert.Equal(5, collection.CopyTo(copy));
			Assert.Equal(new[] { 1, 2, 3, 4, 5 }, copy);
			// A six-element source is one more than the five slots the zones hold, and the call
			// returns 0.
			Assert.Equal(0, collection.CopyFrom(new int[6]));
		}

		/// <summary>
		/// Requests three slots and records the index range that the shared array gives it.
		/// </summary>
		private sealed class Mappable : SharedArray<int>.IMappable
		{
			public int CountToMap => 3;
			public IndexRange Range;
			public void Map(int[] sourceArray, IndexRange indexRange) => Range = indexRange;
		}

		[Fact]
		public void SharedArrayMapsConsecutiveAreasAndCopiesThem()
		{
			var shared = new SharedArray<int>(10);
			var a = new Mappable();
			var b = new Mappable();
			shared.Map(a);
			shared.Map(b);
			// The first mapping takes slots 0 to 2, so the second starts at 3 and six slots are
			// mapped in all.
			Assert.Equal(3, b.Range.First);
			Assert.Equal(6, shared.MappedCount);

			shared.CopyFrom(new[] { 7, 8, 9 }, b.Range);
			var copy = new int[3];
			Assert.Equal(3, shared.CopyTo(copy, b.Range));
			Assert.Equal(new[] { 7, 8, 9 }, copy);
			Assert.Throws<InvalidOperationException>(() => shared.CopyFrom(new int[3], 5));
		}

		[Fact]
		public void IndexRangeCountsFromFirst()
		{
			// The range is inclusive: three indices starting at 4 are 4, 5 and 6.
			var range = IndexRange.CreateFromCount(4, 3);
			Assert.Equal(6, range.Last);
			Assert.Equal(3, range.Count);
		}
	}
}
