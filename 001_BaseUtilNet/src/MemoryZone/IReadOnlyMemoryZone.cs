using System;
using System.Collections.ObjectModel;

namespace BaseUtil.Net.MemoryZone
{
	/// <summary>
	/// This interface describes a memory zone read only access 
	/// </summary>
	public interface IReadOnlyMemoryZone<T> : IEquatable<IReadOnlyMemoryZone<T>>, IComparable<IReadOnlyMemoryZone<T>> where T: struct
	{
		/// <summary>
		/// Size in bytes of one T item.
		/// </summary>
		int SizeOfItem { get; }

		/// <summary>
		/// Count in bytes of the underlying memory array.
		/// </summary>
		/// <value>
		/// Count in bytes of the underlying memory array.
		/// </value>
		int CountInBytes { get; }

		/// <summary>
		/// Capacity is bytes of the underlying memory array.
		/// </summary>
		/// <value>
		/// Capacity is bytes of the underlying memory array.
		/// </value>
		int CapacityInBytes { get; }

		/// <summary>
		/// Count of T items in the underlying memory array.
		/// </summary>
		/// <value>
		/// Count of T items in the underlying memory array.
		/// </value>
		int Count { get; }

		/// <summary>
		/// Capacity of T items in the underlying memory array.
		/// </summary>
		/// <value>
		/// Capacity of T items in the underlying memory array.
		/// </value>
		int Capacity { get; }

		/// <summary>
		/// Flags for spare capacity, no items, and a full zone.
		/// </summary>
		bool HasCapacity { get; }
		bool IsEmpty { get; }
		bool IsFull { get; }

		/// <summary>
		/// Range of indexes of item in the underlying memory.
		/// </summary>
		/// <value>
		/// The underlying memory index range.
		/// </value>
		IndexRange IndexRange { get; }

		/// <summary>
		/// Read value at a position.
		/// </summary>
		/// <param name="zeroBasedIndex">Index of the value (0 is the first element).</param>
		T At(int zeroBasedIndex);

		/// <summary>
		/// Read value at a position.
		/// </summary>
		/// <param name="zeroBasedIndex">Index of the value (0 is the first element).</param>
		T this[int zeroBasedIndex] { get; }

		/// <summary>
		/// Access the first item in the buffer.
		/// </summary>
		T First();

		/// <summary>
		/// Access the last item in the buffer.
		/// </summary>
		T Last();

		/// <summary>
		/// Create a read only typed sub memory zone from this one (view on a part of the actual memory zone).
		/// </summary>
		/// <param name="first">Zero-based index of the first element of the sub memory zone</param>
		/// <param name="count">Element count of the sub memory zone</param>
		/// <returns>The created sub memory zone</returns>
		IReadOnlyMemoryZone<T> CreateReadOnlySubMemoryZone(int first, int count);

		/// <summary>
		/// Copy data to an IMemoryZone. To copy data to a T[] or byte[] use others methods.
		/// </summary>
		/// <param name="destination">Destination of the copy. This must have a capacity at least as big as the CountInByte. Ensure with the CountInBytes.</param>
		/// <returns>Count of T items written into the destination (starting at destinationOffset).</returns>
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
		unsafe int UnsafeCopyToPinned(byte* pinnedDestination, int destinationSizeInBytes);

		/// <summary>
		/// ReadOnly collection of the underlying memory zone, giving read only access to memory.
		/// </summary>
		ReadOnlyCollection<T> ReadOnlyMemory { get; }
	}
}
