/*
 * Stores ultrasound cycle data in an HDF5-based file through the Hdf5Ultrasound native calls and
 * exposes it as an IRawCycleFile with one configuration. Writing goes through Create, which only
 * starts a native layout builder, and SetPatchSize. The first WriteAt or WriteNext then lays out
 * the grid from the first cycle's descriptors, creates the native file and stores the A-scan
 * descriptors. After that, each write puts A-scans, A-scan metadata and C-scans into one
 * scan/index cell, either whole or split by scan offset. Reading goes through Open and then
 * ReadAt, which rebuilds the descriptors once and fills a single cached cycle buffer on every
 * call. The native file and builder handles and the open and initialized flags are shared state
 * that Close, Dispose and DiscardAndClose release and reset together.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BaseUtil.Net.MemoryZone;
using Minoza.DataAbstraction.RawCycleFile.Hdf5;
using Minoza.RAWCycleDataFile.RawCycleFile.OdatFile.ReaderWriter.Positioning;
using Minoza.DataComponent;
using Minoza.DataComponent.RawCycleStream;
using Minoza.DataComponent.RawData;
using Minoza.DataLayerToolbox.RAWCycleData.File;
using Version = Minoza.Foundation.ExtensibleFile.Version;

namespace Minoza.DataAbstraction.RawCycleFile
{
    // Note: this OVD implementation currently only supports:
    //       + a single config and an automatic scan / classic index scan raster

    /// <summary>
    /// This class models an OVD file.
    /// </summary>
    public sealed class OvdFile : IRawCycleFile
    {
        #region IRawCycleFile Members

        // Note: OVD patterns always have a single ascan pattern
        //       thus the group count is given as constant
        private const long GroupCount = 1;
        /// <summary>
        /// Group prefix for every applicative dataset in the file. For example, descriptors go to
        /// "MXU/AscanDescriptor" and setups to "MXU/BusinessSetup".
        /// </summary>
        private const string ApplicationName = "MXU";

        [Flags]
        private enum FileAccessFlag : uint
        {
            None = 0,
            ReadWrite = 1 << 0,
            Truncate = 1 << 1,
            CreateNew = 1 << 2,
            Create = 1 << 4
        }

        /// <summary>
        /// Create sets this flag and Open sets the reading flag. ResetToDefault clears both, and
        /// IsOpen is true while either one is set.
        /// </summary>
        private bool _isOpenForWriting;
        private bool _isOpenForReading;
        /// <summary>
        /// Becomes true once the first written cycle has laid out the native file. WriteAt checks
        /// it to initialize lazily, and RequireOpenForWriting refuses writes until it is set.
        /// </summary>
        private bool _isInitialized;

        /// <summary>
        /// Because the field is static, handlers added through any OvdFile instance join one
        /// delegate shared by all instances.
        /// </summary>
        private static CapacityChangeHandler _onCapacityChanged;

        /// <summary>
        /// Read buffer, created on the first ReadAt from the file's descriptors and reused by every
        /// later ReadAt until ResetToDefault clears it.
        /// </summary>
        private RawCycleDataImpl _rawCycleData;
        public RawCycleDataPlacementType DataPlacement => RawCycleDataPlacementType.AscanWhereCscanOnlyAtTakeOffPoint;

        public FileMode FileMode { get; private set; }
        public RawCycleStreamMode StreamMode { get; private set; }
        public string Name { get; private set; }

        /// <summary>
        /// Must be set through SetPatchSize before the first write, because Initialize reads it to
        /// size the native grid and WriteAt uses it for range checks.
        /// </summary>
        private Size _patchSize;
        private NextPositionTracker _nextPositionTracker;
        /// <summary>
        /// Per-context scan offsets given to Initialize. The decomposed write path iterates over
        /// them, one discrete memory zone per offset.
        /// </summary>
        private IEnumerable<int> _scanOffsets;

        public ISectionAllocator SectionAllocator => throw new NotImplementedException();
        public long DataSectionRequestedSizeInBytes { get; set; }

        private IntPtr _h5File;
        private IntPtr _h5DataDescriptorBuilder;
        /// <summary>
        /// Total A-scan descriptor count of the first cycle. It is also the index cell count of the
        /// grid when the patch is one-dimensional.
        /// </summary>
        private int _beamCount;

        // Note: this controls determines whether it is a whole cycle write that
        // has been requested or each scan cell contains a different
        // encoder position and we need to decompose the data at these cells
        private Action<Position, IRawCycleData> _writeCycleAtPosition;
        public bool IsOpen => _isOpenForReading || _isOpenForWriting;

        // event handler part
        public event CapacityChangeHandler CapacityChangeOccured
        {
            add => _onCapacityChanged += value;
            remove => _onCapacityChanged -= value;
        }

        #endregion

        public OvdFile()
        {
            StreamMode = RawCycleStreamMode.None;
        }
        
        public void Clear()
        {
        }

        public void ClearAndResizeDataSection(long dataSectionNewSizeInBytes, Size capacity)
        {
        }

        /// <summary>
        /// An .ovd file stores no firing context.
        /// </summary>
        public bool ReadFiringContextAt(Position position, out short firingContext)
        {
            firingContext = 0;
            return false;
        }

        /// <summary>
        /// No native file is created here, only a builder holding one configuration. The file
        /// itself is created in Initialize under the Name kept here.
        /// </summary>
        public void Create(string fullFilePathName, FileMode fileMode, RawCycleDataPlacementType placementType)
        {
            Name = fullFilePathName;
            FileMode = fileMode;
            StreamMode = RawCycleStreamMode.ReadWrite;
            _h5DataDescriptorBuilder = Hdf5Ultrasound.GetDataDescriptorBuilder();
            Hdf5Ultrasound.SetConfigCount(_h5DataDescriptorBuilder, GroupCount);

            _isOpenForWriting = true;
        }
        
        public void DiscardAndClose()
        {
            // NOTE: abandon result of the data in write mode
            //       and close all resources
            //       (in read mode this is equivalent to close) 
            CloseH5File();

            // Deletion happens only for files opened through Create, so discarding a file opened
            // with Open leaves it on disk. Name still holds the path because ResetToDefault runs
            // afterwards.
            if (_isOpenForWriting && File.Exists(Name))
            {
                File.Delete(Name);
            }

            ResetToDefault();
        }

        /// <summary>
        /// Releases whichever handles are non-zero but does not zero them. Both callers follow with
        /// ResetToDefault, so a later close sees zero handles and skips the native calls.
        /// </summary>
        private void CloseH5File()
        {
            if (_h5File != IntPtr.Zero)
            {
                Hdf5Ultrasound.Close(_h5File);
            }

            if (_h5DataDescriptorBuilder != IntPtr.Zero)
            {
                Hdf5Ultrasound.DeleteBuilder(_h5DataDescriptorBuilder);
            }
        }

        public void Dispose()
        {
            // Saving before closing flushes pending writes. Save does nothing when no native file
            // exists, for example after Create without any write.
            Save();
            Close();
        }

        public IReadOnlyList<Position> GetAllPositions()
        {
            // A one-dimensional patch gives one position per scan cell. Otherwise the result is a
            // raster of size[0] by size[1] positions, with both sizes cast to int.
            Size size = GetPatchSize();

            return size.Dimension == PositionDimension.OneDimension ?
                CreatePositionsOneLineScan((int)size[0]) :
                CreatePositionsRaster((int)size[0], (int)size[1]);
        }

        public IReadOnlyList<IRawCycleDescriptor> GetDescriptors()
        {
            IRawCycleDescriptor result = new RawCycleDescriptorImpl();
            // The number of stored descriptor elements sizes the allocator. Each descriptor is
            // allocated as its own zone, and the zones are then merged so that one native read can
            // fill the first adjacent zone starting at element 0.
            int ascanDescriptorCount = (int)Hdf5Ultrasound.GetApplicativeElementCount(_h5File, ApplicationName + "/AscanDescriptor");
            // The count is fixed at zero, so the C-scan descriptor collection returned here is
            // always empty.
            int cscanDescriptorCount = 0;

            DescriptorMemoryAllocator descriptorMemAllocator = new DescriptorMemoryAllocator();

            descriptorMemAllocator.AScan16DescriptorAllocator.Resize(ascanDescriptorCount);
            for (int i = 0; i < ascanDescriptorCount; i++)
            {
                var desc = descriptorMemAllocator.AScan16DescriptorAllocator.Allocate(1, 1);
                result.AscanDescriptors.Add(desc);
            }
            ((MemoryZoneCollection<AscanDescriptor>)result.AscanDescriptors).UpdateAdjacentsMemoryZones();

            descriptorMemAllocator.CScanDescriptorAllocator.Resize(cscanDescriptorCount);
            for (int i = 0; i < cscanDescriptorCount; i++)
            {
                var desc = descriptorMemAllocator.CScanDescriptorAllocator.Allocate(1, 1);
                result.CscanDescriptors.Add(desc);
            }
            ((MemoryZoneCollection<CscanDescriptor>)result.CscanDescriptors).UpdateAdjacentsMemoryZones();

            unsafe
            {
                long[] dataOffset = new long[1];
                fixed(AscanDescriptor* adr = result.AscanDescriptors.AdjacentsMemoryZones[0].Memory)
                fixed (long* dataOffsetPtr = &dataOffset[0])
                {
                    Hdf5Ultrasound.ReadApplicative(_h5File, ApplicationName + "/AscanDescriptor", dataOffsetPtr, adr);
                }
            }

            return new List<IRawCycleDescriptor>() { result };
        }

        public Size GetPatchSize()
        {
            return _patchSize;
        }

        public Position GetPositionMax()
        {
            // This guard accepts a file open for reading or writing.
            RequireOpened();

            // Positions are listed scan-major, so a 4 by 3 patch gives (3,2) as the maximum. With
            // an empty patch, Last throws.
            return GetAllPositions().Last();
        }

        public Position GetPositionMin()
        {
            RequireOpened();

            // This is (0) or (0,0) for any non-empty patch, because the position lists start at
            // cell zero. With an empty patch, First throws.
            return GetAllPositions().First();
        }

        public bool HasBusinessSetupSection()
        {
            return true;
        }

        public bool HasDataSection()
        {
            return true;
        }

        public bool HasDescriptorSection()
        {
            return true;
        }

        public bool HasModelSetupSection()
        {
            return true;
        }

        public bool HasPreviewSection()
        {
            return true;
        }

        public bool HasPositionSection()
        {
            return true;
        }
        
        public void Initialize(IRawCycleData rawCycleData, IEnumerable<int> scanOffsets = null)
        {
            // The offsets must be stored before NeedToDecomposeCycle runs, because it reads this
            // field.
            _scanOffsets = scanOffsets;

            if (NeedToDecomposeCycle())
            {
                _writeCycleAtPosition = WriteDecomposedCycleAtPositions;
            }
            else
            {
                _writeCycleAtPosition = WriteWholeCycleAtPosition;
            }

            // The order matters here. Group info sets _beamCount, which grid info needs, and both
            // must be in the builder before CreateAndInitialize consumes it. WriteDescriptors
            // needs the file handle that call returns.
            InitializeBuilderGroupInfo(rawCycleData.Descriptor);
            InitializeBuilderDataGridInfo();
            _h5File = Hdf5Ultrasound.CreateAndInitialize(Name, true, _h5DataDescriptorBuilder);
            WriteDescriptors(rawCycleData);
            _isInitialized = true;
        }
        
        private void InitializeBuilderGroupInfo(IRawCycleDescriptor descriptor)
        {
            for (long configId = 0; configId < GroupCount; configId++)
            {
                // Every beam gets the sample count of the first descriptor in the first zone as
                // its A-scan point count. The beam count is the total number of A-scan
                // descriptors.
                long sampleQuantity = descriptor.AscanDescriptors.AdjacentsMemoryZones[0][0].SampleQuantity;
                _beamCount = ((IReadOnlyMemoryZoneCollection<AscanDescriptor>)descriptor.AscanDescriptors).TotalCount;

                // Sets a maximum of three gates. Values are two bytes (short) for A-scan
                // amplitudes and four bytes (uint) each for C-scan amplitudes and positions.
                Hdf5Ultrasound.SetMaximumGateCount(_h5DataDescriptorBuilder, configId, 3);
                Hdf5Ultrasound.SetBeamCount(_h5DataDescriptorBuilder, configId, _beamCount);
                Hdf5Ultrasound.SetAscanPointCount(_h5DataDescriptorBuilder, configId, (uint)sampleQuantity);
                Hdf5Ultrasound.SetUtData(_h5DataDescriptorBuilder, configId,
                    hasAscanData: true, ascanAmplitudeDataSize: sizeof(short),
                    hasCscanData: true, cscanAmplitudeDataSize: sizeof(uint), cscanPositionDataSize: sizeof(uint)
                );
            }
        }

        private bool NeedToDecomposeCycle()
        {
            // Null, empty or all-zero offsets mean the whole cycle goes to one cell. For example,
            // {0,0} gives false and {0,2} gives true.
            if (_scanOffsets == null || !_scanOffsets.Any())
            {
                return false;
            }

            foreach (var offset in _scanOffsets)
            {
                if (offset != 0)
                {
                    return true;
                }
            }

            return false;
        }

        private unsafe void WriteDescriptors(IRawCycleData rawCycleData)
        {
            IRawCycleDescriptor rawCycleDescriptor = rawCycleData.Descriptor;

            // The dataset is one-dimensional, with one element per A-scan descriptor. It is filled
            // from offset 0 using the memory of the first adjacent zone.
            long[] dimensions = new long[] { ((IReadOnlyMemoryZoneCollection<AscanDescriptor>)rawCycleDescriptor.AscanDescriptors).TotalCount };
            long[] dataOffset = new long[1];
            string datasetPath = "AscanDescriptor";
            string absoluteDatasetPath = ApplicationName + "/" + datasetPath;
            int typeSize = sizeof(AscanDescriptor);
            fixed (AscanDescriptor* adr = rawCycleDescriptor.AscanDescriptors.AdjacentsMemoryZones[0].Memory)
            fixed (long* dimsPtr = &dimensions[0])
            fixed (long* dataOffsetPtr = &dataOffset[0])
            {
                // The element size is sizeof(AscanDescriptor) and the type name is the short
                // dataset name. Null means no chunk size is given.
                Hdf5Ultrasound.CreateApplicativeDataset(_h5File, absoluteDatasetPath, typeSize, datasetPath, 1, dimsPtr, null);
                Hdf5Ultrasound.WriteApplicative(_h5File, absoluteDatasetPath, dataOffsetPtr, adr);
            }
        }

        public bool Open(string fullFilePathName, RawCycleStreamMode mode, FileMode fileMode, bool deleteFileOnClose, FileShare fileShare = FileShare.None)
        {
            Name = fullFilePathName;
            FileMode = fileMode;
            StreamMode = mode;

            // A missing file throws FileNotFoundException before any native call is made.
            if (!File.Exists(Name))
            {
                throw new FileNotFoundException();
            }

            // The native file is always opened read-only, whatever the requested mode. The method
            // returns false when the native handle is zero.
            _h5File = Hdf5Ultrasound.Open(fullFilePathName, isReadOnly: true);
            _isOpenForReading = true;
            _isOpenForWriting = false;
            return _h5File != IntPtr.Zero;
        }
        
        public PositionStatus OverwriteRawCscanAt(Position position, IRawCycleData rawCycleData)
        {
            // Nothing is written; the call only reports the position as in use.
            return PositionStatus.PositionInUse;
        }

        public PositionStatus ReadAt(Position position, out IRawCycleData rawCycleData)
        {
            // The cached buffer is the same object on every call, so a cycle returned earlier is
            // overwritten by the next ReadAt.
            if (_rawCycleData == null) InitializeCacheRawCycleData(GetDescriptors()[0]);

            rawCycleData = _rawCycleData;

            // One-dimensional positions always use index cell 0.
            long indexCell = (position.Dimension == PositionDimension.TwoDimension) ? position.Index[1] : 0;

            // Only a failed A-scan read marks the cell as unused. The results of the metadata and
            // C-scan reads are not checked.
            if (!ReadAScans(position.Index[0], indexCell, rawCycleData))
            {
                return PositionStatus.PositionInsideButUnused;
            }

            ReadAscanMetadata(position.Index[0], indexCell, rawCycleData);

            ReadCScans(position.Index[0], indexCell, rawCycleData);

            return PositionStatus.PositionInUse;
        }

        private unsafe bool ReadAscanMetadata(long scanCell, long indexCell, IRawCycleData rawCycleData)
        {
            // Stops at the first zone whose native read fails. Zones read before that one keep
            // their new contents.
            for (int i = 0; i < rawCycleData.AscanData.AdjacentsMemoryZones.Count; ++i)
            {
                var ascanMetadata = rawCycleData.AscanData.AdjacentsMemoryZones[i].Memory;

                fixed (RawAScan* ascanMetadataPtr = &ascanMetadata[0])
                {
                    if (!Hdf5Ultrasound.ReadAScanMetadataAt(_h5File, scanCell, indexCell, ascanMetadataPtr, ascanMetadata.Length))
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        public void Save(string ndeVersion = null)
        {
            if (_h5File != IntPtr.Zero)
            {
                Hdf5Ultrasound.Save(_h5File);
            }
        }

        public void SetPatchSize(Size capacity)
        {
            _patchSize = capacity;
            // The tracker's capacity is the total cell count, for example 2000 for a 100 by 20
            // patch. GetPositionWithWrapAround compares against this capacity.
            _nextPositionTracker = new EncoderPositionTracker(capacity.TotalCount());
            _nextPositionTracker.SetCapacity(capacity.TotalCount());
        }

        private void InitializeBuilderDataGridInfo()
        {
            // NOTE: this assumes we are saving OVD files with the classic "raster" scan / index
            //       configuration
            long indexCellCount = 
                (_patchSize.Dimension == PositionDimension.OneDimension) 
                    ? _beamCount
                    : _patchSize[1];

            for (long configId = 0; configId < GroupCount; configId++)
            {
                Hdf5Ultrasound.SetUtDataGrid(_h5DataDescriptorBuilder, configId, _patchSize[0], indexCellCount, true);
            }
        }

        public PositionStatus WriteAt(Position position, IRawCycleData rawCycleData)
        {
            // Lazy initialization applies only to files started with Create. For a file opened
            // with Open it is skipped, and RequireOpenForWriting then throws
            // InvalidOperationException.
            if (!_isInitialized && _isOpenForWriting)
            {
                Initialize(rawCycleData);
            }

            RequireOpenForWriting();
            // The result is PositionInUse even when the chosen write path skipped a cell that was
            // out of range.
            _writeCycleAtPosition(position, rawCycleData);
            return PositionStatus.PositionInUse;
        }

        private void WriteWholeCycleAtPosition(Position position, IRawCycleData rawCycleData)
        {
            long scanCellCount = _patchSize[0];
            long indexCell = (position.Dimension == PositionDimension.TwoDimension) ? position.Index[1] : 0;

            // With 100 scan cells, a scan index of 100 or of -1 is skipped silently.
            if (position.Index[0] >= scanCellCount || position.Index[0] < 0)
            {
                return;
            }

            // A-scan amplitudes, A-scan metadata and C-scans are all written on this path.
            WriteAScans(position.Index[0], indexCell, rawCycleData);
            WriteAScanMetadata(position.Index[0], indexCell, rawCycleData);
            WriteCScans(position.Index[0], indexCell, rawCycleData);
        }

        private unsafe void WriteAScanMetadata(long scanCell, long indexCell, IRawCycleData rawCycleData)
        {
            for (int i = 0; i < rawCycleData.AscanData.AdjacentsMemoryZones.Count; ++i)
            {
                var ascanMetadata = rawCycleData.AscanData.AdjacentsMemoryZones[i].Memory;

                fixed (RawAScan* ptrMetadata = &ascanMetadata[0])
                {
                    Hdf5Ultrasound.WriteAScanMetadataAt(_h5File, scanCell, indexCell, ptrMetadata, ascanMetadata.Length);
                }
            }
        }

        private void WriteDecomposedCycleAtPositions(Position position, IRawCycleData rawCycleData)
        {
            var scanCellCount = _patchSize[0];
            long indexCell = (position.Dimension == PositionDimension.TwoDimension) ? position.Index[1] : 0;

            int contextId = 0;
            // Each offset takes the next discrete zone. With scan index 10 and offsets {0,-3,5} on
            // 100 cells, contexts 0, 1 and 2 go to cells 10, 7 and 15.
            foreach (int offset in _scanOffsets)
            {
                if (position.Index[0] + offset >= scanCellCount || position.Index[0] + offset < 0)
                {
                    // Returning here also drops all later offsets. At scan index 98 with offsets
                    // {0,5,1}, context 0 is written, 103 ends the loop, and offset 1 is never
                    // written.
                    return;
                }

                WriteSingleAScans(position.Index[0] + offset, indexCell, rawCycleData, contextId);
                WriteSingleAScanMetadatas(position.Index[0] + offset, indexCell, rawCycleData, contextId);
                WriteSingleCScans(position.Index[0] + offset, indexCell, rawCycleData, contextId);

                ++contextId;
            }
        }

        private unsafe void WriteSingleAScanMetadatas(long scanCell, long indexCell, IRawCycleData rawCycleData, int cnt)
        {
            // cnt selects the discrete zone of one context, matching the contextId used by the
            // A-scan and C-scan writes for the same cell.
            var ascanMetadata = rawCycleData.AscanData.DiscreteMemoryZones[cnt].Memory;

            fixed (RawAScan* metadataPtr = &ascanMetadata[0])
            {
                Hdf5Ultrasound.WriteAScanMetadataAt(_h5File, scanCell, indexCell, metadataPtr, ascanMetadata.Length);
            }
        }

        public bool WriteNext(IRawCycleData rawCycleData)
        {
            // The position comes from the tracker and wraps back to the start once it passes the
            // capacity.
            bool result = WriteAt(GetPositionWithWrapAround(), rawCycleData) == PositionStatus.PositionInUse;

            return result;
        }

        public void SaveAndClose(string ndeVersion = null)
        {
            Save();
            Close();
        }

        public uint ComputeChecksumOnData()
        {
            return 0;
        }

        public void WritePreview(byte[] buffer, Version version)
        {
        }

        public byte[] ReadPreview(ref Version version)
        {
            return null;
        }

        public void WriteBusinessSetup(byte[] buffer, Version version)
        {
            WriteApplicationSetup("BusinessSetup", buffer, version);
        }

        public byte[] ReadBusinessSetup(ref Version version)
        {
            return ReadApplicationSetup("BusinessSetup", ref version);
        }

        public void WriteModelSetup(byte[] buffer, Version version)
        {
            WriteApplicationSetup("ModelSetup", buffer, version);
        }

        public byte[] ReadModelSetup(ref Version version)
        {
            return ReadApplicationSetup("ModelSetup", ref version);
        }

        // A setup is an applicative dataset of bytes under the application group, with its version
        // text in a second dataset beside it; the file must be initialized first.
        private void WriteApplicationSetup(string datasetName, byte[] buffer, Version version)
        {
            RequireOpenForWriting();
            WriteApplicativeBytes(datasetName, buffer);
            // The version is stored as UTF-8 text in a dataset named after the setup plus
            // "Version", for example "MXU/BusinessSetupVersion".
            WriteApplicativeBytes(datasetName + "Version", System.Text.Encoding.UTF8.GetBytes(version.ToString()));
        }

        // A file without the setup gives null and leaves the version untouched.
        private byte[] ReadApplicationSetup(string datasetName, ref Version version)
        {
            byte[] buffer = ReadApplicativeBytes(datasetName);
            byte[] versionText = ReadApplicativeBytes(datasetName + "Version");
            // The version is replaced only when both datasets exist. A setup without version text
            // is still returned with the caller's version unchanged.
            if (buffer != null && versionText != null)
            {
                version = Version.FromString(System.Text.Encoding.UTF8.GetString(versionText));
            }
            return buffer;
        }

        private unsafe void WriteApplicativeBytes(string datasetName, byte[] bytes)
        {
            string datasetPath = ApplicationName + "/" + datasetName;
            long[] dimensions = new long[] { bytes.Length };
            long[] dataOffset = new long[1];
            fixed (byte* data = bytes)
            fixed (long* dimsPtr = &dimensions[0])
            fixed (long* dataOffsetPtr = &dataOffset[0])
            {
                Hdf5Ultrasound.CreateApplicativeDataset(_h5File, datasetPath, sizeof(byte), datasetName, 1, dimsPtr, null);
                Hdf5Ultrasound.WriteApplicative(_h5File, datasetPath, dataOffsetPtr, data);
            }
        }

        private unsafe byte[] ReadApplicativeBytes(string datasetName)
        {
            string datasetPath = ApplicationName + "/" + datasetName;
            long count = Hdf5Ultrasound.GetApplicativeElementCount(_h5File, datasetPath);
            // A dataset with no elements gives null, which ReadApplicationSetup treats as an
            // absent setup.
            if (count == 0)
            {
                return null;
            }
            byte[] bytes = new byte[count];
            long[] dataOffset = new long[1];
            fixed (byte* data = bytes)
            fixed (long* dataOffsetPtr = &dataOffset[0])
            {
                Hdf5Ultrasound.ReadApplicative(_h5File, datasetPath, dataOffsetPtr, data);
            }
            return bytes;
        }

        private void WriteCommonSetup(string commonSetup, Version version)
        {
        }

        private string ReadCommonSetup(ref Version version)
        {
            return null;
        }

        #region IRawCycleFile members without an OVD counterpart

        public string FileFormatVersion => Minoza.RAWCycleDataFile.RawCycleFile.RawCycleFileVersion.UnknownVersion;

        public RawCycleDataFileType FileType => RawCycleDataFileType.Ovd;

        // The cycles are always read from the file: there is no cache to turn on.
        public bool UseCache => false;

        public event Action UseCacheChanged { add { } remove { } }

        public string FileMXUVersion => Minoza.RAWCycleDataFile.RawCycleFile.RawCycleFileVersion.UnknownVersion;

        public string FileOriginalMXUVersion => Minoza.RAWCycleDataFile.RawCycleFile.RawCycleFileVersion.UnknownVersion;

        public void Create(string fullFilePathName, FileMode fileMode, RawCycleDataPlacementType placementType, Size dataAreaPatchSize, string ndeVersion = null)
        {
            // This overload sets the patch size right away, so the first write has the grid size
            // it needs.
            Create(fullFilePathName, fileMode, placementType);
            SetPatchSize(dataAreaPatchSize);
        }

        // The file is laid out by Initialize(rawCycleData), from the first cycle.
        public void Initialize()
        {
        }

        //Not supported
        public void WriteDomainSetup(string jsonDomain, string ndeVersion = null) { }

        //Not supported
        public byte[] ReadLawFile(uint groupId) => null;

        //Not supported
        public void WriteLawFile(uint groupId, byte[] buffer) { }

        //Not supported
        public byte[] ReadCustomOverlayFile() => null;

        //Not supported
        public string ReadCustomOverlayFileName() => null;

        //Not supported
        public void WriteCustomOverlay(byte[] buffer, string customOverlayFileName) { }

        //Not supported
        public bool ReadHistoricalHeadTail(out long head, out long tail)
        {
            head = 0;
            tail = 0;
            return false;
        }

        #endregion

        #region Internal Methods

        private void Close()
        {
            CloseH5File();
            ResetToDefault();
        }

        private void ResetToDefault()
        {
            // new IntPtr() is zero, so the handle checks in Save and CloseH5File skip native calls
            // until a new Create or Open.
            StreamMode = RawCycleStreamMode.ReadWrite;
            Name = string.Empty;

            _h5File = new IntPtr();
            _h5DataDescriptorBuilder = new IntPtr();
            _isInitialized = false;

            _isOpenForWriting = false;
            _isOpenForReading = false;

            _rawCycleData = null;
        }

        private IReadOnlyList<Position> CreatePositionsRaster(int scanAxisCellCount, int indexAxisCellCount)
        {
            // The scan index is the outer loop, so a 2 by 3 raster gives (0,0), (0,1), (0,2),
            // (1,0), (1,1), (1,2).
            List<Position> result = new List<Position>(scanAxisCellCount * indexAxisCellCount);

            for (int x = 0; x < scanAxisCellCount; x++)
            {
                for (int y = 0; y < indexAxisCellCount; y++)
                {
                    result.Add(new Position(x, y));
                }
            }

            return result;
        }

        private IReadOnlyList<Position> CreatePositionsOneLineScan(int scanAxisCellCount)
        {
            List<Position> result = new List<Position>(scanAxisCellCount);

            for (int x = 0; x < scanAxisCellCount; x++)
            {
                result.Add(new Position(x));
            }

            return result;
        }

        private void InitializeCacheRawCycleData(IRawCycleDescriptor descriptor)
        {
            _rawCycleData = new RawCycleDataImpl();
            _rawCycleData.PreAllocateMemory(descriptor);
        }

        private Position GetPositionWithWrapAround()
        {
            // When the tracker's next scan index reaches the capacity, the tracker is reset and
            // asked again, so writing continues from the reset position.
            var result = _nextPositionTracker.NextPositionToWrite();

            if (result.Index[0] >= _nextPositionTracker.Capacity)
            {
                _nextPositionTracker.ResetPosition();
                result = _nextPositionTracker.NextPositionToWrite();
            }

            return result;
        }

        private unsafe void WriteAScans(long scanCell, long indexCell, IRawCycleData rawCycleData)
        {
            for (int i = 0; i < rawCycleData.AscanAmplitude16.AdjacentsMemoryZones.Count; ++i)
            {
                var ascanData = rawCycleData.AscanAmplitude16.AdjacentsMemoryZones[i].Memory;

                // Taking &ascanData[0] throws IndexOutOfRangeException if a zone's memory array is
                // empty.
                fixed (short* ascanDataPtr = &ascanData[0])
                {
                    // GroupCount is 1, so each zone is written once, with configId 0.
                    for (int configId = 0; configId < GroupCount; configId++)
                    {
                        Hdf5Ultrasound.WriteAScanAt(_h5File, configId, scanCell, indexCell, ascanDataPtr);
                    }
                }
            }
        }

        private unsafe void WriteCScans(long scanCell, long indexCell, IRawCycleData rawCycleData)
        {
            for (int i = 0; i < rawCycleData.CscanData.AdjacentsMemoryZones.Count; ++i)
            {
                var cscanData = rawCycleData.CscanData.AdjacentsMemoryZones[i].Memory;

                fixed (RawCScan* ascanMetadataPtr = &cscanData[0])
                {
                    Hdf5Ultrasound.WriteCScanAt(_h5File, scanCell, indexCell, ascanMetadataPtr, cscanData.Length);
                }
            }
        }
        
        private unsafe void WriteSingleCScans(long scanCell, long indexCell, IRawCycleData rawCycleData, int contextId)
        {
            var cscanData = rawCycleData.CscanData.DiscreteMemoryZones[contextId].Memory;

            fixed (RawCScan* ascanMetadataPtr = &cscanData[0])
            {
                Hdf5Ultrasound.WriteCScanAt(_h5File, scanCell, indexCell, ascanMetadataPtr, cscanData.Length);
            }
        }

        private unsafe void WriteSingleAScans(long scanCell, long indexCell, IRawCycleData rawCycleData, int contextId)
        {
            short[] ascanData = rawCycleData.AscanAmplitude16.DiscreteMemoryZones[contextId].Memory;

            fixed (short* ascanDataPtr = &ascanData[0])
            {
                for (int configId = 0; configId < GroupCount; configId++)
                {
                    Hdf5Ultrasound.WriteAScanAt(_h5File, configId, scanCell, indexCell, ascanDataPtr);
                }
            }
        }

        private unsafe bool ReadAScans(long scanCell, long indexCell, IRawCycleData rawCycleData)
        {
            for (int i = 0; i < rawCycleData.AscanAmplitude16.AdjacentsMemoryZones.Count; ++i)
            {
                var ascanData = rawCycleData.AscanAmplitude16.AdjacentsMemoryZones[i].Memory;

                fixed (short* ascanDataPtr = &ascanData[0])
                {
                    // Returns false on the first failing zone. ReadAt then reports the position as
                    // inside but unused.
                    if (!Hdf5Ultrasound.ReadAScanAt(_h5File, scanCell, indexCell, ascanDataPtr, ascanData.Length))
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        private unsafe bool ReadCScans(long scanCell, long indexCell, IRawCycleData rawCycleData)
        {
            for (int i = 0; i < rawCycleData.CscanData.AdjacentsMemoryZones.Count; ++i)
            {
                var cscanData = rawCycleData.CscanData.AdjacentsMemoryZones[i].Memory;

                fixed (RawCScan* cscanDataPtr = &cscanData[0])
                {
                    if (!Hdf5Ultrasound.ReadCScanAt(_h5File, scanCell, indexCell, cscanDataPtr, cscanData.Length))
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Ensure this class instance is ready for big type operations.
        /// </summary>
        /// <exception cref="Exception"></exception>
        private void RequireOpened()
        {
            // Either the reading flag or the writing flag satisfies this check, so it does not
            // require the file to be initialized.
            if (!IsOpen)
            {
                throw new Exception(@"File is closed and was expected to be opened.");
            }
        }

        private void RequireOpenForWriting()
        {
            // Both conditions are needed: Create sets the writing flag, and only Initialize sets
            // _isInitialized.
            if (!_isInitialized || !_isOpenForWriting)
            {
                throw new InvalidOperationException("File must be opened for writing and initialized before any write.");
            }
        }

        #endregion
    }
}
