using Minoza.Foundation.Storage;
using Minoza.Model.File;
using Minoza.Model.Tool;

namespace Minoza.FileAccess
{
    /// <summary>
    /// Instance wrapper over the static File class so callers can depend on IFileHelper instead of
    /// static calls.
    /// </summary>
    public class FileHelper : IFileHelper
    {
        /// <summary>
        /// Retrieve the metadata from the provided file. Returns an empty preview when none can be read.
        /// </summary>
        /// <param name="fullPath">Full file path</param>
        /// <returns></returns>
        public FilePreviewInfo GetFilePreviewInfo(string fullPath)
        {
            // Returns an empty preview instead of null when the file cannot be read.
            return File.GetFilePreviewInfo(fullPath);
        }

        public Setup ReadSetup(string filename)
        {
            return File.ReadSetup(filename);
        }

        public void SaveSetupInformation(string storageLocationFullPath, string setupFilePath, string locationType)
        {
            File.SaveSetupInformation(storageLocationFullPath, setupFilePath, locationType);
        }

        public void TryDeleteFile(string filePath)
        {
            // Never throws; a null path is ignored and delete errors are only logged.
            File.TryDeleteFile(filePath);
        }

        public void TryDeleteAllTemporaryDataFile(IStorageLocation storageLocation)
        {
            // Does nothing when the storage location or its path is null.
            File.TryDeleteAllTemporaryDataFile(storageLocation);
        }
    }
}
