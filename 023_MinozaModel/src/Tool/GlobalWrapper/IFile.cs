using System.IO;
using System.Text;
using System;

namespace Minoza.Model.Tool.GlobalWrapper
{
    /// <summary>
    /// Wrapper over File class from System.IO.
    /// </summary>
    public interface IFile
    {
        /// <summary>
        /// Wrapper over File.Copy.
        /// </summary>
        /// <param name="sourceFileName">The source path and file name.</param>
        /// <param name="destFileName">The destination path and file name.</param>
        /// <param name="overwrite">Whether to allow file overwrite or not.</param>
        void Copy(string sourceFileName, string destFileName, bool overwrite);

        /// <summary>
        /// Wrapper over File.Delete.
        /// </summary>
        /// <param name="path">The absolute file path.</param>
        void Delete(string path);

        /// <summary>
        /// Wrapper over File.Exists.
        /// </summary>
        /// <param name="path">The absolute file path.</param>
        bool Exists(string path);

        /// <summary>
        /// Wrapper over File.GetAttributes.
        /// </summary>
        /// <param name="path">File absolute path.</param>
        FileAttributes GetAttributes(string path);

        /// <summary>
        /// Wrapper over File.SetAttributes.
        /// </summary>
        /// <param name="path">File absolute path.</param>
        /// <param name="fileAttributes">Attributes to set.</param>
        void SetAttributes(string path, FileAttributes fileAttributes);

        /// <summary>
        /// Wrapper over File.WriteAllText
        /// </summary>
        /// <param name="path">File absolute path.</param>
        /// <param name="contents">Contents.</param>
        /// <param name="encoding">Encoding used for the given contents.</param>
        void WriteAllText(string path, string contents, Encoding encoding);

        /// <summary>
        /// Wrapper over File.GetCreationTime
        /// </summary>
        /// <param name="path">File absolute path</param>
        DateTime GetCreationTime(string path);

        /// <summary>
        /// Wrapper over File.GetLastWriteTime
        /// </summary>
        /// <param name="path">File absolute path</param>
        DateTime GetLastWriteTime(string path);

        /// <summary>
        /// Wrapper over File.GetLastAccessTime
        /// </summary>
        /// <param name="path">File absolute path</param>
        DateTime GetLastAccessTime(string path);

        /// <summary>
        /// Wrapper over File.Move.
        /// </summary>
        /// <param name="sourceFileName">The source path and file name.</param>
        /// <param name="destFileName">The destination path and file name.</param>
        void Move(string sourceFileName, string destFileName);

        /// <summary>
        /// Recover a IFileInfo corresponding to the local file.
        /// </summary>
        /// <param name="filePath">File absolute path</param>
        /// <returns>File info object wrapping the .net <see cref="FileInfo"/></returns>
        IFileInfo GetFileInfo(string filePath);
    }

    /// <summary>
    /// Proxy class of System.IO.FileInfo to give access only to the necessary property and functions.
    /// The new functions are added under demand.
    /// </summary>
    public interface IFileInfo
    {
        /// <summary>
        /// The file length.
        /// </summary>
        long Length { get; }
    }
}
