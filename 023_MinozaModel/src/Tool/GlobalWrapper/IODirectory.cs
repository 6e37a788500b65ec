/*
 * Implements IDirectory by calling the matching static System.IO.Directory method with the same
 * arguments. It adds no checks, caching or state, so System.IO exceptions reach callers unchanged.
 */
using System.Collections.Generic;
using System.IO;

namespace Minoza.Model.Tool.GlobalWrapper
{
    /// <summary>
    /// Passes each call straight to System.IO.Directory, so directory access can be replaced behind
    /// IDirectory.
    /// </summary>
    public sealed class IODirectory : IDirectory
    {
        public bool Exists(string path) => System.IO.Directory.Exists(path);

        /// <summary>
        /// The DirectoryInfo returned by Directory.CreateDirectory is dropped.
        /// </summary>
        public void CreateDirectory(string path) => System.IO.Directory.CreateDirectory(path);

        public void Move(string sourceDirName, string destDirName) => System.IO.Directory.Move(sourceDirName, destDirName);

        public string[] GetDirectories(string path) => System.IO.Directory.GetDirectories(path);

        public IEnumerable<string> EnumerateFiles(string path, string searchPattern, SearchOption searchOption) => System.IO.Directory.EnumerateFiles(path, searchPattern, searchOption);

        /// <summary>
        /// When recursive is false, Directory.Delete throws IOException for a directory that is not
        /// empty.
        /// </summary>
        public void Delete(string path, bool recursive) => System.IO.Directory.Delete(path, recursive);
    }
}
