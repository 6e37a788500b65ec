using System;
using System.Collections.Generic;

namespace BaseUtil.Net.MemoryZone
{
	/// <summary>
	/// This interface describes a memory zone collection read only access 
	/// </summary>
	public interface IReadOnlyMemoryZoneCollection<T> : IEquatable<IReadOnlyMemoryZoneCollection<T>> where T: struct
	{
		/// <summary>
		/// Read-only views of the separate zones and of the zones that sit next to each other.
		/// </summary>
		IReadOnlyList<IReadOnlyMemoryZone<T>> DiscreteReadOnlyMemoryZones { get; }
		IReadOnlyList<IReadOnlyMemoryZone<T>> AdjacentsReadOnlyMemoryZones { get; }
		
		/// <summary>
		/// Total count of the collection.
		/// This is the sum of the ReadOnlyMemoryZones.Count
		/// </summary>
		/// <value>
		/// Total count of the collection.
		/// </value>
		int TotalCount { get; }

		/// <summary>
		/// Total capacity of the collection.
		/// This is the sum of the ReadOnlyMemoryZones.Capacity.
		/// </summary>
		/// <value>
		/// Total capacity of the collection.
		/// </value>
		int TotalCapacity { get; }

		/// <summary>
		/// Total count in bytes of the memory zone collection.
		/// This is the sum of the ReadOnlyMemoryZones.CountInBytes.
		/// </summary>
		/// <value>
		/// Total count in bytes of the memory zone collection.
		/// </value>
		int TotalCountInBytes { get; }

		/// <summary>
		/// Total capacity in bytes of the memory zone collection.
		/// This is the sum of the ReadOnlyMemoryZones.CapacityInBytes.
		/// </summary>
		/// <value>
		/// Total capacity in bytes of the memory zone collection.
		/// </value>
		int TotalCapacityInBytes { get; }

		/// <summary>
		/// Copy the content of the collection sequentially in the destination.
		/// </summary>
		/// <param name="destination">Destination of the copy. This must have a capacity at least as big as the total count. Ensure with the CountInBytes.</param>
		/// <returns>Count of data copied.</returns>
		int CopyTo(IMemoryZone<T> destination);

		/// <summary>
		/// Copy data from the memory zone.
		/// </summary>
		/// <param name="destination">Destination of the copy. This must have a capacity at least as big as the CountInBytes. Ensure with the CountInBytes.</param>
		/// <param name="destinationOffset">The zero-based byte or T offset in the destination at which copying begins.</param>
		/// <returns>Count of T items written into the destination (starting at destinationOffset).</returns>
		int CopyTo(T[] destination, int destinationOffset = 0);

		/// <summary>
		/// Copy data from the memory zone.
		/// (This method can be useful to write memory content inside byte file.)
		/// </summary>
		/// <param name="destination">Destination of the copy. This must have a capacity at least as big as the CountInBytes. Ensure with the CountInBytes.</param>
		/// <param name="destinationOffset">The zero-based byte or T offset in the destination at which copying begins.</param>
		/// <returns>Count of T items written into the destination (starting at destinationOffset).</returns>
		int CopyTo(byte[] destination, int destinationOffset = 0);

		/// <summary>
		/// Unsafe version of CopyTo method.
		/// This version is faster, but you must ensure that the reference is secured pinned before calling (and releasing!)
		/// </summary>
		int UnsafeCopyToPinned(byte[] pinnedDestination, int destinationOffset = 0);

		/// <summary>
		/// Unsafe version of CopyTo method.
		/// This version is faster, but you must ensure that the reference is secured pinned before calling (and releasing!)
		/// </summary>
		int UnsafeCopyToPinned(T[] pinnedDestination, int destinationOffset = 0);

		/// <summary>
		/// Content equals (in terme of value) between the MemoryZoneCollections.
		/// Check TotalCount and underpinning memories elements one by one.
		/// </summary>
		/// <param name="other">The other MemoryZoneCollection to be compared with.</param>
		/// <returns>True if all values are the same; False otherwise.</returns>
		bool ContentEquals(IReadOnlyMemoryZoneCollection<T> other);

		/// <summary>
		/// Content equals (in terme of value) between the underpinning memories.
		/// Check TotalCount and memories elements one by one.
		/// </summary>
		/// <param name="other">The other array to be compared with.</param>
		/// <returns>True if all values are the same; False otherwise.</returns>
		bool ContentEquals(T[] other);
	}
}
