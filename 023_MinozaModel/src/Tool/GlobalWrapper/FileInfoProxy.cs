/*
 * Exposes only the byte length of a wrapped FileInfo behind IFileInfo, read from FileInfo on each
 * access.
 */
using System.IO;

namespace Minoza.Model.Tool.GlobalWrapper
{
    internal sealed class FileInfoProxy : IFileInfo
    {
        private readonly FileInfo _fileInfo;

        public long Length => _fileInfo.Length;
        public FileInfoProxy(FileInfo fileInfo)
        {
            _fileInfo = fileInfo;
        }
    }
}
