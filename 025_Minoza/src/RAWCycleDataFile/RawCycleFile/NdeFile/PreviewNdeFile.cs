/*
 * Opens an HDF5 file by its UTF-8 encoded path and reads its preview bytes together with the
 * stored version. Files without an application information section are treated as supported.
 */
using System;
using System.Text;
using Minoza.RAWCycleDataFile.RawCycleFile.NdeFile.Hdf5;

namespace Minoza.RAWCycleDataFile.RawCycleFile.NdeFile
{
    public static class PreviewNdeFile
    {
        /// <summary>
        /// Returns false when the file cannot be opened, its version is unsupported, or no preview
        /// is returned. A file that was opened is always closed before returning.
        /// </summary>
        public static bool ReadPreview(string fullFilePathName, ref Minoza.Foundation.ExtensibleFile.Version version, out byte[] previewBytes)
        {
            IntPtr file = OpenHdf5File(fullFilePathName);
            if (file == IntPtr.Zero)
            {
                previewBytes = null;
            }
            else
            {
                if (IsVersionSupported(file))
                {
                    previewBytes = ApplicationInformation.ReadPreview(ref version, file);
                }
                else
                {
                    previewBytes = null;
                }
                UnifiedFileAccess.Close(ref file);
            }
            return previewBytes != null;
        }

        public static bool IsValidHdf5(string fullFilePathName)
        {
            return UnifiedFileAccess.IsFormatValid(fullFilePathName);
        }

        /// <summary>
        /// A missing application information section counts as supported, so only files that
        /// declare a version are checked.
        /// </summary>
        private static bool IsVersionSupported(IntPtr file)
        {
            if (!ApplicationInformation.HasApplicationInformation(file))
            {
                return true;
            }
            return ApplicationInformation.IsApplicationSectionVersionSupported(file);
        }

        private static IntPtr OpenHdf5File(string fullFilePathName)
        {
            return UnifiedFileAccess.Open(Encoding.UTF8.GetBytes(fullFilePathName), true);
        }
    }
}
