/*
 * Opens, saves, previews and exports setup and data files for an ultrasound acquisition stack,
 * keeping one working data file in a temporary storage location that acquisition writes into and
 * analysis reads from. Loading validates the source, reads or converts its setup, then, with
 * seeking and inspection-mode reactions turned off, tears down the data pipeline, applies the
 * setup through the ultrasound controller, and recreates the working file or replaces it with a
 * copy of the source. Saving data saves the working file, writes the extracted setup into it,
 * copies it to the destination and reopens it. The working file object, its path, the temporary
 * location and three state flags are shared by nearly every method. CreateStreams sets the
 * temporary location that the working-file methods use, and UltrasoundController and BusinessCore
 * are used by most operations.
 */
using BaseUtil.Net.Extensions;
using BaseUtil.Net.Utilities;
using JunkyParser.Xml;
using Minoza.BusinessCore;
using Minoza.BusinessCore.Mechanical;
using Minoza.BusinessCore.Setup;
using Minoza.BusinessCore.Setup.Enums;
using Minoza.DataComponent;
using Minoza.DataComponent.ProcessConfiguration;
using Minoza.Foundation;
using Minoza.Foundation.Storage;
using Minoza.FileAccess.Diagnostic;
using Minoza.FileAccess.Export;
using Minoza.FileAccess.Helper;
using static Minoza.FileAccess.Helper.FileErrorHandling;
using Minoza.FileAccess.LegacyFile;
using Minoza.FileAccess.Serializers;
using Minoza.FileAccess.Serializers.DomainSetup;
using Minoza.FileAccess.X3File;
using Minoza.Model;
using Minoza.Model.File;
using Minoza.Model.File.Export;
using Minoza.Model.Setup;
using Minoza.Model.Tool;
using Minoza.Model.Tool.GlobalWrapper;
using Minoza.Model.UltrasoundTechnology;
using Minoza.Model.Validation;
using Minoza.RAWCycleDataFile.RawCycleFile.NdeFile;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using FileMode = System.IO.FileMode;

namespace Minoza.FileAccess.FreedomFile
{
    public class X3FileAccess : IFreedomFileAccess
    {
        /// <summary>
        /// Scope that, while alive, marks a setup as loading, disables seeking and stops
        /// inspection-mode changes from recreating the working file. Dispose sets the flags back to
        /// fixed defaults rather than to their earlier values, so an inner scope ending would
        /// re-enable everything even inside an outer one. Nulling the reference makes a second
        /// Dispose do nothing.
        /// </summary>
        private sealed class BigUglyMessyDeactivatorScope : IDisposable
        {
            private X3FileAccess _fileAccess;

            public BigUglyMessyDeactivatorScope(X3FileAccess fileAccess)
            {
                _fileAccess = fileAccess;
                fileAccess._isLoadingSetup = true;
                fileAccess._isSeekEnabled = false;
                fileAccess._canChangeInspectionMode = false;
            }

            public void Dispose()
            {
                if (_fileAccess != null)
                {
                    _fileAccess._canChangeInspectionMode = true;
                    _fileAccess._isSeekEnabled = true;
                    _fileAccess._isLoadingSetup = false;
                    _fileAccess = null;
                }
            }
        }

        /// <summary>
        /// Forwards to the static helper event, so a subscriber receives errors raised through
        /// FileAccessHelper by any caller, not only by this instance.
        /// </summary>
        public event FileErrorHandler FileErrorEvent
        {
            add { FileAccessHelper.FileErrorEvent += value; }
            remove { FileAccessHelper.FileErrorEvent -= value; }
        }

        public ApplicationType Application { get; }

        private readonly ILegacyFileConverter _legacyFileConverter;
        private readonly string _defaultFileName;
        private readonly IDirectory _directory;
        private readonly IFile _file;
        private readonly IFileHelper _fileHelper;

        /// <summary>
        /// Exposed through CanSeek; false only while a deactivator scope is alive.
        /// </summary>
        private bool _isSeekEnabled;
        private bool _isLoadingSetup;
        /// <summary>
        /// Read by OnInspectionModeChanged; cleared by the deactivator scope and for the duration
        /// of ApplySetup.
        /// </summary>
        private bool _canChangeInspectionMode;

        /// <summary>
        /// Indicate if seeking is permitted. By default, always true.
        /// </summary>
        public Func<bool> CanSeek { get { return () => _isSeekEnabled; } }

        /// <summary>
        /// Indicate if setup file is currently loading.
        /// </summary>
        public Func<bool> IsLoadingSetup { get { return () => _isLoadingSetup; } }

        /// <summary>
        /// Holds the bare file name, without a path. It is set after a successful setup or data
        /// load, after a data save, and after a setup save only while in the Setup state.
        /// </summary>
        public string CurrentFileName { get; private set; }
        /// <summary>
        /// Chooses which kind of working-file name AutoNamingFile produces. LoadData sets it from
        /// whether the source is valid HDF5; only the constructor resets it.
        /// </summary>
        public bool UseNde { get; set; }

        public string DefaultSetupPath { get { return File.GetDefaultSetupPath(); } }

        /// <summary>
        /// Owns the business core, data pipeline, acquisition controller and encoding that the rest
        /// of the class drives. It is created in the constructor and set to null by Dispose.
        /// </summary>
        private FreedomStackHelper _freedomStackHelper;

        private IUltrasoundController _ultrasoundController;

        /// <summary>
        /// Rejects null, then hands the controller to the stack helper before storing it.
        /// </summary>
        public IUltrasoundController UltrasoundController
        {
            get { return _ultrasoundController; }
            set
            {
                value.ThrowIfNull("UltrasoundController");

                _freedomStackHelper.SetUltrasoundController(value);
                _ultrasoundController = value;
            }
        }

        /// <summary>
        /// Checks the raw cycle file held by the helper's business core, not _x3File directly.
        /// </summary>
        public bool IsRawCycleNdeFile
        {
            get
            {
                return _freedomStackHelper.BusinessCore.RawCycleFile is NdeFile;
            }
        }
        /// <summary>
        /// Raised from SetRawCycleFile, and only when the helper reports the stack as ready.
        /// </summary>
        public event EventHandler RawCycleNdeChanged;

        private IBusinessCore _businessCore;

        /// <summary>
        /// Passes the core to the helper first, then re-attaches the inspection-mode handler. On
        /// later assignments the handler is removed before being added, so repeated assignments do
        /// not stack duplicate handlers on the same Encoding object.
        /// </summary>
        public IBusinessCore BusinessCore
        {
            get { return _businessCore; }
            set
            {
                value.ThrowIfNull("BusinessCore");

                _freedomStackHelper.SetBusinessCore(value);

                if (_businessCore != null)
                    _freedomStackHelper.Encoding.InspectionModeChanged -= OnInspectionModeChanged;

                _freedomStackHelper.Encoding.InspectionModeChanged += OnInspectionModeChanged;

                _businessCore = value;
            }
        }

        /// <summary>
        /// Null until a working file has been created or opened.
        /// </summary>
        public IRawCycleFile RawCycleFile => _x3File?.RawCycleFile;
        /// <summary>
        /// Wires in the concrete disk, file, cache-flush, helper and factory implementations. The
        /// full constructor takes them as interfaces so they can be replaced.
        /// </summary>
        public X3FileAccess(ApplicationType application, string defaultFileName, ILegacyFileConverter legacyFileConverter) : this(
            application,
            defaultFileName,
            legacyFileConverter,
            new IODirectory(),
            new IOFile(),
            new DriveCacheFlusher(),
            new FileHelper(),
            new X3FileFactory())
        {
        }

        /// <summary>
        /// No working file or temporary location is created here; _temporaryDataFileStorageLocation
        /// stays null until CreateStreams is called.
        /// </summary>
        public X3FileAccess(ApplicationType application, 
                            string defaultFileName, 
                            ILegacyFileConverter legacyFileConverter,
                            IDirectory directory,
                            IFile file,
                            IDriveCacheFlusher driveCacheFlusher,
                            IFileHelper fileHelper,
                            IX3FileFactory x3FileFactory)
        {
            _driveCacheFlusher = driveCacheFlusher;

            Application = application;
            _defaultFileName = defaultFileName;
            _isSeekEnabled = true;
            _isLoadingSetup = false;
            _canChangeInspectionMode = true; 
            // The stack starts with positional raw-cycle placement. The working file is later
            // created with whatever placement the helper reports.
            _freedomStackHelper = new FreedomStackHelper(RawCycleDataPlacementType.Positional);
            _legacyFileConverter = legacyFileConverter;
            _directory = directory;
            _file = file;
            _fileHelper = fileHelper;
            _x3FileFactory = x3FileFactory;
            UseNde = false;
        }

        /// <summary>
        /// The raw cycle file is detached from the pipeline and the business core before _x3File is
        /// disposed, so neither keeps a reference to a disposed file. The working file and the
        /// temporary data files are deleted last.
        /// </summary>
        public void Dispose()
        {
            if (_freedomStackHelper?.Encoding != null)
                _freedomStackHelper.Encoding.InspectionModeChanged -= OnInspectionModeChanged;
            if (_freedomStackHelper != null)
            {
                _freedomStackHelper.DataPipeline?.SetRawCycleFile(null);
                if (_freedomStackHelper.BusinessCore != null)
                    _freedomStackHelper.BusinessCore.RawCycleFile = null;
                _freedomStackHelper = null;
            }
            if (_x3File != null)
            {
                _x3File.Dispose();
                _x3File = null;
            }
            _fileHelper.TryDeleteFile(_workingFileFullPath);
            _workingFileFullPath = null;
            _fileHelper.TryDeleteAllTemporaryDataFile(_temporaryDataFileStorageLocation);
            _temporaryDataFileStorageLocation = null;
        }

        /// <summary>
        /// Validation uses the setup-file extension rule. An invalid file or any exception yields
        /// an empty FilePreviewInfo instead of throwing, so callers must treat an empty preview as
        /// failure. Legacy files go through the converter, and their size is filled in from the
        /// disk.
        /// </summary>
        public FilePreviewInfo PreviewFile(string fullPath)
        {
            fullPath.ThrowIfNull("fullPath");

            var openResult = new OpenResult();
            if (!ValidateSourceFile(fullPath, openResult, true))
                return new FilePreviewInfo();

            try
            {
                if (File.IsLegacySetupFile(fullPath) || File.IsLegacyDataFile(fullPath))
                {
                    var legacyPreview = _legacyFileConverter.GetPreviewInfo(fullPath);
                    legacyPreview.Size = new FileInfo(fullPath).Length;
                    return legacyPreview;
                }
                return _fileHelper.GetFilePreviewInfo(fullPath);
            }
            catch (Exception ex)
            {
                FileAccessHelper.InvokeFileError(FileErrorType.PreviewError);
                DiagnosticSingleton.LogError("PreviewFile error : " + fullPath + " \n " + ex.Message + " \n " + ex.StackTrace, ex);
                return new FilePreviewInfo();
            }
        }

        private string _workingFileFullPath;

        /// <summary>
        /// The error code copied here matters later: ValidateSetup skips validation completely when
        /// it is non-null.
        /// </summary>
        private Setup ConvertLegacySetup(string fileFullPath, OpenResult openResult)
        {
            var legacyOpenResult = _legacyFileConverter.OpenSetup(fileFullPath);
            openResult.LegacyConversionErrorCode = legacyOpenResult.ErrorCode;
            openResult.Adjustment.AddRange(legacyOpenResult.Adjustments);
            return legacyOpenResult.Setup;
        }

        /// <summary>
        /// Converts the legacy data into destinationFile and copies the converter's error code,
        /// message and adjustments into openResult.
        /// </summary>
        private Setup ConvertLegacyData(string sourceFile, string destinationFile, OpenResult openResult)
        {
            var legacyOpenResult = _legacyFileConverter.OpenData(sourceFile, destinationFile);
            openResult.LegacyConversionErrorCode = legacyOpenResult.ErrorCode;
            openResult.LegacyConversionErrorMessage = legacyOpenResult.ErrorMessage;
            openResult.Adjustment.AddRange(legacyOpenResult.Adjustments);
            return legacyOpenResult.Setup;
        }

        /// <summary>
        /// Shared load path for a setup already in memory. Any validation entry ends the method
        /// from inside the try, which also skips SaveLastSetupInformation at the end. Exceptions
        /// are turned into OpenError entries and file-error events instead of propagating.
        /// </summary>
        private void LoadSetup(Setup setup, OpenResult openResult, string fileFullPath, string filePath, string fileName)
        {
            try
            {
                ValidateSetup(setup, openResult, false);
                // This validation type is dropped before the check, so on its own it never blocks
                // a setup load.
                openResult.Validation.Remove(ValidationType.ApplicationNotReadyToApplyModelSetup);

                var fileOpenResult = new FileOpenResult(openResult, setup, fileFullPath);

                if (fileOpenResult.OpenResult.AnyValidation)
                    return;

                // The working path is cleared once the load goes ahead (a refused load keeps it for
                // the next save), so a failing load never deletes it through the catch handlers.
                _workingFileFullPath = null;

                using (new BigUglyMessyDeactivatorScope(this))
                {
                    // Property-changed notifications are suppressed while the setup is applied and
                    // the working file is recreated. They are released before StartAcquisition so
                    // that acquisition state changes are still published, and also if an exception
                    // is thrown.
                    using (NotificationLockProvider.Instance.GetDisablePropertyChangedScope())
                    {

                    // The pipeline is deactivated before it is disposed, and both happen before
                    // ApplySetup, so the old pipeline is stopped while the new setup reconfigures
                    // the stack.
                    _freedomStackHelper.DataPipeline?.Deactivate();
                    _freedomStackHelper.DataPipeline?.Dispose();

                    ApplySetup(setup, openResult, File.IsLegacySetupFile(fileName));
                    CreateWorkingDataFile();
                    }

                    // Acquisition starts while the deactivator scope is still alive, so seeking
                    // stays disabled until start-up has finished.
                    _freedomStackHelper.StartAcquisition();
                }

                // Reached only on success, so a failed load keeps the previous file name and
                // comparer baseline.
                CurrentFileName = fileName;
                SetLastSavedSetupToSetupComparer(setup);
            }
            catch (IOException ioException)
            {
                FileAccessHelper.InvokeFileError(FileErrorType.ProcessFailure, fileName, ioException);
                DiagnosticSingleton.LogError("LoadSetup error : " + fileName + " \n " + ioException.Message + " \n " + ioException.StackTrace, ioException);
                _fileHelper.TryDeleteFile(_workingFileFullPath);
                openResult.OpenError.Add(FileErrorType.ProcessFailure);
            }
            catch (Exception loadSetupRandomException)
            {
                FileAccessHelper.InvokeFileError(FileErrorType.FileTypeUnknown, fileName, loadSetupRandomException);
                DiagnosticSingleton.LogError("LoadSetup error : " + fileName + " \n " + loadSetupRandomException.Message + " \n " + loadSetupRandomException.StackTrace, loadSetupRandomException);
                _fileHelper.TryDeleteFile(_workingFileFullPath);
                openResult.OpenError.Add(FileErrorType.FileTypeUnknown);
            }

            // Runs after the catch handlers too. SaveLastSetupInformation checks only Validation,
            // so a load that ended in an OpenError entry is still recorded.
            SaveLastSetupInformation(openResult, filePath, fileName);
        }

        /// <summary>
        /// Passes a null setup so that the public overload reads or converts the file itself.
        /// </summary>
        private OpenResult LoadSetup(string filePath, string fileName, bool isResettingToDefaultSetup)
        {
            return LoadSetup(null, filePath, fileName, isResettingToDefaultSetup);
        }
        
        /// <summary>
        /// A supplied setup is used as is, but the file must still exist and have a setup
        /// extension. With a null setup, a legacy name goes through the converter, otherwise the
        /// file is read. Resetting to the default setup registers it with the controller before the
        /// load.
        /// </summary>
        public OpenResult LoadSetup(Setup setup, string filePath, string fileName, bool isResettingToDefaultSetup)
        {
            var currentResults = new OpenResult();
            var fileFullPath = Path.Combine(filePath, fileName);
            if (!ValidateSourceFile(fileFullPath, currentResults, true))
                return currentResults;

            if (setup == null)
            {
                setup = File.IsLegacySetupFile(fileName) 
                    ? ConvertLegacySetup(fileFullPath, currentResults) 
                    : _fileHelper.ReadSetup(fileFullPath);
            }

            if (isResettingToDefaultSetup)
                _ultrasoundController.SetDefaultSetup(setup);

            LoadSetup(setup, currentResults, fileFullPath, filePath, fileName);

            return currentResults;
        }

        /// <summary>
        /// Resolves the storage location to its full path and reads the setup from the file.
        /// </summary>
        public virtual OpenResult LoadSetup(IStorageLocation source, string fileName, bool isResettingToDefaultSetup)
        {
            return LoadSetup(source.FullPath, fileName, isResettingToDefaultSetup);
        }

        /// <summary>
        /// Works only on the first device of both the business core and the controller. When either
        /// is not set, it returns a result holding only NoFileGroup.
        /// </summary>
        public OpenResult LoadLawFile(string lawFilePath, uint groupId)
        {
            if (_businessCore != null && _ultrasoundController != null)
            {
                var currentBusinessSetupGroup = _businessCore.Devices.Items[0];
                var currentModelSetupGroup = _ultrasoundController.Devices.Items[0];

                return LawFileAccess.LoadLawFile(lawFilePath, groupId, currentBusinessSetupGroup.ContextGroups,
                                                 currentModelSetupGroup.Groups, currentBusinessSetupGroup.PhasedArrayTechnology, currentBusinessSetupGroup.GetLawFileValidator());
            }

            return new OpenResult { OpenError = { FileErrorType.NoFileGroup } };
        }

        /// <summary>
        /// Setup saves skip the existence check in ValidateDestinationFile and use FileMode.Create,
        /// so an existing file is overwritten. Extracting and writing both happen while acquisition
        /// is paused. destinationFile starts null so the catch can still run if building the path
        /// throws; the catch deletes whatever partial file was written.
        /// </summary>
        public virtual void SaveSetup(IStorageLocation destination, string fileName, bool saveLastSetupXml)
        {
            string destinationFile = null;
            try
            {
                destinationFile = Path.Combine(destination.FullPath, fileName);
                if (!ValidateDestinationFile(destinationFile, true))
                    return;

                Setup setup;

                using (_freedomStackHelper.AcquisitionController.GetPauseAcquisitionScope())
                {
                    setup = ExtractSetup();

                    using (IX3File x3File = _x3FileFactory.Create(FileType.Hdf5,
                                                                DebugOptions.FileOptionNDENextVersion))
                    {
                        // A setup file has no data section, so its placement is left unset.
                        x3File.Create(destinationFile, FileMode.Create, RawCycleDataPlacementType.Unknown);
                        x3File.Initialize();
                        x3File.WriteSetupAndPreview(setup);
                    }
                }

                // Only this branch records the file as the last setup and moves the comparer
                // baseline; otherwise the comparer keeps comparing against the previously loaded
                // setup.
                if (saveLastSetupXml)
                {
                    var setupStorageLocation = _ultrasoundController.StorageController.StorageLocations.GetSetupStorageLocation();

                    _fileHelper.SaveSetupInformation(setupStorageLocation.FullPath, destinationFile, destination.LocationType);
                    SetLastSavedSetupToSetupComparer(setup);
                }

                // While in analysis, a setup save leaves CurrentFileName naming the open data
                // file.
                if(_freedomStackHelper.CurrentState == State.Setup)
                    CurrentFileName = fileName;
            }
            catch (Exception ex)
            {
                FileAccessHelper.LogSaveDataErrorAndNotifyClient(ex);

                _fileHelper.TryDeleteFile(destinationFile);
            }
        }

        /// <summary>
        /// Full load path for a data file: validate, check space, read or convert the setup,
        /// validate, then replace the working file with an editable copy and switch to analysis.
        /// Every failure ends up in currentResults rather than being thrown to the caller.
        /// </summary>
        public virtual OpenResult LoadData(IStorageLocation source, string fileName)
        {
            var currentResults = new OpenResult();
            try
            {
                var sourceFile = Path.Combine(source.FullPath, fileName);
                var isValidSourceFile = ValidateSourceFile(sourceFile, currentResults, false);
                // The space check runs before the extension check, so even an unsupported file can
                // produce a disk-space error. The helper returns true when space is insufficient.
                if (IsNotEnoughSpaceAvailable(sourceFile))
                    throw new CopyDataFileException(new IOException("There is not enough space on the disk."));
                if (!isValidSourceFile)
                    return currentResults;

                Setup setup;
                if (File.IsLegacyDataFile(fileName))
                {
                    // The false flag selects the non-NDE working-file name for the converted
                    // output. sourceFile is then pointed at the converted file, so the later copy
                    // reads converted data.
                    var workingFile = AutoNamingFile.GetWorkingFileFullPath(_temporaryDataFileStorageLocation, false);

                    setup = ConvertLegacyData(sourceFile, workingFile, currentResults);
                    sourceFile = workingFile;
                }
                else
                {
                    setup = _fileHelper.ReadSetup(sourceFile);
                    // A null setup from the reader is reported as an invalid or corrupted file,
                    // and nothing else is touched.
                    if (setup == null)
                    {
                        FileAccessHelper.InvokeFileError(FileErrorType.FileInvalidOrCorrupted, 
                                                         fileName);
                        currentResults.OpenError.Add(FileErrorType.FileInvalidOrCorrupted);
                        return currentResults;
                    }
                }

                // The multi-UT revision check applies only to the file type recognised here; setup
                // validation runs for every data file, with isLoadingData set.
                if (File.IsFreedomDataFile(sourceFile))
                    ValidateData(setup, currentResults);
                ValidateSetup(setup, currentResults, true);
                var fileOpenResult = new FileOpenResult(currentResults, setup, sourceFile);
                if (fileOpenResult.OpenResult.AnyValidation)
                    return currentResults;

                using (new BigUglyMessyDeactivatorScope(this))
                {
                    using (NotificationLockProvider.Instance.GetDisablePropertyChangedScope())
                    {

                    _freedomStackHelper.DataPipeline?.Deactivate();
                    // The empty collection patch is applied between deactivation and disposal of
                    // the pipeline, before the current file is discarded.
                    _freedomStackHelper.ApplyPatchBySettingAnEmptyCollectionConfiguration();
                    _freedomStackHelper.DataPipeline?.Dispose();

                    _x3File?.DiscardAndClose();

                    // Forces a collection of unreachable objects after the old file is discarded
                    // and before the copy is made.
                    GC.Collect();

                    // UseNde is decided from the source content before the copy, because
                    // OpenEditableFileCopy uses it to name the new working file.
                    UseNde = X3FilePreview.IsValidHdf5(sourceFile);
                    // Leftover temporary files go before the copy: where an open file can be
                    // deleted, a delete after it takes the new working copy too. A converted
                    // legacy file is the copy's source and stays for a later clean-up.
                    if (!File.IsLegacyDataFile(fileName))
                        _fileHelper.TryDeleteAllTemporaryDataFile(_temporaryDataFileStorageLocation);
                    // Order matters: the copy is opened and handed to the stack, the stack enters
                    // analysis, and only then is the file's setup applied.
                    OpenEditableFileCopy(sourceFile);
                    _freedomStackHelper.GoToAnalysis();
                    ApplySetup(setup, currentResults, File.IsLegacyDataFile(fileName));
                    // The checksum is taken when the loaded setup carries traceability data; this
                    // differs from ComputeFileTraceabilityChecksum, which checks whether
                    // traceability is active.
                    if (_x3File != null && setup.Model.FileTraceability != null)
                        _ultrasoundController.FileTraceability.DataCrc = _x3File.ComputeChecksumOnData();
                    }
                }

                CurrentFileName = fileName;
                
                SetLastSavedSetupToSetupComparer(setup);
            }
            catch (CopyDataFileException openFailedException)
            {
                FileAccessHelper.InvokeFileError(FileErrorType.ProcessFailure, fileName);
                DiagnosticSingleton.LogError("LoadData error : " + fileName + " \n " + openFailedException.Message + " \n " + openFailedException.StackTrace, openFailedException);
                currentResults.OpenError.Add(FileErrorType.ProcessFailure);

                if (_x3File == null)
                    InitializeX3File(_workingFileFullPath, FileType.Hdf5);
            }
            catch (Exception randomException)
            {
                FileAccessHelper.InvokeFileError(FileErrorType.FileTypeUnknown, fileName);
                DiagnosticSingleton.LogError("LoadData error : " + fileName + " \n " + randomException.Message + " \n " + randomException.StackTrace, randomException);
                currentResults.OpenError.Add(FileErrorType.FileTypeUnknown);

                if (_x3File == null)
                    InitializeX3File(_workingFileFullPath, FileType.Hdf5);
            }

            return currentResults;
        }

        /// <summary>
        /// Null-safe; the multi-UT check runs only when both the business part and the model part
        /// are present.
        /// </summary>
        private static void ValidateData(Setup setup, OpenResult openResult)
        {
            if(setup == null)
                return;

            if (setup.Business != null && setup.Model != null)
                openResult.Validation.AddRange(ValidateMultiUtVersion(setup));
        }

        /// <summary>
        /// Compares the temporary device's Capacity plus the current working-file size against the
        /// source size; the working file counts because OpenEditableFileCopy deletes it before
        /// copying. Example: capacity 100, working file 20, source 150 gives 120 &lt; 150, so it
        /// returns true. A missing or unset working file counts as 0.
        /// </summary>
        private bool IsNotEnoughSpaceAvailable(string sourceFile)
        {
            var workingFileSize = 0L;
            if (_workingFileFullPath != null && _file.Exists(_workingFileFullPath))
                workingFileSize = new FileInfo(_workingFileFullPath).Length;
            return (ulong)((long)_temporaryDataFileStorageLocation.Device.Capacity + workingFileSize) < (ulong)new FileInfo(sourceFile).Length;
        }

        /// <summary>
        /// Flags one combination: linear beam formation with element aperture 1 in the first
        /// context group, software version 5.7 with a listed revision, and any context in any group
        /// having a non-zero ScanOffset. Only DeviceSetups[0] is inspected, and an empty
        /// context-group list returns no validations. The HashSet keeps the result to at most one
        /// entry.
        /// </summary>
        private static IEnumerable<ValidationType> ValidateMultiUtVersion(Setup setup)
        {
            var validations = new HashSet<ValidationType>();

            var badRevisionVersions = new List<int> {728, 729, 730, 737, 739, 743, 811};
            var contextGroupSetups = setup.Business.DeviceSetups[0].ContextGroupSetups;
            if (contextGroupSetups.Count == 0)
                return validations;

            var firstGroupSetup = contextGroupSetups[0];
            var beamForm = firstGroupSetup.BeamFormationType;

            var isBadRevisionLinearSetup = beamForm == BeamFormationType.Linear &&
                     firstGroupSetup.LinearBeamSetup != null &&
                     firstGroupSetup.LinearBeamSetup.ElementAperture == 1 &&
             setup.Model.SoftwareInformation.MajorVersion == 5 &&
             setup.Model.SoftwareInformation.MinorVersion == 7 &&
             badRevisionVersions.Contains(setup.Model.SoftwareInformation.RevisionVersion);

            if (isBadRevisionLinearSetup)
                if (contextGroupSetups.SelectMany(cgs => cgs.ContextSetups).Any(cs => cs.ScanOffset != 0))
                    validations.Add(ValidationType.UnsupportedMultiUtVersion);

            return validations;
        }

        /// <summary>
        /// The factory type comes from the destination extension. The working file is opened in
        /// Append mode with FileShare.None, so it must not be held open elsewhere; SaveData
        /// disposes _x3File first for this reason.
        /// </summary>
        private void UpdateWorkingDataFile(string destinationFile, Setup setup)
        {
            var fileType = File.FileTypeToUseAccordingToExtension(destinationFile);

            using (var x3File = _x3FileFactory.Create(fileType,
                                                      DebugOptions.FileOptionNDENextVersion))
            {
                // Open Working File
                x3File.OpenExisting(_workingFileFullPath, false, FileMode.Append, FileShare.None);

                // write setup
                x3File.WriteSetupAndPreview(setup);
            }
        }

        private IX3File _x3File;
        private IStorageLocation _temporaryDataFileStorageLocation;

        private readonly IDriveCacheFlusher _driveCacheFlusher;
        private readonly IX3FileFactory _x3FileFactory;

        /// <summary>
        /// Uses IsActive.Value, so the traceability flag must hold a value when this is called.
        /// </summary>
        private void ComputeFileTraceabilityChecksum()
        {
            if (_ultrasoundController.FileTraceability.IsActive.Value)
                _ultrasoundController.FileTraceability.DataCrc = _x3File.ComputeChecksumOnData();
        }

        /// <summary>
        /// The working file is saved and closed, stamped with the current setup, flushed, copied to
        /// the destination and then reopened for analysis. Destination folders are created as
        /// needed. Data saves refuse to overwrite an existing destination.
        /// </summary>
        public virtual void SaveData(IStorageLocation destination, string fileName)
        {
            var destinationFile = Path.Combine(destination.FullPath, fileName);
            try
            {
                if (!_directory.Exists(destination.FullPath))
                    _directory.CreateDirectory(destination.FullPath);

                if (!ValidateDestinationFile(destinationFile, false))
                    return;

                using (_freedomStackHelper.AcquisitionController.GetStopStartAcquisitionScope())
                {
                    // The pipeline is disposed before Save so nothing writes to the file while it
                    // is being saved.
                    _freedomStackHelper.DataPipeline.Dispose();

                    _x3File.Save();

                    FlushDrive(destination);
                    ComputeFileTraceabilityChecksum();
                    // Enabled before ExtractSetup; the extracted save time is then copied back
                    // into the display settings.
                    _ultrasoundController.GeoLocation.CanExtractSetup = true;
                    var setup = ExtractSetup();
                    _ultrasoundController.DisplaySettings.SaveDateTime = setup.Model.GeneralDisplay.SaveDateTime;
                    // Released and nulled so that UpdateWorkingDataFile can open the same file
                    // exclusively.
                    _x3File.Dispose();
                    _x3File = null;

                    UpdateWorkingDataFile(destinationFile, setup);
                    FlushDrive(destination);
                    SetLastSavedSetupToSetupComparer(setup);

                    // Placed before the copy so a simulated full disk fails the same way a real
                    // failed copy would.
                    SimulateDiskFullIfRequested();

                    // copy this file to the destination file
                    _file.Copy(_workingFileFullPath, destinationFile, true);
                    CurrentFileName = fileName;
                    // A read-only attribute on the working file is cleared so it can be reopened
                    // and modified later.
                    RemoveReadOnly(_workingFileFullPath);

                    // In every catch handler, the destination is deleted and the working file is
                    // reopened as its own type, so analysis can continue on the unsaved data.
                    InitializeX3File(_workingFileFullPath, File.FileTypeToUseAccordingToExtension(destinationFile));
                    _freedomStackHelper.GoToAnalysis();
                }
            }
            catch (DirectoryNotFoundException directoryNotFoundException)
            {
                FlushDrive(destination);
                FileAccessHelper.InvokeFileError(FileErrorType.DirectoryNotFound, destinationFile);
                DiagnosticSingleton.LogError("LoadData error : " + fileName + " \n " + directoryNotFoundException.Message + " \n " + directoryNotFoundException.StackTrace, directoryNotFoundException);
                var fileType = File.FileTypeToUseAccordingToExtension(_workingFileFullPath);
                _fileHelper.TryDeleteFile(destinationFile);
                if (_x3File == null)
                    InitializeX3File(_workingFileFullPath, fileType);
            }
            catch (CopyDataFileException copyDataFileException)
            {
                FlushDrive(destination);
                FileAccessHelper.InvokeFileError(FileErrorType.ProcessFailure, fileName);
                DiagnosticSingleton.LogError("LoadData error : " + fileName + " \n " + copyDataFileException.Message + " \n " + copyDataFileException.StackTrace, copyDataFileException);
                var fileType = File.FileTypeToUseAccordingToExtension(_workingFileFullPath);
                _fileHelper.TryDeleteFile(destinationFile);
                InitializeX3File(_workingFileFullPath, fileType);
            }
            catch (Exception otherSaveDataException)
            {
                FlushDrive(destination);
                switch (otherSaveDataException.HResult)
                {
                    case -2147024809:
                        FileAccessHelper.InvokeFileError(FileErrorType.InvalidFilenameLength, destinationFile);
                        break;

                    case -2147024784:
                        FileAccessHelper.InvokeFileError(FileErrorType.NoSpaceLeftOnDevice, destinationFile);
                        break;

                    case -2147024463:
                        FileAccessHelper.InvokeFileError(FileErrorType.DirectoryNotFound, destinationFile);
                        break;

                    default:
                        FileAccessHelper.LogSaveDataErrorAndNotifyClient(otherSaveDataException);
                        break;
                }

                DiagnosticSingleton.LogError("LoadData error : " + fileName + " \n " + otherSaveDataException.Message + " \n " + otherSaveDataException.StackTrace, otherSaveDataException);
                var fileType = File.FileTypeToUseAccordingToExtension(_workingFileFullPath);
                _fileHelper.TryDeleteFile(destinationFile);
                InitializeX3File(_workingFileFullPath, fileType);
            }
        }

        /// <summary>
        /// The working file is opened with FileShare.Read, then handed to the stack through
        /// SetRawCycleFile.
        /// </summary>
        private void InitializeX3File(string sourceFile, FileType fileType)
        {
            _x3File = _x3FileFactory.Create(fileType,
                                            DebugOptions.FileOptionNDENextVersion);

            _x3File.OpenExisting(sourceFile, false, FileMode.Open, FileShare.Read);
            SetRawCycleFile();
        }

        /// <summary>
        /// The pipeline is disposed and the file saved before exporting, so the export reads saved
        /// content. On failure the partial output is deleted and the exception is rethrown to the
        /// caller.
        /// </summary>
        public void ExportCScanData(ExportCScanDataSettings settings)
        {
            try
            {
                using(_freedomStackHelper.AcquisitionController.GetStopStartAcquisitionScope())
                {
                    _freedomStackHelper.DataPipeline.Dispose();

                    _x3File.Save();

                    ExportCScanDataToFile(settings);
                }
               
            }
            catch (Exception exportCScanDataException)
            {
                FileAccessHelper.LogExportCScanDataErrorAndNotifyClient(exportCScanDataException);
                _fileHelper.TryDeleteFile(settings.FilePath);

                throw;
            }
        }

        /// <summary>
        /// Same sequence as the C-scan export, using the B-scan exporter and its own error
        /// notification.
        /// </summary>
        public void ExportBScanData(ExportBScanDataSettings settings)
        {
            try
            {
                using (_freedomStackHelper.AcquisitionController.GetStopStartAcquisitionScope())
                {
                    _freedomStackHelper.DataPipeline.Dispose();

                    _x3File.Save();

                    ExportBScanDataToFile(settings);
                }
            }
            catch (Exception exportBScanDataException)
            {
                FileAccessHelper.LogExportBScanDataErrorAndNotifyClient(exportBScanDataException);
                _fileHelper.TryDeleteFile(settings.FilePath);

                throw;
            }
        }

        /// <summary>
        /// Same save-then-export sequence, writing raw cycles to CSV at filePath; the partial
        /// output is deleted and the exception rethrown on failure.
        /// </summary>
        public void ExportRawCycleData(string filePath)
        {
            try
            {
                using (_freedomStackHelper.AcquisitionController.GetStopStartAcquisitionScope())
                {
                    _freedomStackHelper.DataPipeline.Dispose();
    
                    _x3File.Save();

                    RawCycleToCsv exporter = new RawCycleToCsv();
                    exporter.ExportToCsv(_x3File, filePath);
                }
            }
            catch (Exception exportCScanDataException)
            {
                FileAccessHelper.LogExportCScanDataErrorAndNotifyClient(exportCScanDataException);
                _fileHelper.TryDeleteFile(filePath);

                throw;
            }
        }

        /// <summary>
        /// Stops the pipeline, saves and closes the current file, then creates a fresh working
        /// file; it returns true on success. On failure the new working file is deleted and the
        /// exception rethrown.
        /// </summary>
        public virtual bool CreateNewStream(bool forceNewFile)
        {
            try
            {
                _freedomStackHelper.DataPipeline?.Deactivate();
                _freedomStackHelper.DataPipeline?.Dispose();

                _x3File?.SaveAndClose();

                CreateWorkingDataFile();
            }
            catch (Exception createNewStreamException)
            {
                _fileHelper.TryDeleteFile(_workingFileFullPath);
                FileAccessHelper.LogCreateNewStreamErrorAndNotifyClient(createNewStreamException);

                throw;
            }

            return true;
        }

        /// <summary>
        /// Must be called before any working file is created, because it sets the temporary
        /// location those methods use, and it clears leftover temporary files first. Only the MXU
        /// application gets a working file immediately. Both tuple items are null.
        /// </summary>
        public Tuple<IRawCycleDestinationStream, IRawCycleSourceStream> CreateStreams(IStorageLocation temporaryStorageLocation, 
                                                                                      RawCycleStreamMode openMode = RawCycleStreamMode.ReadWrite)
        {
            _temporaryDataFileStorageLocation = temporaryStorageLocation;
            _fileHelper.TryDeleteAllTemporaryDataFile(_temporaryDataFileStorageLocation);

            if (Application == ApplicationType.MXU)
                CreateNewStream(true);

            return new Tuple<IRawCycleDestinationStream, IRawCycleSourceStream>(null, null);
        }

        /// <summary>
        /// Passes this instance and the controller's inspection patch to the controller it creates.
        /// </summary>
        public IExportDataController CreateExportDataController(IGroups groups)
        {
            return new ExportDataController(groups, this, _ultrasoundController.Inspection.Patch);
        }

        /// <summary>
        /// Reads the whole setup and returns its model and business parts as a pair.
        /// </summary>
        public Tuple<ModelSetup, BusinessSetup> ReadSetup(string filePath)
        {
            var setup = _fileHelper.ReadSetup(filePath);
            return Tuple.Create(setup.Model, setup.Business);
        }
        
        /// <summary>
        /// The previous working file is deleted and a new path chosen according to UseNde. Copy
        /// failures, including a simulated full disk, are wrapped in CopyDataFileException so
        /// LoadData reports them as ProcessFailure. The file type is chosen from the source
        /// content, either HDF5 or ExtensibleFile.
        /// </summary>
        private void OpenEditableFileCopy(string sourceFile)
        {
            _fileHelper.TryDeleteFile(_workingFileFullPath);
            _workingFileFullPath = AutoNamingFile.GetWorkingFileFullPath(_temporaryDataFileStorageLocation, UseNde);
            try
            {
                SimulateDiskFullIfRequested();

                _file.Copy(sourceFile, _workingFileFullPath, true);
                RemoveReadOnly(_workingFileFullPath);
            }
            catch (Exception copyFileException)
            {
                throw new CopyDataFileException(copyFileException);
            }
            InitializeX3File(_workingFileFullPath, X3FilePreview.IsValidHdf5(sourceFile) ? FileType.Hdf5 : FileType.ExtensibleFile);
        }

        /// <summary>
        /// ICollection.Remove removes a single occurrence of each of these two adjustment types.
        /// </summary>
        private static void RemoveUnwantedLegacyAdjustments(ICollection<AdjustmentType> adjustments)
        {
            adjustments.Remove(AdjustmentType.NoBeamOnInvolvedGroup);
            adjustments.Remove(AdjustmentType.GateTypeFixed);
        }

        /// <summary>
        /// Makes this setup the baseline the comparer uses to detect changes.
        /// </summary>
        private void SetLastSavedSetupToSetupComparer(Setup setup)
        {
            _ultrasoundController.SetupComparer.SetLastLoadedSetup(setup.Model, setup.Business);
        }

        /// <summary>
        /// Ignored while loading or applying a setup. Otherwise an inspection-mode change throws
        /// away the current working file and starts a new one.
        /// </summary>
        private void OnInspectionModeChanged()
        {
            if (!_canChangeInspectionMode)
                return;

            CreateWorkingDataFile();
        }

        /// <summary>
        /// The current file object is released before its file is deleted. The new file uses the
        /// placement type the stack helper currently reports, and its file type follows the
        /// generated name's extension.
        /// </summary>
        private void CreateWorkingDataFile()
        {
            _x3File?.Dispose();
            _x3File = null;

            _fileHelper.TryDeleteFile(_workingFileFullPath);
            _fileHelper.TryDeleteAllTemporaryDataFile(_temporaryDataFileStorageLocation);
            _workingFileFullPath = AutoNamingFile.GetWorkingFileFullPath(_temporaryDataFileStorageLocation, UseNde);
            var fileType = File.FileTypeToUseAccordingToExtension(_workingFileFullPath);
            _x3File = _x3FileFactory.Create(fileType,
                                            DebugOptions.FileOptionNDENextVersion);

            _x3File.Create(_workingFileFullPath, FileMode.Create, _freedomStackHelper.DataPlacementType);
            SetRawCycleFile();
        }

        /// <summary>
        /// Skipped entirely after a legacy conversion error. Arguments are assigned with the
        /// indexer, so a repeated key overwrites the earlier value instead of throwing.
        /// </summary>
        private void ValidateSetup(Setup setup, OpenResult openResult, bool isLoadingData)
        {
            if (openResult.LegacyConversionErrorCode != null)
                return;

            var setupValidation = _ultrasoundController.ValidateSetup(setup, isLoadingData);

            openResult.Validation.AddRange(setupValidation.Validations);

            foreach (var argument in setupValidation.ValidationArguments)
                openResult.ValidationArguments[argument.Key] = argument.Value;
        }

        /// <summary>
        /// Any validation entry leaves the stored information untouched. The default setup and
        /// legacy setups delete the last-setup record so they are not remembered; any other setup
        /// is recorded with the InMemory location type.
        /// </summary>
        private void SaveLastSetupInformation(OpenResult openResult, string fullPath, string fileName)
        {
            if (openResult.Validation.Any())
                return;

            var settingFullFilePath = Path.Combine(fullPath, fileName);
            if (IsDefaultSetup(fileName) || File.ContainsLegacySetup(fileName))
                _fileHelper.TryDeleteFile(File.GetLastSetupInformationFilePath(UltrasoundController.StorageController.StorageLocations.GetSetupStorageLocation().FullPath));
            else
                _fileHelper.SaveSetupInformation(UltrasoundController.StorageController.StorageLocations.GetSetupStorageLocation().FullPath, settingFullFilePath, LocationTypes.InMemory.ToString());
        }

        /// <summary>
        /// Exact, case-sensitive comparison of the bare file name with the name given at
        /// construction.
        /// </summary>
        private bool IsDefaultSetup(string setupName)
        {
            return setupName == _defaultFileName;
        }

        /// <summary>
        /// The flag is cleared so an inspection-mode change raised while applying the setup does
        /// not recreate the working file. The finally sets it to true rather than to its earlier
        /// value, so inside a deactivator scope inspection-mode changes are acted on again once
        /// this returns.
        /// </summary>
        private void ApplySetup(Setup setup, OpenResult currentResults, bool isLegacyFile)
        {
            try
            {
                _canChangeInspectionMode = false;
                var appliedAdjustments = _ultrasoundController.ApplySetup(setup);
                currentResults.Adjustment.AddRange(appliedAdjustments);

                if (isLegacyFile)
                    RemoveUnwantedLegacyAdjustments(currentResults.Adjustment);

                if (DebugOptions.DebugApplySetup)
                    OutputOpenedAndAppliedSetup(setup);
            }
            finally
            {
                _canChangeInspectionMode = true;
            }
        }

        /// <summary>
        /// Debug aid: writes the setup as it was opened and as the controller reports it after
        /// applying, to two XML files in the running directory.
        /// </summary>
        private void OutputOpenedAndAppliedSetup(Setup openedSetup)
        {
            void OutputSetupToFile(BusinessSetup businessSetup, ModelSetup modelSetup, string fileName)
            {
                var filePath = Path.Combine(DirectoryHelper.GetRunningDirectory(), fileName);

                _fileHelper.TryDeleteFile(filePath);
                // Both parts are serialized into memory first and written to the file in one step.
                // The initial capacity is only a sizing hint, and the stream grows if needed.
                using (var memory = new MemoryStream(2097152))
                using (var file = new FileStream(filePath, FileMode.Append))
                {
                    Parser.Save(memory, businessSetup);
                    Parser.Save(memory, modelSetup);

                    memory.WriteTo(file);
                }
            }

            var appliedSetup = _ultrasoundController.ExtractFullSetup();
            OutputSetupToFile(openedSetup.Business, openedSetup.Model, "setup_opened.xml");
            OutputSetupToFile(appliedSetup.Business, appliedSetup.Model, "setup_applied.xml");
        }

        /// <summary>
        /// Checks existence, then the extension for the given file kind; the first failure raises
        /// the event, adds an OpenError entry and returns false.
        /// </summary>
        private bool ValidateSourceFile(string sourceFile, OpenResult results, bool isSetupFile)
        {
            if (!_file.Exists(sourceFile))
            {
                FileAccessHelper.InvokeFileError(FileErrorType.FileDoesNotExist, sourceFile);
                results.OpenError.Add(FileErrorType.FileDoesNotExist);
                return false;
            }

            if (!IsExtensionSupported(sourceFile, isSetupFile))
            {
                FileAccessHelper.InvokeFileError(FileErrorType.UnsupportedType, sourceFile);
                results.OpenError.Add(FileErrorType.UnsupportedType);
                return false;
            }

            return true;
        }

        /// <summary>
        /// For setup files the existence check is skipped, which allows overwriting. Failures raise
        /// an event but leave no entry in any OpenResult.
        /// </summary>
        private bool ValidateDestinationFile(string sourceFile, bool isSetupFile)
        {
            if (!isSetupFile && _file.Exists(sourceFile))
            {
                FileAccessHelper.InvokeFileError(FileErrorType.FileAlreadyExisting, sourceFile);
                return false;
            }

            if (!IsExtensionSupported(sourceFile, isSetupFile))
            {
                FileAccessHelper.InvokeFileError(FileErrorType.UnsupportedType, sourceFile);
                return false;
            }

            return true;
        }

        private Setup ExtractSetup()
        {
            return _ultrasoundController.ExtractFullSetup();
        }

        /// <summary>
        /// The StreamWriter appends, so an existing file at the path is extended rather than
        /// replaced. Missing gates become null gate parameters.
        /// </summary>
        private void ExportCScanDataToFile(ExportCScanDataSettings settings)
        {
            using (var file = new StreamWriter(settings.FilePath, true))
            {
                var exporter = new CscanToCsv
                {
                    AmplitudeMultiplier = settings.AmplitudeMultiplier,
                    ContextIdMin = settings.FirstContextId,
                    ContextIdMax = settings.LastContextId,
                    ScanAxisUnit = settings.ScanAxis.Unit,
                    ScanAxisStart = settings.ScanAxis.Start,
                    ScanAxisEnd = settings.ScanAxis.End,
                    ScanAxisResolution = settings.ScanAxis.Resolution,
                    ScanAxisCellQuantity = settings.ScanAxis.CellQuantity,
                    IndexAxisUnit = settings.IndexAxis.Unit,
                    IndexAxisStart = settings.IndexAxis.Start,
                    IndexAxisEnd = settings.IndexAxis.End,
                    IndexAxisResolution = settings.IndexAxis.Resolution,
                    IndexAxisCellQuantity = settings.IndexAxis.CellQuantity,
                    SecondToDistance = settings.PositionConverter,
                    ContextAngles = settings.ContextAngles,
                    FirstGate = GetGateParameters(settings.FirstGate),
                    SecondGate = GetGateParameters(settings.SecondGate),
                };

                exporter.ExportToCsv(_x3File, file);
            }
        }

        /// <summary>
        /// The helper takes the file first; the event is raised only once the helper reports the
        /// stack as ready.
        /// </summary>
        private void SetRawCycleFile()
        {
            _freedomStackHelper.SetRawCycleFile(_x3File);

            if (_freedomStackHelper.IsOmniscanStackReady())
                RawCycleNdeChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Mirrors the C-scan export, with fewer axis settings and a soft gain applied through
        /// SetGainFactorPercent.
        /// </summary>
        private void ExportBScanDataToFile(ExportBScanDataSettings settings)
        {
            using (var file = new StreamWriter(settings.FilePath, true))
            {
                var exporter = new BscanToCsv
                {
                    AmplitudeMultiplier = settings.AmplitudeMultiplier,
                    ContextIdMin = settings.FirstContextId,
                    ContextIdMax = settings.LastContextId,
                    ScanAxisUnit = settings.ScanAxis.Unit,
                    ScanAxisStart = settings.ScanAxis.Start,
                    ScanAxisEnd = settings.ScanAxis.End,
                    ScanAxisResolution = settings.ScanAxis.Resolution,
                    IndexAxisUnit = settings.IndexAxis.Unit,
                    IndexAxisStart = settings.IndexAxis.Start,
                    IndexAxisEnd = settings.IndexAxis.End,
                    IndexAxisResolution = settings.IndexAxis.Resolution
                };
                exporter.SetGainFactorPercent(settings.SoftGain);
                exporter.ExportToCsv(_x3File, file);
            }
        }

        /// <summary>
        /// Compute overall X3 "estimated" file size. The file size is estimated in 2 parts. 
        /// For .X3 file:
        /// - The hdf5 file size, 
        /// - The application setup file, 
        /// - The domain setup file size. 
        /// For .NDE file: 
        /// - the hdf5 file size
        /// </summary>
        public long EstimateFileSize()
        {
            // Returns 0 when no file is open. When the file already holds the model and business
            // setups, its HDF5 size is the whole estimate; otherwise the lengths of the serialized
            // setups are added to it.
            if (_x3File == null)
                return 0;
            var dataFileSize = (long)_x3File.GetHdf5FileSize();  // Raw Cycle size
            if (_x3File.HasModelAndBusinessSetup)
                return dataFileSize;
            var setup = ExtractSetup();
            var estimateAppSetup = EstimateAppSetup(setup) + EstimateDomainSetup(setup, _ultrasoundController.Specimen?.CustomWeldOverlay?.CustomOverlayFileName); 
            var estimatedFileSize = dataFileSize + estimateAppSetup;
            return estimatedFileSize;
        }

        private void FlushDrive(IStorageLocation destination)
        {
            // Trailing backslashes are trimmed from the device path, so "E:\" is passed as "E:".
            _driveCacheFlusher.FlushDrive((destination.Device.Path.TrimEnd('\\')));
        }

        /// <summary>
        /// Estimate AppSetup size
        /// </summary>
        private static int EstimateAppSetup(Setup setup)
        {
            // The size is the sum of the lengths of the two serialized setups.
            var serializedBusinessSetup = BusinessSetupSerializer.Serialize(setup.Business);
            var serializedModelSetup = ModelSetupSerializer.Serialize(setup.Model);
           
            return serializedBusinessSetup.Length + serializedModelSetup.Length;
        }

        /// <summary>
        /// Estimate DomainSetup size
        /// </summary>
        private static int EstimateDomainSetup(Setup setup, string customOverlayFile)
        {
            // A fixed version string, used only to build a domain setup for sizing.
            const string fileVersionNormal = "3.3.0";
            var domainSetup = DomainSetupConverter.Convert(setup, 
                                                           fileVersionNormal, 
                                                           false,
                                                           default(long?),
                                                           default(long?),
                                                           customOverlayFile);

            var serializedDomainSetup = DomainSetupSerializer.Serialize(domainSetup);

            return serializedDomainSetup.Length;
        }

        /// <summary>
        /// Clears only the ReadOnly bit and keeps every other attribute; ReadOnly plus Archive
        /// becomes Archive.
        /// </summary>
        private void RemoveReadOnly(string filePath)
        {
            var attributes = _file.GetAttributes(filePath);
            if ((attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                _file.SetAttributes(filePath, attributes & ~FileAttributes.ReadOnly);
        }

        /// <summary>
        /// Throws an IOException when the debug option is set, so the disk-full error paths can be
        /// exercised.
        /// </summary>
        private static void SimulateDiskFullIfRequested()
        {
            if(DebugOptions.ForceCriticalSpaceReached)
                throw new IOException("Hard disk full is simulated.");
        }

        /// <summary>
        /// A null gate gives null; otherwise the ID, event type and data type are cast to the data
        /// component's types.
        /// </summary>
        private static GateParameters GetGateParameters(GateSettings gateInfo)
        {
            if (gateInfo == null)
                return null;

            return new GateParameters((ushort)gateInfo.GateId, (DataComponent.GateEventType)gateInfo.EventType, (DataComponent.DataType)gateInfo.DataType);
        }

        /// <summary>
        /// Only the extension is checked, using the data-file list or the setup-file list depending
        /// on the flag.
        /// </summary>
        private static bool IsExtensionSupported(string sourceFile, bool isSetupFile)
        {
            var extension = Path.GetExtension(sourceFile);

            if (!isSetupFile)
                return Model.File.FileExtensions.IsDataFile(extension);

            return Model.File.FileExtensions.IsSetupFile(extension);
        }
    }
}
