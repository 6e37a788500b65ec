using System;

namespace BaseUtil.Net.MemoryZone
{
	/// <summary>
	/// This interface describes a memory zone read and write access 
	/// </summary>
	public interface IMemoryZone<T> : IReadOnlyMemoryZone<T> where T: struct
	{
		/// <summary>
		/// Count is settable, unlike the read-only base interface.
		/// </summary>
		int Count { get; set; }

		/// <summary>
		/// Read/Write the value at a position.
		/// </summary>
		/// <param name="zeroBasedIndex">Index of the value (0 is the first element).</param>
		/// <param name="value">Value to be set</param>
		void At(int zeroBasedIndex, T value);

		/// <summary>
		/// Read/Write the value at a position.
		/// </summary>
		/// <param name="zeroBasedIndex">Index of the value (0 is the first element).</param>
		T this[int zeroBasedIndex] { get; set; }

		/// <summary>
		/// Add a sample at the end of the buffer.
		/// </summary>
		/// <param name="value">Value to be added.</param>
		void Add(T value);

		/// <summary>
		/// Clear the buffer.
		/// </summary>
		void Clear();

		/// <summary>
		/// Fill the buffer with a value.
		/// </summary>
		/// <param name="value">Value to be added.</param>
		void Fill(T value);

		/// <summary>
		/// Create a typed sub memory zone from this one (view on a part of the actual memory zone).
		/// </summary>
		/// <param name="first">Zero-based index of the first element of the sub memory zone</param>
		/// <param name="count">Element count of the sub memory zone</param>
		/// <returns>The created sub memory zone</returns>
		IMemoryZone<T> CreateSubMemoryZone(int first, int count);

		/// <summary>
		/// Copy the content of the source sequentially in the memory zone.
		/// </summary>
		/// <param name="source">Source to be copied.</param>
		/// <returns>Count of items copied.</returns>
		int CopyFrom(IReadOnlyMemoryZone<T> source);

		/// <summary>
		/// Copy the content of the source sequentially in the memory zone.
		/// </summary>
		/// <param name="source">Source to be copied.</param>
		/// <returns>Count of items copied.</returns>
		int CopyFrom(T[] source);

		/// <summary>
		/// Copy the content of the source sequentially(from sourceOffset to sourceCount) in the memory zone.
		/// </summary>
		/// <param name="source">Source to be copied.</param>
		/// <returns>Count of items copied.</returns>
		int CopyFrom(T[] source, int sourceOffset, int sourceCount);

		/// <summary>
		/// Copy the content of the source sequentially in the memory zone. (See remarks)
		/// <para/>
		/// The ratio between the destination SizeOfItem (size in bytes of the 'T' data type) and the source SizeOfItem 
		/// must be an integer (it's typically used when you want to copy byte into struct like IQComplex or Point2I)
		/// 
		/// <para/>Ex : T is double (SizeOfItem = sizeof(double) <=> sizeof(T) = 8) and source is read from a file on the disk 
		/// (if it's a byte[]) you can check that :	(8 / 1) % 1 == 0
		/// <para/>Ex : T is Point2I (SizeOfItem = sizeof(int) + sizeof(int) <=> sizeof(T) = 4 + 4 = 8) and source is read from a file on the disk 
		/// (if it's a byte[]) you check that :	(8 / 1) % 1 == 0; (8 / byteSizeOfPoint2I) % byteSizeOfPoint2I == 0
		/// <para/>Ex : T is IQComplex16 (SizeOfItem = sizeof(UInt16) + sizeof(UInt16) <=> sizeof(T) = 2 + 2 = 4) and source is read from a file on the disk 
		/// (if it's a byte[]) you check that : (4 / 1) % 1 == 0
		/// </summary>
		/// <param name="source">Source to be copied.</param>
		/// <returns>Count of items copied.</returns>
		int CopyFrom(byte[] source);

		/// <summary>
		/// Copy the content of the source sequentially in the memory zone. (See remarks)
		/// <para/>
		/// The ratio between the destination SizeOfItem (size in bytes of the 'T' data type) and the source SizeOfItem 
		/// must be an integer (it's typically used when you want to copy byte into struct like IQComplex or Point2I)
		/// 
		/// <para/>Ex : T is double (SizeOfItem = sizeof(double) <=> sizeof(T) = 8) and source is read from a file on the disk 
		/// (if it's a byte[]) you check that :	(8 / 1) % 1 == 0
		/// <para/>Ex : T is Point2I (SizeOfItem = sizeof(int) + sizeof(int) <=> sizeof(T) = 4 + 4 = 8) and source is read from a file on the disk 
		/// (if it's a byte[]) you check that :	(8 / 1) % 1 == 0; (8 / byteSizeOfPoint2I) % byteSizeOfPoint2I == 0
		/// <para/>Ex : T is IQComplex16 (SizeOfItem = sizeof(UInt16) + sizeof(UInt16) <=> sizeof(T) = 2 + 2 = 4) and source is read from a file on the disk 
		/// (if it's a byte[]) you check that : (4 / 1) % 1 == 0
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
		unsafe int UnsafeCopyFromPinned(byte* pinnedSource, int sourceSizeInBytes);

		/// <summary>
		/// Directly access the memory zone (for advanced users or speed optimization).
		/// This member allows access to the underlying memory and must be used with caution.
		/// </summary>
		T[] Memory { get; }
	}
}
