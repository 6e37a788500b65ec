using System;
using BaseUtil.Net.Value.Presentation;
using Minoza.Foundation.Storage;

namespace Minoza.Model.File
{
    /// <summary>
    /// Opens and saves data and setup files.
    /// </summary>
    public interface IFileController
    {
        event Action<HardDiskSpaceStatus> HardDiskSpaceStatusChanged;

        event Action UseCacheChanged;

        IValueProperty<string> DataFileSaveName { get; }

        ICompositeNameGenerator SaveNameGenerator { get; }

        IProbeFileServices ProbeFileServices { get; }

        IValueProperty<bool> IsRawCycleNdeFile { get; }

        bool UseCache { get; }

        bool IsDataFileLoaded { get; }

        /// <summary>
        /// .nde when the data is written as an NDE file, .odat otherwise.
        /// </summary>
        string DataFileExtension();

        FilePreviewInfo PreviewFile(string fileName);

        long EstimateFileSize();

        OpenResult LoadData(IStorageLocation source, string fileName, bool resetSetupFileName);

        void SaveData(IStorageLocation destination, string fileName);

        /// <summary>
        /// Returns the path of the written file.
        /// </summary>
        string ExportCScanData(string exportLocation, int dataSourceIndex);

        /// <summary>
        /// Returns the path of the written file.
        /// </summary>
        string ExportBScanData(string exportLocation);

        void ExportRawCycleData(string filePath);

        bool Exists(IStorageLocation destination, string fileName);

        OpenResult LoadSetup(IStorageLocation source, string fileName, bool isResettingToDefaultSetup);

        OpenResult LoadSetup(Tool.Setup setup, string filePath, string fileName, bool isResettingToDefaultSetup);

        /// <summary>
        /// Loads the focal laws of a law file into the group.
        /// </summary>
        OpenResult LoadLawFile(string lawFilePath, uint groupId);

        void SaveSetup(IStorageLocation destination, string fileName, bool saveLastSetupXml);

        OpenResult ResetToDefaultSetupOdat();

        OpenResult ResetToDefaultSetupNde();
    }
}
