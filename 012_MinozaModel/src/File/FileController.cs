/*
 * FileController fronts a single delegated IFileAccess. It checks business-state rules and
 * arguments, forwards load, save, export and setup calls to that access, then updates display file
 * names, setup-change flags and application sequence flags based on the results.
 * SetDelegatedFileAccess must run once before most operations; until then ValidateFileAccess
 * throws and UseNde does nothing. IsRawCycleNdeFile mirrors the delegated access through its
 * RawCycleNdeChanged event and selects the data file extension. After data and setup saves, free
 * disk space is checked against a 1 GB threshold, and HardDiskSpaceStatusChanged reports Critical
 * when space is below it.
 */
using JetBrains.Annotations;
using Minoza.Foundation.Storage;
using Minoza.Model.Display;
using Minoza.Model.Diagnostic;
using Minoza.Model.File.Export;
using Minoza.Model.Tool;
using Minoza.Model.UltrasoundTechnology;
using System;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using BaseUtil.Net.Extensions;
using BaseUtil.Net.Utilities;
using BaseUtil.Net.Value.Presentation;
using Minoza.BusinessCore.FiniteStateMachine;
using Minoza.Model.Validation;
using State = Minoza.Model.State;

namespace Minoza.Model.File
{
    public sealed class FileController : IInternalFileController
    {
        /// <summary>
        /// Threshold in bytes (1,073,741,824), compared against free space in IsDiskIsRunningLow.
        /// </summary>
        private const long WarningSpaceSize = (long)1024 * 1024 * 1024; // 1 GB

        /// <summary>
        /// Not readonly because UpdateDependencies can replace it, together with _groups and
        /// _acquisitionController, after construction.
        /// </summary>
        private IInternalDisplaySettings _displaySettings;
        private IGroups _groups;
        private readonly ApplicationSequencesHelper _applicationSequencesHelper;
        private readonly CompositeNameGenerator _saveNameGenerator;
        private readonly ValueProperty<string> _dataFileSaveName;
        private readonly ValueProperty<bool> _isRawCycleNdeFile;
        private readonly IBusinessStateMachine _businessStateMachine;

        private IAcquisitionController _acquisitionController;

        public event Action<HardDiskSpaceStatus> HardDiskSpaceStatusChanged;

        public IValueProperty<string> DataFileSaveName => _dataFileSaveName;

        public ICompositeNameGenerator SaveNameGenerator => _saveNameGenerator;

        public IProbeFileServices ProbeFileServices { get; }

        public IValueProperty<bool> IsRawCycleNdeFile => _isRawCycleNdeFile;

        /// <summary>
        /// Reports false both when no delegated access has been set and when it has no raw cycle
        /// file.
        /// </summary>
        public bool UseCache => DelegatedFileAccess?.RawCycleFile?.UseCache ?? false;

        public bool IsDataFileLoaded
        {
            get { return _businessStateMachine.BusinessCore.RawCycleFile != null; }
        }

        /// <summary>
        /// Handlers attach to whichever raw cycle file is current when they are added or removed.
        /// If there is none at that moment, the add or remove is silently ignored.
        /// </summary>
        public event Action UseCacheChanged
        {
            add
            {
                if (DelegatedFileAccess?.RawCycleFile == null)
                    return;

                DelegatedFileAccess.RawCycleFile.UseCacheChanged += value;
            }

            remove
            {
                if (DelegatedFileAccess?.RawCycleFile == null)
                    return;

                DelegatedFileAccess.RawCycleFile.UseCacheChanged -= value;
            }
        }

        /// <summary>
        /// Assigned only through SetDelegatedFileAccess, which refuses a second assignment.
        /// </summary>
        internal IFileAccess DelegatedFileAccess { get; private set; }

        /// <summary>
        /// Write-only switch that forwards the NDE mode to the delegated access. Before that access
        /// is set, assignments are dropped without error.
        /// </summary>
        private bool UseNde
        {
            set
            {
                if (DelegatedFileAccess != null)
                    DelegatedFileAccess.UseNde = value;
            }
        }

        /// <summary>
        /// Only displaySettings, groups and applicationSequencesHelper are null-checked. The data
        /// file save name starts as "File Name", and IsRawCycleNdeFile starts false until a
        /// delegated access supplies its value.
        /// </summary>
        public FileController([NotNull] IInternalDisplaySettings displaySettings, IAcquisitionController acquisitionController, [NotNull] IGroups groups, IProbeFileServices probeFileServices, [NotNull] ApplicationSequencesHelper applicationSequencesHelper, IBusinessStateMachine businessStateMachine)
        {
            displaySettings.ThrowIfNull("displaySettings");
            groups.ThrowIfNull("groups");
            applicationSequencesHelper.ThrowIfNull("applicationSequencesHelper");

            _displaySettings = displaySettings;
            _acquisitionController = acquisitionController;
            _groups = groups;
            _applicationSequencesHelper = applicationSequencesHelper;
            _businessStateMachine = businessStateMachine;

            _dataFileSaveName = PropertyBuilderPool.Instance.GetLocalValuePropertyBuilderInstance<string>(DiagnosticSingleton.HandlePropertyLogging).SetValue("File Name").BuildResult("DataFileSaveName_Property");
            _saveNameGenerator = new CompositeNameGenerator();
            ProbeFileServices = probeFileServices;
            _isRawCycleNdeFile = InitializeIsRawCycleFile();
        }

        /// <summary>
        /// Releases both owned properties and detaches the handler that SetDelegatedFileAccess
        /// registered.
        /// </summary>
        public void Dispose()
        {
            _dataFileSaveName.Dispose();
            _isRawCycleNdeFile?.Dispose();

            DelegatedFileAccess.RawCycleNdeChanged -= OnRawCycleNdeChanged;
        }

        /// <summary>
        /// Replaces collaborators without null checks. Later calls (exports, display updates,
        /// acquisition pause) use the new instances.
        /// </summary>
        public void UpdateDependencies(IInternalDisplaySettings displaySettings, IAcquisitionController acquisitionController, IGroups groups)
        {
            _displaySettings = displaySettings;
            _acquisitionController = acquisitionController;
            _groups = groups;
        }

        /// <summary>
        /// One-time injection: a null argument or a second call throws.
        /// </summary>
        internal void SetDelegatedFileAccess(IFileAccess delegatedFileAccess, [CallerMemberName] string callerMemberName = "")
        {
            delegatedFileAccess.ThrowIfNull("delegatedFileAccess");

            if (DelegatedFileAccess != null)
                throw new InvalidOperationException("It is not possible to assign an instance of delegated file access twice.");

            DelegatedFileAccess = delegatedFileAccess;
            // Seeds the property with the current value before subscribing, so it is correct
            // immediately and stays in sync through OnRawCycleNdeChanged.
            _isRawCycleNdeFile.SetValue(DelegatedFileAccess.IsRawCycleNdeFile);

            DelegatedFileAccess.RawCycleNdeChanged += OnRawCycleNdeChanged;
        }

        private static ValueProperty<bool> InitializeIsRawCycleFile()
        {
            return PropertyBuilderPool.Instance.GetLocalValuePropertyBuilderInstance<bool>(DiagnosticSingleton.HandlePropertyLogging)
                .SetValue(false)
                .BuildResult("IsRawCycleNdeFile_Property");
        }

        /// <summary>
        /// The extension follows the current NDE flag: true gives ".nde", false gives ".odat".
        /// </summary>
        public string DataFileExtension()
        {
            return IsRawCycleNdeFile.Value
                ? ".nde"
                : ".odat";
        }

        public FilePreviewInfo PreviewFile(string fileName)
        {
            fileName.ThrowIfNull("fileName");

            ValidateFileAccess();

            return DelegatedFileAccess.PreviewFile(fileName);
        }

        /// <summary>
        /// Returns 0 when no delegated access is set, instead of throwing like the other
        /// operations.
        /// </summary>
        public long EstimateFileSize()
        {
            return DelegatedFileAccess?.EstimateFileSize() ?? 0;
        }

        /// <summary>
        /// The business-state check runs before the argument checks, so in a wrong state an invalid
        /// call throws InvalidOperationException rather than a null-argument error.
        /// </summary>
        public OpenResult LoadData(IStorageLocation source, string fileName, bool resetSetupFileName)
        {
            ValidateStateData();
            fileName.ThrowIfNull("fileName");
            source.ThrowIfNull("source");
            ValidateFileAccess();

            // This flag is raised only for the duration of the delegated load. Afterwards,
            // FileWasLoadedButNotPlayedBackYet is set whatever the outcome.
            _applicationSequencesHelper.LoadingDataFile = true;

            var openResult = DelegatedFileAccess.LoadData(source, fileName);
            // Two levels of result: without AnyValidation the setup-change flag is cleared. The
            // displayed data file name changes only if the Validation list is also empty.
            if (!openResult.AnyValidation)
            {
                _displaySettings.SetIsSetupChange(false);
                if (!openResult.Validation.Any())
                {
                    _displaySettings.DisplayFileName.SetDataFileName(DelegatedFileAccess.CurrentFileName);
                    _displaySettings.DisplayFileName.DisplayDataFileName();
                    if (resetSetupFileName)
                        _displaySettings.DisplayFileName.ResetSetupFileName();
                }
            }

            _applicationSequencesHelper.LoadingDataFile = false;
            _applicationSequencesHelper.FileWasLoadedButNotPlayedBackYet = true;

            return openResult;
        }

        public void SaveData(IStorageLocation destination, string fileName)
        {
            ValidateStateData();
            fileName.ThrowIfNull("fileName");
            destination.ThrowIfNull("destination");
            ValidateFileAccess();

            // State and arguments are checked above, then the save is delegated. The shown name
            // comes from the access's CurrentFileName rather than the fileName argument.
            DelegatedFileAccess.SaveData(destination, fileName);

            _displaySettings.DisplayFileName.SetDataFileName(DelegatedFileAccess.CurrentFileName);
            _displaySettings.DisplayFileName.DisplayDataFileName();

            // Checked after every successful save, so a save that pushes free space under 1 GB
            // raises Critical immediately.
            if (IsDiskIsRunningLow())
                HardDiskSpaceStatusChanged?.Invoke(HardDiskSpaceStatus.Critical);

        }

        /// <summary>
        /// A fresh export controller is built per call, and the header is written before the data.
        /// The C-scan name uses the generator prefix, while the B-scan export below uses
        /// DataFileSaveName.
        /// </summary>
        public string ExportCScanData(string exportLocation, int dataSourceIndex)
        {
            ValidateStateData();
            ValidateFileAccess();

            var exportDataController = DelegatedFileAccess.CreateExportDataController(_groups);
            var exportDataSettings = exportDataController.CreateExportCScanDataSettings(exportLocation, SaveNameGenerator.Prefix.Value, _displaySettings.SaveDateTime, GetAmplitudeMultiplier(), dataSourceIndex);

            exportDataController.WriteExportCScanHeader(exportDataSettings);
            exportDataController.ExportCScanData(exportDataSettings);

            return exportDataSettings.FilePath;
        }

        public string ExportBScanData(string exportLocation)
        {
            ValidateStateData();
            ValidateFileAccess();

            var exportDataController = DelegatedFileAccess.CreateExportDataController(_groups);
            var exportDataSettings = exportDataController.CreateExportBScanDataSettings(exportLocation, DataFileSaveName.Value, _displaySettings.SaveDateTime, GetAmplitudeMultiplier());

            exportDataController.WriteExportBScanHeader(exportDataSettings);
            exportDataController.ExportBScanData(exportDataSettings);

            return exportDataSettings.FilePath;
        }

        public void ExportRawCycleData(string filePath)
        {
            ValidateStateData();
            ValidateFileAccess();

            DelegatedFileAccess.ExportRawCycleData(filePath);
        }

        /// <summary>
        /// No state or access checks. A null destination simply yields false.
        /// </summary>
        public bool Exists(IStorageLocation destination, string fileName)
        {
            if (destination == null)
                return false;

            return System.IO.File.Exists(Path.Combine(destination.FullPath, fileName));
        }
        
        /// <summary>
        /// Forwards with a null setup object, so the file access loads from the combined path and
        /// name.
        /// </summary>
        public OpenResult LoadSetup(IStorageLocation source, string fileName, bool isResettingToDefaultSetup)
        {
            return LoadSetup(null, source.FullPath, fileName, isResettingToDefaultSetup);
        }

        public OpenResult LoadSetup(Tool.Setup setup, string filePath, string fileName, bool isResettingToDefaultSetup)
        {
            // Outside a default-setup reset, this is set before the state check, so a rejected call
            // still leaves the file access in NDE mode. A reset keeps the mode its caller chose.
            if (!isResettingToDefaultSetup)
                UseNde = true;
            // Setup loads are accepted in Setup, Analysis and Acquisition states.
            ValidateStateSetup();
            fileName.ThrowIfNull("fileName");
            ValidateFileAccess();

            var openResult = DelegatedFileAccess.LoadSetup(setup, filePath, fileName, isResettingToDefaultSetup);
            // Same result handling as LoadData. On full success, the setup file name shown is
            // CurrentFileName from the access.
            if (!openResult.AnyValidation)
            {
                _displaySettings.SetIsSetupChange(false);
                if (!openResult.Validation.Any())
                {
                    _displaySettings.DisplayFileName.SetSetupFileName(DelegatedFileAccess.CurrentFileName);
                    _displaySettings.DisplayFileName.DisplaySetupName();
                }
            }

            // Set whatever the load outcome, including when validation messages are returned.
            _applicationSequencesHelper.FirstTransitionToScanPlan = true;

            return openResult;
        }

        /// <summary>
        /// Has no business-state check, only the access check.
        /// </summary>
        public OpenResult LoadLawFile(string lawFilePath, uint groupId)
        {
            ValidateFileAccess();
            return DelegatedFileAccess.LoadLawFile(lawFilePath, groupId);
        }

        /// <summary>
        /// No state check here. The stored setup name is the fileName argument as given, and the
        /// setup-change flag is cleared unconditionally after the save.
        /// </summary>
        public void SaveSetup(IStorageLocation destination, string fileName, bool saveLastSetupXml)
        {
            fileName.ThrowIfNull("fileName");
            destination.ThrowIfNull("destination");
            ValidateFileAccess();

            DelegatedFileAccess.SaveSetup(destination, fileName, saveLastSetupXml);

            _displaySettings.SetIsSetupChange(false);
            _displaySettings.DisplayFileName.SetSetupFileName(fileName);

            if (IsDiskIsRunningLow())
                HardDiskSpaceStatusChanged?.Invoke(HardDiskSpaceStatus.Critical);
        }

        /// <summary>
        /// The mode is set before the reset. LoadSetup then keeps it, because the reset passes
        /// isResettingToDefaultSetup as true.
        /// </summary>
        public OpenResult ResetToDefaultSetupOdat()
        {
            UseNde = false;
            return ResetToDefaultSetup();
        }

        public OpenResult ResetToDefaultSetupNde()
        {
            UseNde = true;
            return ResetToDefaultSetup();
        }

        /// <summary>
        /// Forces NDE mode. The setup name is redisplayed only when the access reports that a
        /// stream was created.
        /// </summary>
        public void CreateNewStream(bool forceNewFile)
        {
            UseNde = true;
            if (DelegatedFileAccess.CreateNewStream(forceNewFile))
                _displaySettings.DisplayFileName.DisplaySetupName();
        }

        /// <summary>
        /// Integer truncation of the percentage: 100 gives 1, 250 gives 2, and 80 gives 0.
        /// </summary>
        private int GetAmplitudeMultiplier()
        {
            return (int)(_displaySettings.PercentageMode.Value / 100.0);
        }

        /// <summary>
        /// Acquisition is paused before the state check, so the pause takes effect even if the
        /// state check then throws.
        /// </summary>
        private OpenResult ResetToDefaultSetup()
        {
            _acquisitionController.PauseAcquisition();
            ValidateStateSetup();

            var defaultSetupFileName = Path.GetFileName(DelegatedFileAccess.DefaultSetupPath);
            var storageLocation = GetDefaultSetupStorageLocation();
            var openResult = LoadSetup(storageLocation, defaultSetupFileName, true);
            // Adjustment entries from the default load are discarded, so callers never see them.
            openResult.Adjustment.Clear();

            // Display settings are reset even when validation failed. Only the setup-change flag
            // below depends on a clean result.
            _displaySettings.ResetToDefaultSetup();

            if (openResult.AnyValidation)
                return openResult;

            _displaySettings.SetIsSetupChange(false);

            return openResult;
        }

        private void OnRawCycleNdeChanged(object sender, EventArgs args)
        {
            _isRawCycleNdeFile.Value = DelegatedFileAccess.IsRawCycleNdeFile;
        }

        private void ValidateFileAccess()
        {
            if (DelegatedFileAccess == null)
                throw new InvalidOperationException("FileAccess handler must be initialized first.");
        }

        /// <summary>
        /// Splits DefaultSetupPath into device root, directory and file. For example,
        /// "C:\Setups\Default.xml" gives device "C:\", directory "Setups\" and file "Default.xml",
        /// returned as a read-only file location.
        /// </summary>
        private IStorageLocation GetDefaultSetupStorageLocation()
        {
            var rootedPath = DelegatedFileAccess.DefaultSetupPath;
            // A relative path has no root to build a StorageDevice from, so it is rejected.
            if (!Path.IsPathRooted(rootedPath))
                throw new ArgumentException("The provided path has to be rooted.");

            var pathRoot = Path.GetPathRoot(rootedPath);
            var storageDevice = new StorageDevice(pathRoot);
            rootedPath = rootedPath.Remove(0, pathRoot.Length);

            var fileName = Path.GetFileName(rootedPath);
            rootedPath = rootedPath.Remove(rootedPath.IndexOf(fileName));

            return new StorageLocation(storageDevice, rootedPath, AccessRights.ReadOnly, LocationTypes.File.ToString());
        }
        
        /// <summary>
        /// Data operations are allowed only while there is a scan: in acquisition and in analysis.
        /// Any other state throws.
        /// </summary>
        private void ValidateStateData()
        {
            var businessState = _businessStateMachine.CurrentState;
            if (businessState == State.Acquisition || businessState == State.Analysis)
                return;

            throw new InvalidOperationException();
        }

        /// <summary>
        /// Unlike data operations, setup operations also run in Setup state. Every other state
        /// throws without a message.
        /// </summary>
        private void ValidateStateSetup()
        {
            var businessState = _businessStateMachine.CurrentState;
            switch (businessState)
            {
                case State.Setup:
                case State.Analysis:
                case State.Acquisition:
                    return;
            }
            throw new InvalidOperationException();

        }

        /// <summary>
        /// A debug option can force the low-space result. Otherwise, exactly 1 GB free counts as
        /// enough, because the comparison is strict.
        /// </summary>
        private static bool IsDiskIsRunningLow()
        {
            if (DebugOptions.ForceWarningSpaceReached)
                return true;

            var availableSpace = HardDiskTool.GetAvailableFreeSpace();
            return availableSpace < WarningSpaceSize;
        }
    }
}
