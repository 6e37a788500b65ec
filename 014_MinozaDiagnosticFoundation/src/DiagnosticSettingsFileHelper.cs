/*
 * Finds ".diag" files under a folder tree, backs them up, turns diagnostics on in them, and
 * restores the backups. A backup sits next to its file with "_bkp" appended, e.g. "App.diag"
 * becomes "App.diag_bkp". Backup returns original-to-backup pairs that Restore accepts, and
 * EnumerateBackupedFiles rebuilds the same kind of pairs from the files on disk.
 * ActivateDiagnostic rewrites each file so that only the master assembly's file enables logger,
 * XML and performance output.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Minoza.DiagnosticFoundation
{
    public static class DiagnosticSettingsFileHelper
    {
        private const string BackupPostFix = "_bkp";

        public static IEnumerable<string> EnumerateFiles(string rootPath)
        {
            return Directory.EnumerateFiles(rootPath, $"*{DiagnosticSettings.FileExtension}", SearchOption.AllDirectories);
        }

        public static IEnumerable<KeyValuePair<string, string>> EnumerateBackupedFiles(string rootPath)
        {
            // The original path is rebuilt by removing "_bkp" from the backup path, e.g.
            // "App.diag_bkp" gives "App.diag".
            var backupPaths = Directory.EnumerateFiles(rootPath, $"*{DiagnosticSettings.FileExtension}{BackupPostFix}", SearchOption.AllDirectories);
            foreach (var backupPath in backupPaths)
                yield return new KeyValuePair<string, string>(backupPath.Replace(BackupPostFix, ""), backupPath);
        }

        public static IReadOnlyDictionary<string, string> Backup(IEnumerable<string> filePaths)
        {
            var dictionary = new Dictionary<string, string>();
            // Null input gives an empty dictionary. Files that don't exist are skipped rather than
            // recorded.
            if (filePaths == null)
                return dictionary;
            string backupPath;
            foreach (var filePath in filePaths)
                if (TryBackup(filePath, out backupPath))
                    dictionary.Add(filePath, backupPath);
            return dictionary;
        }

        public static void Restore(IEnumerable<KeyValuePair<string, string>> backupedFilePaths)
        {
            if (backupedFilePaths == null)
                return;
            foreach (var backupedFilePath in backupedFilePaths)
                Restore(backupedFilePath.Key, backupedFilePath.Value);
        }

        public static void ActivateDiagnostic(IEnumerable<string> filePaths, string masterAssemblyName)
        {
            foreach (var filePath in filePaths)
            {
                // This is a case-sensitive compare of the bare file name: "C:/bin/App.diag"
                // matches master "App" but not "app".
                var isMasterAssembly = Path.GetFileNameWithoutExtension(filePath).Equals(masterAssemblyName);
                ActivateDiagnostic(filePath, isMasterAssembly);
            }
        }

        private static bool TryBackup(string filePath, out string backupedFilePath)
        {
            if (File.Exists(filePath))
            {
                backupedFilePath = $"{filePath}{BackupPostFix}";
                // Overwrites any earlier backup of the same file.
                File.Copy(filePath, backupedFilePath, true);
            }
            else
                backupedFilePath = null;
            return backupedFilePath != null;
        }

        private static void Restore(string originalFilePath, string backupedFilePath)
        {
            // The original is overwritten and the backup deleted. A missing backup is ignored.
            if (File.Exists(backupedFilePath))
            {
                File.Copy(backupedFilePath, originalFilePath, true);
                File.Delete(backupedFilePath);
            }
        }

        private static void ActivateDiagnostic(string filePath, bool isMasterAssembly)
        {
            // A file with Diagnostic off loads as defaults, so the saved file gets the default
            // running-directory paths.
            var diagnosticSettings = DiagnosticSettings.LoadOrDefault(filePath);
            diagnosticSettings.Diagnostic = true;
            diagnosticSettings.LoggerOutput = isMasterAssembly;
            diagnosticSettings.XmlOutput = isMasterAssembly;
            diagnosticSettings.PerformanceMonitor = isMasterAssembly;
            DiagnosticSettings.Save(filePath, diagnosticSettings);
        }
    }
}
