using System;
using System.IO;
using Minoza.Foundation.Storage;

namespace Minoza.FileAccess
{
    /// <summary>
    /// Cette classe est utilisé pour le "auto naming".
    /// On génère un nouveau chemin de fichier de donnée aléatoire.
    /// </summary>
    internal static class AutoNamingFile
    {
        /// <summary>
        /// Builds a fresh, randomly named temporary data file path; when the storage location or
        /// its path is null the file goes to the system temp folder instead.
        /// </summary>
        public static string GetWorkingFileFullPath(IStorageLocation storageLocation, bool useNde)
        {
            var directory = storageLocation?.FullPath;

            if (directory == null)
                directory = Path.GetTempPath();

            return Path.Combine(directory, GetWorkingFileName(useNde));
        }

        private static string GetWorkingFileName(bool useNde)
        {
            string fileName = Path.GetRandomFileName();
            // Path.GetRandomFileName returns a name like "abcd1234.xyz"; the random extension is
            // cut so only the temporary data extension remains.
            if (Path.HasExtension(fileName))
                fileName = fileName.Remove(fileName.IndexOf('.'));

            if (!useNde)
                fileName += ".odat_temp";
            else
                fileName += ".nde_temp";

            return fileName;
        }
    }
}
