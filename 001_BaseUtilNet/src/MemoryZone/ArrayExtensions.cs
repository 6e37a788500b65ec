using System;

namespace Minoza.Foundation.Collections
{
	/// <summary>
	/// Copy helpers for arrays.
	/// </summary>
	public static class ArrayExtensions
	{
		/// <summary>
		/// Copies count items from source[sourceIndex] to destination[destinationIndex]. Array.Copy
		/// is used rather than a block copy so that any struct T is copied item by item as a whole;
		/// sizeOfItem is the size of one item in bytes and is not needed for that.
		/// </summary>
		public static void CopyTo<T>(this T[] source, int sourceIndex, T[] destination, int destinationIndex, int count, int sizeOfItem)
		{
			Array.Copy(source, sourceIndex, destination, destinationIndex, count);
		}
	}
}
