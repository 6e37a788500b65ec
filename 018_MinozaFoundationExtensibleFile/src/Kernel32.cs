/*
 * Declares the kernel32 file functions and Win32 constants used for direct file I/O, and wraps
 * SetFilePointer in a 64-bit form. The native call takes the offset as a low 32-bit value plus a
 * pointer to the high 32 bits. It returns the new low half and writes the new high half back
 * through that pointer. The wrapper rebuilds one Int64 from the two halves.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Security;
using Microsoft.Win32.SafeHandles;

namespace Minoza.Foundation.ExtensibleFile
{
  public static class Kernel32
  {
    private const string KERNEL32 = "kernel32.dll";

    internal const int ERROR_SUCCESS = 0;
    internal const int ERROR_FILE_NOT_FOUND = 2;
    internal const int ERROR_PATH_NOT_FOUND = 3;
    internal const int ERROR_ACCESS_DENIED = 5;
    internal const int ERROR_INVALID_HANDLE = 6;
    internal const int ERROR_INVALID_PARAMETER = 87;

    public const uint FileAttributeNormal = 0x00000080;
    public const uint FileAttributeReadonly = 0x00000001;
    public const uint FileAttributeDeleteOnClose = 0x04000000;

    public const uint FileShareRead = 0x00000001;

    public const short InvalidHandleValue = -1;
    public const uint InvalidSetFilePointer = 0xFFFFFFFF;

    public const uint OpenAlways = 4;
    public const uint OpenExisting = 3;
    public const uint CreateAlways = 2;

    public const uint GenericRead = unchecked((uint)0x80000000);
    public const uint GenericWrite = unchecked((uint)0x40000000);

    [DllImport(KERNEL32, CharSet = CharSet.Unicode, SetLastError = true)]
    public static extern SafeFileHandle CreateFile(
       string lpFileName, uint dwDesiredAccess, uint dwShareMode, IntPtr lpSecurityAttributes,
       uint dwCreationDisposition, uint dwFlagsAndAttributes, IntPtr hTemplateFile);

    [DllImport(KERNEL32, EntryPoint = "SetEndOfFile", SetLastError = true), SecurityCritical]
    public static extern Boolean SetEndOfFile(SafeFileHandle hFile);

    [DllImport(KERNEL32, EntryPoint = "SetFilePointer", SetLastError = true), SecurityCritical]
    private unsafe static extern Int32 SetFilePointer(SafeFileHandle handle, Int32 lo, Int32* hi, Int32 origin);

    [DllImport(KERNEL32, SetLastError = true)]
    public unsafe static extern Boolean ReadFile(SafeFileHandle hFile, void* pBuffer, Int32 numberOfBytesToRead, Int32* pNumberOfBytesRead, IntPtr overlapped);

    [DllImport(KERNEL32, SetLastError = true)]
    public unsafe static extern Boolean WriteFile(SafeFileHandle hFile, void* pBuffer, Int32 numberOfBytesToWrite, Int32* pNumberOfBytesWritten, IntPtr overlapped);

    public enum EMoveMethod : uint
    {
      Begin = 0,
      Current = 1,
      End = 2
    }

    [SecurityCritical]
    internal unsafe static Int64 SetFilePointer(SafeFileHandle handle, Int64 offset, SeekOrigin origin, out Int32 hr)
    {
      hr = 0;
      // The cast keeps the low 32 bits and the shift takes the high ones, e.g. offset
      // 0x1_0000_0010 gives lo = 16 and hi = 1.
      var lo = (Int32)offset;
      var hi = (Int32)(offset >> 32);

      lo = SetFilePointer(handle, lo, &hi, (Int32)origin);

      // A low half of 0xFFFFFFFF can be a real position, e.g. 0x1_FFFF_FFFF, so failure is
      // reported only when the last Win32 error is nonzero; hr then holds that code and -1 is
      // returned.
      if (lo == unchecked((Int32)InvalidSetFilePointer))
      {
        if ((hr = Marshal.GetLastWin32Error()) != ERROR_SUCCESS)
        {
          return -1;
        }
      }

      // Casting both halves to UInt32 stops sign extension, so a low half of -1 becomes 0xFFFFFFFF
      // rather than clearing the high bits.
      return (((Int64)((UInt32)hi)) << 32) | ((UInt32)lo);
    }
  }
}
