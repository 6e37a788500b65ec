namespace BaseUtil.Net.Unsafe
{
	/// <summary>
	/// Pointer arithmetic on void pointers.
	/// </summary>
	public static unsafe class VoidPointer
	{
		/// <summary>
		/// Moves the pointer by elementOffset items of T.
		/// </summary>
		public static void* Add<T>(void* source, int elementOffset)
		{
			return System.Runtime.CompilerServices.Unsafe.Add<T>(source, elementOffset);
		}

		/// <summary>
		/// Moves the pointer by byteOffset bytes.
		/// </summary>
		public static void* AddByteOffset<T>(void* source, int byteOffset)
		{
			return (byte*)source + byteOffset;
		}
	}
}
