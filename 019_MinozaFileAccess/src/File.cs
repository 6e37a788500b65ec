/*
 * Decides how setup and data files are opened and read, and remembers which setup was last used in
 * each storage directory. The file format comes either from the extension or from an HDF5 content
 * probe, and X3File then opens the file to read the setup or the preview. Preview reads go through
 * one static lock and are turned into a FilePreviewInfo, using a string label for the module. The
 * path of the last or temporary setup is written as XML into LastSetup.xml or TemporarySetup.xml
 * by SaveSetupInformation and read back by TryGetSetupPath. Helpers delete files, logging errors
 * instead of throwing, and test legacy extensions.
 */
using Minoza.FileAccess.Diagnostic;
using Minoza.FileAccess.X3File;
using Minoza.Model.File;
using Minoza.Model.Tool;
using Minoza.Model.Version;
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Minoza.DataLayerToolbox.Extension;
using Minoza.Foundation.Storage;
using Minoza.Model;
using JunkyParser.Xml;
using X3FileType = Minoza.FileAccess.X3File.FileType;

namespace Minoza.FileAccess
{
    public static class File
    {
        /// <summary>
        /// Static readonly fields are initialized in textual order, so this must stay above
        /// DefaultSetupPath, which combines it with the constant DefaultSetupName.
        /// </summary>
        private static readonly string ExecutingAssemblyDirectory = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
        private static readonly string DefaultSetupPath = Path.Combine(ExecutingAssemblyDirectory, DefaultSetupName);

        private const string LastSetupInformationFileName = "LastSetup.xml";
        private const string TemporarySetupInformationFileName = "TemporarySetup.xml";
        public const string DefaultSetupName = "Default.oset";

        /// <summary>
        /// Extension is lowercased, so "Scan.NDE" gives ".nde" and maps to Hdf5. Only ".nde" and
        /// ".nde_temp" give Hdf5, and any other extension, or none, gives ExtensibleFile. A null
        /// path makes GetExtension return null, and ToLower then throws.
        /// </summary>
        internal static X3FileType FileTypeToUseAccordingToExtension(string path)
        {
            string extension = Path.GetExtension(path).ToLower();

            if (extension == ".oset")
                return X3FileType.ExtensibleFile;

            if (extension == ".nde")
                return X3FileType.Hdf5;

            if (extension == ".odat_temp")
                return X3FileType.ExtensibleFile;

            if (extension == ".nde_temp")
                return X3FileType.Hdf5;

            return X3FileType.ExtensibleFile;
        }

        /// <summary>
        /// Return the Setup associated with the file.
        /// </summary>
        /// <param name="filename"></param>
        /// <returns></returns>
        public static Setup ReadSetup(string filename)
        {
            // The flag is discarded; callers that need it use the overload with the out parameter.
            bool areSetupSectionsPresent;

            return ReadSetup(filename, out areSetupSectionsPresent);
        }

        //Caller of this method wants specifically to know if the file has Business&Model setup section.
        public static Setup ReadSetup(string filename, out bool areSetupSectionsPresent)
        {
            return ReadSetup(filename, out _, out _, out areSetupSectionsPresent);
        }

        public static Setup ReadSetup(string filename, out List<string> businessConversions,
            out List<string> modelConversions, out bool areSetupSectionsPresent)
        {
            // The format comes from probing the content with IsValidHdf5, not from the extension,
            // so an HDF5 file is read as Hdf5 whatever its name.
            ReadSetup(filename, X3FilePreview.IsValidHdf5(filename) ? X3FileType.Hdf5 : X3FileType.ExtensibleFile
                 , out businessConversions, out modelConversions, out areSetupSectionsPresent, out var setup);

            return setup;
        }

        /// <summary>
        /// Returns an opened X3File that the caller owns and must dispose. The file is opened with
        /// FileShare.None, so other opens are blocked until then. Returns null when the open fails.
        /// </summary>
        public static X3File.X3File GetX3File(string fileName)
        {
            if (OpenFile(fileName, X3FilePreview.IsValidHdf5(fileName) ? X3FileType.Hdf5 : X3FileType.ExtensibleFile, out X3File.X3File x3File))
                return x3File;

            return null;
        }

        /// <summary>
        /// On a failed open the instance is disposed here, so the caller gets null and no
        /// half-opened object to clean up.
        /// </summary>
        private static bool OpenFile(string fileName, X3FileType fileType, out X3File.X3File x3File)
        {
            X3File.X3File f = new X3File.X3File(fileType, DebugOptions.FileOptionNDENextVersion);

            if (f.OpenExisting(fileName, true, FileMode.Open, FileShare.None))
            {
                x3File = f;
                return true;
            }

            f.Dispose();
            x3File = null;

            return false;
        }

        /// <summary>
        /// The using block disposes the file after reading. On a failed open, setup is an empty
        /// Setup built from four nulls and the flag is false, so public callers never get a null
        /// setup, but both conversion lists are null.
        /// </summary>
        private static void ReadSetup(string filename, X3FileType fileType, out List<string> businessConversions, out List<string> modelConversions, out bool areSetupSectionsPresent, out Setup setup)
        {
            using (var x3File = new X3File.X3File(fileType, DebugOptions.FileOptionNDENextVersion))
            {
                if (x3File.OpenExisting(filename, true, FileMode.Open, FileShare.None))
                {
                    setup = x3File.ReadSetup(out businessConversions, out modelConversions);
                    areSetupSectionsPresent = x3File.HasModelAndBusinessSetup;
                    return;
                }

                businessConversions = null;
                modelConversions = null;
                areSetupSectionsPresent = false;

                setup = new Setup(null, null, null, null);
            }
        }

        /// <summary>
        /// Default file that is present in the bin folder
        /// </summary>
        public static string GetDefaultSetupPath()
        {
            return DefaultSetupPath;
        }

        /// <summary>
        /// Together with the temporary variant, this gives one info file per storage directory for
        /// each location type; SaveSetupInformation writes to the same names.
        /// </summary>
        public static string GetLastSetupInformationFilePath(string storageLocationFullPath)
        {
            return Path.Combine(storageLocationFullPath, LastSetupInformationFileName);
        }

        public static string GetTemporarySetupInformationFilePath(string storageLocationFullPath)
        {
            return Path.Combine(storageLocationFullPath, TemporarySetupInformationFileName);
        }
 
        /// <summary>
        /// Returns true only when the info file exists, parses, and names a setup file that exists.
        /// setupPath can be non-null while the result is false, when the named setup is missing. A
        /// parse failure is logged and the info file is deleted, so later calls return false at the
        /// first existence check.
        /// </summary>
        public static bool TryGetSetupPath(string storageLocationFullPath, bool isTemporarySetup, out string setupPath)
        {
            setupPath = null;
            var setupInformationPath = isTemporarySetup ? GetTemporarySetupInformationFilePath(storageLocationFullPath) : GetLastSetupInformationFilePath(storageLocationFullPath);

            if (!System.IO.File.Exists(setupInformationPath))
                return false;

            try
            {
                setupPath = DeserializeSetupInformation(setupInformationPath);

                if (!System.IO.File.Exists(setupPath))
                    return false;

                return true;
            }
            catch (Exception e)
            {
                DiagnosticSingleton.LogError(
                    "En error occurred while trying to deserialize last setup information." +
                    "An attempt to delete this file will be done." +
                    "The error is : " + e.Message, e);

                TryDeleteFile(setupInformationPath);
            }

            return false;
        }

        /// <summary>
        /// Exceptions from Exists or Delete are logged and swallowed. A null path, or a path that
        /// does not exist, does nothing.
        /// </summary>
        public static void TryDeleteFile(string filePath)
        {
            try
            {
                if(filePath == null)
                    return;

                if (System.IO.File.Exists(filePath))
                    System.IO.File.Delete(filePath);
            }
            catch (Exception e)
            {
                DiagnosticSingleton.LogError("An error occur while attempting to delete file. The error message is : " + e.Message, e);
            }           
        }

        /// <summary>
        /// True for names ending in ".ops", ".ous" or ".opd", matched only on the suffix of the
        /// given string.
        /// </summary>
        public static bool ContainsLegacySetup(string setupName)
        {
            return IsLegacySetupFile(setupName) || IsLegacyDataFile(setupName);
        }

        public static bool IsLegacySetupFile(string fileName)
        {
            return fileName.EndsWithIgnoreCase(".ops")
                   || fileName.EndsWithIgnoreCase(".ous");
        }

        public static bool IsLegacyDataFile(string fileName)
        {
            return fileName.EndsWithIgnoreCase(".opd");
        }

        public static bool IsFreedomDataFile(string fileName)
        {
            return fileName.EndsWithIgnoreCase(".odat");
        }

        /// <summary>
        /// Accepts only drive-letter roots that end with a backslash. "C:\data\a.oset" gives root
        /// "C:\" and true. "C:data" gives root "C:" and false. "\data" gives root "\" with no colon
        /// and false. A UNC path such as "\\srv\share\x" gives root "\\srv\share" and false.
        /// </summary>
        public static bool IsPathFullyQualified(string fileName)
        {
            if (!Path.IsPathRooted(fileName))
                return false;

            var root = Path.GetPathRoot(fileName);

            if(!root.EndsWith(@"\"))
                return false;

            if (!root.Contains(":"))
                return false;

            if (string.IsNullOrEmpty(root) || !char.IsLetter(root[0]))
                return false;
            
            return true;
        }

        internal static void SaveSetupInformation(string storageLocationFullPath, string setupFilePath, string locationType)
        {
            try
            {
                // Only a locationType equal to the name of LocationTypes.Temporary selects
                // TemporarySetup.xml; any other string, null included, writes LastSetup.xml.
                // Errors are logged, not thrown.
                var lastSetupinformationFilePath = locationType == nameof(LocationTypes.Temporary)
                    ? Path.Combine(storageLocationFullPath, TemporarySetupInformationFileName)
                    : Path.Combine(storageLocationFullPath, LastSetupInformationFileName);

                LastSetupInformation lastSetupInformation = new LastSetupInformation {SetupPath = setupFilePath};
                Parser.Save(lastSetupinformationFilePath, lastSetupInformation);
            }
            catch(Exception e)
            {
                DiagnosticSingleton.LogError("An exception occurred while trying to save last setup information. The error is : " + e.Message + ". ", e);
            }
        }

        /// <summary>
        /// Does nothing when the location or its path is null. EnumerateFiles lists only top-level
        /// files, and each matching file is deleted through TryDeleteFile, so one failed delete
        /// does not stop the loop. An exception from the enumeration itself is not caught here.
        /// </summary>
        internal static void TryDeleteAllTemporaryDataFile(IStorageLocation storageLocation)
        {
            string directoryFullPath = storageLocation?.FullPath;

            if (directoryFullPath == null)
                return;

            foreach (string filePath in Directory.EnumerateFiles(directoryFullPath))
            {
                if (Minoza.Model.File.FileExtensions.IsTemporaryDataFile(Path.GetExtension(filePath)))
                    TryDeleteFile(filePath);
            }
        }

        /// <summary>
        /// The XML payload of the info files: a single setup path.
        /// </summary>
        public class LastSetupInformation
        {
            public string SetupPath { get; set; }
        }

        /// <summary>
        /// Parse exceptions propagate to the caller; TryGetSetupPath catches them and deletes the
        /// file.
        /// </summary>
        internal static string DeserializeSetupInformation(string setupInformationPath)
        {
            return Parser.Parse<LastSetupInformation>(setupInformationPath).SetupPath;
        }

        /// <summary>
        /// Serializes every preview read made through GetFileX3Preview, so only one thread reads a
        /// preview at a time.
        /// </summary>
        private static readonly object _lockReadPreview = new object();

        private static bool GetFileX3Preview(string fullPath, out X3Preview x3Preview)
        {
            lock (_lockReadPreview)
            {
                return X3FilePreview.GetPreview(fullPath, out x3Preview);
            }
        }

        /// <summary>
        /// Get information from the preview section of OData file.
        /// Thpe returned value should neve be null.
        /// </summary>
        /// <param name="fullPath">Absolute path to file</param>
        /// <returns></returns>
        public static FilePreviewInfo GetFilePreviewInfo(string fullPath)
        {
            // Never returns null: a failed read or a null preview gives an empty FilePreviewInfo.
            // Size is read from FileInfo after the lock is released.
            if (!GetFileX3Preview(fullPath, out var preview) || preview == null)
                return new FilePreviewInfo();

            // A module string that does not match a ModuleType name gives default(ModuleType),
            // which the switch below turns into "" unless that default is one of the listed cases.
            if (!Enum.TryParse(preview.Module, out ModuleType x3ModuleType))
                x3ModuleType = default(ModuleType);

            return new FilePreviewInfo
            {
                FileName = Path.GetFileName(fullPath),
                SaveDateTime = preview.SaveDateTime,
                Version = preview.Version,
                Module = ConvertFreedomModuleTypeToString(x3ModuleType),
                Notes = preview.Notes,
                Header = preview.Header,
                ChannelQuantity = preview.ChannelQuantity,
                Latitude = preview.Latitude,
                Longitude = preview.Longitude,
                Size = new FileInfo(fullPath).Length
            };
        }

        /// <summary>
        /// Convert modultype to a string in the old fashion.
        /// This method should no chance to be in the X3File namespace. It is a presenter functionality.
        /// </summary>
        /// <param name="moduleType"></param>
        /// <returns></returns>
        private static string ConvertFreedomModuleTypeToString(ModuleType moduleType)
        {
            // Any value without a case returns an empty string rather than throwing.
            switch (moduleType)
            {
                case ModuleType.Freedom_32x128:
                    return "OMNIX3-PA32128PR";
                case ModuleType.Freedom_16x64:
                    return "OMNIX3-PA1664PR";
                case ModuleType.Freedom_16x128:
                    return "OMNIX3-PA16128PR";
                case ModuleType.Freedom_32x64:
                    return "OMNIX3-PA3264PR";
                case ModuleType.Freedom_64x128:
                    return "OMNIX3-PA64-128PR";
                case ModuleType.Orion_16x64:
                    return "OMNIX4-PA16-64PR";
                case ModuleType.Orion_16x128:
                    return "OMNIX4-PA16-128PR";
                case ModuleType.Orion_32x64:
                    return "OMNIX4-PA32-64PR";
                case ModuleType.Orion_32x128:
                    return "OMNIX4-PA32-128PR";
                case ModuleType.Orion_64x128:
                    return "OMNIX4-PA64-128PR";
                case ModuleType.Freedom_UT:
                    return "UT";
                default:
                    return "";
            }
        }
    }
}
