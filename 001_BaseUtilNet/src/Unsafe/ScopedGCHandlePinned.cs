using System;
using System.Runtime.InteropServices;

namespace BaseUtil.Net.Unsafe
{
	/// <summary>
	/// Pins an object (typically an array) for the lifetime of a using scope. ToPointer is the
	/// address of its first element; Dispose frees the handle.
	/// </summary>
	public struct ScopedGCHandlePinned : IDisposable
	{
		private GCHandle _handle;

		public ScopedGCHandlePinned(object target)
		{
			_handle = GCHandle.Alloc(target, GCHandleType.Pinned);
		}

		public IntPtr ToPointer => _handle.AddrOfPinnedObject();

		public void Dispose()
		{
			if (_handle.IsAllocated)
			{
				_handle.Free();
			}
		}
	}
}
