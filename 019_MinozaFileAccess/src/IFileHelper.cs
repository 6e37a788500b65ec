/*
 * Declares file helpers for preview info, reading and recording setups, and deleting files, plus
 * the delegate that reports a file error with its type, name and exception.
 */
using Minoza.Model.File;
using System;

namespace Minoza.FileAccess
{
    public delegate void FileErrorHandler(FileErrorType fileErrorType, string filename, Exception exception);

    public interface IFileHelper
    {
        FilePreviewInfo GetFilePreviewInfo(string fullPath);

        Model.Tool.Setup ReadSetup(string filename);

        void SaveSetupInformation(string storageLocationFullPath, string setupFilePath, string locationType);
        void TryDeleteFile(string filePath);
        void TryDeleteAllTemporaryDataFile(Foundation.Storage.IStorageLocation storageLocation);
    }
}
