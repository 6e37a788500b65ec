/*
 * Stores and reads raw acquisition cycles in an HDF5-backed file that is reached through native
 * handles from UnifiedFileAccess. For writing, Create records the path, mode and patch size and
 * starts a descriptor builder. The full Initialize then sizes each group's grid and chunks and
 * creates the file on the first cycle. Open instead reads back versions, group layout, patch size
 * and the historical head and tail. Each cycle is fanned out to a set of helpers: domain A-scan
 * and TFM data, application A-scan, C-scan and TFM column data, domain status, and firing
 * contexts. These helpers share the file handle, groups, patch size and wrap-around limit through
 * delegates passed at construction, so they read the current values rather than copies. Per-group
 * beam-scan offsets are recomputed and pushed to the helpers when groups are set and when recorded
 * data is cleared. A cache flag, chosen by comparing free memory with the helpers' estimated cache
 * sizes, is passed to every helper call.
 */
using Minoza.DataComponent;
using Minoza.RAWCycleDataFile.RawCycleFile.MemoryCube;
using Minoza.RAWCycleDataFile.RawCycleFile.NdeFile.Hdf5;
using Minoza.RAWCycleDataFile.RawCycleFile.OdatFile.ReaderWriter.Positioning;
using Minoza.RAWCycleDataFile.Resources;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using Minoza.DataComponent.RawCycleStream;
using Minoza.DataComponent.RawData;
using Minoza.DataLayerToolbox.RAWCycleData.File;
using Minoza.Foundation.ExtensibleFile;
using Version = Minoza.Foundation.ExtensibleFile.Version;

namespace Minoza.RAWCycleDataFile.RawCycleFile.NdeFile
{
    public class NdeFile : IRawCycleFile, IDisposable
    {
        /// <summary>
        /// Filled by ReadRootFileAttributes from the application version attribute of an opened
        /// file; it is not set when writing.
        /// </summary>
        public string FileMXUVersion { get; internal set; }
        /// <summary>
        /// Read the same way, but set to VersionInfo.UnknownVersionString when the file stores no
        /// original version (length zero).
        /// </summary>
        public string FileOriginalMXUVersion { get; internal set; }

        /// <summary>
        /// Byte width of one amplitude sample, passed to SetUtData for the A-scan data of each
        /// phased-array group.
        /// </summary>
        private const int AscanAmplitudeByteSize = 2;
        private const int CscanAmplitudeByteSize = 2;
        private const uint DefaultGroupID = 0;
        private string _ndeVersion;
        public string FileFormatVersion => _ndeVersion;
        /// <summary>
        /// Passed to SetMaximumGateCount for every phased-array group while the descriptor builder
        /// is configured.
        /// </summary>
        private const long MaximumGateCount = 3;

        /// <summary>
        /// Set by Create, and by Open in ReadWrite mode; together with _isInitialized it gates
        /// every write through RequireOpenForWriting.
        /// </summary>
        private bool _isOpenForWriting;
        /// <summary>
        /// Set only after a successful Open, in both read-only and read-write modes.
        /// </summary>
        private bool _isOpenForReading;
        /// <summary>
        /// Becomes true after either Initialize overload, or once a descriptor has been read from
        /// an opened file; while false, WriteAt and OverwriteRawCscanAt run the full Initialize
        /// first.
        /// </summary>
        private bool _isInitialized;
        /// <summary>
        /// Stays true until a cycle is written, so Clear does nothing when nothing has been
        /// recorded since the last clear or create.
        /// </summary>
        private bool _isCleared;
        /// <summary>
        /// The single cycle buffer shared by all reads: ReadAbsolute fills it in place and ReadAt
        /// hands out this same instance each time. On writes it is swapped for the incoming cycle
        /// only when StoppingAcquisition differs.
        /// </summary>
        private IRawCycleData _rawCycleData;
        /// <summary>
        /// Capacity in cells: index 0 is the scan axis, and index 1 is the index axis for
        /// two-dimensional patches.
        /// </summary>
        private Size _patchSize;
        /// <summary>
        /// Native builder obtained in Create, configured per group in InitializeBuilderGroupInfo,
        /// used by CreateFromDataDescriptors and deleted in CloseH5File.
        /// </summary>
        private IntPtr _h5DataDescriptorBuilder;
        private long _allPaGroupsBeamsCount;
        private long _allTfmGroupsBeamsCount;
        private long _encoderCount;
        /// <summary>
        /// Chosen from the patch dimension on initialize and from the stored scan type on open; it
        /// decides whether firing contexts are read and how GetPatchSizeFromFile shapes the patch.
        /// </summary>
        private bool _isOneDimension;
        private bool IsOneDimension => _isOneDimension;
        /// <summary>
        /// Computed in InitializeGroups; ReadAbsolute runs the A-scan chain only when at least one
        /// group has A-scans.
        /// </summary>
        private bool _containsPaGroups;
        private bool _containsTfmGroups;
        private readonly IDeviceMemoryFetcher _deviceMemoryFetcher;
        private readonly ApplicationCScanData _applicationCScanData;
        private readonly ApplicationAScanData _applicationAScanData;
        private readonly ApplicationTfmColumnData _applicationTfmColumnData;
        private readonly FiringContexts _firingContexts;
        /// <summary>
        /// When true, InitializeUseCache turns the cache off without measuring memory.
        /// </summary>
        private readonly bool _forceDisableCache;
        private DomainAscanData _domainAscanData;
        private DomainTfmData _domainTfmData;
        private DomainStatus _domainStatus;

        /// <summary>
        /// Per-group callback that returns the beam-scan offsets, where a null list means that
        /// group has none. It stays null after Open, so ResetBeamScanOffsets then leaves the offset
        /// list empty.
        /// </summary>
        private Func<int, IReadOnlyList<int>> _getPositionBeamScanOffsetByGroup;
        /// <summary>
        /// One entry per group, in group order, and possibly null; ResetBeamScanOffsets rebuilds it
        /// and passes it to the A-scan, C-scan and status helpers.
        /// </summary>
        private readonly List<long[]> _beamScanOffsets;
        /// <summary>
        /// Taken from NdeUtilities.ContainsOffsets; with historical placement it enables the
        /// wrap-around limit and the clearing of the protection zone during writes.
        /// </summary>
        private bool _hasBeamScanOffsets;
        /// <summary>
        /// Largest offset across groups, which can be negative; it is added to the write position
        /// when clearing, and to the tracker head and tail when they are saved.
        /// </summary>
        private long _maxBeamScanOffset;

        /// <summary>
        /// Raised after the full Initialize and after a successful Open.
        /// </summary>
        public event EventHandler FileInitialized;
        /// <summary>
        /// Raised on every assignment to UseCache, even when the value is unchanged.
        /// </summary>
        public virtual event Action UseCacheChanged;
        /// <summary>
        /// Method form of Groups, passed as a delegate so the helpers see the list that
        /// InitializeGroups puts in place later.
        /// </summary>
        private IReadOnlyList<Group> GetGroups()
        {
            return Groups;
        }

        /// <summary>
        /// Passed as a delegate for the same reason: the handle only exists after Initialize or
        /// Open, and it returns to zero on close.
        /// </summary>
        private IntPtr GetH5File()
        {
            return H5File;
        }

        /// <summary>
        /// IntPtr.Zero means no native file is open, and IsH5FileInitialized and several guards
        /// test for exactly that.
        /// </summary>
        internal IntPtr H5File { get; private set; }


        private bool _useCache;
        /// <summary>
        /// The value is handed to the helpers on every read, write and clear; InitializeUseCache
        /// picks it, and ResetToDefault sets it to false.
        /// </summary>
        public virtual bool UseCache
        {
            get => _useCache;
            internal set
            {
                _useCache = value;
                UseCacheChanged?.Invoke();
            }
        }

        public IReadOnlyList<Group> Groups { get; private set; }

        public RawCycleDataPlacementType DataPlacement { get; private set; }
        public FileMode FileMode { get; private set; }
        public RawCycleStreamMode StreamMode { get; private set; }
        public RawCycleDataFileType FileType => RawCycleDataFileType.Nde;

        public string Name { get; private set; }

        /// <summary>
        /// This file type has no section allocator, so any read of this property throws.
        /// </summary>
        public ISectionAllocator SectionAllocator => throw new NotSupportedException();

        public long DataSectionRequestedSizeInBytes { get; set; }

        /// <summary>
        /// Set by InitializeUseCache to free device memory minus 1 GiB, and reset to 0 on close.
        /// </summary>
        public virtual long AvailableCacheMemory { get; set; }

        /// <summary>
        /// Sum of the helpers' estimated cache sizes for the first group's kind; zero when that
        /// group is neither phased array nor TFM.
        /// </summary>
        public virtual long TotalCacheSize { get; set; }

        public bool IsOpen => _isOpenForReading || _isOpenForWriting;


        /// <summary>
        /// Written into the application information when the file is created; SetNdeVersion
        /// switches it between the development and release texts.
        /// </summary>
        public string BetaNotice = "Release version";


        /// <summary>
        /// Builds every helper up front with delegates to this object's state, so they exist before
        /// any file, group or patch size does. A fresh instance has no groups, no patch size and an
        /// unknown placement.
        /// </summary>
        public NdeFile(IDeviceMemoryFetcher deviceMemoryFetcher, bool forceDisableCache = false)
        {
            H5File = IntPtr.Zero;
            _forceDisableCache = forceDisableCache;
            _isOneDimension = false;
            Groups = new List<Group>();
            StreamMode = RawCycleStreamMode.None;
            // The domain status comes from the overridable factory, and
            // InitializeRawCycleDataFromFile replaces it after reading an existing file.
            _domainStatus = CreateDomainStatus(GetH5File, GetMaxScanWrapAround, GetGroups, GetPatchSize);
            _firingContexts = new FiringContexts(GetH5File, GetGroups, GetPatchSize, IsPositionInsidePatch);
            _containsPaGroups = false;
            _containsTfmGroups = false;
            // Setting the cache flag here already raises UseCacheChanged; InitializeUseCache picks
            // the real value later.
            UseCache = true;

            _domainAscanData =
                new DomainAscanData(GetH5File, GetMaxScanWrapAround, GetGroups, GetPatchSize);

            _domainTfmData = new DomainTfmData(GetH5File, GetGroups, GetPatchSize);

            _deviceMemoryFetcher = deviceMemoryFetcher;

            DataPlacement = RawCycleDataPlacementType.Unknown;
            _applicationCScanData = new ApplicationCScanData(GetGroups, GetPatchSize, GetMaxScanWrapAround, () => StreamMode);
            _applicationAScanData = new ApplicationAScanData(GetGroups, GetPatchSize, GetMaxScanWrapAround);
            _applicationTfmColumnData = new ApplicationTfmColumnData(GetGroups, GetPatchSize);
            _beamScanOffsets = new List<long[]>();
            _isCleared = true;
        }


        /// <summary>
        /// Clears the data recorded in the file
        /// </summary>
        public virtual void Clear()
        {
            // Returns early when no native file exists yet or when nothing has been written since
            // the last clear.
            if (!IsH5FileInitialized() || _isCleared)
                return;

            // If there are Beam-Scan Offset we need to clear already captured positions
            // This to avoid side effects when a recording changes offset dynamically 
            if (_hasBeamScanOffsets)
            {
                // Each recorded position is cleared in the domain A-scan, application A-scan and
                // C-scan helpers; a one-dimensional position uses index cell 0.
                foreach (var position in _domainStatus.Positions)
                {
                    long cell = position.Index[0];
                    long index = position.Dimension == PositionDimension.TwoDimension ? position.Index[1] : 0;

                    _domainAscanData.Clear(cell, index, UseCache);
                    _applicationAScanData.Clear(H5File, cell, index, UseCache);
                    _applicationCScanData.Clear(H5File, cell, index, UseCache);
                }
            }

            // We reset recorded position by clearing the file, in case we try to read at one already recorded
            // we won't be able to show them it as they are clear.
            ResetBeamScanOffsets();
            // The last flag tells the status helper whether a cycle buffer exists yet.
            _domainStatus.ClearAll(DataPlacement, _patchSize, (_rawCycleData == null), UseCache);
            // In-memory caches are dropped after the status is cleared, and _isCleared then blocks
            // repeated clears until the next write.
            ClearCache();
            _isCleared = true;
        }

        /// <summary>
        /// Recreates the file with a new size while keeping its name, mode and placement. These are
        /// copied first because DiscardAndClose resets them through ResetToDefault. Groups survive
        /// the reset, and because _isInitialized is false afterwards, the next WriteAt runs the
        /// full Initialize again with those groups and the stored offset callback.
        /// </summary>
        public void ClearAndResizeDataSection(long dataSectionNewSizeInBytes, Size capacity)
        {
            var name = Name;
            var fileMode = FileMode;
            var dataPlacement = DataPlacement;

            // The position are not helpful anymore as the file is about to be deleted
            _domainStatus.ClearPositions();

            // For a file created with Create or CreateNew mode and open for writing, this also
            // deletes the file on disk.
            DiscardAndClose();

            DataSectionRequestedSizeInBytes = dataSectionNewSizeInBytes;
            // Uses the version already held, so the recreated file keeps the same version string.
            Create(name, fileMode, dataPlacement, capacity, _ndeVersion);
        }

        /// <summary>
        /// Creates nothing on disk: it checks the path, records the name and mode, starts the
        /// descriptor builder and sets the patch size. The native file is created only by
        /// Initialize. The stream mode is always ReadWrite here.
        /// </summary>
        public virtual void Create(string fullFilePathName, FileMode fileMode,
            RawCycleDataPlacementType placementType, Size capacity, string ndeVersion = null)
        {
            SetNdeVersion(ndeVersion);

            VerifyFileCanBeCreated(fullFilePathName, fileMode);

            Name = fullFilePathName;
            FileMode = fileMode;
            StreamMode = RawCycleStreamMode.ReadWrite;
            _h5DataDescriptorBuilder = UnifiedFileAccess.GetDomainBuilder();
            // On a fresh instance the group count is zero; InitializeBuilderGroupInfo sets the
            // real count once groups are known.
            UnifiedFileAccess.SetConfigCount(_h5DataDescriptorBuilder, Groups.Count());
            // Must run before Initialize, because InitializeBuilderGroupInfo reads _patchSize
            // directly to size each group's grid.
            SetPatchSize(capacity);
            _isOpenForWriting = true;
            _allPaGroupsBeamsCount = 0;
            _allTfmGroupsBeamsCount = 0;
            _encoderCount = 0;
            DataPlacement = placementType;
            _isCleared = true;
        }

        /// <summary>
        /// Creates a missing parent directory. Only CreateNew refuses a path that already exists;
        /// other modes let the file be overwritten.
        /// </summary>
        private static void VerifyFileCanBeCreated(string fullFilePathName,
            FileMode fileMode)
        {
            var fileInfo = new System.IO.FileInfo(fullFilePathName);
            // A missing directory is created. An already existing file is reported as a
            // System.IO.IOException carrying the ERROR_FILE_EXISTS message.
            if (!fileInfo.Directory.Exists)
                Directory.CreateDirectory(fileInfo.DirectoryName);
            if (fileMode == FileMode.CreateNew && fileInfo.Exists)
            {
                var win32Exception = new Win32Exception(-2147024816);
                throw new IOException(win32Exception.Message, win32Exception);
            }
        }

        /// <summary>
        /// Close and destroy the files if it's not read only
        /// </summary>
        public virtual void DiscardAndClose()
        {
            ClearCache();
            CloseH5File();
            if (_isOpenForWriting && IsNewFile())
                File.Delete(Name);

            ResetToDefault();
            DataPlacement = RawCycleDataPlacementType.Unknown;
        }

        /// <summary>
        /// Closes without saving; call Save or SaveAndClose first to persist descriptors, cached
        /// C-scan data and the historical head and tail.
        /// </summary>
        public void Dispose()
        {
            Close();
        }

        /// <summary>
        /// Delegates to the status helper, passing the placement, the patch, whether a cycle buffer
        /// exists, and the first group's A-scan and TFM column counts; both counts are 0 when there
        /// are no groups.
        /// </summary>
        public IReadOnlyList<Position> GetAllPositions()
        {
            return _domainStatus.GetAllPositions(DataPlacement, _patchSize, (_rawCycleData == null), GetAScanCountGroupZero(),
                GetTfmColumnCountGroupZero(), UseCache);
        }

        /// <summary>
        /// Needs the cycle buffer, which is null before initialization or a successful descriptor
        /// read, and after close.
        /// </summary>
        public IReadOnlyList<IRawCycleDescriptor> GetDescriptors()
        {
            return new List<IRawCycleDescriptor> { _rawCycleData.Descriptor };
        }
        
        /// <summary>
        /// Throws until SetPatchSize has run, so Create (or a descriptor read on Open) must come
        /// before any helper that asks for the patch size.
        /// </summary>
        public Size GetPatchSize()
        {
            if (_patchSize != null)
                return _patchSize;
            throw new InvalidOperationException(
                "File not initialized properly. After calling Create call SetPatchSize with the requested patch size. ");
        }

        /// <summary>
        /// Returns Position(0) when nothing is recorded; otherwise returns the last entry in the
        /// order kept by the status helper.
        /// </summary>
        public Position GetPositionMax()
        {
            RequireOpened();
            if (GetAllPositions() == null || GetAllPositions().Count == 0)
            {
                return new Position(0);
            }

            return GetAllPositions().Last();
        }

        /// <summary>
        /// Mirrors GetPositionMax, using the first recorded entry instead.
        /// </summary>
        public Position GetPositionMin()
        {
            RequireOpened();
            if (GetAllPositions() == null || GetAllPositions().Count == 0)
            {
                return new Position(0);
            }

            return GetAllPositions().First();
        }

        /// <summary>
        /// A section counts as present when the native string under its path has a non-zero length;
        /// the same rule applies to the model setup and the preview dataset.
        /// </summary>
        public bool HasBusinessSetupSection()
        {
            RequireOpened();
            return UnifiedFileAccess.GetApplicationStringLength(H5File,"MXU/BusinessSetup") != 0;
        }

        public bool HasModelSetupSection()
        {
            RequireOpened();
            return UnifiedFileAccess.GetApplicationStringLength(H5File,"MXU/ModelSetup") != 0;
        }

        /// <summary>
        /// Reports initialization state rather than reading the file: after Open it is true only
        /// when a descriptor was read back.
        /// </summary>
        public bool HasDataSection()
        {
            RequireOpened();
            return _isInitialized;
        }

        public bool HasDescriptorSection()
        {
            RequireOpened();
            return ApplicationDataDescriptors.HasDescriptorSection(H5File);
        }

        public bool HasPreviewSection()
        {
            RequireOpened();
            return UnifiedFileAccess.GetApplicationDatasetDataSize(H5File, "MXU/Preview") != 0;
        }

        public bool HasPositionSection()
        {
            RequireOpened();
            return true;
        }

        /// <summary>
        /// With the cache off there is no accessor and the method returns null; otherwise each call
        /// builds a new accessor over the domain A-scan data, application A-scan data and status
        /// helper.
        /// </summary>
        public IMemoryCubeAccessor GetMemoryCubeAccessor()
        {
            if (!UseCache)
                return null;
            return new MemoryCubeAccessor(_domainAscanData, _applicationAScanData, _domainStatus, Groups.Count);
        }


        /// <summary>
        /// Creates the file if needed by deferring data descriptors
        /// </summary>
        private void InitializeWithoutDataDescriptors()
        {
            if (IsH5FileInitialized())
                return;

            // The running assembly's file version is stored in the file as the bundle version.
            var bundleVersion = ApplicationInformation.GetFileVersionInfo().FileVersion;

            H5File = UnifiedFileAccess.Create(Name, true,  _ndeVersion, "ExampleVendor", "MXU", bundleVersion, BetaNotice);
        }

        /// <summary>
        /// Overridable seam that writes each group's counts into the file's application
        /// information.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        protected virtual void ApplicationInformationWriteGroupCount(IReadOnlyList<Group> groups,
            IntPtr file)
        {
            ApplicationInformation.WriteGroupCount(groups, file);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        protected virtual void InvokeFileInitialized()
        {
            FileInitialized?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Factory seam for the status helper, used at construction and again when an existing file
        /// is opened.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal virtual DomainStatus CreateDomainStatus(Func<IntPtr> getH5File,
            Func<long?> getMaxScanWrapAround, Func<IReadOnlyList<Group>> getGroups,
            Func<Size> getPatchSize)
        {
            return new DomainStatus(getH5File, getMaxScanWrapAround, getGroups,
                getPatchSize);
        }

        /// <summary>
        /// Creates the native file from the builder that InitializeBuilderGroupInfo configured, so
        /// it has to run after the groups and firing contexts are set up.
        /// </summary>
        protected virtual void InitializeWithDataDescriptors()
        {
            if (IsH5FileInitialized())
                return;
            var bundleVersion = ApplicationInformation.GetFileVersionInfo().FileVersion;
            H5File = UnifiedFileAccess.CreateFromDataDescriptors(Name, _h5DataDescriptorBuilder, true, _ndeVersion, "ExampleVendor", "MXU", bundleVersion,
                BetaNotice, false);
        }

        /// <summary>
        /// Creates a file without group layout and marks it initialized. After this, the full
        /// Initialize only takes its refresh branch and WriteAt no longer triggers group setup.
        /// </summary>
        public void Initialize()
        {
            if (_isInitialized)
                return;
            InitializeWithoutDataDescriptors();
            _isInitialized = true;
        }

        /// <summary>
        /// The first call configures everything and creates the file; later calls only swap the
        /// cycle buffer on a new StoppingAcquisition value and refresh the amplitude ranges in the
        /// builder.
        /// </summary>
        public virtual void Initialize(IRawCycleData rawCycleData, IReadOnlyList<Group> groupsList,
            Func<int, IReadOnlyList<int>> getPositionBeamScanOffsetByGroup)
        {
            if (!_isInitialized)
            {
                // The callback is stored first because InitializeGroups, through
                // ResetBeamScanOffsets, calls it once per group; a null callback throws
                // ArgumentNullException here.
                _getPositionBeamScanOffsetByGroup =
                    getPositionBeamScanOffsetByGroup ?? throw new ArgumentNullException(nameof(getPositionBeamScanOffsetByGroup));
                InitializeGroups(groupsList);
                _rawCycleData = rawCycleData;
                _allPaGroupsBeamsCount = rawCycleData.Descriptor.AscanDescriptors.TotalCount;
                _allTfmGroupsBeamsCount = rawCycleData.Descriptor.TfmColumnDescriptor.TotalCount;
                _encoderCount = rawCycleData.Descriptor.EncodersDescriptor.TotalCount;
                // Needs the groups from InitializeGroups and the patch size from Create to size
                // each group's grid and chunks.
                InitializeBuilderGroupInfo(rawCycleData.Descriptor);

                // We must initialize the firing context before the file is create as it is definitive 
                _firingContexts.Initialize();

                InitializeWithDataDescriptors();
                // Group counts can only be written once the previous line has produced the file
                // handle.
                ApplicationInformationWriteGroupCount(Groups, H5File);
                
               // Writes the scan type, placement and beam counts, then binds the helpers to the
               // new file.
               InitializeApplicationInformationFromRawCycleData();

                // Chosen after the helpers are initialized, since their cache size estimates feed
                // the decision.
                InitializeUseCache();
                _isInitialized = true;
                InvokeFileInitialized();
            }
            else
            {
                // FirmwareDevice sometimes sends RawData with null descriptor inside the property StoppingConfigId.
                // Sometimes it's not null.
                // The property Descriptor.ConfigId.StoppingConfigId is an IRawCycleDescriptorsId interface variable, not a struct anymore 
                // In this case the descriptor is not only replaced anymore, but treaded as an exception case. 
                // The main case is where it replaces _rawCycleData with the new one. 
                if (_rawCycleData.Descriptor.ConfigId.StoppingAcquisition != rawCycleData.Descriptor.ConfigId.StoppingAcquisition)
                    _rawCycleData = rawCycleData;
                // Recomputes each phased-array group's amplitude range from the current cycle and
                // updates the builder with it.
                RefreshAmplitudeSample();
            }
        }

        /// <summary>
        /// Fails in three ways: a missing path throws FileNotFoundException, a mode other than
        /// ReadOnly or ReadWrite throws, and a zero native handle returns false. Name, mode and
        /// stream mode are already set in all three cases. The recorded FileMode later decides
        /// whether DiscardAndClose deletes the file.
        /// </summary>
        public virtual bool Open(string fullFilePathName, RawCycleStreamMode mode,
            FileMode fileMode, bool deleteFileOnClose,
            FileShare fileShare = FileShare.None)
        {
            Name = fullFilePathName;
            FileMode = fileMode;
            StreamMode = mode;
            // The native open takes the path as UTF-8 bytes.
            var fileName = Encoding.UTF8.GetBytes(fullFilePathName);

            if (!File.Exists(Name))
            {
                throw new FileNotFoundException();
            }
            
            switch (mode)
            {
                case RawCycleStreamMode.ReadOnly:
                    H5File = UnifiedFileAccess.Open(fileName, true);
                    _isOpenForWriting = false;
                    break;
                case RawCycleStreamMode.ReadWrite:
                    H5File = UnifiedFileAccess.Open(fileName, false);
                    _isOpenForWriting = true;
                    break;
                default:
                    throw new Exception($"Invalid mode {mode}");
            }

            if (H5File == IntPtr.Zero)
                return false;
            
            // Reads versions, groups, patch size and positions before FileInitialized is raised.
            InitializeRawCycleDataFromFile();

            InvokeFileInitialized();
            
            // Set for both modes, so IsOpen and RequireOpened pass for read-write files too.
            _isOpenForReading = true;
            return true;
        }

        public void WritePreview(byte[] buffer, Version version)
        {
            // Needs a file that is both open for writing and initialized.
            RequireOpenForWriting();
            ApplicationInformation.WritePreview(buffer, version, H5File);
        }

        public byte[] ReadPreview(ref Version version)
        {
            RequireOpened();
            return ApplicationInformation.ReadPreview(ref version, H5File);
        }

        /// <summary>
        /// Rewrites only the C-scan data of a position inside the patch and returns PositionInUse
        /// without checking whether that position was recorded. In historical placement after a
        /// wrap-around, the position is first mapped to its stored cell. A first call initializes
        /// the file, which throws if no offset callback was ever given.
        /// </summary>
        public virtual PositionStatus OverwriteRawCscanAt(Position position, IRawCycleData rawCycleData)
        {
            if (!_isInitialized)
                Initialize(rawCycleData, Groups, _getPositionBeamScanOffsetByGroup);

            // FirmwareDevice sometimes sends RawData with null descriptor inside the property StoppingConfigId.
            // Sometimes it's not null.
            // The property Descriptor.ConfigId.StoppingConfigId is an IRawCycleDescriptorsId interface variable, not a struct anymore 
            // In this case the descriptor is not only replaced anymore, but treaded as an exception case. 
            // The main case is where it replaces _rawCycleData with the new one. 
            if (_rawCycleData.Descriptor.ConfigId.StoppingAcquisition != rawCycleData.Descriptor.ConfigId.StoppingAcquisition)
                _rawCycleData = rawCycleData;

            RequireOpenForWriting();
            if (_domainStatus.IsCycleInsidePatch(position, _patchSize))
            {
                Position positionForOverwrite = position;
                if (DataPlacement == RawCycleDataPlacementType.Historical && _domainStatus.HasWrappedAround())
                {
                    positionForOverwrite = new Position(
                        _domainStatus.GetWrappedAroundPosition(position, _patchSize), position.Unit);
                }

                // A one-dimensional position uses index cell 0.
                long indexCell = positionForOverwrite.Dimension == PositionDimension.TwoDimension
                    ? positionForOverwrite.Index[1]
                    : 0;
                // When caching, the C-scan stays in memory and reaches the file through
                // SaveCacheToFile on Save; without the cache it is written directly.
                _applicationCScanData.Write(H5File, positionForOverwrite.Index[0], indexCell,
                    _rawCycleData, false, UseCache, writeToFile: !UseCache);
                return PositionStatus.PositionInUse;
            }
            else
            {
                return PositionStatus.OutsidePatch;
            }
        }

        /// <summary>
        /// Refreshes the position list if it is dirty, and returns PositionInsideButUnused with a
        /// null cycle when the position is not recorded. Otherwise it fills the shared buffer
        /// according to the placement and returns it, so a caller that keeps the result sees it
        /// change on the next read.
        /// </summary>
        public virtual PositionStatus ReadAt(Position position, out IRawCycleData rawCycleData)
        {
            if (_domainStatus.PositionsAreDirty)
                GetAllPositions();
            // Membership relies on Position equality as implemented by Position.
            if (!_domainStatus.Positions.Contains(position))
            {
                rawCycleData = null;
                return PositionStatus.PositionInsideButUnused;
            }

            if (DataPlacement == RawCycleDataPlacementType.Positional)
            {
                ReadPositional(position);
            }
            else if (DataPlacement == RawCycleDataPlacementType.Historical)
            {
                ReadHistorical(position);
            }

            rawCycleData = _rawCycleData;
            return PositionStatus.PositionInUse;
        }

        
        /// <summary>
        /// Does nothing unless the file is initialized and writable. Otherwise it writes
        /// descriptors, then the cached C-scan data, then the historical head and tail, and finally
        /// flushes the native file.
        /// </summary>
        public virtual void Save(string ndeVersion = null)
        {
            if (!_isInitialized || !_isOpenForWriting)
                return;

            // With a null or empty argument the version falls back to the default string, so the
            // version held can change on every Save.
            SetNdeVersion(ndeVersion);
            ApplicationDataDescriptors.Write(H5File, _rawCycleData.Descriptor);
            _applicationCScanData?.SaveCacheToFile(H5File);
            SaveHeadsAndTails();
            UnifiedFileAccess.Flush(H5File);
        }

        /// <summary>
        /// Replaces the status helper's tracker with a new EncoderPositionTracker sized to the
        /// patch's total cell count, which drops any earlier next-position state.
        /// </summary>
        public void SetPatchSize(Size capacity)
        {
            _patchSize = capacity;
            _domainStatus.NextPositionTracker = new EncoderPositionTracker(capacity.TotalCount());
            _domainStatus.NextPositionTracker.SetCapacity(capacity.TotalCount());
        }

        /// <summary>
        /// Writes at the next position the status helper hands out, wrap-around included; true only
        /// when that position was inside the patch.
        /// </summary>
        public bool WriteNext(IRawCycleData rawCycleData)
        {
            return WriteAt(_domainStatus.GetPositionWithWrapAround(), rawCycleData) == PositionStatus.PositionInUse;
        }

        public void SaveAndClose(string ndeVersion = null)
        {
            Save(ndeVersion);
            Close();
        }

        public uint ComputeChecksumOnData()
        {
            return 0;
        }

        /// <summary>
        /// Business and model setups are stored as UTF-8 strings under fixed application paths,
        /// with a Version attribute.
        /// </summary>
        public void WriteBusinessSetup(byte[] buffer, Version version)
        {
            WriteApplicationSetup("MXU/BusinessSetup", buffer, version);
        }

        public byte[] ReadBusinessSetup(ref Version version)
        {
            return ReadApplicationSetup("MXU/BusinessSetup", ref version);
        }

        public void WriteModelSetup(byte[] buffer, Version version)
        {
            WriteApplicationSetup("MXU/ModelSetup", buffer, version);
        }

        public byte[] ReadModelSetup(ref Version version)
        {
            return ReadApplicationSetup("MXU/ModelSetup", ref version);
        }
        
        /// <summary>
        /// A null buffer is ignored; otherwise the bytes are decoded as UTF-8 and stored as overlay
        /// text, followed by the file name attribute.
        /// </summary>
        public void WriteCustomOverlay(byte[] buffer, string customOverlayFileName)
        {
            if (buffer == null)
            {
                return;
            }
            string data = Encoding.UTF8.GetString(buffer);
            // The custom overlay dataset must be created before any attribute is written to 
            // the dataset.
            UnifiedFileAccess.WriteCustomOverlay(H5File, data);
            // Write FileName inside the dataset attribute.
            ApplicationInformation.WriteOverlayFileName(customOverlayFileName, H5File);
        }


        /// <summary>
        /// The size is read first, and an empty overlay returns null. That check also keeps the
        /// pinning below from indexing an empty array; the array is pinned so native code can fill
        /// it directly.
        /// </summary>
        public unsafe byte[] ReadCustomOverlayFile()
        {
            var customOverlaySizeInBytes = UnifiedFileAccess.GetCustomOverlaySize(H5File);
            if (customOverlaySizeInBytes == 0)
            {
                return null;
            }

            byte[] file = new byte[customOverlaySizeInBytes];
            fixed (byte* block = &file[0])
            {
                UnifiedFileAccess.ReadCustomOverlay(H5File, (char*)block);
            }
            return file;
        }

        public string ReadCustomOverlayFileName()
        {
            return ApplicationInformation.ReadOverlayFileName(H5File);
        }

        /// <summary>
        /// The buffer is decoded as UTF-8; a null buffer makes Encoding.GetString throw
        /// ArgumentNullException.
        /// </summary>
        public void WriteLawFile(uint groupId, byte[] buffer)
        {
            string data = Encoding.UTF8.GetString(buffer);
            UnifiedFileAccess.WriteLawFile(H5File, groupId, data);
        }

        /// <summary>
        /// Uses the same pattern as ReadCustomOverlayFile: null for an empty law file, otherwise a
        /// pinned array filled by native code.
        /// </summary>
        public unsafe byte[] ReadLawFile(uint groupId)
        {
            var sizeInBytes = UnifiedFileAccess.GetLawFileSize(H5File, groupId);
            if (sizeInBytes == 0)
            {
                return null;
            }

            byte[] file = new byte[sizeInBytes];
            fixed (byte* block = &file[0])
            {
                UnifiedFileAccess.ReadLawFile(H5File, groupId, (char*)block);
            }
            return file;
        }

        /// <summary>
        /// Expects a stored domain setup: with size zero, taking &amp;jsonDomain[0] throws
        /// IndexOutOfRangeException.
        /// </summary>
        public unsafe string ReadDomainSetup()
        {
            var sizeInBytes = UnifiedFileAccess.GetDomainSetupSize(H5File);
            byte[] jsonDomain = new byte[sizeInBytes];
            fixed (byte* block = &jsonDomain[0])
            {
                UnifiedFileAccess.GetDomainSetup(H5File, (char*)block);
            }
            return Encoding.UTF8.GetString(jsonDomain);
        }

        public void WriteDomainSetup(string jsonDomain, string ndeVersion = null)
        {
            // When a file is open, the application information is rewritten first with the version
            // chosen from the argument.
            if (H5File != IntPtr.Zero)
            {
                var bundleVersion = ApplicationInformation.GetFileVersionInfo().FileVersion;
                SetNdeVersion(ndeVersion);
                UnifiedFileAccess.WriteApplicationInfo(H5File, _ndeVersion, "ExampleVendor", "MXU", bundleVersion, BetaNotice);
            }
            // Throws InvalidOperationException whenever the native write reports failure.
            if (!UnifiedFileAccess.WriteDomainSetup(H5File, jsonDomain))
                throw new InvalidOperationException("Could not write domain setup");
        }

        /// <summary>
        /// Delegates to the firing context helper, which returns false when no context is available
        /// for the position.
        /// </summary>
        public bool ReadFiringContextAt(Position position, out short firingContext)
        {
            return _firingContexts.ReadAt(position, UseCache, out firingContext);
        }

        /// <summary>
        /// The first write runs the full Initialize with the current groups and the stored offset
        /// callback. Positions outside the patch return OutsidePatch and write nothing.
        /// </summary>
        public PositionStatus WriteAt(Position position, IRawCycleData rawCycleData)
        {
            if (!_isInitialized)
                Initialize(rawCycleData, Groups, _getPositionBeamScanOffsetByGroup);

            RequireOpenForWriting();
            if (_domainStatus.IsCycleInsidePatch(position, _patchSize))
            {
                WriteAcqCycleAtPosition(position, rawCycleData);

                return PositionStatus.PositionInUse;
            }
            else
            {
                return PositionStatus.OutsidePatch;
            }
        }

        /// <summary>
        /// Situation where the position where we want to write falls in the negative beam-scan offsets, we must then check if 
        /// that position is already recorded and could be in the protection zone. 
        /// </summary>
        /// <param name="position"></param>
        private void ClearForHistoricalBeamScanOffset(Position position)
        {
            // For a Historical way of recording, when we write the start at position 0 we must clear the ones that may be in the negative protection zone.
            if (DataPlacement == RawCycleDataPlacementType.Historical && _hasBeamScanOffsets)
            {
                // The cell ahead of the write position by the largest offset is cleared, wrapping
                // around the scan length. For example, with 100 scan cells, an offset of 5 and a
                // write at 98, (98 + 5) mod 100 gives cell 3.
                long indexCell =
                    NdeUtilities.PositiveModulo(position.Index[0] + _maxBeamScanOffset, _patchSize[0]);

                _domainAscanData.Clear(indexCell, 0, UseCache);
                _applicationAScanData.Clear(H5File, indexCell, 0, UseCache);
                _domainStatus.Clear(indexCell,0, UseCache);
            }
        }

        /// <summary>
        /// Head and tail exist only for historical placement; in every other placement both come
        /// back as 0 and the method returns false.
        /// </summary>
        public bool ReadHistoricalHeadTail(out long head, out long tail)
        {
            if (DataPlacement != RawCycleDataPlacementType.Historical)
            {
                head = 0;
                tail = 0;
                return false;
            }

            head = ApplicationInformation.ReadHead(H5File);
            tail = ApplicationInformation.ReadTail(H5File);
            return true;
        }

        /// <summary>
        /// Closing passes the handle by reference, and the updated value is stored back into
        /// H5File. The builder is deleted here, but its field is only zeroed by ResetToDefault,
        /// which every caller runs afterwards.
        /// </summary>
        private void CloseH5File()
        {
            if (IsH5FileInitialized())
            {
                var file = H5File;
                UnifiedFileAccess.Close(ref file);
                H5File = file;
            }

            if (_h5DataDescriptorBuilder != IntPtr.Zero)
            {
                UnifiedFileAccess.DeleteBuilder(_h5DataDescriptorBuilder);
            }
        }

        private bool IsH5FileInitialized()
        {
            return H5File != IntPtr.Zero;
        }

        /// <summary>
        /// Returns 0 when there are no groups, which avoids calling First on an empty list.
        /// </summary>
        private Int32 GetTfmColumnCountGroupZero()
        {
            return (Groups.Count > 0) ? Groups.First().TfmColumnCount : 0;
        }

        private Int32 GetAScanCountGroupZero()
        {
            return (Groups.Count > 0) ? Groups.First().AscanCount : 0;
        }

        /// <summary>
        /// Historical data is one-dimensional, so the index cell is always 0. Before a wrap-around
        /// the scan index is the cell; after one, the status helper maps it.
        /// </summary>
        private void ReadHistorical(Position position)
        {
            long cell;
            if (!_domainStatus.HasWrappedAround())
            {
                cell = position.Index[0];
            }
            else
            {
                cell = _domainStatus.GetWrappedAroundPosition(position, _patchSize);
            }

            ReadAbsolute(cell, 0);
        }

        /// <summary>
        /// Positional reads use the position's cells directly, with index cell 0 for
        /// one-dimensional positions.
        /// </summary>
        private void ReadPositional(Position position)
        {
            long index = position.Dimension == PositionDimension.TwoDimension ? position.Index[1] : 0;
            ReadAbsolute(position.Index[0], index);
        }

        /// <summary>
        /// The A-scan chain and the TFM chain each run only if some group has that kind of data,
        /// and each fills its part of the shared buffer. Firing contexts are read only for
        /// two-dimensional scans.
        /// </summary>
        protected virtual void ReadAbsolute(long scanCell, long indexCell)
        {
            if (_containsPaGroups)
            {
                _domainAscanData.Read(scanCell, indexCell, _rawCycleData, UseCache);
                _applicationAScanData.Read(H5File, scanCell, indexCell, _rawCycleData, UseCache);
                _applicationCScanData.Read(H5File, scanCell, indexCell, _rawCycleData, UseCache);
                _domainStatus.ReadAScanStatus(scanCell, indexCell, _rawCycleData, UseCache);
                if (!_isOneDimension)
                {
                    _firingContexts.Read(scanCell, indexCell, _rawCycleData, UseCache);
                }
            }

            if (_containsTfmGroups)
            {
                _domainTfmData.Read(scanCell, indexCell, _rawCycleData, UseCache);
                _applicationTfmColumnData.Read(H5File, scanCell, indexCell, _rawCycleData, UseCache);
                _domainStatus.ReadTfmStatus(scanCell, indexCell, _rawCycleData, UseCache, _isOneDimension);
            }
        }

        /// <summary>
        /// Saves the tracker's head and tail shifted by the largest beam-scan offset and wrapped to
        /// the scan length. For example, with 100 cells, head 97 and offset 5, the stored head is
        /// 2. Nothing is written for positional placement or read-only streams.
        /// </summary>
        private void SaveHeadsAndTails()
        {
            if (DataPlacement == RawCycleDataPlacementType.Historical && StreamMode != RawCycleStreamMode.ReadOnly)
            {
                long cells = _patchSize[0];
                long head = NdeUtilities.PositiveModulo(_domainStatus.NextPositionTracker.HeadScanPosition() +
                                                        _maxBeamScanOffset, cells);
                long tail = NdeUtilities.PositiveModulo(_domainStatus.NextPositionTracker.TailScanPosition() +
                                                        _maxBeamScanOffset, cells);
                ApplicationInformation.WriteHead(head, H5File);
                ApplicationInformation.WriteTail(tail, H5File);
            }
        }

        /// <summary>
        /// Copies the beam, column and encoder totals from a descriptor read back from the file.
        /// </summary>
        private void InitializeCacheRawCycleDataAndBeamCount(IRawCycleDescriptor descriptor)
        {
            _allPaGroupsBeamsCount = descriptor.AscanDescriptors.TotalCount;
            _allTfmGroupsBeamsCount = descriptor.TfmColumnDescriptor.TotalCount;
            _encoderCount = descriptor.EncodersDescriptor.TotalCount;
        }


        /// <summary>
        /// Sets the groups and the two kind flags, initializes the domain data helpers, and then
        /// rebuilds the beam-scan offsets. The offsets come last because they loop over the new
        /// group count.
        /// </summary>
        private void InitializeGroups(IReadOnlyList<Group> groupsList)
        {
            Groups = groupsList;
            _containsPaGroups = Groups.Any(g => g.AscanCount != 0);
            _containsTfmGroups = Groups.Any(g => g.TfmColumnCount != 0);
            _domainAscanData.Initialize();
            _domainTfmData.Initialize();
            ResetBeamScanOffsets();
        }

        /// <summary>
        /// Reserves 1 GiB of the device's free memory and uses the cache only when the rest is
        /// strictly larger than the estimate. For example, with 8 GiB free and a 5 GiB estimate, 7
        /// GiB &gt; 5 GiB, so the cache is on. Only the first group's kind decides which estimates
        /// are summed. If that group is neither kind, the estimate is 0 and the cache is on
        /// whenever more than 1 GiB is free.
        /// </summary>
        private void InitializeUseCache()
        {
            if (_forceDisableCache)
            {
                UseCache = false;
                return;
            }

            const long oneGibi = 1024L * 1024 * 1024;
            AvailableCacheMemory = _deviceMemoryFetcher.GetAvailableMemoryInBytes() - oneGibi;
            TotalCacheSize = 0;
            if (FirstGroupIsPhasedArray())
            {
                long aScanSize = _applicationAScanData.GetCacheSizeInBytes();
                long cScanSize = _applicationCScanData.GetCacheSizeInBytes();
                long domainSize = _domainStatus.GetCacheSizeInBytes();
                long domainAscan = _domainAscanData.GetCacheSizeInBytes();

                TotalCacheSize = aScanSize + cScanSize + domainSize + domainAscan;
            }
            else if (FirstGroupIsTfm())
            {
                long tfmColumnData = _applicationTfmColumnData.GetCacheSizeInBytes();
                long domainTfm = _domainTfmData.GetCacheSizeInBytes();

                TotalCacheSize = tfmColumnData + domainTfm;
            }

            UseCache = AvailableCacheMemory > TotalCacheSize;
        }

        private bool FirstGroupIsTfm()
        {
            return Groups.Count > 0 && Groups.First().IsTfmGroup();
        }

        private bool FirstGroupIsPhasedArray()
        {
            return Groups.Count > 0 && Groups.First().IsPaGroup();
        }

        /// <summary>
        /// Returns an empty string when the file stores no version string; otherwise it decodes a
        /// pinned UTF-8 buffer that native code fills.
        /// </summary>
        private unsafe string GetFileVersion()
        {
            int fileVersionStringLength = (int)UnifiedFileAccess.GetFileVersionStringLength(H5File);
            if (fileVersionStringLength > 0)
            {
                byte[] stringVersionBytes = new byte[fileVersionStringLength];
                fixed (byte* block = &stringVersionBytes[0])
                {
                    UnifiedFileAccess.GetFileVersionString(H5File, (char*)block);
                }
                return Encoding.UTF8.GetString(stringVersionBytes);
            }

            return "";
        }

        /// <summary>
        /// Reads the application version unconditionally. The original version is read only when
        /// its length is non-zero; otherwise the unknown-version string is used.
        /// </summary>
        private unsafe void ReadRootFileAttributes()
        {
            var mxuVersionLength = UnifiedFileAccess.ReadApplicationVersionLength(H5File);
            var origMxuVersionLength = UnifiedFileAccess.ReadOriginalApplicationVersionLength(H5File);
            byte[] stringVersionBytes = new byte[mxuVersionLength];
            byte[] origStringVersionBytes = new byte[origMxuVersionLength];
            fixed (byte* block = &stringVersionBytes[0])
            {
                UnifiedFileAccess.ReadApplicationVersion(H5File, (char*)block);
                FileMXUVersion = Encoding.UTF8.GetString(stringVersionBytes);
            }
            if (origMxuVersionLength == 0)
            {
                FileOriginalMXUVersion = VersionInfo.UnknownVersionString;
                return;
            }
            fixed (byte* block = &origStringVersionBytes[0])
            {
                UnifiedFileAccess.ReadOriginalApplicationVersion(H5File, (char*)block);
                FileOriginalMXUVersion = Encoding.UTF8.GetString(origStringVersionBytes);
            }
        }

        /// <summary>
        /// Rebuilds all state from an opened file in dependency order. It stops early, leaving the
        /// file uninitialized, when the file has no application information or no descriptor.
        /// Counts and scan type are read first because the descriptor read and the patch shape
        /// depend on them. Groups and patch size come next, then the helpers are bound. The status
        /// helper is recreated so that, in historical placement, its tracker starts from the stored
        /// head and tail.
        /// </summary>
        protected virtual void InitializeRawCycleDataFromFile()
        {
            _ndeVersion = GetFileVersion();
            ReadRootFileAttributes();
            if (!ApplicationInformation.HasApplicationInformation(H5File))
            {
                return;
            }
            InitializeApplicationInformationFromFile();
            // The counts passed here were just read by InitializeApplicationInformationFromFile.
            IRawCycleDescriptor descriptor =
                ApplicationDataDescriptors.ReadDescriptorFromFile(H5File, _allPaGroupsBeamsCount, _allTfmGroupsBeamsCount,
                    _encoderCount);
            if (descriptor == null)
            {
                return;
            }
            
            // The descriptor must be a RawCycleDescriptorImpl; any other type makes this cast
            // throw InvalidCastException.
            _rawCycleData = new RawCycleDataImpl((RawCycleDescriptorImpl)descriptor);
            InitializeCacheRawCycleDataAndBeamCount(_rawCycleData.Descriptor);
            // Groups are about to be read from the file and will then be overwritten.
            InitializeGroups(GetGroupsListFromFile());
            // Uses the one-dimension flag set from the stored scan type to decide whether the
            // second grid count belongs to the patch.
            SetPatchSize(GetPatchSizeFromFile());
            
            _applicationCScanData.Initialize(H5File, _rawCycleData, false);
            _applicationAScanData.Initialize(H5File, _rawCycleData, false);
            _applicationTfmColumnData.Initialize(H5File, _rawCycleData, false);
            _domainStatus = CreateDomainStatus(GetH5File, GetMaxScanWrapAround, GetGroups, GetPatchSize);
            
            if (DataPlacement == RawCycleDataPlacementType.Historical)
            {
                // Recover the head and tail of the acq_buffer
                _domainStatus.NextPositionTracker = new AnalysisPositionTracker(_patchSize.TotalCount(),
                    ApplicationInformation.ReadHead(H5File), ApplicationInformation.ReadTail(H5File));
            }

            _domainStatus.Initialize();
            _firingContexts.Initialize();
            // No callback exists after Open, so the list pushed to the helpers is the empty one
            // left by InitializeGroups.
            SetAllSubClassBeamScanOffsets();
            _isInitialized = true;
            // Initialize all Domain Positions
            GetAllPositions();
            // The domain data objects are recreated here, so they are initialized again and
            // receive the beam-scan offsets.
            _domainAscanData =
                new DomainAscanData(GetH5File, GetMaxScanWrapAround, GetGroups, GetPatchSize);
            _domainTfmData = new DomainTfmData(GetH5File, GetGroups, GetPatchSize);
            _domainAscanData.Initialize();
            _domainTfmData.Initialize();
            _domainAscanData.SetBeamScanOffsets(_beamScanOffsets);
            InitializeUseCache();
        }

        /// <summary>
        /// A scan type of "OneLineScan", or a missing one, makes the file one-dimensional; the data
        /// placement is read from the file as well.
        /// </summary>
        private void InitializeApplicationInformationFromFile()
        {
            _allPaGroupsBeamsCount = ApplicationInformation.ReadBeamCountApplicative(H5File);
            _allTfmGroupsBeamsCount = ApplicationInformation.ReadColumnCountApplicative(H5File);
            _encoderCount = ApplicationInformation.ReadEncoderCountApplicative(H5File);
            var scanType = ApplicationInformation.ReadScanType(H5File);
            _isOneDimension = scanType == "OneLineScan" || scanType.IsNullOrEmpty();
            DataPlacement = ApplicationInformation.ReadDataPlacement(H5File);
        }

        /// <summary>
        /// One-dimensional patches store the scan type together with the current placement, and an
        /// unknown placement writes no placement attribute. Two-dimensional patches are always
        /// marked as positional raster scans.
        /// </summary>
        private void InitializeIsOneDimensionFromRawCycleData()
        {
            if (GetPatchSize().Dimension == PositionDimension.OneDimension)
            {
                ApplicationInformation.WriteScanType("OneLineScan", H5File);
                if (DataPlacement == RawCycleDataPlacementType.Historical)
                    ApplicationInformation.WriteDataPlacementType("HistoricalData", H5File);
                else if (DataPlacement == RawCycleDataPlacementType.Positional)
                    ApplicationInformation.WriteDataPlacementType("PositionalData", H5File);
                _isOneDimension = true;
            }
            else
            {
                ApplicationInformation.WriteDataPlacementType("PositionalData", H5File);
                ApplicationInformation.WriteScanType("RasterScan", H5File);
                _isOneDimension = false;
            }
        }

        /// <summary>
        /// Declares every group to the builder. Each group must be either TFM or phased array, and
        /// anything else throws. A one-dimensional grid is scan cells by columns or beams. For
        /// example, a 1000-cell one-dimensional patch with a 64-beam, 512-point phased-array group
        /// gives a 1000 by 64 grid, with chunk inputs {1000, 64, 512} scaled by 2 data channels.
        /// </summary>
        protected virtual unsafe void InitializeBuilderGroupInfo(IRawCycleDescriptor descriptor)
        {
            UnifiedFileAccess.SetConfigCount(_h5DataDescriptorBuilder, Groups.Count());
            for (int iGroup = 0; iGroup < Groups.Count; iGroup++)
            {
                int dataChannels;
                int count;
                long pointCount;
                if (Groups[iGroup].IsTfmGroup() && !Groups[iGroup].IsPaGroup())
                {
                    dataChannels = 4; // one float for amplitude, one for flaw, one for tof and one for color
                    count = Groups[iGroup].TfmColumnCount;
                    pointCount = Groups[iGroup].TfmPointCountPerColumn;
                    UnifiedFileAccess.SetTfmFmcData(_h5DataDescriptorBuilder, iGroup,
                        true, false, count, Groups[iGroup].TfmPointCountPerColumn);
                }
                else if (Groups[iGroup].IsPaGroup() && !Groups[iGroup].IsTfmGroup())
                {
                    dataChannels = 2; // one float for amplitude, one for flaw
                    count = Groups[iGroup].AscanCount;
                    pointCount = Groups[iGroup].AscanPointCount;
                    InitializePaBuilderGroupInfo(descriptor, iGroup);
                }
                else
                {
                    throw new InvalidOperationException("Group configuration not supported");
                }

                long patchDim1 = _patchSize[0];
                long patchDim2;
                if (_patchSize.Dimension == PositionDimension.OneDimension)
                {
                    // In one dimension the second grid axis holds the group's columns when it has
                    // TFM points per column, and its A-scans otherwise; GetPatchSizeFromFile
                    // relies on this when it ignores that axis.
                    patchDim2 = Groups[iGroup].TfmPointCountPerColumn > 0
                        ? Groups[iGroup].TfmColumnCount
                        : (Groups[iGroup].AscanCount);
                }
                else
                {
                    patchDim2 = _patchSize[1];
                }

                UnifiedFileAccess.SetUtDataGrid(_h5DataDescriptorBuilder, iGroup,
                                                patchDim1, patchDim2);

                UnifiedFileAccess.SetAllocationTime(_h5DataDescriptorBuilder, iGroup,
                    UnifiedFileAccess.AllocationTime.Incremental);

                var chunks = new[] { patchDim1, patchDim2, pointCount };
                // The array returned by GetChunkSize is pinned so native code can read its three
                // entries.
                fixed (long* block = &NdeUtilities.GetChunkSize(dataChannels, count, chunks)[0])
                    UnifiedFileAccess.SetChunkSize(_h5DataDescriptorBuilder, iGroup,
                                                   dimCount: 3, block); // chunk size of form (block, 64,1) for 1D
            }
        }

        /// <summary>
        /// The amplitude range comes from the first A-scan memory zone, indexed by group, so that
        /// zone needs an entry for every group index; without A-scan descriptors the range is 0 to
        /// 0. C-scan position data is declared with size 0.
        /// </summary>
        private void InitializePaBuilderGroupInfo(IRawCycleDescriptor descriptor, int iGroup)
        {
            // This is hacky. We expect 0 or 1 of each but nothing guarantees that.
            // This shouldn't be an issue for now.
            bool containsAscanDescriptors = descriptor.AscanDescriptors.AdjacentsMemoryZones.Count > 0;
            bool containsCscanDescriptors = descriptor.CscanDescriptors.AdjacentsMemoryZones.Count > 0;
            bool containsTwoDataDimension = _patchSize.Dimension == PositionDimension.TwoDimension;

            int amplitudeMinSample = containsAscanDescriptors
                ? descriptor.AscanDescriptors.AdjacentsMemoryZones[0][iGroup].AmplitudeSampleMin
                : 0;
            int amplitudeMaxSample = containsAscanDescriptors
                ? descriptor.AscanDescriptors.AdjacentsMemoryZones[0][iGroup].AmplitudeSampleMax
                : 0;

            UnifiedFileAccess.SetMaximumGateCount(_h5DataDescriptorBuilder, iGroup, MaximumGateCount);
            UnifiedFileAccess.SetBeamCount(_h5DataDescriptorBuilder, iGroup, Groups[iGroup].AscanCount);
            UnifiedFileAccess.SetAscanPointCount(_h5DataDescriptorBuilder, iGroup,
                                                 Groups[iGroup].AscanPointCount);
            UnifiedFileAccess.SetUtData(_h5DataDescriptorBuilder, iGroup,
                                        containsAscanDescriptors, AscanAmplitudeByteSize,
                                        containsCscanDescriptors, CscanAmplitudeByteSize,
                                        cscanPositionDataSize: 0,
                                        amplitudeMinSample, amplitudeMaxSample, containsTwoDataDimension);
        }

        /// <summary>
        /// Return the size on disk of this hdf5's file
        /// </summary>
        /// <returns>the size in bytes</returns>
        public ulong GetHdf5FileSize()
        {
            // Returns 0 when no native file is open.
            return H5File == IntPtr.Zero ? 0 : UnifiedFileAccess.GetFileSize(H5File);
        }

        /// <summary>
        /// Return the total cache size used by this hdf5's file
        /// </summary>
        /// <returns>the size in bytes</returns>
        public ulong GetHdf5ChunkCacheSize()
        {
            // Sums the native chunk cache of every group; the sum stays 0 when there is no file or
            // no groups.
            ulong chunkCacheSize = 0;
            for (int i = 0; i < Groups.Count(); ++i)
            {
                chunkCacheSize +=
                    H5File == IntPtr.Zero ? 0 : UnifiedFileAccess.GetChunkCacheSize(H5File, i);
            }
            return chunkCacheSize;
        }

        /// <summary>
        /// The amplitude might vary over time
        /// </summary>
        private void RefreshAmplitudeSample()
        {
            // Repeats the amplitude-range setup of InitializePaBuilderGroupInfo from the current
            // cycle buffer, for phased-array groups only.
            for (int iGroup = 0; iGroup < Groups.Count(); iGroup++)
            {
                if (Groups[iGroup].IsPaGroup() && !Groups[iGroup].IsTfmGroup())
                {
                    bool containsAscanDescriptors = _rawCycleData.Descriptor.AscanDescriptors.AdjacentsMemoryZones.Count > 0;
                    bool containsCscanDescriptors = _rawCycleData.Descriptor.CscanDescriptors.AdjacentsMemoryZones.Count > 0;
                    bool containsTwoDataDimension = _patchSize.Dimension == PositionDimension.TwoDimension;

                    int amplitudeMinSample = containsAscanDescriptors
                        ? _rawCycleData.Descriptor.AscanDescriptors.AdjacentsMemoryZones[0][iGroup].AmplitudeSampleMin
                        : 0;
                    int amplitudeMaxSample = containsAscanDescriptors
                        ? _rawCycleData.Descriptor.AscanDescriptors.AdjacentsMemoryZones[0][iGroup].AmplitudeSampleMax
                        : 0;

                    UnifiedFileAccess.SetUtData(_h5DataDescriptorBuilder, iGroup,
                                                containsAscanDescriptors, AscanAmplitudeByteSize,
                                                containsCscanDescriptors, CscanAmplitudeByteSize,
                                                cscanPositionDataSize: 0,
                                                amplitudeMinSample, amplitudeMaxSample, containsTwoDataDimension);
                }
            }
        }

        /// <summary>
        /// Rebuilds group shapes from the file: counts come from the application information and
        /// the point count from each group's grid. A group with A-scans takes the point count as
        /// A-scan points. Only when it has none does a TFM group take it per column. For example,
        /// 64 A-scans and 512 points give AscanPointCount 512 and TfmPointCountPerColumn 0.
        /// </summary>
        private IReadOnlyList<Group> GetGroupsListFromFile()
        {
            var configCount = UnifiedFileAccess.GetConfigDataCount(H5File);
            var groups = new List<Group>();
            for (uint iGroup = 0; iGroup < configCount; ++iGroup)
            {
                ApplicationInformation.ReadGroupCount(iGroup, H5File, out int ascanCount, out int tfmCount);
                long pointCount = GetPointCount(iGroup);

                long ascanpointCount = ascanCount > 0 ? pointCount : 0;
                long tfmPointCount = 0;
                if (ascanCount <= 0 || ascanpointCount <= 0)
                {
                    tfmPointCount = tfmCount > 0 ? pointCount : 0;
                }

                groups.Add(new Group()
                {
                    AscanCount = ascanCount,
                    AscanPointCount = (int)ascanpointCount,
                    CscanCountPerAscan = 3,
                    TfmColumnCount = tfmCount,
                    TfmPointCountPerColumn = (int)tfmPointCount
                });
            }
            return groups;
        }

        /// <summary>
        /// The native call fills three single-element arrays, but only the point count is kept.
        /// </summary>
        private unsafe long GetPointCount(uint groupId)
        {
            var count1 = new long[1];
            var count2 = new long[1];
            var pointCount = new long[1];
            fixed (long* n1 = count1)
            fixed (long* n2 = count2)
            fixed (long* pCount = pointCount)
            {
                UnifiedFileAccess.GetUtDataGrid(H5File, groupId, n1, n2, pCount);
            }
            return pointCount[0];
        }

        protected virtual void InitializeApplicationInformationFromRawCycleData()
        {
            // Status 2d group config to call before 'Write'
            InitializeIsOneDimensionFromRawCycleData();
            // Beam, column and encoder totals from the live descriptor are written to the file so
            // that Open can read them back before it reads the descriptor.
            InitializeBeamCountFromRawCycleData();
            _applicationCScanData.Initialize(H5File, _rawCycleData, true);
            _applicationAScanData.Initialize(H5File, _rawCycleData, true);
            _applicationTfmColumnData.Initialize(H5File, _rawCycleData, true);
            _domainStatus.Initialize();
            _firingContexts.Initialize();
        }

        private void InitializeBeamCountFromRawCycleData()
        {
            var descriptor = _rawCycleData.Descriptor;
            _allPaGroupsBeamsCount = descriptor.AscanDescriptors.TotalCount;
            _allTfmGroupsBeamsCount = descriptor.TfmColumnDescriptor.TotalCount;
            _encoderCount = descriptor.EncodersDescriptor.TotalCount;
            ApplicationInformation.WriteBeamCountApplicative(_allPaGroupsBeamsCount, H5File);
            ApplicationInformation.WriteColumnCountApplicative(_allTfmGroupsBeamsCount, H5File);
            ApplicationInformation.WriteEncoderCountApplicative(_encoderCount, H5File);
        }

        /// <summary>
        /// Reads group 0's grid. Two-dimensional patches use both counts, while one-dimensional
        /// ones keep only the scan count, since the second count there holds beams or columns.
        /// </summary>
        private unsafe Size GetPatchSizeFromFile()
        {
            var count1 = new long[1];
            var count2 = new long[1];
            var pointCount = new long[1]; //dummy param, this is not a patch size
            fixed (long* n1 = count1)
            fixed (long* n2 = count2)
            fixed (long* pCount = pointCount)
            {
                UnifiedFileAccess.GetUtDataGrid(H5File, 0, n1, n2, pCount);
            }

            if (!IsOneDimension)
                return new Size(count1[0], count2[0]);
            else if (IsOneDimension)
                return new Size(count1[0]);
            else
                throw new NotSupportedException("Not supported dimension");
        }

        /// <summary>
        /// Clears the protection-zone cell ahead of the write first, then writes the A-scan data,
        /// A-scan status and position, then the TFM data, TFM status and firing contexts, and
        /// finally the C-scan. The C-scan is written to the file even when caching. Any write marks
        /// the file as no longer cleared.
        /// </summary>
        protected virtual void WriteAcqCycleAtPosition(Position position, IRawCycleData rawCycleData)
        {
            long indexCell = position.Dimension == PositionDimension.TwoDimension ? position.Index[1] : 0;

            // FirmwareDevice sometimes sends RawData with null descriptor inside the property StoppingConfigId.
            // Sometimes it's not null.
            // The property Descriptor.ConfigId.StoppingConfigId is an IRawCycleDescriptorsId interface variable, not a struct anymore 
            // In this case the descriptor is not only replaced anymore, but treaded as an exception case. 
            // The main case is where it replaces _rawCycleData with the new one. 
            if (_rawCycleData.Descriptor.ConfigId.StoppingAcquisition != rawCycleData.Descriptor.ConfigId.StoppingAcquisition)
                _rawCycleData = rawCycleData;

            ClearForHistoricalBeamScanOffset(position);

            // Write domain (in memory) data before the file data.
            _domainAscanData.Write(position.Index[0], indexCell, _rawCycleData, UseCache);
            _applicationAScanData.Write(H5File, position.Index[0], indexCell, _rawCycleData, UseCache);
            _domainStatus.WriteAScanStatus(position.Index[0], indexCell, _rawCycleData, UseCache);
            _domainStatus.WritePosition(DataPlacement, position);

            _domainTfmData.Write(position.Index[0], indexCell, _rawCycleData, UseCache);
            _applicationTfmColumnData.Write(H5File, position.Index[0], indexCell, _rawCycleData, UseCache);
            _domainStatus.WriteDomainTfmStatus(position.Index[0], indexCell, _rawCycleData, UseCache);
            _firingContexts.Write(position.Index[0], indexCell, _rawCycleData, UseCache);

            _applicationCScanData.Write(H5File, position.Index[0], indexCell, _rawCycleData,
                isFromAcquisition: true,
                UseCache,
                writeToFile: true);
            _isCleared = false;
        }

        //Workaround to fix the extra scan problem. The problem is that the new dataset is not created until the next save function call. In a live scenario this means it will first save the
        //file with the new size, and a short while after the dataset with the new size.
        //There's nothing preventing this refresh of file size, but first there needs to be a look into the whole Save Logic, since many function relied on it previous to this
        private System.Nullable<long> GetMaxScanWrapAround()
        {
            // Historical placement with beam-scan offsets caps wrap-around at the scan length. In
            // every other case it returns null, and the helpers read that through their delegate.
            if (DataPlacement == RawCycleDataPlacementType.Historical
                && _hasBeamScanOffsets)
            {
                return _patchSize[0];
            }

            return null;
        }

        /// <summary>
        /// Overwrites the string at the path and then its Version attribute; a failure in either
        /// native call throws InvalidOperationException.
        /// </summary>
        protected virtual void WriteApplicationSetup(string datasetPath, byte[] buffer, Version version)
        {
            string data = Encoding.UTF8.GetString(buffer);

            if (!UnifiedFileAccess.WriteApplicationString(H5File, datasetPath, data, overwritten: true))
                throw new InvalidOperationException("Could not writed domain setup");

            if (!UnifiedFileAccess.WriteApplicationAttribute(H5File, datasetPath, "Version", version.ToString()))
                throw new InvalidOperationException("Could not writed domain setup");
        }

        /// <summary>
        /// Pair with HasBusinessSetupSection or HasModelSetupSection. The ref version is left as
        /// passed in when the file has no Version attribute. The text is decoded and re-encoded as
        /// UTF-8, so invalid sequences come back as replacement characters.
        /// </summary>
        protected virtual unsafe byte[] ReadApplicationSetup(string datasetPath, ref Version version)
        {
            var bufferSizeInBytes = (int)UnifiedFileAccess.GetApplicationStringLength(H5File, datasetPath);
            var versionStringSizeInBytes = (int)UnifiedFileAccess.GetApplicationAttributeLength(H5File, datasetPath,
                "Version");
            byte[] stringBytes = new byte[bufferSizeInBytes];
            fixed (byte* block = &stringBytes[0])
            {
                UnifiedFileAccess.ReadApplicationString(H5File, datasetPath, (char*)block);
            }

            if (versionStringSizeInBytes > 0)
            {
                byte[] stringVersionBytes = new byte[versionStringSizeInBytes];
                fixed (byte* block = &stringVersionBytes[0])
                {
                    UnifiedFileAccess.ReadApplicationAttribute(H5File, datasetPath, "Version", (char*)block);
                }

                var versionStr = Encoding.UTF8.GetString(stringVersionBytes);
                version = Version.FromString(versionStr);
            }

            var data = Encoding.UTF8.GetString(stringBytes);
            return Encoding.UTF8.GetBytes(data);
        }

        /// <summary>
        /// Closes without saving or deleting, and then resets all open state.
        /// </summary>
        protected virtual void Close()
        {
            ClearCache();
            CloseH5File();
            ResetToDefault();
        }

        private void ClearCache()
        {
            // Clears every helper's in-memory cache, for both A-scan and TFM data as well as
            // firing contexts.
            _applicationCScanData.ClearCache();
            _applicationAScanData.ClearCache();
            _domainStatus.ClearCache();
            _domainAscanData.ClearCaches();

            _applicationTfmColumnData.ClearCache();
            _domainTfmData.ClearCaches();

            _firingContexts.ClearCaches();
        }

        /// <summary>
        /// Clears handles, flags, the cycle buffer and the cache settings. Groups, patch size,
        /// offsets and placement survive, and DiscardAndClose resets the placement separately.
        /// Setting UseCache to false raises UseCacheChanged.
        /// </summary>
        private void ResetToDefault()
        {
            StreamMode = RawCycleStreamMode.None;
            Name = String.Empty;
            H5File = IntPtr.Zero;
            _h5DataDescriptorBuilder = new IntPtr();
            _isInitialized = false;
            _isOpenForWriting = false;
            _isOpenForReading = false;
            _rawCycleData = null;
            AvailableCacheMemory = 0;
            UseCache = false;
            TotalCacheSize = 0;
        }

        private void RequireOpened()
        {
            // Throws a plain Exception, not InvalidOperationException, when the file is neither
            // open for reading nor for writing.
            if (!_isOpenForReading && !_isOpenForWriting)
                throw new Exception($"File is closed and was expected to be opened.");
        }

        private void RequireOpenForWriting()
        {
            if (!_isInitialized || !_isOpenForWriting)
                throw new InvalidOperationException(
                    "File must be opened for writing and initialized before any write.");
        }

        /// <summary>
        /// Rebuilds one offset array per group from the callback. With no callback, the list stays
        /// empty and the previous maximum and flag are kept. An empty but non-null list makes Max
        /// throw InvalidOperationException.
        /// </summary>
        private void ResetBeamScanOffsets()
        {
            _beamScanOffsets.Clear();
            if (_getPositionBeamScanOffsetByGroup == null)
            {
                SetAllSubClassBeamScanOffsets();
                return;
            }

            _maxBeamScanOffset = 0;
            for (int i = 0; i < Groups.Count; i++)
            {
                IReadOnlyList<int> offsets = _getPositionBeamScanOffsetByGroup(i);
                if (offsets == null)
                {
                    _beamScanOffsets.Add(null);
                }
                else
                {                   
                    _beamScanOffsets.Add(offsets.Select(offset => (long)offset).ToArray());
                    // The maximum is the current list's maximum while only one non-null list
                    // exists, and the running maximum after that. For example, {-2, 4} then {1, 7}
                    // gives 4, then max(4, 7) = 7; a first list of {-5, -2} gives -2.
                    _maxBeamScanOffset = _beamScanOffsets.Count(o => o != null) > 1 ? Math.Max(_maxBeamScanOffset, offsets.Max()) : offsets.Max();
                }
            }

            _hasBeamScanOffsets = NdeUtilities.ContainsOffsets(_beamScanOffsets);
            SetAllSubClassBeamScanOffsets();
        }

        private void SetAllSubClassBeamScanOffsets()
        {
            // Only the A-scan, C-scan and status helpers receive offsets, and the status helper
            // also gets the maximum.
            _applicationAScanData.SetBeamScanOffsets(_beamScanOffsets);
            _domainAscanData.SetBeamScanOffsets(_beamScanOffsets);
            _applicationCScanData.SetBeamScanOffsets(_beamScanOffsets);

            _domainStatus.SetBeamScanOffsets(_beamScanOffsets, _maxBeamScanOffset);
        }

        /// <summary>
        /// Passed to the firing context helper so it tests positions against the current patch.
        /// </summary>
        private bool IsPositionInsidePatch(Position position)
        {
            return _domainStatus.IsPositionInsidePatch(position, _patchSize);
        }

        /// <summary>
        /// Only Create and CreateNew count as new files, and only new files are deleted by
        /// DiscardAndClose.
        /// </summary>
        private bool IsNewFile()
        {
            return FileMode == FileMode.Create || FileMode == FileMode.CreateNew;
        }

        private void SetNdeVersion(string ndeVersion = null)
        {
            // A null or empty version falls back to the default string. The development version
            // selects the development notice, and any other version resets the notice to the
            // release text.
            _ndeVersion = ndeVersion.IsNullOrEmpty() ? "3.3.0" : ndeVersion;

            // Best effort: Follows the version string passed. Maybe rethink this in the future?
            BetaNotice = (_ndeVersion == "4.0.0-Dev") ? "NDE 4.0 development version only - DO NOT DISTRIBUTE" : BetaNotice = "Release version";
        }
    }
}
