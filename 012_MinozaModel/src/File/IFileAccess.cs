/*
 * Gathers the model's file operations: file preview, loading and saving setups and data, law
 * files, size estimates, C-scan, B-scan and raw-cycle export, and new stream creation. It is
 * IDisposable, so its owner releases it when finished with it.
 */
using Minoza.DataComponent;
using Minoza.Foundation.Storage;
using Minoza.Model.File.Export;
using Minoza.Model.Setup;
using Minoza.Model.Tool;
using Minoza.BusinessCore.Setup;
using System;

namespace Minoza.Model.File
{
    public interface IFileAccess : IDisposable
    {
        FilePreviewInfo PreviewFile(String fullPath);
        IRawCycleFile RawCycleFile { get; }
        OpenResult LoadSetup(IStorageLocation source, String fileName, Boolean isResettingToDefaultSetup);
        /// <summary>
        /// This overload takes a Tool.Setup object plus its path and file name instead of a storage
        /// location.
        /// </summary>
        OpenResult LoadSetup(Tool.Setup setup, String filePath, String fileName, Boolean isResettingToDefaultSetup);
        void SaveSetup(IStorageLocation destination, String fileName, Boolean saveLastSetupXml);
        OpenResult LoadData(IStorageLocation source, String fileName);
        OpenResult LoadLawFile(String lawFilePath, UInt32 groupId);
        void SaveData(IStorageLocation destination, String fileName);
        Int64 EstimateFileSize();
        Tuple<ModelSetup, BusinessSetup> ReadSetup(String filePath);
        void ExportCScanData(ExportCScanDataSettings settings);
        void ExportBScanData(ExportBScanDataSettings settings);
        void ExportRawCycleData(String filePath);
        String DefaultSetupPath { get; }
        Boolean CreateNewStream(Boolean forceNewFile);
        String CurrentFileName { get; }
        /// <summary>
        /// CanSeek and IsLoadingSetup are delegates, so a caller invokes them each time to get the
        /// current answer rather than reading a stored flag.
        /// </summary>
        Func<Boolean> CanSeek { get; }
        Func<Boolean> IsLoadingSetup { get; }
        Boolean IsRawCycleNdeFile { get; }
        Boolean UseNde { get; set; }
        event EventHandler RawCycleNdeChanged;

        IExportDataController CreateExportDataController(UltrasoundTechnology.IGroups groups);
    }
}
