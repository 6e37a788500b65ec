using System.Collections.Generic;
using System.IO;

namespace Minoza.Model.Tool.GlobalWrapper
{
    /// <summary>
    /// Interface for Wrapper over static calls to Directory.
    /// </summary>
    public interface IDirectory
    {
        /// <summary>
        /// Wrapper over Directory.Exists.
        /// </summary>
        /// <param name="path">Directory.</param>
        bool Exists(string path);

        /// <summary>
        /// Wrapper over Directory.CreateDirectory.
        /// </summary>
        /// <param name="path">Directory.</param>
        void CreateDirectory(string path);

        /// <summary>
        /// Wrapper over Directory.Move.
        /// </summary>
        /// <param name="sourceDirName">Source directory name.</param>
        /// <param name="destDirName">Destination directory name.</param>
        void Move(string sourceDirName, string destDirName);

        /// <summary>
        /// Wrapper over Directory.GetDirectories.
        /// </summary>
        /// <param name="path">Path.</param>
        string[] GetDirectories(string path);

        /// <summary>
        /// Wrapper over Directory.EnumerateFiles.
        /// </summary>
        /// <param name="path">Path.</param>
        /// <param name="searchPattern">Search pattern.</param>
        /// <param name="searchOption">Search option.</param>
        IEnumerable<string> EnumerateFiles(string path, string searchPattern, SearchOption searchOption);

        /// <summary>
        /// Wrapper over Directory.Delete.
        /// </summary>
        /// <param name="path">Path.</param>
        /// <param name="recursive">Recursion.</param>
        void Delete(string path, bool recursive);
    }
}
