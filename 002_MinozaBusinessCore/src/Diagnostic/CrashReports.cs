/*
 * Keeps a folder of crash reports under the running directory, trims it to a fixed number of
 * entries, and can erase or zip it. The static constructor runs before any other use: it builds
 * the path, takes the logger from DiagnosticSingleton, tries to create the folder, and enables
 * reports only if the folder exists afterwards, in which case it trims the folder at once. Erase
 * failures are logged, not thrown, so one file that cannot be deleted does not stop a loop.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using Minoza.DiagnosticFoundation;
using Minoza.Foundation;

// ReSharper disable EmptyGeneralCatchClause

namespace Minoza.BusinessCore.Diagnostic
{
    public class CrashReports
    {
        private static readonly string _crashReportsDirectory;
        /// <summary>
        /// Set once in the static constructor, from whether the folder exists after the create
        /// attempt.
        /// </summary>
        private static readonly bool _crashReportsEnabled;
        private static readonly ILogger _logger;
        /// <summary>
        /// Upper bound on entries left after EraseOldestFiles runs.
        /// </summary>
        public const int FileCountToKeep = 250;

        public static string CrashReportsSubdirectory
        {
            get { return _crashReportsDirectory; }
        }

        static CrashReports()
        {
            _crashReportsDirectory = GetCrashReportsDirectory();
            _logger = DiagnosticSingleton.Instance.Logger;
            // A failure to create the folder is ignored here; the Directory.Exists check below
            // decides whether reports are enabled.
            try
            {
                Directory.CreateDirectory(_crashReportsDirectory);
            }
            catch (Exception)
            {
            }

            _crashReportsEnabled = Directory.Exists(_crashReportsDirectory);
            if (_crashReportsEnabled)
            {
                EraseOldestFiles();
            }
        }

        public static void EraseAllFiles()
        {
            var directoryInfo = new DirectoryInfo(_crashReportsDirectory);
            foreach (var fileInfo in directoryInfo.GetFileSystemInfos())
            {
                SafeEraseFile(fileInfo);
            }
        }

        public static bool ZipAllFilesTo(string zipTargetFilename)
        {
            try
            {
                // When reports are disabled, no archive is written and false is returned. The true
                // argument puts the entries under a CrashReports folder inside the archive, and
                // entry names are encoded as UTF-8.
                if (_crashReportsEnabled)
                {
                    ZipFile.CreateFromDirectory(_crashReportsDirectory, zipTargetFilename,
                        CompressionLevel.Optimal, true, Encoding.UTF8);
                }

                return _crashReportsEnabled;
            }
            catch (Exception exception)
            {
                // Any failure while zipping is logged under this method's name and reported as
                // false instead of being thrown.
                _logger?.LogError(exception.Message, nameof(ZipAllFilesTo));
                return false;
            }
        }

        private static string GetCrashReportsDirectory()
        {
            var rootDirectory = DirectoryHelper.GetRunningDirectory();
            return Path.Combine(rootDirectory, "CrashReports");
        }


        public static void EraseOldestFiles()
        {
            var directoryInfo = new DirectoryInfo(_crashReportsDirectory);
            // Sort from the oldest to the newest
            var fileInfos = directoryInfo.GetFileSystemInfos()
                .OrderBy(f => f.CreationTime)
                .ToArray();

            // Entries run from oldest to newest, so with 260 entries filesToDelete is 10 and
            // indices 0 to 9 are removed; with 250 or fewer the loop does not run.
            var filesToDelete = fileInfos.Length - FileCountToKeep;
            var currentFileIndex = 0;
            while (filesToDelete > 0)
            {
                SafeEraseFile(fileInfos[currentFileIndex]);
                currentFileIndex++;
                filesToDelete--;
            }
        }

        private static void SafeEraseFile(FileSystemInfo file)
        {
            try
            {
                File.Delete(file.FullName);
            }
            catch (Exception e)
            {
                _logger?.LogError(e.Message, nameof(SafeEraseFile));
            }
        }
    }
}
