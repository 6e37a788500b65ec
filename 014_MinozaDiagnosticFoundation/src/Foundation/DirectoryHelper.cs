using System;
using System.IO;

namespace Minoza.Foundation
{
    /// <summary>
    /// Folder helpers shared by the parts: the running directory and whole-folder copy and delete.
    /// </summary>
    public static class DirectoryHelper
    {
        /// <summary>
        /// The application's base directory, always ending with a separator.
        /// </summary>
        public static string GetRunningDirectory()
        {
            var directory = AppDomain.CurrentDomain.BaseDirectory;
            if (!directory.EndsWith(Path.DirectorySeparatorChar.ToString()) && !directory.EndsWith(Path.AltDirectorySeparatorChar.ToString()))
                directory += Path.DirectorySeparatorChar;
            return directory;
        }

        public static void DeleteDirectory(string path, bool recursive)
        {
            if (Directory.Exists(path))
                Directory.Delete(path, recursive);
        }

        /// <summary>
        /// Copies the files of the source folder into the destination, created when missing. A file
        /// already there makes the copy throw.
        /// </summary>
        public static void DirectoryCopy(string sourceDirName, string destDirName, bool copySubDirs)
        {
            Copy(sourceDirName, destDirName, copySubDirs, false);
        }

        /// <summary>
        /// Like DirectoryCopy, but a file whose name is taken is copied under a free name,
        /// "name (1).ext", "name (2).ext"..., so both are kept.
        /// </summary>
        public static void DirectoryCopyWithDuplicatedName(string sourceDirName, string destDirName, bool copySubDirs)
        {
            Copy(sourceDirName, destDirName, copySubDirs, true);
        }

        private static void Copy(string sourceDirName, string destDirName, bool copySubDirs, bool renameDuplicates)
        {
            var dir = new DirectoryInfo(sourceDirName);
            if (!dir.Exists)
                throw new DirectoryNotFoundException("Source directory does not exist or could not be found: " + sourceDirName);

            var dirs = dir.GetDirectories();
            Directory.CreateDirectory(destDirName);

            foreach (var file in dir.GetFiles())
            {
                var destPath = Path.Combine(destDirName, file.Name);
                if (renameDuplicates)
                    destPath = GetFreeFilePath(destPath);
                file.CopyTo(destPath, false);
            }

            if (!copySubDirs)
                return;
            foreach (var subdir in dirs)
                Copy(subdir.FullName, Path.Combine(destDirName, subdir.Name), true, renameDuplicates);
        }

        private static string GetFreeFilePath(string path)
        {
            var directory = Path.GetDirectoryName(path);
            var name = Path.GetFileNameWithoutExtension(path);
            var extension = Path.GetExtension(path);
            for (var i = 1; File.Exists(path); i++)
                path = Path.Combine(directory, $"{name} ({i}){extension}");
            return path;
        }
    }
}
