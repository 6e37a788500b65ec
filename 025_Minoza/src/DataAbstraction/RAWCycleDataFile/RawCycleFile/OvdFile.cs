/*
 * Stores raw ultrasonic cycle data in a file reached through UnifiedFileAccess handles, and
 * exposes it as cells of a one- or two-dimensional patch. For writing, Create records the name and
 * mode, obtains a descriptor builder and sets the patch size. The first WriteAt then calls
 * Initialize, which configures the builder, creates the file from it, and writes the beam count,
 * the A-scan and C-scan descriptors and the empty data datasets. After that, every write goes
 * through _writeCycleAtPosition. For reading, Open loads the beam count and descriptors back,
 * rebuilds the cached cycle buffer and patch size, and finds written cells by probing per-beam
 * status bytes. The _offset, dimension arrays and _rawCycleData buffer are shared by every read
 * and write, and ResetToDefault returns the object to its closed state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using BaseUtil.Net.MemoryZone;
using Minoza.DataAbstraction.RawCycleFile.FileAccess;
using Minoza.DataAbstraction.RAWCycleDataFile.Format.V1;
using Minoza.DataLayerToolbox.RAWCycleData.File;
using Version = Minoza.Foundation.ExtensibleFile.Version;
using Minoza.DataComponent;
using Minoza.DataComponent.Preview;
using Minoza.DataComponent.RawCycleStream;
using Minoza.DataComponent.RawData;

namespace Minoza.DataAbstraction.RAWCycleDataFile.RawCycleFile
{
    /// <summary>
    ///  Defines a single cycle raw data file
    /// </summary>
    public sealed class OvdFile : IRawCycleFile
    {
        #region Public constants

        /// <summary>
        /// Number of C-scan slots per A-scan context. When descriptors are read back, the C-scan
        /// count is the context count times this value, and it is also passed to the builder for
        /// each group.
        /// </summary>
        private const long MaximumGateCount = 3;


        /// <summary>
        /// One byte per beam, all set to the written status. It is sent with WriteAScanMetadataAt
        /// each time a cell is written, so probing later sees the cell as filled.
        /// </summary>
        private byte[] _unifiedFileAccessWriteStatus;
        /// <summary>
        /// One byte per beam, all set to the unwritten status. ClearAScanMetadata writes it to
        /// every listed cell.
        /// </summary>
        private byte[] _unifiedFileAccessClearStatus;
        /// <summary>
        /// Fixed size of 24,117,248 bytes, which is 1024 × 1024 × 23.
        /// </summary>
        public const long SizeInBytesForOtherSections = 1024 * 1024 * 23;
        /// <summary>
        /// Set by Create and by Open in Write mode. DiscardAndClose deletes the file from disk only
        /// while this is set.
        /// </summary>
        private bool _isOpenForWriting;
        /// <summary>
        /// Set only by Open once the file contents are loaded. Together with _isOpenForWriting it
        /// decides RequireOpened and IsOpen.
        /// </summary>
        private bool _isOpenForReading;
        /// <summary>
        /// True once the datasets and status buffers exist, either after Initialize writes them or
        /// after Open loads them. WriteAt initializes lazily while this is false.
        /// </summary>
        private bool _isInitialized;

        private const string ApplicationName = "MXU";
        /// <summary>
        /// Every section path is the application prefix, a slash, and the set name. The setup
        /// sections are stored as strings, and the others as applicative datasets.
        /// </summary>
        private const string BusinessSetupSetPath = ApplicationName + "/" + "BusinessSetup";
        private const string ModelSetupSetPath = ApplicationName + "/" + "ModelSetup";
        private const string AScanDataSetName = "RawAScan";
        private const string AScanDataSetPath = ApplicationName + "/" + AScanDataSetName;
        private const string AScanDescriptorSetName = "AscanDescriptor";
        private const string AScanDescriptorSetPath = ApplicationName + "/" + AScanDescriptorSetName;
        private const string CScanDataSetName = "RawCScan";
        private const string CScanDataSetPath = ApplicationName + "/" + CScanDataSetName;
        private const string CScanDescriptorSetName = "CscanDescriptor";
        private const string BeamCountSetName = "BeamCount";
        private const string CScanDescriptorSetPath = ApplicationName + "/" + CScanDescriptorSetName;
        private const string BeamCountSetPath = ApplicationName + "/" + BeamCountSetName;
        /// <summary>
        /// Attribute holding the version string next to the preview and setup sections.
        /// </summary>
        private const string VersionAttributeName = "Version";
        private const string PreviewSetName = "Preview";
        private const string PreviewSetPath = ApplicationName + "/" + PreviewSetName;

        #endregion


        #region Public methods

        /// <summary>
        /// Start offset (scan cell, index cell, 0) shared by all A-scan and C-scan data reads and
        /// writes. Each of those methods refills all three elements before pinning it.
        /// </summary>
        private readonly long[] _offset = new long[3];

        /// <summary>
        /// Hyperslab shape of one cell's C-scans: 1 scan cell × 1 index cell × count. The count is
        /// filled by InitializeCScanData when writing, or by ReadDescriptorFromFile when opening.
        /// </summary>
        private long[] _dimensionsCscan = new long[] { 1, 1, 0 };

        /// <summary>
        /// Hyperslab shape of one cell's applicative A-scan data. The third element is set the same
        /// way as for C-scans.
        /// </summary>
        private long[] _dimensionsAscan = new long[] { 1, 1, 0 };

        /// <summary>
        /// Starts with no groups, an empty descriptor cache, no handle, and positions marked dirty
        /// so the first two-dimensional GetAllPositions probes the file. The status read buffer
        /// holds one byte until the beam count is known.
        /// </summary>
        public OvdFile()
        {
            Groups = new List<Group>();
            IsOneDimension = false;
            StreamMode = RawCycleStreamMode.None;
            _descriptors = new List<IRawCycleDescriptor>();
            _positionStatusReadBuffer = new byte[1];
            _positions = new HashSet<Position>();
            _positionsAreDirty = true;
            _h5File = IntPtr.Zero;
        }

        /// <summary>
        /// Clear A-scan status so that all positions will be empty. 
        /// Positions won't be updated until they are written at least once.
        /// </summary>
        public void Clear()
        {
            // Status is cleared while the current positions can still be listed. Marking positions
            // dirty afterwards makes the next GetAllPositions probe again, and since every status
            // is now unwritten, no two-dimensional cell is found.
            ClearAScanMetadata();
            _positionsAreDirty = true;
            _positions.Clear();
        }

        /// <summary>
        /// Clear existing RAW Cycle file and open a new one with a different size 
        /// </summary>
        public void ClearAndResizeDataSection(long dataSectionNewSizeInBytes, Size capacity)
        {
            // These values are captured first because DiscardAndClose ends in ResetToDefault,
            // which empties Name.
            var name = Name;
            var fileMode = FileMode;
            var dataPlacement = DataPlacement;
            // Clear writes unwritten status into the still-open file. DiscardAndClose then closes
            // it, and deletes it when it was open for writing, before Create starts again with the
            // new capacity.
            Clear();
            DiscardAndClose();

            // The requested size is stored before Create, which then sets the new capacity as the
            // patch size.
            DataSectionRequestedSizeInBytes = dataSectionNewSizeInBytes;
            Create(name, fileMode, dataPlacement, capacity);
        }

        /// <summary>
        /// Creates a RAW ultrasonic cycle data file.
        /// </summary>
        /// <param name="fullFilePathName">The full file path name.</param>
        /// <param name="fileMode">The file mode.</param>
        /// <param name="placementType">The placement type of raw cycle data.</param>
        public void Create(string fullFilePathName, FileMode fileMode, RawCycleDataPlacementType placementType)
        {
            // Uses a Size built from 0 as the capacity. SetPatchSize can replace it before the
            // first write.
            Create(fullFilePathName, fileMode, placementType, new Size(0));
        }

        /// <summary>
        /// Nothing is created on disk here. The builder is configured now, and the file itself is
        /// created from it in Initialize on the first write. GroupCount returns 1 while no groups
        /// are known.
        /// </summary>
        public void Create(string fullFilePathName, FileMode fileMode, RawCycleDataPlacementType placementType, Size capacity)
        {
            Name = fullFilePathName;
            FileMode = fileMode;

            // The stream is marked for writing and the builder handle is kept in
            // _h5DataDescriptorBuilder, which Initialize needs later.
            StreamMode = RawCycleStreamMode.Write;
            _h5DataDescriptorBuilder = UnifiedFileAccess.GetDomainBuilder();
            UnifiedFileAccess.SetConfigCount(_h5DataDescriptorBuilder, GroupCount());

            SetPatchSize(capacity);

            // Beam count is reset to 0 until Initialize reads it from the first cycle's
            // descriptor.
            _isOpenForWriting = true;
            _allGroupsBeamsCount = 0;
        }

        /// <summary>
        /// Discard all unsaved modifications, close the file, and delete it if it was opened for writing.
        /// </summary>
        public void DiscardAndClose()
        {
            // The handles are closed before the file is deleted, so the file is no longer held
            // open when File.Delete runs.
            CloseH5File();

            // Name is still set here because ResetToDefault, which empties it, runs afterwards.
            if (_isOpenForWriting && File.Exists(Name))
            {
                File.Delete(Name);
            }

            ResetToDefault();
        }

        /// <summary>
        /// Closes the file handle and deletes the builder when each is non-zero. It does not zero
        /// the fields, so both callers follow it with ResetToDefault.
        /// </summary>
        private void CloseH5File()
        {
            if (_h5File != IntPtr.Zero)
            {
                UnifiedFileAccess.Close(_h5File);
            }

            if (_h5DataDescriptorBuilder != IntPtr.Zero)
            {
                UnifiedFileAccess.DeleteBuilder(_h5DataDescriptorBuilder);
            }
        }

        /// <summary>
        /// Disposal flushes and closes; it never deletes the file.
        /// </summary>
        public void Dispose()
        {
            SaveAndClose();
        }

        /// <summary>
        /// Gets all possible positions with regard to declared layout. For now we only lay out according to STRECHFS, knowing that many positions might not be 
        /// present in the file.
        /// </summary>
        public IReadOnlyList<Position> GetAllPositions()
        {
            // Without a cycle layout, which comes from Initialize or Open, there is nothing to
            // list.
            if (_rawCycleData == null)
            {
                return new List<Position>(0);
            }

            var patchSize = GetPatchSize();
            // A one-dimensional patch lists every scan cell, whether or not it was written.
            if (patchSize.Dimension == PositionDimension.OneDimension)
            {
                return CreatePositionsOneLineScan((int) patchSize[0]);
            }
            // In two dimensions the file is probed only while the cache is dirty. Writes add their
            // cell to the cache directly and clear the flag, so successive writes need no probing.
            if (_positionsAreDirty)
            {
                _positions = CreatePositionsRasterStackedSlabs((int) patchSize[0], (int) patchSize[1],
                    (int)_allGroupsBeamsCount);
                _positionsAreDirty = false;
            }
            // Returns a new list so callers cannot change the cache.
            return _positions.ToList();
        }

        /// <summary>
        /// On the first call, the descriptor is read from the file and cached. Later calls return
        /// the cached list, which Initialize also fills.
        /// </summary>
        public IReadOnlyList<IRawCycleDescriptor> GetDescriptors()
        {
            if (_descriptors.Count == 0)
            {
                var descriptor = ReadDescriptorFromFile();
                _descriptors.Clear();
                _descriptors.Add(descriptor);
            }
            else
            {
                return GetDescriptorsFromMemory();
            }
            return _descriptors;
        }

        /// <summary>
        /// Gets the size of the patch installed in the file when calling the Set method.
        /// </summary>
        /// <exception cref="System.InvalidOperationException">File not initialized properly. After calling Create call SetPatchSize with the requested patch size.</exception>
        public Size GetPatchSize()
        {
            // Set by SetPatchSize, which both Create and the Open path call.
            if (_patchSize != null)
            {
                return _patchSize;
            }
             
            throw new InvalidOperationException("File not initialized properly. After calling Create call SetPatchSize with the requested patch size. ");
            
        }

        public Position GetPositionMax()
        {
            // Minimum and maximum are the first and last listed positions. With no positions, LINQ
            // First or Last throws InvalidOperationException.
            RequireOpened();
            return GetAllPositions().Last();
        }

        public Position GetPositionMin()
        {
            RequireOpened();
            return GetAllPositions().First();
        }


        public bool HasBusinessSetupSection()
        {
            RequireOpened();
            // A setup section counts as present when its stored string has a non-zero length.
            return UnifiedFileAccess.GetApplicationStringLength(_h5File, BusinessSetupSetPath) > 0;
        }

        public bool HasModelSetupSection()
        {
            RequireOpened();
            return UnifiedFileAccess.GetApplicationStringLength(_h5File, ModelSetupSetPath) > 0;
        }

        public bool HasDataSection()
        {
            RequireOpened();
            // The data section exists once Initialize or Open has set _isInitialized.
            return _isInitialized;
        }

        public bool HasDescriptorSection()
        {
            RequireOpened();
            // Both descriptor datasets are needed to rebuild a descriptor in
            // ReadDescriptorFromFile.
            return UnifiedFileAccess.ApplicationDatasetExists(_h5File, AScanDescriptorSetPath) &&
                   UnifiedFileAccess.ApplicationDatasetExists(_h5File, CScanDescriptorSetPath);
        }

        public bool HasPreviewSection()
        {
            RequireOpened();
            // A preview is present when its dataset holds at least one byte.
            return UnifiedFileAccess.GetApplicationDatasetDataSize(_h5File, PreviewSetPath) > 0;
        }

        public bool HasPositionSection()
        {
            RequireOpened();
            // Positions are always derivable while open: from the patch in one dimension, or by
            // probing in two.
            return true;
        }

        /// <summary>
        /// Sets the descriptor,CScanData and GroupsList
        /// Precondition new file was previously created.
        /// This function assumes that the Descriptor has
        /// only one group and writes consistently in memory with File.
        /// </summary>
        /// <param name="rawCycleData"></param>
        public void Initialize(IRawCycleData rawCycleData, IReadOnlyList<Group> groupsList)
        {
            // Groups come first because GroupCount, InitializeBuilderGroupInfo and
            // InitializeBuilderDataGridInfo read them. The builder must be fully configured before
            // the file is created from it, and the applicative datasets need the resulting handle.
            InitializeGroups(rawCycleData, groupsList);
            _writeCycleAtPosition = WriteWholeCycleAtPosition;
            
            // The cached buffer wraps the descriptor returned by CloneFrom for this cycle's
            // descriptor. ReadAt later fills this buffer.
            var rawCycleDataBuffer = new RawCycleDataImpl(RawCycleDescriptorImpl.Factory.CloneFrom(rawCycleData.Descriptor));
            InitializeDescriptor(rawCycleDataBuffer);

            _rawCycleData = rawCycleDataBuffer;
            // The total A-scan descriptor count is the beam count across all groups. It sizes the
            // status buffers.
            _allGroupsBeamsCount = rawCycleData.Descriptor.AscanDescriptors.TotalCount;

            InitializeBuilderGroupInfo(rawCycleData.Descriptor);
            InitializeBuilderDataGridInfo();

            // A handle already exists when the file was opened in Write mode, so the file is
            // created only when there is no handle.
            if (_h5File == IntPtr.Zero)
            {
                _h5File = UnifiedFileAccess.CreateFromDataDescriptors(Name, _h5DataDescriptorBuilder, true);
            }

            InitializeMXUOnlyInformationFromRawCycleData(rawCycleData);
        }

        private void InitializeGroups(IRawCycleData rawCycleData, IReadOnlyList<Group> groupsList)
        {
            // A null or empty list falls back to a single group derived from the cycle's
            // descriptor.
            if (groupsList.IsNullOrEmpty())
            {
                Groups = CreateGroupsFromRawCycleDataAssumingOnlyOneGroup(rawCycleData);
                
            }
            else
            {
                Groups = groupsList;
            }
        }


        /// <summary>
        /// Open an existing file.
        /// </summary>
        public void Open(string fullFilePathName, RawCycleStreamMode mode, FileMode fileMode, bool deleteFileOnClose, FileShare fileShare = System.IO.FileShare.None)
        {
            Name = fullFilePathName;
            FileMode = fileMode;
            StreamMode = mode;

            // The file's presence is checked before any handle is opened; the exception carries no
            // message.
            if (!System.IO.File.Exists(Name))
            {
                throw new System.IO.FileNotFoundException();
            }

            // Read mode passes true to UnifiedFileAccess.Open and Write mode passes false. Any
            // other mode, including None and Closed, is rejected.
            if (mode == RawCycleStreamMode.Read)
            {
                _h5File = UnifiedFileAccess.Open(fullFilePathName, true);
                _isOpenForWriting = false;
            }
            else if (mode == RawCycleStreamMode.Write)
            {
                _h5File = UnifiedFileAccess.Open(fullFilePathName, false);
                _isOpenForWriting = true;
            }
            else
            {
                throw new Exception($"Invalid mode {mode}");
            }

            // Loads the descriptor, groups and patch size from the file and builds the position
            // cache.
            InitializeRawCycleDataFromFile();

            // Set for both modes, so a file opened in Write mode counts as open for reading as
            // well as writing.
            _isOpenForReading = true;
        }

        /// <summary>
        /// Overwrites any data at position with rawCycleData's, if they have different etc. For this to work, the set patch must be
        /// defined, and the descriptor written.
        /// </summary>
        /// <param name="position">The position.</param>
        /// <param name="rawCycleData">The cycle data.</param>
        /// <returns></returns>
        public PositionStatus OverwriteRawCscanAt(Position position, IRawCycleData rawCycleData)
        {
            // Behaves exactly like WriteAt, including lazy initialization.
            return WriteAt(position, rawCycleData);
        }

        /// <summary>
        /// Reads the raw cycle data at the given position. Returns CycleInvalid when the position
        /// holds no data.
        /// </summary>
        /// <param name="position">Specifies the position</param>
        /// <param name="rawCycleData">Output the cycle data at the given position</param>
        /// <returns></returns>
        public PositionStatus ReadAt(Position position, out IRawCycleData rawCycleData)
        {
            // One-dimensional positions always read from index cell 0.
            var indexCell = position.Dimension == PositionDimension.TwoDimension ? position.Index[1] : 0;
            var f = GetAllPositions().ToList();
            // A cell missing from the listed positions yields CycleInvalid and a null output. In
            // two dimensions these are the unwritten cells; in one dimension they are the cells
            // outside the scan range.
            if (!f.Contains(position))
            {
                rawCycleData = null;
                return PositionStatus.CycleInvalid;
            }
            // All three reads fill the shared _rawCycleData buffer. Every successful call returns
            // that same instance, and the next ReadAt overwrites its contents.
            ReadAScans(position.Index[0], indexCell, _rawCycleData);
            ReadAScansData(position.Index[0], indexCell, _rawCycleData);
            ReadCScans(position.Index[0], indexCell, _rawCycleData);
            rawCycleData = _rawCycleData;
            return PositionStatus.OperationComplete;
        }

        private void InitializeRawCycleDataFromFile()
        {
            // The descriptor must be loaded first, because groups are derived from _rawCycleData
            // and the status buffer is sized by the beam count. The final GetAllPositions fills
            // the position cache by probing.
            InitializeCacheRawCycleDataAndBeamCount(GetDescriptors()[0]);
            InitializeGroups(_rawCycleData, GetGroupsListFromFile());
            SetPatchSize(GetPatchSizeFromFile());
            _positionStatusReadBuffer = new byte[_allGroupsBeamsCount];
            InitializeWriteStatus();
            _writeCycleAtPosition = WriteWholeCycleAtPosition;
            _isInitialized = true;
            GetAllPositions();
        }

        private IReadOnlyList<Group> GetGroupsListFromFile()
        {
            // A null result makes InitializeGroups derive one group from the loaded cycle data.
            return null;
        }

        /// <summary>
        /// Saves all unsaved modifications.
        /// </summary>
        public void Save()
        {
            // Does nothing when no file handle exists, for example before the first write.
            if (_h5File != IntPtr.Zero)
            {
                UnifiedFileAccess.Flush(_h5File);
            }
        }

        /// <summary>
        /// Sets the patch size that is the number of (AScans, Cscans) groups in the file
        /// </summary>
        /// <param name="capacity"></param>
        /// <returns></returns>
        public void SetPatchSize(Size capacity)
        {
            // The tracker capacity is the patch's total cell count, for example 100 for a 10 × 10
            // patch. The position cache becomes dirty because the layout changed.
            _patchSize = capacity;
           
            _nextPositionTracker = new EncoderPositionTracker(capacity.TotalCount());
            _nextPositionTracker.SetCapacity(capacity.TotalCount());

            _positionsAreDirty = true;
        }

        /// <summary>
        /// Uses an Autoincremented index that wraps around the capacity.
        /// <remarks>
        /// Use this only in regular automated sequential scan. Use WriteAt with explicit position in all other cases.
        /// </remarks>
        /// </summary>
        /// <param name="rawCycleData"></param>
        /// <returns></returns>
        public bool WriteNext(IRawCycleData rawCycleData)
        {
            // WriteAt always returns OperationComplete unless it throws, so this returns true
            // whenever no exception escapes.
            return WriteAt(GetPositionWithWrapAround(), rawCycleData) == PositionStatus.OperationComplete;
        }

        /// <summary>
        /// Saves all unsaved modifications, and then closes the file.
        /// </summary>
        public void SaveAndClose()
        {
            // Flushes before closing; closing resets all handles and flags.
            Save();
            Close();
        }

        public uint ComputeChecksumOnData()
        {
            return 0;
        }


        /// <summary>
        /// The preview is stored as a single element whose size is the buffer length, with the
        /// version in an attribute. It requires the file to be initialized and open for writing. An
        /// empty buffer throws when buffer[0] is pinned.
        /// </summary>
        public unsafe void WritePreview(byte[] buffer, Version version)
        {
            RequireOpenForWriting();
            var dimensions = new long[] { 1 };
            var position = new long[1];
            var length = buffer.Length;
            fixed (byte* pData = &buffer[0])
            {
                fixed (long* pDimensions = &dimensions[0])
                fixed (long* pPosition = &position[0])
                {
                    UnifiedFileAccess.CreateApplicationDataset(_h5File, PreviewSetPath, PreviewSetName,
                        length, 1, pDimensions, null);
                    UnifiedFileAccess.WriteApplicationDataset(_h5File, PreviewSetPath, pPosition, pDimensions, pData);
                }
            }

            UnifiedFileAccess.WriteApplicationAttribute(_h5File, PreviewSetPath, VersionAttributeName,
                version.ToString());
        }

        public unsafe byte[] ReadPreview(ref Version version)
        {
            RequireOpened();
            var dimensions = new long[] { 1 };
            var position = new long[1];
            // Returns null, and leaves version unchanged, when no preview bytes are stored.
            var length = UnifiedFileAccess.GetApplicationDatasetDataSize(_h5File, PreviewSetPath);
            if (length == 0)
            {
                return null;
            }

            // The attribute length is read first so its buffer can be sized before the read.
            var versionStringLength = (int) UnifiedFileAccess.GetApplicationAttributeLength(_h5File, PreviewSetPath,
                VersionAttributeName);
            var buffer = new byte[length];
            // The one-element dimension reads back the single element that holds all preview
            // bytes.
            fixed (byte* pData = &buffer[0])
            {
                fixed (long* pPosition = &position[0])
                fixed (long* pDimensions = &dimensions[0])
                {
                    UnifiedFileAccess.ReadApplicationDataset(_h5File, PreviewSetPath, pPosition, pDimensions, pData);
                }
            }

            // The caller's version is replaced only when the attribute holds text.
            if (versionStringLength > 0)
            {
                var versionStringBuffer = new byte[versionStringLength];
                fixed (byte* p = &versionStringBuffer[0])
                {
                    UnifiedFileAccess.ReadApplicationAttribute(_h5File, PreviewSetPath, VersionAttributeName, (char*)p);
                }

                // The attribute bytes are decoded as UTF-8 before they are parsed.
                var s = Encoding.UTF8.GetString(versionStringBuffer);
                version = Version.FromString(s);
            }

            return buffer;
        }



        public void WriteBusinessSetup(byte[] buffer, Version version)
        {
            // The setup is stored as a UTF-8 string under the business setup path, with a version
            // attribute.
            WriteApplicationSetup(BusinessSetupSetPath, buffer, version);
        }

        public byte[] ReadBusinessSetup(ref Version version)
        {
            // The returned bytes are the stored string bytes; version is updated only when an
            // attribute exists.
            return ReadApplicationSetup(BusinessSetupSetPath, ref version);
        }

        public void WriteModelSetup(byte[] buffer, Version version)
        {
            // Same storage as the business setup, under the model setup path.
            WriteApplicationSetup(ModelSetupSetPath, buffer, version);
        }

        public byte[] ReadModelSetup(ref Version version)
        {
            return ReadApplicationSetup(ModelSetupSetPath, ref version);
        }

        /// <summary>
        /// The first write initializes the file from this cycle and the current Groups. With no
        /// groups set, a single group is derived from the cycle. Create must have run first,
        /// because Initialize uses its builder and Name.
        /// </summary>
        public PositionStatus WriteAt(Position position, IRawCycleData rawCycleData)
        {
            if (!_isInitialized)
            {
                Initialize(rawCycleData, Groups);
            }

            // Checked after lazy initialization. A file opened in Read mode is initialized but not
            // writable, so writing to it throws here.
            RequireOpenForWriting();
            // Dispatches to WriteWholeCycleAtPosition, which silently skips out-of-range
            // positions. The result is still OperationComplete.
            _writeCycleAtPosition(position, rawCycleData);

            return PositionStatus.OperationComplete;
        }



        #endregion

        #region Private methods




        /// <summary>
        /// Builds one group from the first A-scan descriptor, with 3 C-scans per A-scan and no TFM
        /// columns. For example, 64 descriptors of 512 samples give AscanCount 64 and
        /// AscanPointCount 512.
        /// </summary>
        private static IReadOnlyList<Group> CreateGroupsFromRawCycleDataAssumingOnlyOneGroup(IRawCycleData rawCycleData)
        {

            var ascanPointCount = rawCycleData.Descriptor.AscanDescriptors.AdjacentsMemoryZones[0][0].SampleQuantity;
            var ascanCountPerAscan = rawCycleData.Descriptor.AscanDescriptors.TotalCount;
            var groupsList = new List<Group>
                             {
                                 new Group
                                 {
                                     AscanCount = (int) ascanCountPerAscan,
                                     AscanPointCount = (int) ascanPointCount,
                                     CscanCountPerAscan = 3,
                                     TfmColumnCount = 0,
                                     TfmPointCountPerColumn = 0
                                 }
                             };
            return groupsList;
        }

        private List<IRawCycleDescriptor> GetDescriptorsFromMemory()
        {
            return _descriptors;
        }

        /// <summary>
        /// Rebuilds a descriptor from the stored beam count: that many A-scan descriptors, and
        /// three C-scan descriptors for each one. For example, a beam count of 16 gives 16 A-scan
        /// and 48 C-scan descriptors, and hyperslab shapes {1,1,16} and {1,1,48}.
        /// </summary>
        private unsafe IRawCycleDescriptor ReadDescriptorFromFile()
        {
            IRawCycleDescriptor descriptor = new RawCycleDescriptorImpl();
            var contextCount = GetContextCountFromDescriptor();
            var totalCscanCount = contextCount * MaximumGateCount;
            var descriptorAllocator = new DescriptorMemoryAllocator();
            // Each descriptor gets a one-element zone from an allocator resized for the full
            // count. UpdateAdjacentsMemoryZones is then called before the first adjacent zone's
            // memory is pinned as the read destination.
            descriptorAllocator.AScan16DescriptorAllocator.Resize((int)contextCount);
            
            for (var i = 0; i < contextCount; i++)
            {
                var newMemoryZone = descriptorAllocator.AScan16DescriptorAllocator.Allocate(1);
                newMemoryZone[0] = new AscanDescriptor();
                descriptor.AscanDescriptors.Add(newMemoryZone);
            }

            descriptorAllocator.CScanDescriptorAllocator.Resize((int)totalCscanCount);
            for (var i = 0; i < (int)totalCscanCount; ++i)
            {
                var memoryZone = descriptorAllocator.CScanDescriptorAllocator.Allocate(1);
                memoryZone[0] = new CscanDescriptor();
                descriptor.CscanDescriptors.Add(memoryZone);
            }

            ((MemoryZoneCollection<AscanDescriptor>)(object)descriptor.AscanDescriptors).UpdateAdjacentsMemoryZones();
            ((MemoryZoneCollection<CscanDescriptor>)(object)descriptor.CscanDescriptors).UpdateAdjacentsMemoryZones();

            // These shapes are the per-cell blocks used later by ReadAScansData and ReadCScans.
            _dimensionsAscan = new long [] { 1, 1, contextCount };
            _dimensionsCscan = new long [] { 1, 1, totalCscanCount };
            var dataGridDimensions = new long[]  {contextCount};
            var cscanDataGridDimensions = new long[] {totalCscanCount};

            // All-zero start offset: both descriptor datasets are read from their first element.
            var groupID = new long[1];
            fixed (AscanDescriptor* pBuffer = descriptor.AscanDescriptors.AdjacentsMemoryZones[0].Memory)
            fixed (CscanDescriptor* pBufferCscanDescritor = descriptor.CscanDescriptors.AdjacentsMemoryZones[0].Memory)
            fixed (long* pDimensions = &groupID[0])
            fixed (long* pdataGridDimensions = &dataGridDimensions[0])
            fixed (long* pCscanDataGridDimensions = &cscanDataGridDimensions[0])
            {
                // Reads contextCount A-scan descriptors and totalCscanCount C-scan descriptors
                // directly into the pinned memory.
                UnifiedFileAccess.ReadApplicationDataset(_h5File, AScanDescriptorSetPath, pDimensions, pdataGridDimensions, pBuffer);
                UnifiedFileAccess.ReadApplicationDataset(_h5File, CScanDescriptorSetPath, pDimensions, pCscanDataGridDimensions, pBufferCscanDescritor);
            }



            return descriptor;
        }

        /// <summary>
        /// The cache always holds exactly one descriptor after this call.
        /// </summary>
        private void InitializeDescriptor(IRawCycleData rawCycleData)
        {
            var descriptor = rawCycleData.Descriptor;
            _descriptors.Clear();
            _descriptors.Add(descriptor);
        }

        private void InitializeBuilderGroupInfo(IRawCycleDescriptor descriptor)
        {
            // The config count is set again because InitializeGroups may have changed Groups since
            // Create set it.
            UnifiedFileAccess.SetConfigCount(_h5DataDescriptorBuilder, GroupCount());

            for (int i = 0; i < GroupCount(); i++)
            {
                // The amplitude range comes from the first A-scan descriptor and is applied to
                // every group.
                int amplitudeSampleMin = descriptor.AscanDescriptors.AdjacentsMemoryZones[0][0].AmplitudeSampleMin;
                int amplitudeSampleMax = descriptor.AscanDescriptors.AdjacentsMemoryZones[0][0].AmplitudeSampleMax;
                // Each group gets the same gate maximum, and its own beam and point counts from
                // Groups. The constant arguments to SetUtData are passed as they stand.
                UnifiedFileAccess.SetMaximumGateCount(_h5DataDescriptorBuilder, i, MaximumGateCount);
                UnifiedFileAccess.SetBeamCount(_h5DataDescriptorBuilder, i, Groups[i].AscanCount);
                UnifiedFileAccess.SetAscanPointCount(_h5DataDescriptorBuilder, i, Groups[i].AscanPointCount);
                UnifiedFileAccess.SetUtData(_h5DataDescriptorBuilder, i, true, 2, true, 4, 4, amplitudeSampleMin, amplitudeSampleMax);
            }
        }

        /// <summary>
        /// Probes every scan cell and, within it, index cells in order. For example, with 8 index
        /// cells and contextPerCycle 4, a filled cell 0 records (i,0) and resumes probing at cell
        /// 4, because j becomes 3 before the loop increments it.
        /// </summary>
        private HashSet<Position> CreatePositionsRasterStackedSlabs(int scanAxisCellCount, int indexAxisCellCount, int contextPerCycle)
        {
            var posList = new HashSet<Position>();
            for (var i = 0; i < scanAxisCellCount; i++)
            {
                // Every index cell is probed, because a cycle may be written at any index cell. A
                // found cycle fills contextPerCycle index cells, which are then skipped.
                for (var j = 0; j < indexAxisCellCount; j++)
                {
                    if (PositionIsFilled(i, j))
                    {
                        posList.Add(new Position(i, j));
                        j += contextPerCycle - 1;
                    }
                }
            }
            return posList;
        }


        /// <summary>
        /// The beam count dataset is written first so Open can size the descriptor read. The
        /// descriptors and the empty C-scan and A-scan data datasets follow, then the status
        /// buffers sized by the beam count.
        /// </summary>
        private void InitializeMXUOnlyInformationFromRawCycleData(IRawCycleData rawCycleData)
        {
            InitializeBeamCountFromRawCycleData(rawCycleData);
            WriteAScanDescriptor(rawCycleData);
            WriteCscanDescriptor(rawCycleData);
            InitializeCScanData(rawCycleData);
            InitializeAScanData(rawCycleData);
            InitializeWriteStatus();
            _positionStatusReadBuffer = new byte[_allGroupsBeamsCount];
            _isInitialized = true;
        }

        private void InitializeWriteStatus()
        {
            // Both arrays hold one byte per beam, matching the count passed to the metadata calls.
            _unifiedFileAccessWriteStatus = new byte[_allGroupsBeamsCount];
            _unifiedFileAccessClearStatus= new byte[_allGroupsBeamsCount];
            for (var i = 0; i < _allGroupsBeamsCount; ++i)
            {
                _unifiedFileAccessWriteStatus[i] = DefaultUnifiedFileAccessAScanWriteStatus;
                _unifiedFileAccessClearStatus[i] = DefaultUnifiedFileAccessAScanUnWrittenStatus;
            }
        }

        private void InitializeBeamCountFromRawCycleData(IRawCycleData rawCycleData)
        {
            var descriptor = rawCycleData.Descriptor;
            _allGroupsBeamsCount = descriptor.AscanDescriptors.TotalCount;
            // The count is persisted so ReadDescriptorFromFile can size its buffers when the file
            // is opened.
            WriteBeamCountApplicative(_allGroupsBeamsCount);
        }

        /// <summary>
        /// Stores the count as a one-element dataset of 8-byte elements, written at offset 0.
        /// </summary>
        private unsafe void WriteBeamCountApplicative(long beamCount)
        {
            var dimensions = new long[] {1};
            var dump = new long[1];
            var data = new[]{beamCount};
            const int length = sizeof(long);
            fixed (long* pArray = &dimensions[0])
            fixed (long* pArray2 = &dump[0])
            fixed (long* pArray3 = &data[0])
            {
                UnifiedFileAccess.CreateApplicationDataset(_h5File, BeamCountSetPath,
                    BeamCountSetName, length, 1, pArray);
                UnifiedFileAccess.WriteApplicationDataset(_h5File, BeamCountSetPath, pArray2, pArray, pArray3);
            }
        }

        /// <summary>
        /// Reads the single stored count back from offset 0.
        /// </summary>
        private unsafe long ReadBeamCountApplicative()
        {
            var dimensions = new long[] {1};
            var position = new long[1];
            var data = new long[1];
            fixed (long* pArray = &dimensions[0])
            fixed (long* pArray2 = &position[0])
            fixed (long* pArray3 = &data[0])
            {
                UnifiedFileAccess.ReadApplicationDataset(_h5File, BeamCountSetPath, pArray2, pArray, pArray3);
            }

            return data[0];
        }

        private long GetContextCountFromDescriptor()
        {
            // The context count used for descriptors equals the stored beam count.
            return ReadBeamCountApplicative();
        }

        /// <summary>
        /// Creates a dataset of n C-scan descriptors and writes them from the pinned memory of the
        /// first adjacent zone, so all n are expected to be contiguous there.
        /// </summary>
        private unsafe void WriteCscanDescriptor(IRawCycleData rawCycleData)
        {
            var descriptor = rawCycleData.Descriptor;
            var n = rawCycleData.Descriptor.CscanDescriptors.TotalCount;
            var dimensions = new[] { (long) n};
            var position = new long[1];
            const int length = sizeof(CscanDescriptor);
            fixed (CscanDescriptor* pBuffer = descriptor.CscanDescriptors.AdjacentsMemoryZones[0].Memory)
            fixed (long* pDimensions = &dimensions[0])
            fixed (long* pPosition = &position[0])
            {
                UnifiedFileAccess.CreateApplicationDataset(_h5File, CScanDescriptorSetPath,
                    CScanDescriptorSetName, length, 1, pDimensions);
                UnifiedFileAccess.WriteApplicationDataset(_h5File, CScanDescriptorSetPath, pPosition, pDimensions, pBuffer);
            }
        }

        /// <summary>
        /// The grid is scan cells × cross cells × A-scan count × 3, where the cross size is the
        /// index cell count in two dimensions and the scan cell count again in one. For example, a
        /// 100 × 50 patch with 32 A-scans gives 100 × 50 × 96.
        /// </summary>
        private unsafe void InitializeCScanData(IRawCycleData rawCycleData)
        {
            var n = rawCycleData.CscanData.TotalCount;
            // The per-cell write block uses the cycle's C-scan count as its third dimension.
            _dimensionsCscan[2] = n;

            var patchSize = GetPatchSize();
            var scanConfigCx = patchSize.Dimension == PositionDimension.TwoDimension ? patchSize[1] : patchSize[0];

            const int length = sizeof(RawCScan);
            var cScanDataGridDimensions = new long[_dimensionsCscan.Length];
            cScanDataGridDimensions[0] = patchSize[0];
            cScanDataGridDimensions[1] = scanConfigCx;
            cScanDataGridDimensions[2] = rawCycleData.AscanData.TotalCount * 3;

            fixed (long* pArray = &cScanDataGridDimensions[0])
            {
                UnifiedFileAccess.CreateApplicationDataset(_h5File, CScanDataSetPath,
                    CScanDataSetName, length, _dimensionsCscan.Length,
                    pArray);
            }
        }


        /// <summary>
        /// Same layout as the C-scan grid, with the A-scan count as the third dimension. For
        /// example, a 100 × 50 patch with 32 A-scans gives 100 × 50 × 32.
        /// </summary>
        private unsafe void InitializeAScanData(IRawCycleData rawCycleData)
        {
            var patchSize = GetPatchSize();
            var scanConfigCx = patchSize.Dimension == PositionDimension.TwoDimension ? patchSize[1] : patchSize[0];
            var cScanDataGridDimensions = new long[ _dimensionsAscan.Length];
            cScanDataGridDimensions[0] = patchSize[0];
            cScanDataGridDimensions[1] = scanConfigCx;
            cScanDataGridDimensions[2] = rawCycleData.AscanData.TotalCount;
            // The per-cell write block matches the grid's third dimension.
            _dimensionsAscan[2] = rawCycleData.AscanData.TotalCount;
            const int length = sizeof(RawAScan);
            fixed (long* pArray = &cScanDataGridDimensions[0])
            {
                UnifiedFileAccess.CreateApplicationDataset(_h5File, AScanDataSetPath,
                    AScanDataSetName, length, _dimensionsAscan.Length,
                    pArray);
            }
        }

        /// <summary>
        /// For each adjacent C-scan zone, writes one _dimensionsCscan block starting at (scanCell,
        /// indexCell, 0). A failed write throws NotSupportedException.
        /// </summary>
        private unsafe void WriteCScans(long scanCell, long indexCell, IRawCycleData rawCycleData)
        {
            for (var i = 0; i < rawCycleData.CscanData.AdjacentsMemoryZones.Count; i++)

            {
                var pBuffer = rawCycleData.CscanData.AdjacentsMemoryZones[i].Memory;

                _offset[0] = scanCell;
                _offset[1] = indexCell;
                _offset[2] = 0;
                var dimensions = _dimensionsCscan;
                fixed (RawCScan* pBufferCscans = &pBuffer[0])
                fixed (long* pDimensions = &dimensions[0])
                fixed (long* pOffset = &_offset[0])
                {
                    var isWritten = UnifiedFileAccess.WriteApplicationDataset(_h5File, CScanDataSetPath, pOffset,
                        pDimensions, pBufferCscans);
                    if (!isWritten)
                    {
                        throw new NotSupportedException("Could not write C-scans");
                    }
                }
            }
        }

        /// <summary>
        /// For each adjacent applicative A-scan zone, writes one _dimensionsAscan block at the
        /// cell. A failed write throws NotSupportedException.
        /// </summary>
        private unsafe  void WriteAScansData(long scanCell, long indexCell, IRawCycleData rawCycleData)
        {
            for (var i = 0; i < rawCycleData.AscanData.AdjacentsMemoryZones.Count; i++)

            {
                var ascanMemory = rawCycleData.AscanData.AdjacentsMemoryZones[i].Memory;
                var dimensions = _dimensionsAscan;
                _offset[0] = scanCell;
                _offset[1] = indexCell;
                _offset[2] = 0;
                fixed (RawAScan* pBufferAscan = &ascanMemory[0])
                fixed (long* pDimensions = &dimensions[0])
                fixed (long* pOffset = &_offset[0])
                {
                    var isWritten = UnifiedFileAccess.WriteApplicationDataset(_h5File, AScanDataSetPath, pOffset,
                        pDimensions, pBufferAscan);
                    if (!isWritten)
                    {
                        throw new NotSupportedException("Could not write A-scans applicative data set");
                    }
                }
            }
        }

        /// <summary>
        /// Marks every beam of the cell as written, in group 0, through the all-written status
        /// buffer. PositionIsFilled later reads this back.
        /// </summary>
        private unsafe void WriteAScanMetadata(long scanCell, long indexCell, IRawCycleData rawCycleData)
        {
            for (var i = 0; i < rawCycleData.AscanData.AdjacentsMemoryZones.Count; i++)
            {
                fixed (byte* pBuffer = &_unifiedFileAccessWriteStatus[0])
                {
                    UnifiedFileAccess.WriteAScanMetadataAt(_h5File, 0, scanCell, indexCell, pBuffer,  _allGroupsBeamsCount);
                }
            }
        }

        /// <summary>
        /// Reads the cell's status bytes for group 0, and judges the cell by the first beam's byte
        /// alone. That byte is then reset to unwritten so a value from this probe is not carried
        /// into the next one.
        /// </summary>
        private unsafe bool PositionIsFilled(long scanCell, long indexCell)
        {
            fixed (byte* pBuffer = &_positionStatusReadBuffer[0])
            {
                UnifiedFileAccess.ReadAScanMetadataAt(_h5File, 0, scanCell, indexCell, pBuffer,_allGroupsBeamsCount);
            }
            var fills = _positionStatusReadBuffer[0] == DefaultUnifiedFileAccessAScanWriteStatus;
            _positionStatusReadBuffer[0] = DefaultUnifiedFileAccessAScanUnWrittenStatus;
            return fills;
        }

        /// <summary>
        /// Reads one _dimensionsCscan block at the cell into each adjacent C-scan zone of the
        /// buffer.
        /// </summary>
        private unsafe void ReadCScans(long scanCell, long indexCell, IRawCycleData rawCycleData)
        {
            _offset[0] = scanCell;
            _offset[1] = indexCell;
            _offset[2] = 0;
            var dimensions = _dimensionsCscan;

            for (var i = 0; i < rawCycleData.CscanData.AdjacentsMemoryZones.Count; i++)
            {
                fixed (RawCScan* bufferZone = &rawCycleData.CscanData.AdjacentsMemoryZones[i].Memory[0])
                fixed (long* pDimensions = &dimensions[0])
                fixed (long* pOffset = &_offset[0])
                {
                    UnifiedFileAccess.ReadApplicationDataset(_h5File, CScanDataSetPath, pOffset, pDimensions,
                        bufferZone);
                }
            }
        }

        /// <summary>
        /// Reads one _dimensionsAscan block at the cell into each adjacent applicative A-scan zone.
        /// </summary>
        private unsafe void ReadAScansData(long scanCell, long indexCell, IRawCycleData rawCycleData)
        {
            _offset[0] = scanCell;
            _offset[1] = indexCell;
            _offset[2] = 0;
            var dimensions = _dimensionsAscan;

            for (var i = 0; i < rawCycleData.AscanData.AdjacentsMemoryZones.Count; i++)
            {
                fixed (RawAScan* bufferZone = &rawCycleData.AscanData.AdjacentsMemoryZones[i].Memory[0])
                fixed (long* pDimensions = &dimensions[0])
                fixed (long* pOffset = &_offset[0])
                {
                    UnifiedFileAccess.ReadApplicationDataset(_h5File, AScanDataSetPath, pOffset, pDimensions,
                        bufferZone);
                }
            }
        }

        /// <summary>
        /// Creates a dataset of n A-scan descriptors and writes them from the first adjacent zone's
        /// pinned memory. ReadDescriptorFromFile reads them back the same way.
        /// </summary>
        private unsafe void WriteAScanDescriptor(IRawCycleData rawCycleData)
        {
            var descriptor = rawCycleData.Descriptor;
            var n = descriptor.AscanDescriptors.TotalCount;
            var dimensions = new[] {(long) n};
            var position = new long[1];
            const int length = sizeof(AscanDescriptor);
            fixed (AscanDescriptor* pBuffer = descriptor.AscanDescriptors.AdjacentsMemoryZones[0].Memory)
            fixed (long* pDimensions = &dimensions[0])
            fixed (long* pPosition = &position[0])
            {
                UnifiedFileAccess.CreateApplicationDataset(_h5File, AScanDescriptorSetPath,
                    AScanDescriptorSetName, length, 1, pDimensions);
                UnifiedFileAccess.WriteApplicationDataset(_h5File, AScanDescriptorSetPath, pPosition, pDimensions, pBuffer);
            }
        }

        /// <summary>
        /// Reads group 0's data grid into two values. Two dimensions gives Size(width, height), and
        /// one dimension gives Size(width). IsOneDimension must be set before Open, because it is
        /// false by default.
        /// </summary>
        private unsafe Size GetPatchSizeFromFile()
        {
            var dataGridDimensions = new long[1];
            var groupId = new long[1];
            fixed (long* pDimensions = &dataGridDimensions[0])
            fixed (long* pdataGridDimensions = &groupId[0])
            {
                UnifiedFileAccess.GetUtDataGrid(_h5File, 0, pDimensions, pdataGridDimensions);
            }

            if (!IsOneDimension)
            {
                return new Size(dataGridDimensions[0], groupId[0]);
            }

            if (IsOneDimension)
            {
                return new Size(dataGridDimensions[0]);
            }

            throw new NotSupportedException("Not supported dimension");
        }

        /// <summary>
        /// Each group's grid is patch[0] wide. Its height is patch[1] in two dimensions, or the
        /// group's A-scan count in one; for example, a 1D patch of 200 with 64 A-scans gives 200 ×
        /// 64.
        /// </summary>
        private void InitializeBuilderDataGridInfo()
        {
            for (var i = 0; i < GroupCount(); i++)
            {
                var dataGridHeight = _patchSize.Dimension == PositionDimension.OneDimension
                    ? Groups[i].AscanCount
                    : _patchSize[1];
                UnifiedFileAccess.SetUtDataGrid(_h5DataDescriptorBuilder, i, _patchSize[0], dataGridHeight);
            }
        }


        /// <summary>
        /// Writes the cycle at position alone. Only if the position is within range.
        /// </summary>
        /// <param name="position">The position.</param>
        /// <param name="rawCycleData">The raw cycle data.</param>
        private void  WriteWholeCycleAtPosition(Position position, IRawCycleData rawCycleData)
        {
            // In one dimension index1 is 0 and sizeDim1 is patch[0], so only the scan index is
            // effectively checked. For example, position (10,2) on a 10 × 5 patch is skipped
            // without writing.
            var sizeDim0 = _patchSize[0];
            var sizeDim1 = position.Dimension == PositionDimension.TwoDimension ? _patchSize[1] : _patchSize[0];
            var index1 = position.Dimension == PositionDimension.TwoDimension ? position.Index[1] : 0;
            var dim0OutOfRange = position.Index[0] >= sizeDim0 || position.Index[0] < 0;
            var dim1OutOfRange = index1 >= sizeDim1 || index1 < 0;
            if (dim0OutOfRange || dim1OutOfRange)
            {
                return;
            }

            // Writes amplitudes, applicative A-scan data, the written status and then the C-scans,
            // all at the same cell.
            WriteAScans(position.Index[0], index1, rawCycleData);
            WriteAScansData(position.Index[0], index1, rawCycleData);
            WriteAScanMetadata(position.Index[0], index1, rawCycleData);
            WriteCScans(position.Index[0], index1, rawCycleData);

            // The cell is added to the cache and the cache is marked current, so a two-dimensional
            // GetAllPositions returns it without probing.
            _positions.Add(position.Clone());
            _positionsAreDirty = false;
        }


        /// <summary>
        /// Clears every AScan status. This is not a complete "clear", it sets to status to "notWritten".
        /// </summary>
        private unsafe void ClearAScanMetadata()
        {
            // Writes unwritten status for every listed position; one-dimensional patches use index
            // cell 0. Only cells that GetAllPositions returns are cleared.
            var allPositions = GetAllPositions();
            if (_patchSize.Dimension == PositionDimension.TwoDimension)
            {
                foreach (var position in allPositions)
                {
                    for (var i = 0; i < _allGroupsBeamsCount; ++i)
                    {
                        fixed (byte* pBuffer = &_unifiedFileAccessClearStatus[0])
                        {
                            UnifiedFileAccess.WriteAScanMetadataAt(_h5File, 0, position.Index[0], position.Index[1],
                                pBuffer, _allGroupsBeamsCount);
                        }
                    }
                }
            }
            else
            {
                foreach (var position in allPositions)
                {
                    for (var i = 0; i < _allGroupsBeamsCount; ++i)
                    {
                        fixed (byte* pBuffer = &_unifiedFileAccessClearStatus[0])
                        {
                            UnifiedFileAccess.WriteAScanMetadataAt(_h5File, 0, position.Index[0], 0,
                                pBuffer, _allGroupsBeamsCount);
                        }
                    }
                }
            }
        }

        private void WriteApplicationSetup(string datasetPath, byte[] buffer, Version version)
        {
            // The buffer is decoded as UTF-8 text and stored as an application string, with the
            // version as an attribute.
            var text = Encoding.UTF8.GetString(buffer);
            UnifiedFileAccess.WriteApplicationString(_h5File, datasetPath, text, true);
            UnifiedFileAccess.WriteApplicationAttribute(_h5File, datasetPath, VersionAttributeName,version.ToString());
        }

        private unsafe byte[] ReadApplicationSetup(string datasetPath, ref Version version)
        {
            // The buffer is sized by the stored string length. A zero length makes pinning
            // buffer[0] throw, so the Has…Section checks tell callers whether a section exists.
            var textLength = (int)UnifiedFileAccess.GetApplicationStringLength(_h5File, datasetPath);
            var versionStringLength = (int)UnifiedFileAccess.GetApplicationAttributeLength(_h5File, datasetPath, VersionAttributeName);
            var buffer = new byte[textLength];
            fixed (byte* p = &buffer[0])
            {
                UnifiedFileAccess.ReadApplicationString(_h5File, datasetPath, (char*)p);
            }

            // The caller's version is replaced only when the attribute holds text.
            if (versionStringLength > 0)
            {
                var versionStringBuffer = new byte[versionStringLength];
                fixed (byte* p = &versionStringBuffer[0])
                {
                    UnifiedFileAccess.ReadApplicationAttribute(_h5File, datasetPath, VersionAttributeName, (char*)p);
                }
               
                var s = Encoding.UTF8.GetString(versionStringBuffer);
                version = Version.FromString(s);
            }

            return buffer;
        }

        private void Close()
        {
            // Unlike DiscardAndClose, this never deletes the file.
            CloseH5File();
            ResetToDefault();
        }

        /// <summary>
        /// Zeroes both handles and clears the flags, the cached buffer and the descriptors, so the
        /// next GetDescriptors reads from the file. _patchSize, Groups and _positions are left as
        /// they were.
        /// </summary>
        private void ResetToDefault()
        {
            StreamMode = RawCycleStreamMode.Closed;
            Name = string.Empty;

            _h5File = IntPtr.Zero;
            _h5DataDescriptorBuilder = IntPtr.Zero;
            _isInitialized = false;
            _isOpenForWriting = false;
            _isOpenForReading = false;
            _rawCycleData = null;
            _descriptors.Clear();
        }

        /// <summary>
        /// Lists positions 0 to scanAxisCellCount − 1; a count of 0 gives an empty list.
        /// </summary>
        private IReadOnlyList<Position> CreatePositionsOneLineScan(int scanAxisCellCount)
        {
            var posList = new List<Position>(scanAxisCellCount);
            for (var i = 0; i < scanAxisCellCount;  i += 1)
            {
                posList.Add(new Position(i));
            }
            return posList;
        }

        private void InitializeCacheRawCycleDataAndBeamCount(IRawCycleDescriptor descriptor)
        {
            // The descriptor is cast to RawCycleDescriptorImpl. ReadDescriptorFromFile always
            // creates that type.
            var rawCycleDataBuffer = new RawCycleDataImpl((RawCycleDescriptorImpl)descriptor);
            InitializeDescriptor(rawCycleDataBuffer);
             
            _rawCycleData = rawCycleDataBuffer;
            // The beam count is the loaded descriptor's A-scan count, and it sizes the status
            // buffers.
            _allGroupsBeamsCount = descriptor.AscanDescriptors.TotalCount;
        }

        private Position GetPositionWithWrapAround()
        {
        
            // When the tracker gives a scan index at or past its capacity, it is reset and asked
            // again. For example, with capacity 100, index 100 becomes the tracker's starting
            // position.
            var pos = _nextPositionTracker.NextPositionToWrite();
            if (pos.Index[0] >= _nextPositionTracker.Capacity)
            {
                _nextPositionTracker.ResetPosition();
                pos = _nextPositionTracker.NextPositionToWrite();
            }
            
            return pos;
        }

        private unsafe void WriteAScans(long scanCell, long indexCell, IRawCycleData rawCycleData)
        {
            // Cells outside the patch are skipped here as well as in the caller.
            if (scanCell >= _patchSize[0])
            {
                return;
            }

            if (_patchSize.Dimension == PositionDimension.TwoDimension && indexCell >= _patchSize[1])
            {
                return;
            }

            // Within each amplitude zone, the groups' A-scans lie back to back. For example,
            // groups of 32 × 512 and 16 × 256 samples start at short offsets 0 and 16384.
            for (var i = 0; i < rawCycleData.AscanAmplitude16.AdjacentsMemoryZones.Count; i++)
            {
                fixed (short* pBuffer = &rawCycleData.AscanAmplitude16.AdjacentsMemoryZones[i].Memory[0])
                {
                    long groupOffset = 0;
                    for (var j = 0; j < GroupCount(); j++)
                    {
                        var groupId = j;
                        var rc = UnifiedFileAccess.WriteAScanAt(_h5File, groupId, scanCell, indexCell,
                            Groups[j].AscanCount, pBuffer + groupOffset);
                        if (!rc)
                        {
                            // A failed group write stops the cycle with InvalidOperationException;
                            // the groups already written stay in the file.
                            throw new InvalidOperationException("Could not write Ascan to UnifiedFileAccess");
                        } 
                        groupOffset += (long)Groups[j].AscanCount * Groups[j].AscanPointCount;
                    }
                }
            }
        }

        private unsafe bool ReadAScans(long scanCell, long indexCell, IRawCycleData rawCycleData)
        {
            for (var i = 0; i < rawCycleData.AscanAmplitude16.AdjacentsMemoryZones.Count; i++)
            {
                var memory = rawCycleData.AscanAmplitude16.AdjacentsMemoryZones[i].Memory;
                fixed (short* pBuffer = &memory[0])
                {
                    // Reads group 0 at the cell, passing the number of discrete amplitude zones
                    // and the zone length. It returns false at the first failed zone.
                    var success = UnifiedFileAccess.ReadAScanAt(_h5File, 0, scanCell, indexCell,
                        rawCycleData.AscanAmplitude16.DiscreteMemoryZones.Count, pBuffer, memory.Length);
                    if (!success)
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        private void RequireOpened()
        {
            // Passes when the file is open either for reading or for writing.
            if (!_isOpenForReading && !_isOpenForWriting)
            {
                throw new Exception("File is closed and was expected to be opened.");
            }
        }

        private void RequireOpenForWriting()
        {
            // Both conditions are needed: a file opened for reading is initialized but not
            // writable, and a created file is writable but not yet initialized.
            if (!_isInitialized || !_isOpenForWriting)
            {
                throw new InvalidOperationException("File must be opened for writing and initialized before any write.");
            }
        }

        private long GroupCount()
        {
            // Returns at least 1, so the builder gets a config count before any groups are known.
            if (Groups.Count == 0)
            {
                return 1;
            }

            return Groups.Count;
        }

        #endregion
        #region Private fields

        private Minoza.DataComponent.RawData.IRawCycleData _rawCycleData;
        private const uint DefaultGroupID = 0;
        private const int NumberOfGates = 3;
        /// <summary>
        /// Status bytes used per beam: 1 marks a written beam and 0 an unwritten one.
        /// </summary>
        public const byte DefaultUnifiedFileAccessAScanWriteStatus = 1;
        public const byte DefaultUnifiedFileAccessAScanUnWrittenStatus = 0;
        /// <summary>
        /// Null until SetPatchSize runs; GetPatchSize throws while it is null.
        /// </summary>
        private Size _patchSize;
        private NextPositionTracker _nextPositionTracker;
        /// <summary>
        /// IntPtr.Zero means no file handle is open.
        /// </summary>
        private IntPtr _h5File = IntPtr.Zero;
        private IntPtr _h5DataDescriptorBuilder;
        /// <summary>
        /// Total A-scan count across groups. It sizes all status buffers and is the count passed to
        /// the metadata calls.
        /// </summary>
        private long _allGroupsBeamsCount;
        private List<IRawCycleDescriptor> _descriptors;
        /// <summary>
        /// Cache of written two-dimensional cells, filled by probing or by writes.
        /// </summary>
        private HashSet<Position> _positions;
        private bool _positionsAreDirty;
        private byte[] _positionStatusReadBuffer;
        /// <summary>
        /// Write routine chosen during Initialize or Open; WriteAt calls it.
        /// </summary>
        private Action<Position, IRawCycleData> _writeCycleAtPosition;
        #endregion

        #region Implementation of IRawCycleFile

        /// <value>
        /// Sets whether the raw cycle is one dimensional or two dimensional
        /// </value>
        public bool IsOneDimension { get; set; }

        /// <summary>
        /// Replaced by InitializeGroups; empty until then.
        /// </summary>
        public IReadOnlyList<Group> Groups { get; private set; }
        /// <summary>
        /// Data always goes to the applicative area, whatever placement Create was given.
        /// </summary>
        public RawCycleDataPlacementType DataPlacement => RawCycleDataPlacementType.ApplicativeArea;
        public FileMode FileMode { get; private set; }
        public RawCycleStreamMode StreamMode { get; private set; }
        public string Name { get; private set; }
        /// <summary>
        /// Always throws; this file type has no section allocator.
        /// </summary>
        public ISectionAllocator SectionAllocator => throw new NotSupportedException();
        public long DataSectionRequestedSizeInBytes { get; set; }
        /// <summary>
        /// True while either open flag is set; ResetToDefault clears both.
        /// </summary>
        public bool IsOpen => _isOpenForReading || _isOpenForWriting;

        #endregion
    }
}
