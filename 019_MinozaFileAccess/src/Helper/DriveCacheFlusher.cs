using System;
using System.IO;
using System.Runtime.InteropServices;
using Microsoft.Win32.SafeHandles;

namespace Minoza.FileAccess.Helper
{
    /// <summary>
    /// Stand-in for the drive cache flush: .NET has no call that flushes a whole drive, so this asks
    /// the operating system for it, FlushFileBuffers on the volume under Windows (which needs the
    /// right to open the volume) and sync elsewhere. Any failure gives false, never an exception.
    /// </summary>
    public class DriveCacheFlusher : IDriveCacheFlusher
    {
        private const uint GenericRead = 0x80000000;
        private const uint GenericWrite = 0x40000000;
        private const uint FileShareReadWrite = 0x00000003;
        private const uint OpenExisting = 3;

        public bool FlushDrive(string driveCharWithColon)
        {
            try
            {
                if (Environment.OSVersion.Platform != PlatformID.Win32NT)
                {
                    // sync flushes every mounted file system, so the drive name is not needed.
                    sync();
                    return true;
                }

                using (SafeFileHandle volume = CreateFile(@"\\.\" + driveCharWithColon, GenericRead | GenericWrite, FileShareReadWrite,
                                                          IntPtr.Zero, OpenExisting, 0, IntPtr.Zero))
                {
                    if (volume.IsInvalid)
                        return false;

                    return FlushFileBuffers(volume);
                }
            }
            catch (Exception e) when (e is DllNotFoundException || e is EntryPointNotFoundException || e is IOException)
            {
                return false;
            }
        }

        [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern SafeFileHandle CreateFile(string fileName, uint desiredAccess, uint shareMode, IntPtr securityAttributes,
                                                        uint creationDisposition, uint flagsAndAttributes, IntPtr templateFile);

        [DllImport("kernel32.dll", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool FlushFileBuffers(SafeFileHandle file);

        [DllImport("libc")]
        private static extern void sync();
    }
}
