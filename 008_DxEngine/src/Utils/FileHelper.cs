using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
                     
namespace DxEngine.Utils
{
    /// <summary>
    /// Helpers to get next available filenames or folder names
    /// </summary>
    internal static class FileHelper
    {
        /// <summary>
        /// Return File Version of the current assembly
        /// </summary>
        public static string CurrentAssemblyFileVersion
        {
            // Read from the assembly file on disk, not from assembly attributes in memory.
            get { return FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).FileVersion; }
        }

        /// <summary>
        /// Give the next available (not existing) file name or path name in the given folder.
        /// </summary>
        public static string SafeIncrementFileName(string fileName, int padLength)
        {
            // Get directory
            var directory = Path.GetDirectoryName(fileName);

            // If fileName has no directory info, do not return full path
            if (directory == null)
            {
                // Path.GetDirectoryName gives null only for a root path or null input; the name
                // then comes back unformatted, with its placeholder.
                return fileName;
            }

            // Compute max index
            int maxIndex = int.Parse(new string('9', padLength));

            // Look for new filename
            for (int i = 1; i <= maxIndex; i++)
            {
                // fileName is a format string whose {0} gets the zero-padded index, e.g. padLength
                // 3 turns "dxengine_{0}.vsglog" into "dxengine_001.vsglog". padLength must be 1 to
                // 9: ten nines overflow int.Parse, and 0 makes it throw FormatException.
                var filePath = Path.Combine(directory, string.Format(fileName, i.ToString("D" + padLength)));
                // Indices run from 1 upward, at most 999 for padLength 3; if all exist, the
                // unformatted fileName is returned.
                if (!File.Exists(filePath))
                {
                    return filePath;
                }
            }

            // Return initial filename
            return fileName;
        }

        /// <summary>
        /// Give a free folder name by appending the index.
        /// </summary>
        public static string SafeIncrementFolderName(string folderName, int padLength)
        {
            // Trailing backslashes are trimmed so the index joins the folder name itself, e.g.
            // "out\" with padLength 2 gives "out01".
            var realfolderName = folderName.TrimEnd('\\');
            // Compute max index
            int maxIndex = int.Parse(new string('9', padLength));

            // Look for new filename
            for (int i = 1; i <= maxIndex; i++)
            {
                var folder = realfolderName + i.ToString("D" + padLength);
                // Returns null, not the input, when every index is taken; callers must check.
                if (!Directory.Exists(folder))
                {
                    return folder;
                }
            }

            // If all folders are existing, return null
            return null;
        }

        /// <summary>
        /// Files that already exist in destDirName make CopyTo throw, because overwrite is false.
        /// </summary>
        public static void DirectoryCopy(string sourceDirName, string destDirName, bool copySubDirs)
        {
            var dir = new DirectoryInfo(sourceDirName);

            if (!dir.Exists)
            {
                throw new DirectoryNotFoundException("Source directory does not exist or could not be found: " + sourceDirName);
            }

            // Subfolders are listed before destDirName is created, so a new destination inside the
            // source is not copied into itself.
            var dirs = dir.GetDirectories();
            if (!Directory.Exists(destDirName))
            {
                Directory.CreateDirectory(destDirName);
            }

            // Get the files in the directory and copy them to the new location.
            var files = dir.GetFiles();
            foreach (var file in files)
            {
                var temppath = Path.Combine(destDirName, file.Name);
                file.CopyTo(temppath, false);
            }

            // If copying subdirectories, copy them and their contents to new location.
            if (!copySubDirs)
            {
                return;
            }
            foreach (var subdir in dirs)
            {
                var temppath = Path.Combine(destDirName, subdir.Name);
                DirectoryCopy(subdir.FullName, temppath, true);
            }
        }


        internal static bool SavePathIsOverwritingAFile(string fullFilePath)
        {
            return File.Exists(fullFilePath);
        }
    }
}
