using Minoza.Foundation.ExtensibleFile;
using Minoza.RAWCycleDataFile.RawCycleFile.NdeFile;
using System.IO;
using Minoza.FileAccess.Serializers;
using Version = Minoza.Foundation.ExtensibleFile.Version;

namespace Minoza.FileAccess.X3File
{
    /// <summary>
    /// This class has the responsibility to provide a generic way to access preview section of a file.
    /// </summary>
    public static class X3FilePreview
    {
        /// <summary>
        /// returns true if a preview can be retreived.
        /// </summary>
        /// <param name="fullPath"></param>
        /// <param name="x3Preview"></param>
        /// <returns></returns>
        /// <exception cref="FileNotFoundException">If file is not found</exception>
        public static bool GetPreview(string fullPath, out X3Preview x3Preview)
        {
            // Set up front so x3Preview is null on every false return.
            x3Preview = null;

            // HDF5 content is tried first; anything else is treated as an extensible file.
            if (PreviewNdeFile.IsValidHdf5(fullPath))
            {
                Version version = default;
                byte[] serializedPreview = null;
                // Version and bytes are filled only on success and are then deserialized together.
                if (PreviewNdeFile.ReadPreview(fullPath, ref version, out serializedPreview))
                {
                    x3Preview = PreviewInfoSerializer.Deserialize(serializedPreview, version);
                    return true;
                }
                return false;
            }

            using (var pExtensibleFile = new X3File(FileType.ExtensibleFile, false))
            {
                // Uses FileShare.None, so this fails while the file is open elsewhere, for example
                // during acquisition.
                if (pExtensibleFile.OpenExisting(fullPath, true, FileMode.Open, FileShare.None))
                {
                    x3Preview = pExtensibleFile.ReadPreview();
                    return true;
                }
            }

            return false;
        }

        public static bool IsValidHdf5(string filePath)
        {
            return PreviewNdeFile.IsValidHdf5(filePath);
        }
    }
}
