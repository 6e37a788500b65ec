/*
 * Implements IFile by passing each call to the System.IO.File method of the same name. It keeps no
 * state and adds no checks, so exceptions reach callers unchanged. GetFileInfo is the only member
 * that builds an object: it wraps a new FileInfo in a FileInfoProxy and returns it as IFileInfo.
 */
using System;
using System.IO;
using System.Text;

namespace Minoza.Model.Tool.GlobalWrapper
{
    /// <summary>
    /// Passes each call straight to System.IO.File, so file access can be replaced behind IFile.
    /// </summary>
    public sealed class IOFile : IFile
    {
        /// <summary>
        /// When overwrite is false, File.Copy throws IOException if the destination already exists.
        /// </summary>
        public void Copy(string sourceFileName, string destFileName, bool overwrite) => System.IO.File.Copy(sourceFileName, destFileName, overwrite);

        public void Delete(string path) => System.IO.File.Delete(path);

        public bool Exists(string path) => System.IO.File.Exists(path);

        public FileAttributes GetAttributes(string path) => System.IO.File.GetAttributes(path);

        public void SetAttributes(string path, FileAttributes fileAttributes) => System.IO.File.SetAttributes(path, fileAttributes);

        public void WriteAllText(string path, string contents, Encoding encoding) => System.IO.File.WriteAllText(path, contents, encoding);

        public DateTime GetCreationTime(string path) => System.IO.File.GetCreationTime(path);

        public DateTime GetLastWriteTime(string path) => System.IO.File.GetLastWriteTime(path);

        public DateTime GetLastAccessTime(string path) => System.IO.File.GetLastAccessTime(path);

        public void Move(string sourceFileName, string destFileName) => System.IO.File.Move(sourceFileName, destFileName);

        /// <summary>
        /// Constructing a FileInfo does not touch the disk, so this succeeds even for a path that
        /// does not exist.
        /// </summary>
        public IFileInfo GetFileInfo(string filePath) => new FileInfoProxy(new FileInfo(filePath));
    }
}
