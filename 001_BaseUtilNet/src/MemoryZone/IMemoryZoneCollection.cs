using System.Collections.Generic;

namespace BaseUtil.Net.MemoryZone
{
	/// <summary>
	/// This interface describes a memory zone collection read and write access 
	/// </summary>
	public interface IMemoryZoneCollection<T> : IReadOnlyMemoryZoneCollection<T> where T: struct
	{
		/// <summary>
		/// Zones that are separate and zones that sit next to each other.
		/// </summary>
		IReadOnlyList<IMemoryZone<T>> DiscreteMemoryZones { get; }
		IReadOnlyList<IMemoryZone<T>> AdjacentsMemoryZones { get; }

		/// <summary>
		/// Fill all the zones of the collection with a value.
		/// </summary>
		/// <param name="value">Value to be set.</param>
		void FillAllZones(T value);

		/// <summary>
		/// Add a zone in the collection.
		/// </summary>
		/// <param name="zone">Memory zone to add.</param>
		/// <exception cref="MemoryZoneCollectionBadSourceException">Thrown if you try to add a zone with an opposite source mode (you can't mixed single/multiple source zone in the same collection).</exception>
		void Add(IMemoryZone<T> zone);

		/// <summary>
		/// Copy the content of the source sequentially in the memory zone collection.
		/// The first zone is filled, then the next one, ...
		/// If source is larger than destination, no copy appened.
		/// </summary>
		/// <param name="source">Source to be copied.</param>
		/// <returns>Count of items copied.</returns>
		int CopyFrom(IReadOnlyMemoryZone<T> source);

		/// <summary>
		/// Copy the content of the source sequentially in the memory zone collection.
		/// The first zone is filled, then the next one, ...
		/// If source is larger than destination, no copy appened.
		/// </summary>
		/// <param name="source">Source to be copied.</param>
		/// <returns>Count of items copied.</returns>
		int CopyFrom(T[] source);

		/// <summary>
		/// Copy the content of the source sequentially (from sourceOffset to sourceCount) in the memory zone collection.
		/// The first zone is filled, then the next one, ...
		/// If source is larger than destination, no copy append.
		/// </summary>
		/// <param name="source">Source to be copied.</param>
		/// <returns>Count of items copied.</returns>
		int CopyFrom(T[] source, int sourceOffset, int sourceCount);

		/// <summary>
		/// Copy the content of the source sequentially in the memory zone collection.
		/// The first zone is filled, then the next one, ...
		/// The ratio between the destination SizeOfItem (size in bytes of the 'T' data type) and the source SizeOfItem 
		/// must be an integer (it's typically used when you want to copy byte into struct like IQComplex or Point2I)
		/// <para/>Ex : T is double (SizeOfItem = sizeof(double) <=> sizeof(T) = 8) and source is read from a file on the disk 
		/// (if it's a byte[]) you can check that :	(8 / 1) % 1 == 0
		/// <para/>Ex : T is Point2I (SizeOfItem = sizeof(int) + sizeof(int) <=> sizeof(T) = 4 + 4 = 8) and source is read from a file on the disk 
		/// (if it's a byte[]) you check that :	(8 / 1) % 1 == 0; (8 / byteSizeOfPoint2I) % byteSizeOfPoint2I == 0
		/// <para/>Ex : T is IQComplex16 (SizeOfItem = sizeof(UInt16) + sizeof(UInt16) <=> sizeof(T) = 2 + 2 = 4) and source is read from a file on the disk 
		/// (if it's a byte[]) you check that : (4 / 1) % 1 == 0
		/// <para/>If source is larger than destination, no copy append.
		/// </summary>
		/// <param name="source">Source to be copied.</param>
		/// <returns>Count of items copied.</returns>
		int CopyFrom(byte[] source);

		/// <summary>
		/// Copy the content of the source sequentially (from sourceOffset to sourceCount) in the memory zone collection.
		/// The first zone is filled, then the next one, ...
		/// The ratio between the destination SizeOfItem (size in bytes of the 'T' data type) and the source SizeOfItem 
		/// must be an integer (it's typically used when you want to copy byte into struct like IQComplex or Point2I)
		/// <para/>Ex : T is double (SizeOfItem = sizeof(double) <=> sizeof(T) = 8) and source is read from a file on the disk 
		/// (if it's a byte[]) you check that :	(8 / 1) % 1 == 0
		/// <para/>Ex : T is Point2I (SizeOfItem = sizeof(int) + sizeof(int) <=> sizeof(T) = 4 + 4 = 8) and source is read from a file on the disk 
		/// (if it's a byte[]) you check that :	(8 / 1) % 1 == 0; (8 / byteSizeOfPoint2I) % byteSizeOfPoint2I == 0
		/// <para/>Ex : T is IQComplex16 (SizeOfItem = sizeof(UInt16) + sizeof(UInt16) <=> sizeof(T) = 2 + 2 = 4) and source is read from a file on the disk 
		/// (if it's a byte[]) you check that : (4 / 1) % 1 == 0
		/// <para/>If source is larger than destination, no copy append.
		/// </summary>
		/// <param name="source">Source to be copied.</param>
		/// <returns>Count of items copied.</returns>
		int CopyFrom(byte[] source, int sourceOffset, int sourceCount);

		/// <summary>
		/// Pinned the source byte[] (or T[]) and copy data.
		/// <para/> Similar to a CopyFrom, but you must ensure that the below rules are check :
		/// <para/>  - the ratio between the destination SizeOfItem (size in bytes of the 'T' data type) and the source SizeOfItem 
		/// must be an integer (it's typically used when you want to copy byte into struct like IQComplex or Point2I)
		/// <para/> - source reference must be secure pinned before calling this method
		/// </summary>
		/// <param name="pinnedSource">Pinned source to be copied</param>
		/// <returns>Count of items copied</returns>
		int UnsafeCopyFromPinned(T[] pinnedSource);

		/// <summary>
		/// Pinned the source byte[] (or T[]) and copy data (from sourceOffset to sourceCount).
		/// <para/> Similar to a CopyFrom, but you must ensure that the below rules are check :
		/// <para/>  - the ratio between the destination SizeOfItem (size in bytes of the 'T' data type) and the source SizeOfItem 
		/// must be an integer (it's typically used when you want to copy byte into struct like IQComplex or Point2I)
		/// <para/> - source reference must be secure pinned before calling this method
		/// </summary>
		/// <param name="pinnedSource">Pinned source to be copied</param>
		/// <returns>Count of items copied</returns>
		int UnsafeCopyFromPinned(T[] pinnedSource, int sourceOffset, int sourceCount);

		/// <summary>
		/// Pinned the source byte[] (or T[]) and copy data.
		/// <para/> Similar to a CopyFrom, but you must ensure that the below rules are check :
		/// <para/>  - the ratio between the destination SizeOfItem (size in bytes of the 'T' data type) and the source SizeOfItem 
		/// must be an integer (it's typically used when you want to copy byte into struct like IQComplex or Point2I)
		/// <para/> - source reference must be secure pinned before calling this method
		/// </summary>
		/// <param name="pinnedSource">Pinned source to be copied</param>
		/// <returns>Count of items copied</returns>
		int UnsafeCopyFromPinned(byte[] pinnedSource);

		/// <summary>
		/// Pinned the source byte[] (or T[]) and copy data (from sourceOffset to sourceCount).
		/// <para/> Similar to a CopyFrom, but you must ensure that the below rules are check :
		/// <para/>  - the ratio between the destination SizeOfItem (size in bytes of the 'T' data type) and the source SizeOfItem 
		/// must be an integer (it's typically used when you want to copy byte into struct like IQComplex or Point2I)
		/// <para/> - source reference must be secure pinned before calling this method
		/// </summary>
		/// <param name="pinnedSource">Pinned source to be copied</param>
		/// <returns>Count of items copied</returns>
		int UnsafeCopyFromPinned(byte[] pinnedSource, int sourceOffset, int sourceCount);
	}
}
