/*
 * Stores raw cycle data in a sectioned container file where each section is found by a GUID.
 * Preview, business and model setup sections are read and written whole as byte arrays. The data
 * section goes through a StreamReaderWriter that is built on first use from the shared
 * StreamAllocator, using the placement type fixed by Create or worked out from which sections
 * exist. The first write after opening, clearing or changing the patch size passes the incoming
 * record to the reader-writer as a template. Saving, discarding and disposing drop the
 * reader-writer before the container itself is saved or closed.
 */
using Minoza.DataComponent;
using Minoza.DataLayerToolbox.RAWCycleData.File;
using Minoza.Foundation.ExtensibleFile;
using Minoza.Foundation.ExtensibleFile.Headers;
using Minoza.RAWCycleDataFile.Extension;
using Minoza.RAWCycleDataFile.InternalInterface;
using Minoza.RAWCycleDataFile.RawCycleFile.OdatFile.Format.V1;
using Minoza.RAWCycleDataFile.RawCycleFile.OdatFile.ReaderWriter;
using System;
using System.Collections.Generic;
using System.IO;
using ExtensibleFile = Minoza.Foundation.ExtensibleFile.ExtensibleFile;
using Group = Minoza.DataComponent.RawData.Group;
using RawCycleStream = Minoza.DataComponent.RawCycleStream;
using IRawCycleData = Minoza.DataComponent.RawData.IRawCycleData;
using IRawCycleDescriptor = Minoza.DataComponent.RawData.IRawCycleDescriptor;
using Version = Minoza.Foundation.ExtensibleFile.Version;

namespace Minoza.RAWCycleDataFile.RawCycleFile.OdatFile
{
	public sealed class OdatFile : IRawCycleFile, IDisposable
	{
		/// <summary>
		/// 1 MiB (1,048,576 bytes), reserved for a new setup or preview section;
		/// CreateSectionIfNeeded raises it to the buffer length when the buffer is larger.
		/// </summary>
		private const long DefaultStorageSize = 1024 * 1024;
		/// <summary>
		/// Lower bound for the section writer buffer; WriteAllBytes uses this or the data length,
		/// whichever is larger.
		/// </summary>
		private const int ReadWriteStreamBufferSizeDefault = 65535;

		private string _path;
		private readonly ExtensibleFile _file;
		/// <summary>
		/// Null until a data operation needs it; CloseAndResetMembers sets it back to null so the
		/// next access rebuilds it.
		/// </summary>
		private StreamReaderWriter _dataSection;
		private readonly StreamAllocator _streamAllocator;
		/// <summary>
		/// Set to true by the constructor; it decides whether closing and disposing also close the
		/// container.
		/// </summary>
		private readonly bool _ownsExtensibleFile;
		/// <summary>
		/// Tracks whether the reader-writer has received its template record. Create, Open, Clear,
		/// SetPatchSize, Initialize and closing all reset it.
		/// </summary>
		private bool _isInitializedForWriting;
		/// <summary>
		/// Holds the placement passed to Create; Open sets it to null so the placement is worked
		/// out from the file's sections instead.
		/// </summary>
		private RawCycleDataPlacementType? _placementTypeForCreatedFile;
		private FileMode _fileMode;

		public event EventHandler FileInitialized;
		public event Action UseCacheChanged;

		public string FileMXUVersion => RawCycleFileVersion.UnknownVersion;
		public string FileOriginalMXUVersion => RawCycleFileVersion.UnknownVersion;
		public string FileFormatVersion => FileVersion.ToString();

		public FileMode FileMode => _fileMode;

		public RawCycleStreamMode StreamMode => GetStreamMode();

		public RawCycleDataPlacementType DataPlacement => GetPlacementType();

		public IMemoryCubeAccessor GetMemoryCubeAccessor() => null;

		public RawCycleDataFileType FileType => RawCycleDataFileType.ODAT;

		public string Name => _file?.Path ?? "";

		/// <summary>
		/// Caching is not available: the getter returns false and the setter discards its value.
		/// </summary>
		public bool UseCache
		{
			get { return false; }
			set { }
		}

		/// <summary>
		/// Can only be set while the container is closed, because RequireClosed throws otherwise;
		/// the value is kept in the allocator for the next Create.
		/// </summary>
		public long DataSectionRequestedSizeInBytes
		{
			get { return _streamAllocator.DataSection.RequestedSizeInBytes; }
			set
			{
				RequireClosed();
				_streamAllocator.DataSection.RequestedSizeInBytes = value;
			}
		}

		public ISectionAllocator SectionAllocator => _streamAllocator.SectionAllocator;

		public bool IsOpen => (StreamMode == RawCycleStreamMode.ReadOnly) || (StreamMode == RawCycleStreamMode.ReadWrite);

		public string FilePath => _path;

		/// <summary>
		/// The container is a user-data file with SHA-2 checksums, and the section allocator is
		/// built on that same container.
		/// </summary>
		public OdatFile()
		{
			_path = "";
			_file = new ExtensibleFile(ExtensibleFile.ExtensibleFileType.UserData, ChecksumType.Sha2);
			_ownsExtensibleFile = true;
			_isInitializedForWriting = false;
			_streamAllocator = new StreamAllocator();
			_streamAllocator.SectionAllocator = new SectionAllocator(_file);
			_placementTypeForCreatedFile = null;
		}

		/// <summary>
		/// Opens the path for writing and records the placement, so later data access uses this
		/// placement instead of inspecting sections. The patch size is applied only after opening,
		/// because SetPatchSize requires an open, writable file.
		/// </summary>
		public void Create(string fullFilePathName, FileMode fileMode, RawCycleDataPlacementType placementType, RawCycleStream.Size dataAreaPatchSize,  string notUsedNdeVersion = null)
		{
			_path = fullFilePathName;
			_fileMode = fileMode;
			_file.Open(fullFilePathName, fileMode);

			_streamAllocator.OpenMode = RawCycleStreamMode.ReadWrite;
			_placementTypeForCreatedFile = placementType;
			_isInitializedForWriting = false;

			if(dataAreaPatchSize.TotalCount() > 0)
				SetPatchSize(dataAreaPatchSize);
		}

		/// <summary>
		/// Read-only and read-write opens pass different arguments to the container, and any other
		/// mode throws. The method returns true whenever it does not throw.
		/// </summary>
		public bool Open(string fullFilePathName, RawCycleStreamMode mode, FileMode fileMode, bool deleteFileOnClose, FileShare fileShare = FileShare.None)
		{
			_path = fullFilePathName;
			_fileMode = fileMode;

			if(mode == RawCycleStreamMode.ReadOnly)
				_file.Open(fullFilePathName, fileMode, deleteFileOnClose: deleteFileOnClose, fileShare: fileShare);
			else if(mode == RawCycleStreamMode.ReadWrite)
				_file.Open(fullFilePathName, fileMode, -1L, false, deleteFileOnClose, fileShare);
			else
				throw new Exception($"Invalid mode {mode}");

			_streamAllocator.OpenMode = mode;
			_placementTypeForCreatedFile = null;
			_isInitializedForWriting = false;

			return true;
		}

		/// <summary>
		/// Save throws when the file is not open for writing, so a read-only file must be closed
		/// through DiscardAndClose or Dispose. The version argument is not passed on.
		/// </summary>
		public void SaveAndClose(string ndeVersion = null)
		{
			Save(null);
			if(_ownsExtensibleFile)
				_file?.Close();
		}

		public void Save(string ndeVersion = null)
		{
			RequireOpened();
			RequireWritable();

			// Closes and drops the data reader-writer before the container saves; any later data
			// call reopens it lazily.
			CloseAndResetMembers();
			_file?.Save();
		}

		/// <summary>
		/// Does not check whether the file is open. If no data section has been touched yet, only
		/// the template flag is reset.
		/// </summary>
		public void Clear()
		{
			_dataSection?.Clear();
			_isInitializedForWriting = false;
		}

		public bool IsVersionSupported(string filePath) => true;

		public void DiscardAndClose()
		{
			CloseAndResetMembers();
			if(_ownsExtensibleFile)
				_file?.DiscardPendingChangesAndClose();
		}

		public void Dispose()
		{
			CloseAndResetMembers();
			if(_ownsExtensibleFile)
				_file?.Dispose();
		}

		#region Sections

		public bool HasPreviewSection()
		{
			RequireOpened();
			return _file.SectionExists(DataFileDefinition.PreviewSection.Guid);
		}

		public bool HasBusinessSetupSection()
		{
			RequireOpened();
			return _file.SectionExists(DataFileDefinition.BusinessSection.Guid);
		}

		public bool HasModelSetupSection()
		{
			RequireOpened();
			return _file.SectionExists(DataFileDefinition.ModelSection.Guid);
		}

		public bool HasDescriptorSection()
		{
			RequireOpened();
			return _file.SectionExists(DataFileDefinition.DescriptorSection.Guid);
		}

		public bool HasDataSection()
		{
			RequireOpened();
			return _file.SectionExists(DataFileDefinition.DataSection.Guid);
		}

		public bool HasPositionSection()
		{
			RequireOpened();
			return _file.SectionExists(DataFileDefinition.PositionSection.Guid);
		}

		public byte[] ReadPreview(ref Version version)
		{
			RequireOpened();
			return ReadAllBytes(DataFileDefinition.PreviewSection.Guid, ref version);
		}

		/// <summary>
		/// Creates the section with the preview definition's own version rather than the version
		/// argument, whereas the business and model writers pass the caller's version.
		/// </summary>
		public void WritePreview(byte[] buffer, Version version)
		{
			RequireOpened();
			RequireWritable();
			const long requested = DefaultStorageSize;
			CreateSectionIfNeeded(DataFileDefinition.PreviewSection.Guid, DataFileDefinition.PreviewSection.Version, requested, buffer.Length);
			WriteAllBytes(DataFileDefinition.PreviewSection.Guid, buffer);
		}

		public byte[] ReadBusinessSetup(ref Version version)
		{
			RequireOpened();
			return ReadAllBytes(DataFileDefinition.BusinessSection.Guid, ref version);
		}

		public void WriteBusinessSetup(byte[] buffer, Version version)
		{
			RequireOpened();
			RequireWritable();
			const long requested = DefaultStorageSize;
			CreateSectionIfNeeded(DataFileDefinition.BusinessSection.Guid, version, requested, buffer.Length);
			WriteAllBytes(DataFileDefinition.BusinessSection.Guid, buffer);
		}

		public byte[] ReadModelSetup(ref Version version)
		{
			RequireOpened();
			return ReadAllBytes(DataFileDefinition.ModelSection.Guid, ref version);
		}

		//Not supported
		public void WriteDomainSetup(string jsonDomain, string ndeVersion = null) { }

		//Not supported
		public byte[] ReadLawFile(uint groupId)
		{
			return null;
		}

		//Not supported
		public void WriteLawFile(uint groupId, byte[] buffer) { }

		//Not supported
		public void WriteCustomOverlay(byte[] buffer, string customOverlayFileName) { }

		//Not supported
		public byte[] ReadCustomOverlayFile()
		{
			return null;
		}

		//Not supported
		public string ReadCustomOverlayFileName() => null;

		//Not supported
		public string ReadDomainSetup() => null;

		//Not supported
		public bool ReadHistoricalHeadTail(out long head, out long tail)
		{
			head = 0; tail = 0;
			return false;
		}

		public void WriteModelSetup(byte[] buffer, Version version)
		{
			RequireOpened();
			RequireWritable();
			const long requested = DefaultStorageSize;
			CreateSectionIfNeeded(DataFileDefinition.ModelSection.Guid, version, requested, buffer.Length);
			WriteAllBytes(DataFileDefinition.ModelSection.Guid, buffer);
		}

		#endregion

		#region Data section

		/// <summary>
		/// Like the other data accessors, this builds the reader-writer on first use, so it works
		/// right after Open without any setup.
		/// </summary>
		public Position GetPositionMin()
		{
			RequireOpened();
			CreateDataSectionIfNeeded();

			return _dataSection.GetFirstPosition();
		}

		public Position GetPositionMax()
		{
			RequireOpened();
			CreateDataSectionIfNeeded();

			return _dataSection.GetLastPosition();
		}

		public IReadOnlyList<Position> GetAllPositions()
		{
			RequireOpened();
			CreateDataSectionIfNeeded();

			return _dataSection.GetPositions();
		}

		public PositionStatus ReadAt(Position position, out IRawCycleData rawCycleData)
		{
			RequireOpened();
			CreateDataSectionIfNeeded();

			PositionStatus status = _dataSection.ReadAt(position, out RawCycleDataImpl data);
			rawCycleData = data;
			return status;
		}

		public void Initialize()
		{
		}

		/// <summary>
		/// Forces the template to be replaced by this record even if one was set before, then
		/// raises FileInitialized.
		/// </summary>
		public void Initialize(IRawCycleData rawCycleData, IReadOnlyList<Group> groupsList, Func<int, IReadOnlyList<int>> getPositionBeamScanOffsetByGroup)
		{
			RequireOpened();
			RequireWritable();
			CreateDataSectionIfNeeded();

			_isInitializedForWriting = false;
			InitializeForWritingIfNeeded(rawCycleData);
			FileInitialized?.Invoke(this, EventArgs.Empty);
		}

		/// <summary>
		/// Only allowed for historical placement, and the check runs before the reader-writer
		/// exists. GetPlacementType then falls back to the created placement, or to the default
		/// enum value after a plain Open.
		/// </summary>
		public bool WriteNext(IRawCycleData rawCycleData)
		{
			RequireOpened();
			RequireWritable();
			RequirePlacementTypeIsHistorical();
			CreateDataSectionIfNeeded();
			InitializeForWritingIfNeeded(rawCycleData);

			return _dataSection.Write(rawCycleData);
		}

		public PositionStatus WriteAt(Position position, IRawCycleData rawCycleData)
		{
			RequireOpened();
			RequireWritable();
			CreateDataSectionIfNeeded();
			InitializeForWritingIfNeeded(rawCycleData);

			return _dataSection.WriteAt(position, rawCycleData);
		}

		//Not supported
		public bool ReadFiringContextAt(Position position, out short firingContext)
		{
			firingContext = 0;
			return false;
		}

		/// <summary>
		/// Unlike WriteAt, this does not set a template record first.
		/// </summary>
		public PositionStatus OverwriteRawCscanAt(Position position, IRawCycleData rawCycleData)
		{
			RequireOpened();
			RequireWritable();
			CreateDataSectionIfNeeded();

			return _dataSection.WriteRawCscanAt(position, rawCycleData);
		}

		/// <summary>
		/// Turns a count into an inclusive index range: a one-dimensional size of 100 becomes
		/// 0..99, and a size of 100×20 becomes (0,0)..(99,19) in position-index units. A
		/// non-positive total returns before the open and writable checks.
		/// </summary>
		public void SetPatchSize(RawCycleStream.Size capacity)
		{
			if(capacity.TotalCount() <= 0)
				return;

			RequireOpened();
			RequireWritable();

			_isInitializedForWriting = false;
			CreateDataSectionIfNeeded();

			switch(capacity.Dimension)
			{
				case PositionDimension.OneDimension:
					_dataSection.PatchSize = new PositionExtrema(new Position(0), new Position(capacity[0] - 1));
					break;
				case PositionDimension.TwoDimension:
					_dataSection.PatchSize = new PositionExtrema(new Position(0, 0, PositionUnitType.PositionIndex), new Position(capacity[0] - 1, capacity[1] - 1, PositionUnitType.PositionIndex));
					break;
				default:
					throw new NotSupportedException($"Invalid or unsupported dimension {capacity.Dimension}");
			}
		}

		/// <summary>
		/// Reverses SetPatchSize: the range (0,0)..(99,19) gives 99-0+1 = 100 and 19-0+1 = 20. The
		/// reader-writer is only created when a data section already exists, so a file with no data
		/// section returns Invalid without any side effects.
		/// </summary>
		public RawCycleStream.Size GetPatchSize()
		{
			RequireOpened();
			if(_dataSection == null)
			{
				if(HasDataSection())
					CreateDataSectionIfNeeded();
				else
					return RawCycleStream.Size.Invalid;
			}

			PositionExtrema patchSize = _dataSection.PatchSize;
			Position minPos = patchSize.MinPosition();
			Position maxPos = patchSize.MaxPosition();
			// An uninitialized range returns Invalid, even though the minimum and maximum
			// positions were already fetched above.
			if(!patchSize.IsInitialized())
				return RawCycleStream.Size.Invalid;

			long size1 = maxPos.Index[0] - minPos.Index[0] + 1;

			switch(minPos.Dimension)
			{
				case PositionDimension.OneDimension:
					return new RawCycleStream.Size(size1);
				case PositionDimension.TwoDimension:
					long size2 = maxPos.Index[1] - minPos.Index[1] + 1;
					return new RawCycleStream.Size(size1, size2);
				default:
					throw new NotSupportedException($"Invalid or unsupported dimension {minPos.Dimension}");
			}
		}

		#region Reserved

		public IReadOnlyList<IRawCycleDescriptor> GetDescriptors()
		{
			RequireOpened();
			CreateDataSectionIfNeeded();

			return _dataSection.GetDescriptors();
		}
		#endregion

		#endregion

		public uint ComputeChecksumOnData()
		{
			RequireOpened();
			CreateDataSectionIfNeeded();

			// Returns 0 when no reader exists or no CRC is produced.
			uint? value = _dataSection?.DataSectionReader?.ComputeCrcOnData();
			return value ?? 0;
		}

		/// <summary>
		/// The name, mode and placement are captured first, because DiscardAndClose resets the
		/// placement and closes the container. The requested data size can only be set while
		/// closed, and Create then reopens the same path with the new capacity.
		/// </summary>
		public void ClearAndResizeDataSection(long dataSectionNewSizeInBytes, RawCycleStream.Size capacity)
		{
			string fileName = this.Name;
			FileMode fileMode = this.FileMode;
			RawCycleDataPlacementType placement = this.DataPlacement;

			this.Clear();
			this.DiscardAndClose();

			this.DataSectionRequestedSizeInBytes = dataSectionNewSizeInBytes;
			this.Create(fileName, fileMode, placement, capacity, "");
		}

		#region	Internals

		/// <summary>
		/// Uses the live reader-writer's placement if there is one, then the placement stored by
		/// Create, and otherwise the enum's default value.
		/// </summary>
		internal RawCycleDataPlacementType GetPlacementType()
		{
			if(_dataSection != null)
				return _dataSection.PlacementType;

			return _placementTypeForCreatedFile.GetValueOrDefault();
		}

		internal IStreamPositionsAccessor GetStreamPositionsAccessor() => _dataSection;

		#endregion

		#region Stream management internals

		// Note: in this method we clear the cache data for writing, so that it can be reinitialized on next write.
		private void CloseAndResetMembers()
		{
			// Also forgets the created placement, so after a save or discard the placement is
			// worked out again from the sections.
			_dataSection?.Close();
			_dataSection = null;
			_placementTypeForCreatedFile = null;
			_isInitializedForWriting = false;
		}

		private void CreateDataSectionIfNeeded()
		{
			if(_dataSection != null)
				return;

			// The placement is fixed when the reader-writer is built; changing it later requires
			// CloseAndResetMembers.
			RawCycleDataPlacementType placementType = FindOutPlacementTypeToUseForStreamReaderWriter();
			_dataSection = new StreamReaderWriter(_streamAllocator, placementType);
		}

		private void InitializeForWritingIfNeeded(IRawCycleData rawCycleData)
		{
			if(!_isInitializedForWriting)
			{
				// Initializes shared info for all further Write() with empty data.
				_dataSection.Initialize(rawCycleData);
				_isInitializedForWriting = true;
			}
		}

		/// <summary>
		/// A null or closed container reports None, which makes IsOpen false and causes
		/// RequireWritable to throw.
		/// </summary>
		private RawCycleStreamMode GetStreamMode()
		{
			if(_file?.IsClosed ?? true)
				return RawCycleStreamMode.None;

			if(_file.IsWritable)
				return RawCycleStreamMode.ReadWrite;
			else
				return RawCycleStreamMode.ReadOnly;
		}

		/// <summary>
		/// The placement passed to Create takes priority. Otherwise there is no data section yet,
		/// which gives Unknown, or the presence of a position section gives Positional and its
		/// absence gives Historical.
		/// </summary>
		private RawCycleDataPlacementType FindOutPlacementTypeToUseForStreamReaderWriter()
		{
			RequireOpened();

			// first we try with the placement type ..
			if(_placementTypeForCreatedFile.HasValue)
				return _placementTypeForCreatedFile.Value;

			if(!HasDataSection())
				return RawCycleDataPlacementType.Unknown;

			// find out placement type
			bool isPositionSectionExist = HasPositionSection();
			if(isPositionSectionExist)
				return RawCycleDataPlacementType.Positional;
			else
				return RawCycleDataPlacementType.Historical;
		}

		private void RequireOpened()
		{
			if(_file?.IsClosed ?? true)
				throw new Exception("File is closed and was expected to be opened.");
		}

		private void RequireClosed()
		{
			// A null container counts as opened here, so this check also throws when there is no
			// container.
			if(_file?.IsOpened ?? true)
				throw new Exception("File is opened and was expected to be closed.");
		}

		private void RequireWritable()
		{
			if(StreamMode != RawCycleStreamMode.ReadWrite)
				throw new Exception("File is not writable.");
		}

		private void RequirePlacementTypeIsHistorical()
		{
			var placementType = GetPlacementType();
			if(placementType != RawCycleDataPlacementType.Historical)
				throw new Exception("Placement type is not historical.");
		}

		/// <summary>
		/// A missing section returns null and leaves the caller's version untouched; an empty
		/// section sets the version and returns an empty array without opening a reader.
		/// </summary>
		private byte[] ReadAllBytes(Guid sectionGuid, ref Version version)
		{
			SectionHeader header = _file.GetSectionHeader(sectionGuid);
			if(header == null)
				return null;

			version = header.Version;

			if(header.DataSize == 0)
				return new byte[] { };

			using(ISectionReader sr = _file.GetSectionReader(sectionGuid))
			{
				return sr.ReadAllBytes();
			}
		}

		private void WriteAllBytes(Guid sectionGuid, byte[] data)
		{
			// A 100-byte payload gets a 65,535-byte buffer, while a 200,000-byte payload gets a
			// 200,000-byte buffer.
			int resetBufferSize = Math.Max(ReadWriteStreamBufferSizeDefault, data.Length);
			using(ISectionWriter sw = _file.GetSectionWriter(sectionGuid, resetBufferSize))
			{
				// An empty payload clears the section instead of writing nothing.
				if(data.Length == 0)
				{
					sw.Clear();
					return;
				}

				sw.Write(data, 0, data.Length);
			}
		}

		/// <summary>
		/// An existing section is replaced using the payload size with grow-only resizing, so it
		/// never shrinks. A new section is given the larger of the default and the payload, for
		/// example 3 MiB for a 3 MiB payload.
		/// </summary>
		private void CreateSectionIfNeeded(Guid sectionGuid, Version version, long requested, long minimumSize)
		{
			// The json can be larger than the expected size
			requested = Math.Max(requested, minimumSize);

			if(_file.SectionExists(sectionGuid))
				_file.ReplaceSection(sectionGuid, minimumSize, version, ExtensibleFile.ResizeOption.GrowOnly);
			else
				_file.AddSection(sectionGuid, version, requested);
		}

		#endregion
	}
}
