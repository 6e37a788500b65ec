/*
 * Pins a caller's byte array with a GCHandle so the garbage collector cannot move it, and exposes
 * its address as an IntPtr and a byte pointer for native calls such as ReadFile and WriteFile.
 * Both addresses stay valid only until Dispose frees the handle.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;

namespace Minoza.Foundation.ExtensibleFile
{
  internal sealed class PinnedByteBuffer : IDisposable
  {
    private readonly byte[] _managedBuffer;
    private GCHandle _pinnedBufferHandle;
    private readonly IntPtr _pinnedBuffer;

    public Int32 Size
    {
      get { return _managedBuffer.Length; }
    }

    public Byte[] ManagedBuffer
    {
      get { return _managedBuffer; }
    }

    public unsafe Byte* UnmanagedBuffer
    {
      get { return (Byte*)_pinnedBuffer.ToPointer(); }
    }

    public IntPtr Pointer
    {
      get { return _pinnedBuffer; }
    }

    public PinnedByteBuffer(Byte[] buffer)
    {
      if (buffer == null)
      {
        throw new ArgumentNullException("PinnedByteBuffer: buffer cannot be null.");
      }

      // A zero-length array has no element 0 whose address could be taken.
      if (buffer.Length == 0)
      {
        throw new ArgumentNullException("PinnedByteBuffer: buffer length must be greater than zero.");
      }

      _managedBuffer = buffer;
      _pinnedBufferHandle = GCHandle.Alloc(_managedBuffer, GCHandleType.Pinned);
      if (!_pinnedBufferHandle.IsAllocated)
      {
        throw new ApplicationException("PinnedByteBuffer: cannot pin buffer.");
      }

      _pinnedBuffer = Marshal.UnsafeAddrOfPinnedArrayElement(_managedBuffer, 0);
      if (_pinnedBuffer == IntPtr.Zero)
      {
        throw new ApplicationException("PinnedByteBuffer: cannot pin buffer.");
      }
    }

    public void Dispose()
    {
      UnpinBuffer();
    }

    private void UnpinBuffer()
    {
      // Free releases the handle stored in this field, so IsAllocated is false afterwards and
      // calling Dispose again does nothing.
      if (_pinnedBufferHandle.IsAllocated)
      {
        _pinnedBufferHandle.Free();
      }
    }
  }
}
