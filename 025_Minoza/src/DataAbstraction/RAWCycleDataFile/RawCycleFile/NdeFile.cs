/*
 * Stores raw inspection cycles in one native file through UnifiedFileAccess and reads them back:
 * A-scans, C-scans and TFM columns, each with its descriptors, on a grid of scan cells and index
 * cells. A writer calls Create, which only makes a descriptor builder and sets the patch size; the
 * first WriteAt or WriteNext then calls Initialize, which derives the groups, configures the
 * builder, creates the file and its datasets, and sizes the status arrays. A reader calls Open,
 * which loads beam counts, scan type, descriptors, groups and grid size, then rebuilds the set of
 * filled positions from per-position status bytes. Reads and writes reuse one cached
 * IRawCycleData, the shared _offset array and the _dimensions arrays, and ReadAt hands back that
 * same cached object, which the next read overwrites. Close, DiscardAndClose and
 * ClearAndResizeDataSection release the native handles and reset the open state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using BaseUtil.Net.MemoryZone;
using Minoza.DataAbstraction.RawCycleFile.FileAccess;
using Minoza.DataComponent;
using Minoza.DataComponent.RawCycleStream;
using Minoza.DataComponent.RawData;
using Minoza.DataLayerToolbox.RAWCycleData.File;
using Minoza.DataLayerToolbox.RAWCycleData.Stream.ResamplingPointInterpolation;
using Minoza.DataAbstraction.RAWCycleDataFile.Format.V1;
using Minoza.DataAbstraction.RAWCycleDataFile.Resources;
using Minoza.Foundation.ExtensibleFile;
using Version = Minoza.Foundation.ExtensibleFile.Version;

namespace Minoza.DataAbstraction.RAWCycleDataFile.RawCycleFile
{
    public sealed partial class NdeFile : IRawCycleFile
    {
        /// <summary>
        /// Raised as the last step of Initialize, after the file exists, its datasets are created,
        /// the status arrays are sized and the cache decision is made.
        /// </summary>
        public event EventHandler FileInitialized;

        /// <summary>
        /// Exposes the live set, not a copy. GetAllPositions assigns a new set when it rebuilds, so
        /// a reference taken from here before a rebuild keeps pointing at the old set.
        /// </summary>
        public HashSet<Position> Positions => _positions;
        /// <summary>
        /// Empty until InitializeGroups runs. GroupCount reports 1 for the empty list, while many
        /// members index Groups[0] directly and so need at least one group.
        /// </summary>
        public IReadOnlyList<Group> Groups { get; private set; } = new List<Group>();

        /// <summary>
        /// Set from the stored scan type when a file is opened, and from the patch size dimension
        /// when a new file is initialized.
        /// </summary>
        private bool IsOneDimension => _isOneDimension;

        /// <summary>
        /// Fixed value: the placement type passed to Create does not change it.
        /// </summary>
        public RawCycleDataPlacementType DataPlacement => RawCycleDataPlacementType.MergedInApplicationSpecificSection;

        public FileMode FileMode { get; private set; }
        public RawCycleStreamMode StreamMode { get; private set; } = RawCycleStreamMode.Undefined;

        public string Name { get; private set; }

        /// <summary>
        /// Every access throws NotSupportedException; callers must not rely on a section allocator
        /// for this file type.
        /// </summary>
        public ISectionAllocator SectionAllocator => throw new NotSupportedException();

        /// <summary>
        /// Assigned by ClearAndResizeDataSection before the file is re-created.
        /// </summary>
        public long DataSectionRequestedSizeInBytes { get; set; }
        public bool IsOpen => _isOpenForReading || _isOpenForWriting;

        /// <summary>
        /// Status byte values written per beam and per TFM column at a cell: 1 means written and 0
        /// means unwritten. PositionIsFilled and TfmPositionIsFilled compare a read byte with the
        /// write value.
        /// </summary>
        public const byte DefaultUnifiedFileAccessAScanWriteStatus = 1;
        public const byte DefaultUnifiedFileAccessAScanUnWrittenStatus = 0;
        public const byte DefaultUnifiedFileAccessTFMWriteStatus = 1;
        public const byte DefaultUnifiedFileAccessTFMUnWrittenStatus = 0;
        /// <summary>
        /// Passed to the builder as the gate limit of each phased array group. NumberOfGates, with
        /// the same value 3, sizes C-scan descriptors at three per beam.
        /// </summary>
        private const long MaximumGateCount = 3;

        private bool _isOpenForWriting;
        /// <summary>
        /// Starts true so a file made by Create is deleted by DiscardAndClose; Open replaces it
        /// with the caller's deleteFileOnClose. ResetToDefault does not change it.
        /// </summary>
        private bool _deleteFileOnDiscard = true;
        private bool _isOpenForReading;
        /// <summary>
        /// True only once the datasets exist, after Initialize or after loading an opened file.
        /// WriteAt calls Initialize while it is false, and RequireOpenForWriting rejects writes
        /// while it is false.
        /// </summary>
        private bool _isInitialized;
        /// <summary>
        /// The single cycle buffer this instance owns: built over a cloned descriptor when writing,
        /// or over the descriptor read from the file when opening. Null means no data, and
        /// GetAllPositions then returns an empty list.
        /// </summary>
        private IRawCycleData _rawCycleData;
        /// <summary>
        /// Group 0 is the group whose status bytes, firing positions and grid are used throughout;
        /// status arrays are sized from Groups[0].
        /// </summary>
        private readonly uint DefaultGroupID = 0;
        private const int NumberOfGates = 3;

        /// <summary>
        /// Constant byte arrays, one byte per A-scan of group 0: every entry of the first is the
        /// written value and every entry of the second is the unwritten value. Each is passed whole
        /// to the native status writes.
        /// </summary>
        private byte[] _unifiedFileAccessWriteStatus;
        private byte[] _unifiedFileAccessClearStatus;
        /// <summary>
        /// Scratch buffer that the native status read fills; only its first byte decides the result
        /// in PositionIsFilled.
        /// </summary>
        private byte[] _positionStatusReadBuffer;
        /// <summary>
        /// One entry per beam over all groups, holding 0, 1, 2 and so on, written as a whole by
        /// WriteFiringPositionsAt.
        /// </summary>
        private short[] _firingPositions;

        /// <summary>
        /// TFM counterparts of the A-scan status arrays, one byte per TFM column of group 0.
        /// </summary>
        private byte[] _unifiedFileAccessWriteStatusTFM;
        private byte[] _unifiedFileAccessClearStatusTFM;
        /// <summary>
        /// Scratch buffer for TfmPositionIsFilled; a zero length means group 0 has no TFM columns
        /// and disables that probe.
        /// </summary>
        private byte[] _positionStatusReadBufferTFM;

        /// <summary>
        /// Number of scan cells, plus index cells when two-dimensional. Null until SetPatchSize
        /// runs, and GetPatchSize throws while it is null.
        /// </summary>
        private Size _patchSize;
        /// <summary>
        /// Supplies the sequential positions used by WriteNext. It is rebuilt by each SetPatchSize
        /// with a capacity equal to the total cell count.
        /// </summary>
        private NextPositionTracker _nextPositionTracker;
        /// <summary>
        /// Builder handle from GetDomainBuilder, configured before Initialize creates the file from
        /// it; IntPtr.Zero means none is held.
        /// </summary>
        private IntPtr _h5DataDescriptorBuilder = IntPtr.Zero;

        /// <summary>
        /// Beam and TFM column totals across all groups. They size the firing positions, the
        /// descriptor read and the TFM clear writes.
        /// </summary>
        private long _allGroupsBeamsCount;
        private long _allTFMGroupsBeamsCount;

        /// <summary>
        /// Holds at most one descriptor. GetDescriptors reads it from the file only when the list
        /// is empty.
        /// </summary>
        private List<IRawCycleDescriptor> _descriptors = new List<IRawCycleDescriptor>();
        private HashSet<Position> _positions = new HashSet<Position>();
        /// <summary>
        /// True means _positions must be rebuilt from the status bytes in the file before use.
        /// SetPatchSize and Clear set it; a rebuild or a write clears it.
        /// </summary>
        private bool _positionsAreDirty = true;

        private bool _isOneDimension;
        /// <summary>
        /// Shared (scan cell, index cell, 0) offset reused by every raw dataset read and write.
        /// Each of those methods resets all three entries before use.
        /// </summary>
        private readonly long[] _offset = new long[3];

        /// <summary>
        /// Per-cycle extents {1, 1, n}: one scan cell, one index cell and all n records of a cycle.
        /// The third entry is filled when the datasets are created or when descriptors are read
        /// from a file.
        /// </summary>
        private long[] _dimensionsCscan = new long[3] { 1, 1, 0 };
        private long[] _dimensionsAscan = new long[3] { 1, 1, 0 };
        private long[] _dimensionsTfm = new long[3] { 1, 1, 0 };
        /// <summary>
        /// Every assignment in this code sets it to WriteWholeCycleAtPosition. Its bool argument
        /// selects whether WriteAScans runs.
        /// </summary>
        private Action<Position, IRawCycleData, bool> _writeCycleAtPosition;

        /// <summary>
        /// Set by InitializeGroups. ReadAt reads the phased array datasets only when the first is
        /// true and the TFM dataset only when the second is true.
        /// </summary>
        private bool _containsPaGroups;
        private bool _containsTfmGroups;

        /// <summary>
        /// Native file handle; IntPtr.Zero while closed. Initialize creates a file only while this
        /// is zero.
        /// </summary>
        internal IntPtr H5File { get; private set; } = IntPtr.Zero;
        private IDeviceMemoryFetcher _deviceMemoryFetcher;
        /// <summary>
        /// Receives getter delegates rather than values, so it sees the current handle, groups and
        /// patch size. InitializeRawCycleDataFromFile replaces it after an Open.
        /// </summary>
        private UnifiedFileAccessAmplitudeReader _amplitudeReader;

        /// <summary>
        /// Chosen by InitializeUseCache during Initialize and passed into each amplitude read.
        /// </summary>
        public bool UseCache { get; set; }

        /// <summary>
        /// Creates no file. The one-byte status read buffers are replaced with buffers sized to
        /// group 0 once the groups are known.
        /// </summary>
        public NdeFile(IDeviceMemoryFetcher deviceMemoryFetcher)
        {
            _isOneDimension = false;
            _positionStatusReadBuffer = new byte[1];
            _positionStatusReadBufferTFM = new byte[1];
            _containsPaGroups = false;
            _containsTfmGroups = false;
            UseCache = false;
            // The amplitude reader gets the handle, groups and patch size through these three
            // getter methods each time it needs them.
            _amplitudeReader = new UnifiedFileAccessAmplitudeReader(GetH5File, GetGroups, GetPatchSize, 0);
            _deviceMemoryFetcher = deviceMemoryFetcher;
        }

        /// <summary>
        /// Writes the unwritten status for every known position into the file, then forgets the
        /// positions. It needs the patch size set and the clear arrays sized, so it is meant for a
        /// file that is initialized.
        /// </summary>
        public void Clear()
        {
            ClearAScanMetadata();
            ClearTFMStatus();
            // Marking the set dirty makes the next GetAllPositions rescan the status bytes, which
            // now read as unwritten for every position that was cleared.
            _positionsAreDirty = true;
            _positions.Clear();
        }

        /// <summary>
        /// Re-creates the file at the same path with a new capacity. Name and FileMode are captured
        /// first because DiscardAndClose resets Name to empty and the stream mode to Closed.
        /// </summary>
        public void ClearAndResizeDataSection(long dataSectionNewSizeInBytes, Size capacity)
        {
            string name = Name;
            FileMode fileMode = FileMode;
            RawCycleStreamMode rawCycleStreamMode = StreamMode;
            RawCycleDataPlacementType dataPlacement = DataPlacement;

            // Clear must run before DiscardAndClose, because clearing writes to the native handle
            // and reads the patch size that closing discards.
            Clear();
            DiscardAndClose();
            DataSectionRequestedSizeInBytes = dataSectionNewSizeInBytes;

            // The file on disk is created again only later, when the first write calls Initialize.
            Create(name, fileMode, dataPlacement, capacity);
        }

        /// <summary>
        /// Uses a zero-cell patch; callers are expected to call SetPatchSize with the real capacity
        /// before writing.
        /// </summary>
        public void Create(string fullFilePathName, FileMode fileMode, RawCycleDataPlacementType placementType)
        {
            Create(fullFilePathName, fileMode, placementType, new Size(0));
        }

        /// <summary>
        /// Creates no file on disk yet: it only records the name and mode, allocates a builder and
        /// sets the capacity. _isInitialized stays false, so the first WriteAt runs Initialize,
        /// which creates the file.
        /// </summary>
        public void Create(string fullFilePathName, FileMode fileMode, RawCycleDataPlacementType placementType, Size capacity)
        {
            Name = fullFilePathName;
            FileMode = fileMode;
            StreamMode = RawCycleStreamMode.OpenForReadWrite;
            _h5DataDescriptorBuilder = UnifiedFileAccess.GetDomainBuilder();
            // Groups may still be empty here, so GroupCount gives 1; InitializeBuilderGroupInfo
            // sets the count again once the groups are known.
            UnifiedFileAccess.SetConfigCount(_h5DataDescriptorBuilder, GroupCount());
            SetPatchSize(capacity);
            _isOpenForWriting = true;
            _deleteFileOnDiscard = true;
            // Reset for the new file; Initialize fills both counts from the first cycle's
            // descriptor.
            _allGroupsBeamsCount = 0;
            _allTFMGroupsBeamsCount = 0;
        }

        /// <summary>
        /// Closes the native handles before deleting, because the file is still held open until
        /// CloseH5File runs.
        /// </summary>
        public void DiscardAndClose()
        {
            CloseH5File();

            // A file opened for writing is deleted on discard. A file that already existed and
            // was opened with OpenForReadWrite is deleted only when deleteFileOnClose was set.
            if (_isOpenForWriting && _deleteFileOnDiscard && File.Exists(Name))
                File.Delete(Name);

            ResetToDefault();
        }

        /// <summary>
        /// Releases the file handle and the builder. The builder field itself is zeroed by
        /// ResetToDefault, which both callers run right after this.
        /// </summary>
        private void CloseH5File()
        {
            if (H5File != IntPtr.Zero)
            {
                // The property is copied to a local because a property cannot be passed by ref;
                // the value Close leaves in the local is stored back.
                var tmpH5File = H5File;
                UnifiedFileAccess.Close(ref tmpH5File);
                H5File = tmpH5File;
            }
            if (_h5DataDescriptorBuilder != IntPtr.Zero)
                UnifiedFileAccess.DeleteBuilder(_h5DataDescriptorBuilder);
        }

        /// <summary>
        /// Flushes and closes without deleting, so a file made by Create stays on disk after
        /// Dispose.
        /// </summary>
        public void Dispose()
        {
            SaveAndClose();
        }

        /// <summary>
        /// Returns a new list each call. While dirty, the set is rebuilt by probing the status
        /// bytes in the file: one-dimensional patches probe index cell 0 of each scan cell, and
        /// two-dimensional patches probe the grid.
        /// </summary>
        public IReadOnlyList<Position> GetAllPositions()
        {
            // With no cycle buffer, as after ResetToDefault, there is nothing to enumerate and an
            // empty list is returned.
            if (_rawCycleData == null)
                return new List<Position>(0);

            Size size = GetPatchSize();
            if (_positionsAreDirty)
            {
                // The rebuilt set replaces the field object, so references taken from Positions
                // before this point keep the old set.
                if (size.Dimension == PositionDimension.OneDimension)
                    _positions = CreatePositionsOneLineScan((int)size[0]);
                else
                    _positions = CreatePositionsRasterStackedSlabs((int)size[0], (int)size[1], Math.Max(Groups[0].AscanCount, Groups[0].TfmColumnCount));
                // The step passed as the third argument is the larger of group 0's A-scan count
                // and TFM column count; for example a group of 16 A-scans and 0 columns gives a
                // step of 16 index cells.
                _positionsAreDirty = false;
            }
            // The list follows the set's enumeration order.
            return _positions.ToList();
        }

        /// <summary>
        /// Returns the live list, not a copy. After Initialize or Open it already holds one
        /// descriptor, so no file read happens.
        /// </summary>
        public IReadOnlyList<IRawCycleDescriptor> GetDescriptors()
        {
            // The file is read only while the list is empty, which after Open relies on the beam
            // counts already being loaded.
            if (_descriptors.Count == 0)
            {
                var descriptor = ReadDescriptorFromFile();
                _descriptors.Clear();
                _descriptors.Add(descriptor);
            }

            return GetDescriptorsFromMemory();
        }

        /// <summary>
        /// No lazy default: throws until SetPatchSize has run.
        /// </summary>
        public Size GetPatchSize()
        {
            if (_patchSize != null)
                return _patchSize;

            throw new InvalidOperationException("File not initialized properly. After calling Create call SetPatchSize with the requested patch size. ");
        }

        /// <summary>
        /// Enumerable.Last throws InvalidOperationException when no position is filled.
        /// </summary>
        public Position GetPositionMax()
        {
            RequireOpened();
            return GetAllPositions().Last();
        }

        /// <summary>
        /// Enumerable.First throws InvalidOperationException when no position is filled.
        /// </summary>
        public Position GetPositionMin()
        {
            RequireOpened();
            return GetAllPositions().First();
        }

        /// <summary>
        /// A setup section counts as present when its stored string length is non-zero.
        /// </summary>
        public bool HasBusinessSetupSection()
        {
            RequireOpened();
            return UnifiedFileAccess.GetApplicationStringLength(H5File, "MXU/BusinessSetup") != 0;
        }

        public bool HasModelSetupSection()
        {
            RequireOpened();
            return UnifiedFileAccess.GetApplicationStringLength(H5File, "MXU/ModelSetup") != 0;
        }

        /// <summary>
        /// The data section counts as present once the datasets were created by Initialize or
        /// loaded by Open.
        /// </summary>
        public bool HasDataSection()
        {
            RequireOpened();
            return _isInitialized;
        }

        /// <summary>
        /// All three descriptor datasets must exist; one missing makes the result false.
        /// </summary>
        public bool HasDescriptorSection()
        {
            RequireOpened();
            return UnifiedFileAccess.ApplicationDatasetExists(H5File, "MXU/AscanDescriptor")
                   && UnifiedFileAccess.ApplicationDatasetExists(H5File, "MXU/CscanDescriptor")
                   && UnifiedFileAccess.ApplicationDatasetExists(H5File, "MXU/TfmColumnDescriptor");
        }

        public bool HasPreviewSection()
        {
            RequireOpened();
            return UnifiedFileAccess.GetApplicationDatasetDataSize(H5File, "MXU/Preview") != 0;
        }

        /// <summary>
        /// Always true once the file is open, whether it was created or opened.
        /// </summary>
        public bool HasPositionSection()
        {
            RequireOpened();
            return true;
        }

        /// <summary>
        /// Works on a path and does not need this instance to be open.
        /// </summary>
        public bool IsVersionSupported(string filePath)
        {
            return UnifiedFileAccess.IsFileSupported(filePath);
        }

        /// <summary>
        /// The order matters: groups first, because the builder configuration needs them; beam
        /// counts before the firing positions are sized; the builder is configured before the file
        /// is created from it; the datasets are written after the file exists; and the event fires
        /// last.
        /// </summary>
        public void Initialize(IRawCycleData rawCycleData, IReadOnlyList<Group> groupsList)
        {
            InitializeGroups(rawCycleData, groupsList);
            _writeCycleAtPosition = WriteWholeCycleAtPosition;

            // Only the descriptor is cloned into a new RawCycleDataImpl, so later reads fill this
            // kept object and not the caller's cycle.
            IRawCycleData rawCycleDataToKeep = new RawCycleDataImpl(RawCycleDescriptorImpl.Factory.CloneFrom(rawCycleData.Descriptor));
            InitializeDescriptor(rawCycleDataToKeep);
            _rawCycleData = rawCycleDataToKeep;

            _allGroupsBeamsCount = rawCycleData.Descriptor.AscanDescriptors.TotalCount;
            _allTFMGroupsBeamsCount = rawCycleData.Descriptor.TfmColumnDescriptor.TotalCount;

            // The group info must be set before the grid info, and both before
            // CreateFromDataDescriptors reads the builder.
            InitializeBuilderGroupInfo(rawCycleData.Descriptor);
            InitializeBuilderDataGridInfo();
            InitializeFiringPositions();
            // A file is created only when no handle is held, as after Create, where the handle is
            // still zero.
            if (H5File == IntPtr.Zero)
            {
                // The application version string is taken from the file version information.
                string version = OmniscanApplicativeInformation.GetFileVersionInfo().FileVersion;
                H5File = UnifiedFileAccess.CreateFromDataDescriptors(Name, _h5DataDescriptorBuilder, true, "ExampleVendor",
                    "MXU", version, false);
            }

            // Writes the scan type, beam counts and descriptors, creates the raw datasets and
            // sizes the status arrays, then marks the file initialized.
            InitializeOmniscanApplicativeInformationFromRawCycleData(rawCycleData);
            InitializeUseCache();
            // Null-conditional call: with no subscribers nothing is raised.
            FileInitialized?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Fills entry i with i for every beam across all groups, so beam 0 gets 0, beam 1 gets 1,
        /// and so on.
        /// </summary>
        private void InitializeFiringPositions()
        {
            _firingPositions = new short[_allGroupsBeamsCount];
            // initialize firingpositions
            for (int i = 0; i < _allGroupsBeamsCount; i++)
            {
                _firingPositions[i] = (short)i;
            }
        }

        /// <summary>
        /// A null or empty list makes the groups be derived from the cycle's descriptors; otherwise
        /// the given list is used as is.
        /// </summary>
        private void InitializeGroups(IRawCycleData rawCycleData, IReadOnlyList<Group> groupsList)
        {
            if (groupsList.IsNullOrEmpty())
                Groups = CreateGroupsFromRawCycleDataAssumingOnlyOneGroup(rawCycleData);
            else
                Groups = groupsList;
            // A group counts as phased array when it has A-scans, and as TFM when it has columns;
            // both flags may be true.
            _containsPaGroups = Groups.Any(g => g.AscanCount != 0);
            _containsTfmGroups = Groups.Any(g => g.TfmColumnCount != 0);
        }

        /// <summary>
        /// Opens an existing file and loads its layout. Name, modes and the delete flag are stored
        /// before the existence check, so they are set even when FileNotFoundException is thrown.
        /// </summary>
        public void Open(string fullFilePathName, RawCycleStreamMode mode, FileMode fileMode, bool deleteFileOnClose, FileShare fileShare = System.IO.FileShare.None)
        {
            Name = fullFilePathName;
            FileMode = fileMode;
            StreamMode = mode;
            _deleteFileOnDiscard = deleteFileOnClose;

            if (!File.Exists(Name))
                throw new FileNotFoundException();

            // OpenForReading opens the file read-only; OpenForReadWrite opens it writable and
            // enables writes and deletion on discard. Any other mode throws after the state above
            // was already set.
            if (mode == RawCycleStreamMode.OpenForReading)
            {
                H5File = UnifiedFileAccess.Open(fullFilePathName, true);
                _isOpenForWriting = false;
            }
            else if (mode == RawCycleStreamMode.OpenForReadWrite)
            {
                H5File = UnifiedFileAccess.Open(fullFilePathName, false);
                _isOpenForWriting = true;
            }
            else
                throw new Exception($"Invalid mode {mode}");

            // Descriptors left from an earlier file are dropped, so GetDescriptors reads the ones
            // stored in this file.
            _descriptors.Clear();
            InitializeRawCycleDataFromFile();
            // Set for both modes, so IsOpen and RequireOpened pass for a file opened read-write
            // too.
            _isOpenForReading = true;
        }

        /// <summary>
        /// Needs a file that is both open for writing and initialized.
        /// </summary>
        public void WritePreview(byte[] buffer, Version version)
        {
            RequireOpenForWriting();
            OmniscanApplicativeInformation.WritePreview(buffer, version, H5File);
        }

        /// <summary>
        /// Works in either open mode; version is passed by ref and filled by the call.
        /// </summary>
        public byte[] ReadPreview(ref Version version)
        {
            RequireOpened();
            return OmniscanApplicativeInformation.ReadPreview(ref version, H5File);
        }

        /// <summary>
        /// Writes the whole firing position array for group 0 at the position's two indexes. It
        /// returns false without writing when CanWriteFiringPosition rejects the position.
        /// </summary>
        public bool WriteFiringPositionsAt(Position position)
        {
            bool success;
            // free unsafe block each time we write the buffer in the file
            if (CanWriteFiringPosition(position))
            {
                // The fixed block pins the array so the native call gets a stable pointer, but
                // only for the duration of the call.
                unsafe
                {
                    fixed (short* firingPositionPtr = &_firingPositions[0])
                    {
                        success = UnifiedFileAccess.WriteFiringPositionsAt(H5File, DefaultGroupID, position.Index[0],
                            position.Index[1], _allGroupsBeamsCount, firingPositionPtr);
                    }
                }
            }
            else
            {
                success = false;
            }
            return success;
        }

        /// <summary>
        /// Accepts only files with exactly one group and a two-dimensional patch. The position must
        /// also lie inside the grid: with a 100 by 8 patch, (99, 7) is accepted while (100, 0) and
        /// (5, 8) are rejected.
        /// </summary>
        private bool CanWriteFiringPosition(Position position)
        {
            if (Groups.Count == 1 && GetPatchSize().Dimension == PositionDimension.TwoDimension)
            {
                long onlyPositionIndex = position.Index[0];
                long onlyPositionIndexTwoDimension = position.Index[1];
                // Both indexes are compared with the patch extents read from _patchSize.
                if (onlyPositionIndex < _patchSize[0] &&
                    !(_patchSize.Dimension == PositionDimension.TwoDimension &&
                      onlyPositionIndexTwoDimension >= _patchSize[1]))
                {
                    return true;
                }
            }
            return false;

        }

        /// <summary>
        /// Passes false, so WriteAScans is skipped, while A-scan data, A-scan metadata, C-scans and
        /// the TFM data are still written.
        /// </summary>
        public PositionStatus OverwriteRawCscanAt(Position position, IRawCycleData rawCycleData)
        {
            return WriteAllButAscans(position, rawCycleData);
        }

        /// <summary>
        /// Fills and returns the shared cycle buffer, so the caller's previous result changes on
        /// the next read. For a one-dimensional position the index cell is 0.
        /// </summary>
        public PositionStatus ReadAt(Position position, out IRawCycleData rawCycleData)
        {
            // if the second index is available, use it
            long indexIndex = position.Dimension == PositionDimension.TwoDimension ? position.Index[1] : 0;

            // force reading the position list from the file if the list is dirty (deserialize)
            if (_positionsAreDirty)
                GetAllPositions();

            // Membership uses Position's equality. An unwritten position gives PositionUnfilled
            // with a null cycle.
            if (!_positions.Contains(position))
            {
                rawCycleData = null;
                return PositionStatus.PositionUnfilled;
            }

            // Each kind runs the amplitude read into the shared buffer before its raw datasets are
            // read.
            if (_containsPaGroups)
            {
                _amplitudeReader.Read(position.Index[0], indexIndex, _rawCycleData, UseCache);
                ReadAScansData(position.Index[0], indexIndex, _rawCycleData);
                ReadCScans(position.Index[0], indexIndex, _rawCycleData);
            }
            if (_containsTfmGroups)
            {
                _amplitudeReader.Read(position.Index[0], indexIndex, _rawCycleData, UseCache);
                ReadTfmData(position.Index[0], indexIndex, _rawCycleData);
            }
            // The returned object is the instance's own buffer, not a copy.
            rawCycleData = _rawCycleData;
            return PositionStatus.PositionValid;
        }

        /// <summary>
        /// Does nothing when no file handle is held.
        /// </summary>
        public void Save()
        {
            if (H5File != IntPtr.Zero)
                UnifiedFileAccess.Flush(H5File);
        }

        /// <summary>
        /// Updates only the in-memory capacity: datasets already created keep their extents. The
        /// tracker is rebuilt, so WriteNext restarts at its first position.
        /// </summary>
        public void SetPatchSize(Size capacity)
        {
            _patchSize = capacity;
            _nextPositionTracker = new EncoderPositionTracker(capacity.TotalCount());
            _nextPositionTracker.SetCapacity(capacity.TotalCount());
            // The position set is rebuilt against the new grid on the next GetAllPositions.
            _positionsAreDirty = true;
        }

        /// <summary>
        /// WriteAt returns PositionValid on every path that does not throw, including out-of-range
        /// positions that are silently skipped, so this returns true unless an exception
        /// propagates.
        /// </summary>
        public bool WriteNext(IRawCycleData rawCycleData)
        {
            return WriteAt(GetPositionWithWrapAround(), rawCycleData) == PositionStatus.PositionValid;
        }

        /// <summary>
        /// Flushes before closing. The file is kept on disk; only DiscardAndClose deletes it.
        /// </summary>
        public void SaveAndClose()
        {
            Save();
            Close();
        }

        public uint ComputeChecksumOnData()
        {
            return 0;
        }

        /// <summary>
        /// Stored as a UTF-8 string at the given path, with the version as a string attribute.
        /// </summary>
        public void WriteBusinessSetup(byte[] buffer, Version version)
        {
            WriteApplicationSetup("MXU/BusinessSetup", buffer, version);
        }

        /// <summary>
        /// The returned bytes are the stored string; version changes only when the attribute
        /// exists.
        /// </summary>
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
        /// The buffer is sized by the native setup size and decoded as UTF-8 after the native call
        /// fills it.
        /// </summary>
        public unsafe string ReadDomainSetup()
        {
            var buffer = new byte[UnifiedFileAccess.GetDomainSetupSize(H5File)];
            fixed (byte* ptr = &buffer[0])
            {
                UnifiedFileAccess.GetDomainSetup(H5File, (char*)ptr);
            }

            return Encoding.UTF8.GetString(buffer);
        }

        /// <summary>
        /// Writes through the current handle with no open-state check.
        /// </summary>
        public void WriteDomainSetup(string jsonDomain)
        {
            UnifiedFileAccess.WriteDomainSetup(H5File, jsonDomain);
        }

        /// <summary>
        /// The first write initializes the file from this cycle's descriptor and the current
        /// groups. RequireOpenForWriting runs afterwards and throws for a file opened only for
        /// reading.
        /// </summary>
        public PositionStatus WriteAt(Position position, IRawCycleData rawCycleData)
        {
            if (!_isInitialized)
            {
                Initialize(rawCycleData, Groups);
            }
            RequireOpenForWriting();
            _writeCycleAtPosition(position, rawCycleData, true);
            return PositionStatus.PositionValid;
        }

        /// <summary>
        /// Same path as WriteAt with false as the last argument, which skips WriteAScans.
        /// </summary>
        private PositionStatus WriteAllButAscans(Position position, IRawCycleData rawCycleData)
        {
            if (!_isInitialized)
            {
                Initialize(rawCycleData, Groups);
            }
            RequireOpenForWriting();
            _writeCycleAtPosition(position, rawCycleData, false);
            return PositionStatus.PositionValid;
        }

        /// <summary>
        /// Builds at most two groups: a phased array group when there are A-scans, then a TFM group
        /// when there are TFM columns. For example 64 A-scans of 512 samples and no columns give
        /// one group {AscanCount 64, AscanPointCount 512, CscanCountPerAscan 3}. No A-scans and no
        /// columns give an empty list.
        /// </summary>
        private IReadOnlyList<Group> CreateGroupsFromRawCycleDataAssumingOnlyOneGroup(IRawCycleData rawCycleData)
        {
            var tempGroups = new List<Group>();
            var ascanCount = rawCycleData.Descriptor.AscanDescriptors.TotalCount;
            if (ascanCount > 0)
            {
                // The point count is taken from the first A-scan descriptor of the first memory
                // zone, so every A-scan is treated as having that length.
                uint pointQuantity = rawCycleData.Descriptor.AscanDescriptors.AdjacentsMemoryZones[0][0].SampleQuantity;
                tempGroups.Add(
                    new Group()
                    {
                        AscanCount = ascanCount,
                        AscanPointCount = (int)pointQuantity,
                        CscanCountPerAscan = 3,
                        TfmColumnCount = 0,
                        TfmPointCountPerColumn = 0
                    }
                );
            }

            var tfmColumnCount = rawCycleData.Descriptor.TfmColumnDescriptor.TotalCount;
            if (tfmColumnCount > 0)
            {
                // The point count per column is taken from the first TFM column descriptor of the
                // first memory zone.
                uint pointCount = rawCycleData.Descriptor.TfmColumnDescriptor.AdjacentsMemoryZones[0][0].PointQuantity;
                tempGroups.Add(
                    new Group()
                    {
                        AscanCount = 0,
                        AscanPointCount = 0,
                        CscanCountPerAscan = 0,
                        TfmColumnCount = tfmColumnCount,
                        TfmPointCountPerColumn = (int)pointCount
                    }
                );
            }

            return tempGroups;
        }

        /// <summary>
        /// Caching is enabled only for one-dimensional scans, and only when the memory left after
        /// reserving 2^31 bytes (2 GiB) exceeds the reader's cache size. For example, 6 GiB
        /// available leaves 4 GiB, so a 3 GiB dataset is cached and a 5 GiB dataset is not.
        /// </summary>
        private void InitializeUseCache()
        {
            long onDeviceMemoryLimit = (long)Math.Pow(2, 31);
            var availableMemory = _deviceMemoryFetcher.GetAvailableMemoryInBytes();
            long usableMemoryForCaching = availableMemory - onDeviceMemoryLimit;
            long dataSetSize = _amplitudeReader.GetCacheSizeInBytes();

            // Only the first group's kind is checked, and both kinds apply the same rule; a first
            // group with neither A-scans nor columns disables caching.
            if (FirstGroupIsPhasedArray())
            {
                UseCache = _isOneDimension && usableMemoryForCaching > dataSetSize;
            }
            else if (FirstGroupIsTfm())
            {
                UseCache = _isOneDimension && usableMemoryForCaching > dataSetSize;
            }
            else
            {
                UseCache = false;
            }
        }

        private bool FirstGroupIsTfm()
        {
            return Groups.First().TfmColumnCount != 0;
        }

        private bool FirstGroupIsPhasedArray()
        {
            return Groups.First().AscanCount != 0;
        }

        /// <summary>
        /// Returns the field itself, so callers share the list object.
        /// </summary>
        private List<IRawCycleDescriptor> GetDescriptorsFromMemory()
        {
            return _descriptors;
        }

        /// <summary>
        /// Rebuilds a descriptor from the file: one A-scan descriptor per beam, three C-scan
        /// descriptors per beam and one descriptor per TFM column. It then reads each stored
        /// dataset in one call into the first memory zone. It relies on the beam counts already
        /// loaded from the file, so it must run after
        /// InitializeOmniscanApplicativeInformationFromFile.
        /// </summary>
        private IRawCycleDescriptor ReadDescriptorFromFile()
        { 

            IRawCycleDescriptor rawCycleDescriptor = new RawCycleDescriptorImpl();
            // allocate the zones for native amscan
            long allGroupsBeamsCount = _allGroupsBeamsCount;
            // Three C-scans per beam; for example 16 beams give 48 C-scan descriptors.
            long allGroupsCscanCount = allGroupsBeamsCount * NumberOfGates;
            long allGroupsTfmBeamsCount = _allTFMGroupsBeamsCount;

            DescriptorMemoryAllocator allocator = new DescriptorMemoryAllocator();

            // Each allocator is resized to the full count before the entries are allocated one at
            // a time.
            allocator.AScan16DescriptorAllocator.Resize((int)allGroupsBeamsCount);

            for (int beamId = 0; beamId < allGroupsBeamsCount; beamId++)
            {
                var desc = allocator.AScan16DescriptorAllocator.Allocate(1, 1);
                desc[0] = new AscanDescriptor();
                rawCycleDescriptor.AscanDescriptors.Add(desc);
            }

            allocator.CScanDescriptorAllocator.Resize((int)allGroupsCscanCount);

            for (int cscanId = 0; cscanId < allGroupsCscanCount; cscanId++)
            {
                var desc = allocator.CScanDescriptorAllocator.Allocate(1, 1);
                desc[0] = new CscanDescriptor();
                rawCycleDescriptor.CscanDescriptors.Add(desc);
            }
            
            allocator.TfmColumnDescriptorAllocator.Resize((int)allGroupsTfmBeamsCount);

            for (int columnId = 0; columnId < allGroupsTfmBeamsCount; columnId++)
            {
                var desc = allocator.TfmColumnDescriptorAllocator.Allocate(1, 1);
                desc[0] = new TfmColumnDescriptor();
                rawCycleDescriptor.TfmColumnDescriptor.Add(desc);
            }

            // Groups the allocated entries into adjacent memory zones; the reads below fill zone
            // 0.
            rawCycleDescriptor.AscanDescriptors.UpdateAdjacentsMemoryZones();
            rawCycleDescriptor.CscanDescriptors.UpdateAdjacentsMemoryZones();
            rawCycleDescriptor.TfmColumnDescriptor.UpdateAdjacentsMemoryZones();

            // These full-cycle extents are later used by ReadAScansData, ReadCScans and
            // ReadTfmData; for example 16 beams give _dimensionsCscan {1, 1, 48}.
            _dimensionsAscan = new long[3] { 1, 1, allGroupsBeamsCount};
            _dimensionsCscan = new long[3] { 1, 1, allGroupsCscanCount};
            _dimensionsTfm = new long[3] { 1, 1, allGroupsTfmBeamsCount};

            // One-dimensional extents, matching the descriptor datasets created with rank 1 by
            // WriteAScanDescriptor and its siblings.
            long[] dimensionsAscan = new long[1] { allGroupsBeamsCount };
            long[] dimensionsCscan = new long[1] { allGroupsCscanCount };
            long[] dimensionsTfm = new long[1] { allGroupsTfmBeamsCount };
            
            long[] offset = new long[1] { 0 };
            unsafe {
                // With no entries of a kind there is no zone, and that dataset is not read.
                if (rawCycleDescriptor.AscanDescriptors.AdjacentsMemoryZones.Count > 0)
                {
                    fixed (AscanDescriptor* ascanPtr = rawCycleDescriptor.AscanDescriptors.AdjacentsMemoryZones[0].Memory) {
                        fixed (long* dim = &dimensionsAscan[0])
                        {
                            fixed (long* off = &offset[0])
                            {
                                UnifiedFileAccess.ReadApplicationDataset(H5File, "MXU/AscanDescriptor", off, dim,
                                    ascanPtr);
                            }
                        }
                    }
                }
                if (rawCycleDescriptor.CscanDescriptors.AdjacentsMemoryZones.Count > 0)
                {
                    fixed (CscanDescriptor* cscanPtr = rawCycleDescriptor.CscanDescriptors.AdjacentsMemoryZones[0].Memory)
                    {
                        fixed (long* dim = &dimensionsCscan[0])
                        {
                            fixed (long* off = &offset[0])
                            {
                                UnifiedFileAccess.ReadApplicationDataset(H5File, "MXU/CscanDescriptor", off, dim, 
                                cscanPtr);
                            }
                        }
                    }
                }
                if (rawCycleDescriptor.TfmColumnDescriptor.AdjacentsMemoryZones.Count > 0)
                {
                    fixed (TfmColumnDescriptor* tfmPtr = rawCycleDescriptor.TfmColumnDescriptor.AdjacentsMemoryZones[0].Memory)
                    {
                        fixed (long* dim = &dimensionsTfm[0] ) {
                            fixed (long* off = &offset[0])
                            {
                                UnifiedFileAccess.ReadApplicationDataset(H5File, "MXU/TfmColumnDescriptor", off, dim,
                                    tfmPtr);
                            }
                        }
                    }
                }
            }

            return rawCycleDescriptor;
        }

        /// <summary>
        /// Replaces any held descriptor, so the list keeps exactly one entry.
        /// </summary>
        private void InitializeDescriptor(IRawCycleData rawCycleData)
        {
            IRawCycleDescriptor descriptor = rawCycleData.Descriptor;
            _descriptors.Clear();
            _descriptors.Add(descriptor);
        }

        /// <summary>
        /// Order matters: counts and scan type come first, because the descriptor read and the
        /// patch size depend on them. The groups and patch size come next, then the status buffers
        /// sized from group 0, and the position scan last, because it needs all of the above.
        /// </summary>
        private void InitializeRawCycleDataFromFile()
        {
            InitializeOmniscanApplicativeInformationFromFile();
            // GetDescriptors reads from the file here because Open cleared the list.
            InitializeCacheRawCycleDataAndBeamCount(GetDescriptors()[0]);
            InitializeGroups(_rawCycleData, GetGroupsListFromFile());
            SetPatchSize(GetPatchSizeFromFile());
            // Read buffers are sized to group 0's counts; a zero length makes that probe return
            // false.
            _positionStatusReadBuffer = new byte[Groups[0].AscanCount];
            _positionStatusReadBufferTFM = new byte[Groups[0].TfmColumnCount];
            InitializeWriteStatus();
            InitializeTFMStatus();
            _writeCycleAtPosition = WriteWholeCycleAtPosition;

            // Set before GetAllPositions, and it lets a file opened read-write accept writes
            // without calling Initialize again.
            _isInitialized = true;
            GetAllPositions();
            // Recreated so the reader starts fresh for the opened file.
            _amplitudeReader = new UnifiedFileAccessAmplitudeReader(GetH5File, GetGroups, GetPatchSize, 0);

        }

        /// <summary>
        /// Loads the values written by InitializeBeamCountFromRawCycleData and
        /// InitializeIsOneDimensionFromRawCycleData when the file was created.
        /// </summary>
        private void InitializeOmniscanApplicativeInformationFromFile()
        {
            _allGroupsBeamsCount = OmniscanApplicativeInformation.ReadBeamCountApplicative(H5File);
            _allTFMGroupsBeamsCount = OmniscanApplicativeInformation.ReadColumnCountApplicative(H5File);
            // Any stored scan type other than "OneLineScan" is treated as two-dimensional.
            _isOneDimension = OmniscanApplicativeInformation.ReadScanType(H5File) == "OneLineScan";
        }

        /// <summary>
        /// The scan type stored in the file follows the patch size dimension: one-dimensional
        /// writes "OneLineScan" and anything else writes "RasterScan".
        /// </summary>
        private void InitializeIsOneDimensionFromRawCycleData()
        {
            if (GetPatchSize().Dimension == PositionDimension.OneDimension)
            {
                OmniscanApplicativeInformation.WriteScanType("OneLineScan", H5File);
                _isOneDimension = true;
            }
            else
            {
                OmniscanApplicativeInformation.WriteScanType("RasterScan", H5File);
                _isOneDimension = false;
            }
        }

        /// <summary>
        /// A group with TFM points per column is configured as TFM data with its column and point
        /// counts. Any other group is configured with gate limit, beam count, point count and
        /// descriptor flags, and its amplitude range comes from the first A-scan descriptor, or 0
        /// and 0 when there are no A-scan descriptors.
        /// </summary>
        private void InitializeBuilderGroupInfo(IRawCycleDescriptor descriptor)
        {
            // Sets the config count again now that the groups are known; Create set it before they
            // were.
            UnifiedFileAccess.SetConfigCount(_h5DataDescriptorBuilder, GroupCount());

            for (int groupId = 0; groupId < GroupCount(); groupId++)
            {
                int gridPointCountPerColumn = Groups[groupId].TfmPointCountPerColumn;
                if (gridPointCountPerColumn > 0)
                {
                    UnifiedFileAccess.SetTfmFmcData(_h5DataDescriptorBuilder, groupId, true, false,
                        Groups[groupId].TfmColumnCount, gridPointCountPerColumn);
                }
                else
                {
                    // The descriptor flags tell the builder whether A-scan and C-scan descriptor
                    // zones exist in the cycle.
                    bool utDataAscanDescriptorsContained =
                        descriptor.AscanDescriptors.AdjacentsMemoryZones.Count > 0;
                    bool utDataCscanDescriptorsContained =
                        descriptor.CscanDescriptors.AdjacentsMemoryZones.Count > 0;
                    int amplitudeSampleMin = utDataAscanDescriptorsContained
                        ? descriptor.AscanDescriptors.AdjacentsMemoryZones[0][0].AmplitudeSampleMin
                        : 0;
                    int amplitudeSampleMax = utDataAscanDescriptorsContained
                        ? descriptor.AscanDescriptors.AdjacentsMemoryZones[0][0].AmplitudeSampleMax
                        : 0;

                    UnifiedFileAccess.SetMaximumGateCount(_h5DataDescriptorBuilder, groupId, MaximumGateCount);
                    UnifiedFileAccess.SetBeamCount(_h5DataDescriptorBuilder, groupId, Groups[groupId].AscanCount);
                    UnifiedFileAccess.SetAscanPointCount(_h5DataDescriptorBuilder, groupId,
                        Groups[groupId].AscanPointCount);
                    UnifiedFileAccess.SetUtData(_h5DataDescriptorBuilder, groupId, utDataAscanDescriptorsContained,
                        2, utDataCscanDescriptorsContained,
                        2, 0, amplitudeSampleMin,
                        amplitudeSampleMax);
                }
            }
        }

        /// <summary>
        /// Rebuilds one Group per stored config. A group with beams becomes a phased array group;
        /// only a group with no beams or no points is queried for TFM columns. For example 0 beams,
        /// 32 columns and a point count of 256 give TfmColumnCount 32 and TfmPointCountPerColumn
        /// 256.
        /// </summary>
        private IReadOnlyList<Group> GetGroupsListFromFile()
        {
            ulong groupCount = UnifiedFileAccess.GetConfigDataCount(H5File);
            List<Group> groupsList = new List<Group>();
            for (uint groupId = 0; groupId < groupCount; groupId++)
            {
                // The same stored point count is used for A-scans or TFM columns, depending on
                // which kind the group has.
                long pointCount = GetPointCount(groupId);

                ulong beamCount = UnifiedFileAccess.GetBeamCount(H5File, groupId);
                long ascanPointCount = beamCount > 0 ? pointCount : 0;

                ulong tfmColumnCount = 0;
                long tfmPointCount = 0;
                // beamCount is unsigned, so the first test is true only at zero.
                if (beamCount <= 0 || ascanPointCount <= 0)
                {
                    tfmColumnCount = UnifiedFileAccess.GetColumnCount(H5File, groupId);
                    tfmPointCount = tfmColumnCount > 0 ? pointCount : 0;
                }

                //create group
                groupsList.Add(new Group
                {
                    AscanCount = (int)beamCount,
                    AscanPointCount = (int)ascanPointCount,
                    CscanCountPerAscan = 3,
                    TfmColumnCount = (int)tfmColumnCount,
                    TfmPointCountPerColumn = (int)tfmPointCount
                });
            }

            return groupsList;
        }

        /// <summary>
        /// Queries the group's data grid and returns only its third value, which GetUtDataGrid
        /// writes into the contextPerCycle output.
        /// </summary>
        private long GetPointCount(uint groupId)
        {
            long[] scanAxisCellCount = new long[1];
            long[] indexAxisCellCount = new long[1];
            long[] contextPerCycle = new long[1];
            unsafe
            {
                fixed (long* scanAxisCellCountPtr = &scanAxisCellCount[0])
                {
                    fixed (long* indexAxisCellCountPtr = &indexAxisCellCount[0])
                    {
                        fixed (long* contextPerCyclePtr = &contextPerCycle[0])
                        {
                            UnifiedFileAccess.GetUtDataGrid(H5File, groupId, scanAxisCellCountPtr,
                                indexAxisCellCountPtr, contextPerCyclePtr);
                        }
                    }
                }
            }

            return contextPerCycle[0];
        }

        /// <summary>
        /// For example, with a step of 16 and a filled cycle at index cell 0, the cell is recorded
        /// and the next probe is at index cell 16, not 1.
        /// </summary>
        private HashSet<Position> CreatePositionsRasterStackedSlabs(int scanAxisCellCount, int indexAxisCellCount, int contextPerCycle)
        {
            HashSet<Position> tmpPositions = new HashSet<Position>();
            for (int scanCell = 0; scanCell < scanAxisCellCount; ++scanCell)
            {
                // Every index cell is probed, because a cycle may be written at any index cell. A
                // found cycle fills contextPerCycle index cells, which are then skipped.
                for (int indexCell = 0; indexCell < indexAxisCellCount; ++indexCell)
                {
                    // if at least one of the positions is filled, we need to write it
                    if (PositionIsFilled(scanCell, indexCell) || TfmPositionIsFilled(scanCell, indexCell))
                    {
                        tmpPositions.Add(new Position(scanCell, indexCell));
                        // Adding contextPerCycle - 1 here plus the loop's own increment advances
                        // by exactly contextPerCycle cells.
                        indexCell += contextPerCycle - 1;
                    }
                }
            }
            return tmpPositions;
        }
        
        /// <summary>
        /// The scan type is written first because its dimension check reads the patch size; the
        /// descriptors are written before the raw datasets are created; and the status arrays are
        /// sized from Groups[0] before the file is marked initialized.
        /// </summary>
        private void InitializeOmniscanApplicativeInformationFromRawCycleData(IRawCycleData rawCycleData)
        {
            InitializeIsOneDimensionFromRawCycleData();
            InitializeBeamCountFromRawCycleData(rawCycleData);
            WriteAScanDescriptor(rawCycleData);
            WriteCscanDescriptor(rawCycleData);
            WriteTfmDescriptor(rawCycleData);

            InitializeCScanData(rawCycleData);
            InitializeAScanData(rawCycleData);
            InitializeTFMData(rawCycleData);

            InitializeWriteStatus();
		    InitializeTFMStatus();
            _positionStatusReadBuffer = new byte[Groups[0].AscanCount];
            _positionStatusReadBufferTFM = new byte[Groups[0].TfmColumnCount];
            _isInitialized = true;
        }

        /// <summary>
        /// Sizes both A-scan status arrays to group 0's A-scan count and fills them with the
        /// written and unwritten byte values.
        /// </summary>
        private void InitializeWriteStatus()
        {
           _unifiedFileAccessWriteStatus = new byte[Groups[(int)DefaultGroupID].AscanCount];
           _unifiedFileAccessClearStatus = new byte[Groups[(int)DefaultGroupID].AscanCount];
	        for (int i = 0; i < Groups[(int)DefaultGroupID].AscanCount; ++i)
	        {
		        _unifiedFileAccessWriteStatus[i] = DefaultUnifiedFileAccessAScanWriteStatus;
		        _unifiedFileAccessClearStatus[i] = DefaultUnifiedFileAccessAScanUnWrittenStatus;
	        }
        }

        /// <summary>
        /// Sizes both TFM status arrays to group 0's column count; a zero count leaves them empty,
        /// which makes the TFM status writes and clears return early.
        /// </summary>
        private void InitializeTFMStatus()
        {
           _unifiedFileAccessWriteStatusTFM = new byte[Groups[(int)DefaultGroupID].TfmColumnCount];
           _unifiedFileAccessClearStatusTFM = new byte[Groups[(int)DefaultGroupID].TfmColumnCount];
            for (int i = 0; i < Groups[(int)DefaultGroupID].TfmColumnCount; ++i)
            {
                _unifiedFileAccessWriteStatusTFM[i] = DefaultUnifiedFileAccessTFMWriteStatus;
                _unifiedFileAccessClearStatusTFM[i] = DefaultUnifiedFileAccessTFMUnWrittenStatus;
            }
        }

        /// <summary>
        /// The counts are stored in the file so Open can read them back before rebuilding the
        /// descriptors.
        /// </summary>
        private void InitializeBeamCountFromRawCycleData(IRawCycleData rawCycleData)
        {
            var descriptor = rawCycleData.Descriptor;
            _allGroupsBeamsCount = descriptor.AscanDescriptors.TotalCount;
            _allTFMGroupsBeamsCount = descriptor.TfmColumnDescriptor.TotalCount;
            OmniscanApplicativeInformation.WriteBeamCountApplicative(_allGroupsBeamsCount, H5File);
            OmniscanApplicativeInformation.WriteColumnCountApplicative(_allTFMGroupsBeamsCount, H5File);
        }

        /// <summary>
        /// Creates a one-dimensional dataset of C-scan descriptor records and writes every record
        /// from the first memory zone. It returns without creating the dataset when there is no
        /// zone.
        /// </summary>
        private unsafe void WriteCscanDescriptor(IRawCycleData rawCycleData)
        {
            var descriptor = rawCycleData.Descriptor;

            if (descriptor.CscanDescriptors.AdjacentsMemoryZones.Count <= 0)
                return;

            long[] dimensionsAscanDescriptor = new long[] { descriptor.CscanDescriptors.TotalCount };
            long[] offsetAscanDescriptor = new long[1];
            int structSizeInBytes = sizeof(CscanDescriptor);

            fixed (CscanDescriptor* firstAdjacentsMemoryZonePointer = descriptor.CscanDescriptors.AdjacentsMemoryZones[0].Memory)
            {
                fixed (long* dim = &dimensionsAscanDescriptor[0])
                {
                    fixed (long* off = &offsetAscanDescriptor[0])
                    {
                        // The record size passed to the native library is the managed struct size,
                        // so the file layout follows the C-scan descriptor struct layout.
                        UnifiedFileAccess.CreateApplicationDataset(H5File, "MXU/CscanDescriptor", "CscanDescriptor",
                            structSizeInBytes, 1, dim);

                        UnifiedFileAccess.WriteApplicationDataset(H5File, "MXU/CscanDescriptor", off, dim,
                            firstAdjacentsMemoryZonePointer);
                    }
                }
            }
        }

        /// <summary>
        /// These two getters are the delegates given to the amplitude reader, so it always sees the
        /// current groups and handle.
        /// </summary>
        private IReadOnlyList<Group> GetGroups()
        {
            return Groups;
        }

        private IntPtr GetH5File()
        {
            return H5File;
        }

        // below creates a flat Cscan array containing the raw Cscans adjacent to each other in a flat structure (3 per ascan).
        private unsafe void InitializeCScanData(IRawCycleData rawCycleData)
        {
            // The C-scan dataset is created only when the cycle has A-scans. Its extents are scan
            // cells × index cells × (A-scan count × 3); a one-dimensional patch uses 1 index cell.
            // For example, a 200-cell line with 16 A-scans gives {200, 1, 48}.
            if (rawCycleData.AscanData.TotalCount < 1)
                return;

            // The per-write extent stored here is the cycle's C-scan count, while the dataset's
            // third extent below is three per A-scan.
            _dimensionsCscan[2] = rawCycleData.CscanData.TotalCount;
            Size size = GetPatchSize();
            int structSizeInBytes = sizeof(RawCScan);
            long[] dimensions = new long[3] { 1, 1, 0 };

            if (size.Dimension == PositionDimension.TwoDimension)
                dimensions = new long[] { size[0], size[1], rawCycleData.AscanData.TotalCount * 3 };
            else
                dimensions = new long[] { size[0], 1, rawCycleData.AscanData.TotalCount * 3 };

            fixed (long* dim = &dimensions[0])
            {
                UnifiedFileAccess.CreateApplicationDataset(H5File, "MXU/RawCScan", "RawCScan", structSizeInBytes,
                    _dimensionsCscan.Length, dim);
            }
        }

        // below creates a flat Ascan array containing the raw ascans adjacent to each other in a flat structure.
        private unsafe void InitializeAScanData(IRawCycleData rawCycleData)
        {

            // Extents are scan cells × index cells × A-scan count; for example a 50 by 8 patch
            // with 16 A-scans gives {50, 8, 16}. _dimensionsAscan[2] keeps the per-cycle count for
            // later writes and reads.
            if (rawCycleData.AscanData.TotalCount < 1)
                return;

            Size size = GetPatchSize();
            long[] dimensions = new long[3] { 1, 1, 0 };

            if (size.Dimension == PositionDimension.TwoDimension)
                dimensions = new long[3] { size[0], size[1], rawCycleData.AscanData.TotalCount };
            else
                dimensions = new long[] { size[0], 1, rawCycleData.AscanData.TotalCount };

            _dimensionsAscan[2] = rawCycleData.AscanData.TotalCount;

            int structSizeInBytes = sizeof(RawAScan);

            fixed (long* dim = &dimensions[0])
            {
                UnifiedFileAccess.CreateApplicationDataset(H5File, "MXU/RawAScan", "RawAScan", structSizeInBytes,
                    _dimensionsAscan.Length, dim);
            }
        }

        // below creates a flat Tfm array containing the raw Tfm Columns in a flat structure.
        private unsafe void InitializeTFMData(IRawCycleData rawCycleData)
        {
            // Created only when the cycle has TFM columns, with extents scan cells × index cells ×
            // column count; a one-dimensional patch uses 1 for the index axis.
            if (rawCycleData.TFMColumnData.TotalCount < 1)
                return;

            Size size = GetPatchSize();
            long[] dimensions = new long[3] { 1, 1, 0 };

            if (size.Dimension == PositionDimension.TwoDimension)
                dimensions = new long[3] { size[0], size[1], rawCycleData.TFMColumnData.TotalCount };
            else
                dimensions = new long[3] { size[0],1, rawCycleData.TFMColumnData.TotalCount };

            _dimensionsTfm[2] = rawCycleData.TFMColumnData.TotalCount;

            int structSizeInBytes = sizeof(TFMColumn);

            fixed (long* dim = &dimensions[0])
            {
                UnifiedFileAccess.CreateApplicationDataset(H5File, "MXU/TFMColumn", "TFMColumn", structSizeInBytes,
                    _dimensionsTfm.Length, dim);
            }
        }

        /// <summary>
        /// Writes each C-scan memory zone into one cell of the C-scan dataset using the full
        /// per-cycle extent. A failed native write throws NotSupportedException.
        /// </summary>
        private unsafe void WriteCScans(long scanCell, long indexCell, IRawCycleData rawCycleData)
        {
            for (int i = 0; i < rawCycleData.CscanData.AdjacentsMemoryZones.Count; ++i)
            {
                RawCScan[] data = rawCycleData.CscanData.AdjacentsMemoryZones[i].Memory;

                // The shared offset is reset before each write, because the other dataset methods
                // also move it.
                _offset[0] = scanCell;
                _offset[1] = indexCell;
                _offset[2] = 0;
                var dimensions = _dimensionsCscan;
                fixed (RawCScan* dataPtr = &data[0])
                {
                    fixed (long* dim = &dimensions[0])
                    {
                        fixed (long* off = &_offset[0])
                        {
                            // The offset selects the cell and the extent {1, 1, n} covers all of
                            // its records.
                            if (!UnifiedFileAccess.WriteApplicationDataset(H5File, "MXU/RawCScan", off, dim, dataPtr))
                                throw new NotSupportedException("Could not write C-scans");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes each A-scan memory zone into the cell at (scanCell, indexCell, 0); a failed write
        /// throws NotSupportedException.
        /// </summary>
        private unsafe void WriteAScansData(long scanCell, long indexCell, IRawCycleData rawCycleData)
        {
            for (int i = 0; i < rawCycleData.AscanData.AdjacentsMemoryZones.Count; ++i)
            {
                RawAScan[] data = rawCycleData.AscanData.AdjacentsMemoryZones[i].Memory;
                long[] dimensions = _dimensionsAscan;

                _offset[0] = scanCell;
                _offset[1] = indexCell;
                _offset[2] = 0;

                fixed (RawAScan* dataPtr = &data[0])
                {
                    fixed (long* dim = &dimensions[0])
                    {
                        fixed (long* off = &_offset[0])
                        {
                            if (!UnifiedFileAccess.WriteApplicationDataset(H5File, "MXU/RawAScan", off, dim, dataPtr))
                                throw new NotSupportedException("Could not write A-scans applicative data set");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes each TFM column memory zone into the cell at (scanCell, indexCell, 0) of the TFM
        /// dataset.
        /// </summary>
        private unsafe void WriteTfmData(long scanCell, long indexCell, IRawCycleData rawCycleData)
        {
            for (int i = 0; i < rawCycleData.TFMColumnData.AdjacentsMemoryZones.Count; ++i)
            {
                TFMColumn[] data = rawCycleData.TFMColumnData.AdjacentsMemoryZones[i].Memory;
                long[] dimensions = _dimensionsTfm;
                // dimensions is the same array object as _dimensionsTfm, so this assignment
                // changes the field itself.
                dimensions[0] = 1;
                _offset[0] = scanCell;
                _offset[1] = indexCell;
                _offset[2] = 0;
                fixed (TFMColumn* dataPtr = &data[0])
                {
                    fixed (long* dim = &dimensions[0])
                    {
                        fixed (long* off = &_offset[0])
                        {
                            if (!UnifiedFileAccess.WriteApplicationDataset(H5File, "MXU/TFMColumn", off, dim, dataPtr))
                                throw new NotSupportedException("Could not write A-scans applicative data set");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reads one cell of the C-scan dataset into each C-scan memory zone of the given cycle.
        /// The native return value is not checked here.
        /// </summary>
        private unsafe void ReadCScans(long scanCell, long indexCell, IRawCycleData rawCycleData)
        {
            _offset[0] = scanCell;
            _offset[1] = indexCell;
            _offset[2] = 0;
            long[] dims = _dimensionsCscan;
            for (int i = 0; i < rawCycleData.CscanData.AdjacentsMemoryZones.Count; ++i)
                fixed (RawCScan* data = &rawCycleData.CscanData.AdjacentsMemoryZones[i].Memory[0])
                {
                    fixed (long* dim = &dims[0])
                    {
                        fixed (long* off = &_offset[0])
                        {
                            UnifiedFileAccess.ReadApplicationDataset(H5File, "MXU/RawCScan", off, dim, data);
                        }
                    }
                }
        }

        /// <summary>
        /// Reads one cell of the A-scan dataset into each A-scan memory zone of the given cycle,
        /// using the per-cycle extent set when the file was created or opened.
        /// </summary>
        private unsafe void ReadAScansData(long scanCell, long indexCell, IRawCycleData rawCycleData)
        {
            _offset[0] = scanCell;
            _offset[1] = indexCell;
            _offset[2] = 0;
            long[] dims = _dimensionsAscan;
            for (int i = 0; i < rawCycleData.AscanData.AdjacentsMemoryZones.Count; ++i)
            {
                fixed (RawAScan* data = &rawCycleData.AscanData.AdjacentsMemoryZones[i].Memory[0])
                {
                    fixed (long* dim = &dims[0])
                    {
                        fixed (long* off = &_offset[0])
                        {
                            UnifiedFileAccess.ReadApplicationDataset(H5File, "MXU/RawAScan", off, dim, data);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reads one cell of the TFM dataset into each TFM memory zone of the given cycle.
        /// </summary>
        private unsafe void ReadTfmData(long scanCell, long indexCell, IRawCycleData rawCycleData)
        {
            _offset[0] = scanCell;
            _offset[1] = indexCell;
            _offset[2] = 0;
            long[] dims = _dimensionsTfm;
            for (int i = 0; i < rawCycleData.TFMColumnData.AdjacentsMemoryZones.Count; ++i)
            {
                fixed (TFMColumn* data = &rawCycleData.TFMColumnData.AdjacentsMemoryZones[i].Memory[0])
                {
                    fixed (long* dim = &dims[0])
                    {
                        fixed (long* off = &_offset[0])
                        {
                            UnifiedFileAccess.ReadApplicationDataset(H5File, "MXU/TFMColumn", off, dim, data);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Creates the A-scan descriptor dataset with one record per descriptor and writes them all
        /// from the first memory zone. It returns without creating the dataset when there is no
        /// zone.
        /// </summary>
        private unsafe void WriteAScanDescriptor(IRawCycleData rawCycleData)
        {
            var descriptor = rawCycleData.Descriptor;

            if (descriptor.AscanDescriptors.AdjacentsMemoryZones.Count <= 0)
                return;

            long[] dimensionsAscanDescriptor = new long[] { descriptor.AscanDescriptors.TotalCount };
            long[] offsetAscanDescriptor = new long[1];
            int structSizeInBytes = sizeof(AscanDescriptor);

            fixed (AscanDescriptor* firstAdjacentsMemoryZonePointer = descriptor.AscanDescriptors.AdjacentsMemoryZones[0].Memory)
            {
                fixed (long* dim = &dimensionsAscanDescriptor[0])
                {
                    fixed (long* off = &offsetAscanDescriptor[0])
                    {
                        UnifiedFileAccess.CreateApplicationDataset(H5File, "MXU/AscanDescriptor", "AscanDescriptor",
                            structSizeInBytes, 1, dim);
                        UnifiedFileAccess.WriteApplicationDataset(H5File, "MXU/AscanDescriptor", off, dim,
                            firstAdjacentsMemoryZonePointer);
                    }
                }
            }
        }

        /// <summary>
        /// Creates the TFM column descriptor dataset with one record per column and writes them all
        /// from the first memory zone. It returns without creating the dataset when there is no
        /// zone.
        /// </summary>
        private unsafe void WriteTfmDescriptor(IRawCycleData rawCycleData)
        {
            var descriptor = rawCycleData.Descriptor;

            if (descriptor.TfmColumnDescriptor.AdjacentsMemoryZones.Count <= 0)
                return;

            long[] dimensionsTfmDescriptor = new long[] { descriptor.TfmColumnDescriptor.TotalCount };
            long[] offsetTfmDescriptor = new long[1];
            int structSizeInBytes = sizeof(TfmColumnDescriptor);

            fixed (TfmColumnDescriptor* firstAdjacentsMemoryZonePointer = descriptor.TfmColumnDescriptor.AdjacentsMemoryZones[0].Memory)
            {
                fixed (long* dim = &dimensionsTfmDescriptor[0])
                {
                    fixed (long* off = &offsetTfmDescriptor[0])
                    {
                        UnifiedFileAccess.CreateApplicationDataset(H5File, "MXU/TfmColumnDescriptor", "TfmColumnDescriptor",
                            structSizeInBytes, 1, dim);
                        UnifiedFileAccess.WriteApplicationDataset(H5File, "MXU/TfmColumnDescriptor", off, dim,
                            firstAdjacentsMemoryZonePointer);
                    }
                }
            }
        }

        /// <summary>
        /// Reads group 0's grid and builds the patch size from it: two-dimensional gives Size(scan,
        /// index) and one-line gives Size(scan). IsOneDimension must already be loaded from the
        /// file.
        /// </summary>
        private unsafe Size GetPatchSizeFromFile()
        {
            long[] scanAxisCellCount = new long[1];
            long[] indexAxisCellCount = new long[1];
            long[] contextPerCycle = new long[1];
            fixed (long* scanAxisCellCountPtr = &scanAxisCellCount[0])
            {
                fixed (long* indexAxisCellCountPtr = &indexAxisCellCount[0])
                {
                    fixed (long* contextPerCyclePtr = &contextPerCycle[0])
                    {
                        UnifiedFileAccess.GetUtDataGrid(H5File, DefaultGroupID, scanAxisCellCountPtr,
                            indexAxisCellCountPtr, contextPerCyclePtr);
                    }
                }
            }

            if (IsOneDimension == false)
                return new Size(scanAxisCellCount[0], indexAxisCellCount[0]);

            if (IsOneDimension)
                return new Size(scanAxisCellCount[0]);

            throw new NotSupportedException("Not supported dimension");
        }

        /// <summary>
        /// Sets each group's grid to the patch's scan cells by an index cell count. Two-dimensional
        /// patches use the patch's second extent. One-dimensional patches use the TFM column count
        /// for a TFM group and the A-scan count otherwise; for example a 500-cell line with 64
        /// beams gives a 500 × 64 grid.
        /// </summary>
        private void InitializeBuilderDataGridInfo()
        {
            for (int groupId = 0; groupId < GroupCount(); groupId++)
            {
                long indexAxisCellCount = 1;
                if (_patchSize.Dimension == PositionDimension.OneDimension)
                    indexAxisCellCount = Groups[groupId].TfmPointCountPerColumn > 0
                        ? Groups[groupId].TfmColumnCount
                        : Groups[groupId].AscanCount;
                else
                    indexAxisCellCount = _patchSize[1];

                UnifiedFileAccess.SetUtDataGrid(_h5DataDescriptorBuilder, groupId, _patchSize[0], indexAxisCellCount);
            }
        }

        /// <summary>
        /// Writes one cycle: amplitudes, raw data and status for A-scans, then C-scans, then the
        /// TFM amplitudes, data and status. A position outside the grid returns without writing
        /// anything, and the caller still reports PositionValid.
        /// </summary>
        private void WriteWholeCycleAtPosition(Position position, IRawCycleData rawCycleData, bool writeAScans = true)
        {
            long scanAxisCellCount = _patchSize[0];
            // For one-dimensional positions the index cell is always 0, so the check against
            // _patchSize[0] only rejects them when the patch has zero scan cells.
            long indexAxisCellCount = position.Dimension == PositionDimension.TwoDimension ? _patchSize[1] : _patchSize[0];
            // if the second index is available, use it
            long indexIndex = position.Dimension == PositionDimension.TwoDimension ? position.Index[1] : 0;
            // With a 100 by 8 patch, (100, 0) and (5, 8) are skipped while (5, 7) is written.
            bool indexIndexIsInvalid = position.Index[0] >= scanAxisCellCount || position.Index[0] < 0;
            bool outOfRange = indexIndex >= indexAxisCellCount || indexIndex < 0;
            if (indexIndexIsInvalid || outOfRange)
                return;
            if (writeAScans)
                WriteAScans(position.Index[0], indexIndex, rawCycleData);
            WriteAScansData(position.Index[0], indexIndex, rawCycleData);
            // The status bytes written here are what later makes PositionIsFilled report the cell
            // as filled after reopening.
            WriteAScanMetadata(position.Index[0], indexIndex, rawCycleData);

            WriteCScans(position.Index[0], indexIndex, rawCycleData);

            WriteTfmAmplitudes(position.Index[0], indexIndex, rawCycleData);
            WriteTfmData(position.Index[0], indexIndex, rawCycleData);
            WriteTfmStatus(position.Index[0], indexIndex, rawCycleData);

            // A clone is stored so later changes to the caller's Position do not alter the set.
            _positions.Add(position.Clone());
            // Clearing the flag makes GetAllPositions return the in-memory set instead of
            // rescanning the file.
            _positionsAreDirty = false;
        }

        /// <summary>
        /// Writes group 0's all-written status bytes at the cell, once for each A-scan memory zone;
        /// a cycle with no zones writes none. A failed write throws InvalidOperationException.
        /// </summary>
        private unsafe void WriteAScanMetadata(long scanCell, long indexCell, IRawCycleData rawCycleData)
        {
            for (int i = 0; i < rawCycleData.AscanData.AdjacentsMemoryZones.Count; ++i)
            {
                fixed (byte* usage = &_unifiedFileAccessWriteStatus[0])
                {
                    if (!UnifiedFileAccess.WriteAScanMetadataAt(H5File, DefaultGroupID, scanCell, indexCell, usage,
                            Groups[(int)DefaultGroupID].AscanCount))
                    {
                        throw new InvalidOperationException("Could not write AscanMetadata to UnifiedFileAccess");
                    }
                }
            }
        }

        /// <summary>
        /// Writes the unwritten status bytes of group 0 at every known position; two-dimensional
        /// patches use the position's index cell and one-dimensional patches use index cell 0.
        /// </summary>
        private unsafe void ClearAScanMetadata()
        {
            var positions = GetAllPositions();
            if (_patchSize.Dimension == PositionDimension.TwoDimension)
            {
                foreach (var position in positions)
                {
                    for (int i = 0; i < Groups[(int)DefaultGroupID].AscanCount; ++i)
                        fixed (byte* clearStatus = &_unifiedFileAccessClearStatus[0])
                        {
                            UnifiedFileAccess.WriteAScanMetadataAt(H5File, DefaultGroupID, position.Index[0],
                                position.Index[1], clearStatus, Groups[(int)DefaultGroupID].AscanCount);
                        }
                }
            }
            else
            {
                foreach (var position in positions)
                {
                    for (int i = 0; i < Groups[(int)DefaultGroupID].AscanCount; ++i)
                        fixed (byte* clearStatus = &_unifiedFileAccessClearStatus[0])
                        {
                            UnifiedFileAccess.WriteAScanMetadataAt(H5File, DefaultGroupID, position.Index[0], 0,
                                clearStatus, Groups[(int)DefaultGroupID].AscanCount);
                        }
                }
            }
        }

        /// <summary>
        /// Reads group 0's status bytes at the cell and decides by the first byte only. The byte is
        /// then reset to unwritten, so a later probe whose read leaves the buffer unchanged gives
        /// false.
        /// </summary>
        private unsafe bool PositionIsFilled(long scanCell, long indexCell)
        {
            // An empty buffer means group 0 has no A-scans, so phased array cells never count as
            // filled.
            if (_positionStatusReadBuffer.Length == 0)
                return false;

            fixed (byte* status = &_positionStatusReadBuffer[0])
                UnifiedFileAccess.ReadAScanMetadataAt(H5File, DefaultGroupID, scanCell, indexCell, status,
                    Groups[(int)DefaultGroupID].AscanCount);

            bool result = _positionStatusReadBuffer[0] == DefaultUnifiedFileAccessAScanWriteStatus;
            _positionStatusReadBuffer[0] = DefaultUnifiedFileAccessAScanUnWrittenStatus;

            return result;
        }

        /// <summary>
        /// Writes the TFM written-status bytes at the cell, once for each normalized TFM amplitude
        /// memory zone. It returns early when group 0 has no TFM columns.
        /// </summary>
        private unsafe void WriteTfmStatus(long scanCell, long indexCell, IRawCycleData rawCycleData)
        {
            if (_unifiedFileAccessWriteStatusTFM.Length == 0)
                return;

            for (int i = 0; i < rawCycleData.TfmAmplitudeNormalized.AdjacentsMemoryZones.Count; ++i)
            {
                fixed (byte* usage = &_unifiedFileAccessWriteStatusTFM[0])
                {
                    UnifiedFileAccess.WriteTfmStatusAt(H5File, DefaultGroupID, scanCell, indexCell, usage,
                        Groups[(int)DefaultGroupID].TfmColumnCount);
                }
            }
        }

        /// <summary>
        /// Writes the TFM unwritten status at every known position, with one-dimensional patches
        /// using index cell 0. It returns early when group 0 has no TFM columns.
        /// </summary>
        private unsafe void ClearTFMStatus()
        {
            if (_unifiedFileAccessClearStatusTFM.Length == 0)
                return;

            var positions = GetAllPositions();
            if (_patchSize.Dimension == PositionDimension.TwoDimension)
            {
                foreach (var position in positions)
                {
                    for (int i = 0; i < _allTFMGroupsBeamsCount; ++i)
                        fixed (byte* clearStatus = &_unifiedFileAccessClearStatusTFM[0])
                        {
                            UnifiedFileAccess.WriteTfmStatusAt(H5File, DefaultGroupID, position.Index[0],
                                position.Index[1], clearStatus,
                                _allTFMGroupsBeamsCount);
                        }
                }
            }
            else
            {
                foreach (var position in positions)
                {
                    for (int i = 0; i < _allTFMGroupsBeamsCount; ++i)
                        fixed (byte* clearStatus = &_unifiedFileAccessClearStatusTFM[0])
                        {
                            UnifiedFileAccess.WriteTfmStatusAt(H5File, DefaultGroupID, position.Index[0], 0, clearStatus,
                                _allTFMGroupsBeamsCount);
                        }
                }
            }
        }

        /// <summary>
        /// Same rule as PositionIsFilled for TFM status: the first byte decides the result, then it
        /// is reset to unwritten.
        /// </summary>
        private unsafe bool TfmPositionIsFilled(long scanCell, long indexCell)
        {
            if (_positionStatusReadBufferTFM.Length == 0)
                return false;

            fixed (byte* status = &_positionStatusReadBufferTFM[0])
                UnifiedFileAccess.ReadTfmStatusAt(H5File, DefaultGroupID, scanCell, indexCell, status,
                    Groups[(int)DefaultGroupID].TfmColumnCount);

            bool result = _positionStatusReadBufferTFM[0] == DefaultUnifiedFileAccessTFMWriteStatus;
            _positionStatusReadBufferTFM[0] = DefaultUnifiedFileAccessTFMUnWrittenStatus;


            return result;
        }

        /// <summary>
        /// The bytes are decoded as UTF-8 and written as a string; Version.ToString is stored as an
        /// attribute that ReadApplicationSetup parses with Version.FromString.
        /// </summary>
        private void WriteApplicationSetup(string datasetPath, byte[] buffer, Version version)
        {
            string data = Encoding.UTF8.GetString(buffer);
            UnifiedFileAccess.WriteApplicationString(H5File, datasetPath, data, true);
            UnifiedFileAccess.WriteApplicationAttribute(H5File, datasetPath, "Version", version.ToString());
        }

        /// <summary>
        /// The data buffer is sized by the stored string length. The version is replaced only when
        /// a Version attribute of non-zero length exists, so the caller's value otherwise stays
        /// unchanged.
        /// </summary>
        private unsafe byte[] ReadApplicationSetup(string datasetPath, ref Version version)
        {
            int readSizeData = (int)UnifiedFileAccess.GetApplicationStringLength(H5File, datasetPath);
            int readSizeVersion = (int)UnifiedFileAccess.GetApplicationAttributeLength(H5File, datasetPath, "Version");

            byte[] data = new byte[readSizeData];
            fixed (byte* pointer = &data[0])
            {
                UnifiedFileAccess.ReadApplicationString(H5File, datasetPath, (char*)pointer);
            }

            if (readSizeVersion > 0)
            {
                byte[] vByte = new byte[readSizeVersion];
                fixed (byte* ptr = &vByte[0])
                {
                    UnifiedFileAccess.ReadApplicationAttribute(H5File, datasetPath, "Version", (char*)ptr);
                }

                string vStr = Encoding.UTF8.GetString(vByte);
                version = Version.FromString(vStr);
            }

            return data;
        }

        /// <summary>
        /// Unlike DiscardAndClose, this never deletes the file.
        /// </summary>
        private void Close()
        {
            CloseH5File();
            ResetToDefault();
        }

        /// <summary>
        /// Resets only the open state and the handles. The patch size, groups, positions,
        /// descriptors and delete flag keep their values until the next Create or Open.
        /// </summary>
        private void ResetToDefault()
        {
            StreamMode = RawCycleStreamMode.Closed;
            Name = string.Empty;
            H5File = IntPtr.Zero;
            _h5DataDescriptorBuilder = IntPtr.Zero;
            _isInitialized = false;
            _isOpenForWriting = _isOpenForReading = false;
            _rawCycleData = null;
        }

        /// <summary>
        /// Probes index cell 0 of each scan cell; for example a 5-cell line with cycles at cells 1
        /// and 3 gives {(1), (3)}.
        /// </summary>
        private HashSet<Position> CreatePositionsOneLineScan(int scanAxisCellCount)
        {
            HashSet<Position> tmpPositions = new HashSet<Position>();
            for (int scanCell = 0; scanCell < scanAxisCellCount; ++scanCell)
                // if at least one of the positions is filled, we need to write it
                if (PositionIsFilled(scanCell, 0) || TfmPositionIsFilled(scanCell, 0))
                    tmpPositions.Add(new Position(scanCell));
            return tmpPositions;
        }

        /// <summary>
        /// The cast needs the descriptor to be a RawCycleDescriptorImpl, which
        /// ReadDescriptorFromFile creates.
        /// </summary>
        private void InitializeCacheRawCycleDataAndBeamCount(IRawCycleDescriptor descriptor)
        {
            IRawCycleData rawCycleDataToKeep = new RawCycleDataImpl((RawCycleDescriptorImpl)descriptor);
            InitializeDescriptor(rawCycleDataToKeep);
            _rawCycleData = rawCycleDataToKeep;
            _allGroupsBeamsCount = descriptor.AscanDescriptors.TotalCount;
            _allTFMGroupsBeamsCount = descriptor.TfmColumnDescriptor.TotalCount;
        }

        // Buffered (encoder) - position is assumed to be continuous
        private Position GetPositionWithWrapAround()
        {
            // When the tracker's next scan index reaches its capacity, the tracker is reset and
            // the first position is reused. With a capacity of 100, the request after cell 99
            // yields 100, which wraps to the first position.
            Position relativePosition = _nextPositionTracker.NextPositionToWrite();
            if (relativePosition.Index[0] >= _nextPositionTracker.Capacity)
            {
                _nextPositionTracker.ResetPosition();
                relativePosition = _nextPositionTracker.NextPositionToWrite();
            }

            return relativePosition;
        }

        /// <summary>
        /// Either open flag is enough, so a file that is created but not yet initialized passes.
        /// </summary>
        private void RequireOpened()
        {
            if (!_isOpenForReading && !_isOpenForWriting)
                throw new Exception("File is closed and was expected to be opened.");
        }

        /// <summary>
        /// Both conditions are required, so a file made by Create still fails here until Initialize
        /// has run.
        /// </summary>
        private void RequireOpenForWriting()
        {
            if (!_isInitialized || !_isOpenForWriting)
                throw new InvalidOperationException(
                    "File must be opened for writing and initialized before any write.");
        }

        /// <summary>
        /// Create calls this before the groups are known, so the builder's first config count is 1.
        /// </summary>
        public long GroupCount()
        {
            if (Groups.Count == 0)
                return 1; // invalid group count, forcing one
            return Groups.Count;
        }
    }
}
