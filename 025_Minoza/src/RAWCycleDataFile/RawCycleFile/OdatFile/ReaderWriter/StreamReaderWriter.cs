using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Minoza.DataComponent;
using Minoza.DataComponent.RawData;
using Minoza.DataLayerToolbox.RAWCycleData.File;
using Minoza.Foundation.ExtensibleFile;
using Minoza.RAWCycleDataFile.Diagnostic;
using Minoza.RAWCycleDataFile.Extension;
using Minoza.RAWCycleDataFile.InternalInterface;
using Minoza.RAWCycleDataFile.RawCycleFile.OdatFile.Format.V1;
using Minoza.RAWCycleDataFile.RawCycleFile.OdatFile.ReaderWriter.Positioning;

namespace Minoza.RAWCycleDataFile.RawCycleFile.OdatFile.ReaderWriter
{
    /// <summary>
    /// Reads and writes the cycles of an .odat file. Three sections are used: the descriptor
    /// section (one descriptor per configuration, keyed by its stopping acquisition id), the data
    /// section (a custom header, then one record per cycle) and, for positional placements, the
    /// position section kept by EncoderPositioning. Historical placement keeps the records in a
    /// ring of fixed-size slots (HistoricalPositioning). Descriptors, positions and the data
    /// header are written when the stream is closed.
    /// </summary>
    internal sealed class StreamReaderWriter : IHistoricalReader, IHistoricalStreamWriter, IPositionalStreamWriter, IStreamPositionsAccessor
    {
        private readonly StreamAllocator _allocator;
        private readonly bool _isReadOnly;
        private readonly DescriptorMemoryAllocator _descriptorAllocator = new DescriptorMemoryAllocator();
        private readonly OrderedDictionary<uint, CachedValues.DataStreamSizeInfo> _sizeInfos = new OrderedDictionary<uint, CachedValues.DataStreamSizeInfo>();
        private ReaderOrWriterSection<DescriptorSectionCustomHeader> _descriptorSection;
        private ReaderOrWriterSection<DataSectionCustomHeader> _dataSection;
        private StreamPositioning _positioning;
        private CachedValues.DataStreamSizeInfo _lastKnownSizeInfo;
        private PositionExtrema _requestedPatchSize;
        private InterDataCustomHeader _interDataCustomHeader;

        public RawCycleDataPlacementType PlacementType { get; }

        /// <summary>
        /// With placement NotSet (a file with no data section) no section is opened: the stream is
        /// empty and cannot be written.
        /// </summary>
        public StreamReaderWriter(StreamAllocator allocator, RawCycleDataPlacementType placementType)
        {
            _allocator = allocator ?? throw new ArgumentNullException(nameof(allocator));
            PlacementType = placementType;
            _isReadOnly = allocator.OpenMode != RawCycleStreamMode.ReadWrite;
            if (placementType == RawCycleDataPlacementType.Unknown)
                return;

            // The descriptors are read first: they set the data mask the data section is read with.
            _descriptorSection = new ReaderOrWriterSection<DescriptorSectionCustomHeader>(
                allocator.SectionAllocator, DescriptorSection.Guid, DescriptorSection.Version, allocator.DescriptorSection, "DescriptorSection", _isReadOnly);
            if (_descriptorSection.SectionWasCreated)
                BinarySerializer.DataToSave = allocator.DataToSave;
            else
                ReadDescriptors();

            _dataSection = new ReaderOrWriterSection<DataSectionCustomHeader>(
                allocator.SectionAllocator, DataSection.Guid, DataSection.Version, allocator.DataSection, "DataSection", _isReadOnly);
            if (_dataSection.SectionWasCreated)
            {
                // Records start right after the header; the header is written again on close.
                _dataSection.CustomHeader = new DataSectionCustomHeader();
                BinarySerializer.WriteDataCustomHeader(_dataSection.Writer, ref _dataSection.CustomHeader);
                _dataSection.UpdateMaxPosition();
            }
            else
            {
                _dataSection.MoveCursorTo(0);
                BinarySerializer.ReadDataCustomHeader(_dataSection.Reader, ref _dataSection.CustomHeader);
                // New records of a reopened file go after the ones already there.
                if (!_isReadOnly)
                    _dataSection.MaxPositionReached = _dataSection.Reader.Seek(0, SeekOrigin.End);
            }

            _positioning = placementType == RawCycleDataPlacementType.Historical
                ? new HistoricalPositioning(_dataSection)
                : new EncoderPositioning(_dataSection, allocator, _isReadOnly);
        }

        /// <summary>
        /// The patch applied once the cycle size is known; until then the one requested.
        /// </summary>
        public PositionExtrema PatchSize
        {
            get
            {
                if (_positioning != null && _positioning.IsInitialized())
                    return _positioning.GetPatchSize();
                return _requestedPatchSize ?? new PositionExtrema();
            }
            set
            {
                _requestedPatchSize = value?.Clone();
                if (_lastKnownSizeInfo != null && !_isReadOnly)
                    ApplyPatchSize();
            }
        }

        /// <summary>
        /// The data section, for a checksum over its bytes; null without one.
        /// </summary>
        public ISectionReader DataSectionReader => _dataSection?.Reader;

        #region Writing

        /// <summary>
        /// Learns the layout of the cycles to come from one of them, then sizes the patch.
        /// </summary>
        public void Initialize(IRawCycleData rawCycleData)
        {
            RequireWritable();
            _lastKnownSizeInfo = SizeInfoFor(rawCycleData);
            ApplyPatchSize();
        }

        public PositionStatus WriteAt(Position position, IRawCycleData rawCycleData)
        {
            RequireWritable();
            var sizeInfo = SizeInfoFor(rawCycleData);
            if (_positioning.PositionIsOutOfPatch(position))
                return PositionStatus.OutsidePatch;

            var status = _positioning.TryGetOrAddPositon(position, sizeInfo, out long positionInBytes);
            if (status != PositionStatus.PositionInUse && status != PositionStatus.PositionInsideButUnused)
                return status;

            WriteRecord(positionInBytes, rawCycleData, sizeInfo);
            return PositionStatus.PositionInUse;
        }

        /// <summary>
        /// Appends a cycle at the next position; once the ring is full the oldest record is
        /// overwritten.
        /// </summary>
        public bool Write(IRawCycleData rawCycleData)
        {
            RequireWritable();
            var sizeInfo = SizeInfoFor(rawCycleData);
            var position = _positioning.NextPositionToWriteForWrapAroundFile();
            var status = _positioning.TryGetOrAddPositon(position, sizeInfo, out long positionInBytes);
            if (status != PositionStatus.PositionInUse && status != PositionStatus.PositionInsideButUnused)
                return false;

            WriteRecord(positionInBytes, rawCycleData, sizeInfo);
            return true;
        }

        /// <summary>
        /// Replaces the raw C-scans of a cycle already written, leaving the rest of its record.
        /// </summary>
        public PositionStatus WriteRawCscanAt(Position position, IRawCycleData rawCycleData)
        {
            RequireWritable();
            var sizeInfo = SizeInfoFor(rawCycleData);
            var status = _positioning.TryGetPositon(position, sizeInfo, out long positionInBytes);
            if (status != PositionStatus.PositionInUse)
                return status;

            _dataSection.MoveCursorTo(positionInBytes);
            BinarySerializer.SerializeOnlyRawCscan(_dataSection.Writer, rawCycleData, sizeInfo.RawCycleSizeInfo, ref _interDataCustomHeader);
            _dataSection.UpdateMaxPosition();
            return PositionStatus.PositionInUse;
        }

        /// <summary>
        /// Forgets every cycle written; the descriptors stay.
        /// </summary>
        public void Clear()
        {
            if (_dataSection == null || _isReadOnly)
                return;
            _positioning.Clear();
            _dataSection.Clear(ClearPositionBehaviorEnum.MoveAfterCustomHeader);
            _dataSection.WrittenCount = 0;
        }

        private void WriteRecord(long positionInBytes, IRawCycleData rawCycleData, CachedValues.DataStreamSizeInfo sizeInfo)
        {
            if (DeveloperSettingsFile.Current.ValidateRawCycleDataOnWrite)
                new RawCycleDataConsistencyValidator().Validate(rawCycleData);

            _dataSection.MoveCursorTo(positionInBytes);
            BinarySerializer.SerializeRawCycleData(_dataSection.Writer, rawCycleData, sizeInfo.RawCycleSizeInfo, ref _interDataCustomHeader);
            _dataSection.UpdateMaxPosition();
            _dataSection.WrittenCount++;
        }

        /// <summary>
        /// The size info of the cycle's configuration, added the first time it is met.
        /// </summary>
        private CachedValues.DataStreamSizeInfo SizeInfoFor(IRawCycleData rawCycleData)
        {
            if (rawCycleData == null)
                throw new ArgumentNullException(nameof(rawCycleData));
            uint key = rawCycleData.Descriptor.ConfigId.StoppingAcquisition;
            if (!_sizeInfos.TryGetValue(key, out var sizeInfo))
            {
                sizeInfo = new CachedValues.DataStreamSizeInfo(rawCycleData, false);
                _sizeInfos.Add(key, sizeInfo);
            }
            return sizeInfo;
        }

        /// <summary>
        /// Fits the requested patch to the records the data section holds. When it does not fit
        /// as asked, the capacity callback hears the patch used instead.
        /// </summary>
        private void ApplyPatchSize()
        {
            long rawCycleMaxCount = BinarySerializer.RawCycleQuantity(_dataSection.Header.SectionCapacity, _lastKnownSizeInfo.RawCycleTotalSizeInBytesOnFile, false);
            var descriptor = _lastKnownSizeInfo.Descriptor;
            long contextCount = descriptor.AscanDescriptors.TotalCount + descriptor.TfmColumnDescriptor.TotalCount;

            var requested = _requestedPatchSize != null && _requestedPatchSize.IsInitialized()
                ? _requestedPatchSize
                : new PositionExtrema(new Position(0), new Position(Math.Max(rawCycleMaxCount - 1, 0)));
            _positioning.GetSuggestedSize(requested, Math.Max(contextCount, 1), rawCycleMaxCount, out Position suggestedMin, out Position suggestedMax);
            var suggested = new PositionExtrema(suggestedMin, suggestedMax);

            _dataSection.CustomHeader.Axis0ReservedCountInFile = suggested.PositionsCount();
            _positioning.SetPatchSize(suggested);

            if (suggested.PositionsCount() != requested.PositionsCount())
                _allocator.CapacityChangedCallback?.Capacitychanged(suggestedMin, suggestedMax);
        }

        private void RequireWritable()
        {
            if (_isReadOnly)
                throw new InvalidOperationException("The data stream is read only.");
            if (_dataSection == null)
                throw new InvalidOperationException("The data stream has no placement type; it cannot be written.");
        }

        #endregion

        #region Reading

        public PositionStatus ReadAt(Position position, out RawCycleDataImpl rawCycleData)
        {
            rawCycleData = null;
            if (_positioning == null || _lastKnownSizeInfo == null)
                return PositionStatus.PositionInsideButUnused;

            var status = _positioning.TryGetPositon(position, _lastKnownSizeInfo, out long positionInBytes);
            if (status != PositionStatus.PositionInUse)
                return status;

            // The record's header names the descriptor its layout follows.
            var recordHeader = new InterDataCustomHeader();
            _dataSection.MoveCursorTo(positionInBytes);
            _dataSection.Reader.Read(ref recordHeader);
            if (!_sizeInfos.TryGetValue(recordHeader.StoppingId, out var sizeInfo))
                throw new InvalidDataException($"No descriptor for configuration {recordHeader.StoppingId} of the cycle at {position}");

            var data = new RawCycleDataImpl(sizeInfo.Descriptor);
            _dataSection.MoveCursorTo(positionInBytes);
            BinarySerializer.DeserializeRawCycleData(_dataSection.Header, _dataSection.Reader, data, ref _interDataCustomHeader);

            if (DeveloperSettingsFile.Current.ValidateRawCycleDataOnRead)
                new RawCycleDataConsistencyValidator().Validate(data);

            rawCycleData = data;
            return PositionStatus.PositionInUse;
        }

        private void ReadDescriptors()
        {
            _descriptorSection.MoveCursorTo(0);
            BinarySerializer.DeserializeDescriptors(_descriptorSection.Header, _descriptorSection.Reader, _descriptorAllocator, ref _descriptorSection.CustomHeader, _sizeInfos);
            foreach (var key in _sizeInfos.Keys)
                _lastKnownSizeInfo = _sizeInfos[key];
        }

        public IReadOnlyList<IRawCycleDescriptor> GetDescriptors()
        {
            return _sizeInfos.Keys.Select(key => (IRawCycleDescriptor)_sizeInfos[key].Descriptor).ToList();
        }

        public long DescriptorCurrentCountInFile => _sizeInfos.Count;

        public long RawCycleTotalCountWrittenInFile => _positioning?.TotalcountForWrapAroundFile() ?? 0;

        public long RawCycleCurrentCountInFile => PositionCountInFile;

        public long CurrentPositionIndex => _positioning?.CurrentPositionIndex() ?? 0;

        #endregion

        #region Positions

        public IReadOnlyList<Position> GetPositions()
        {
            return _positioning?.GetPositions() ?? new List<Position>();
        }

        public PositionDimension Dimension()
        {
            return _positioning?.Dimension ?? PositionDimension.Empty;
        }

        public bool StreamContainsPosition(Position position)
        {
            return _positioning != null && _positioning.GetPositionStatus(position, out _) == PositionStatus.PositionInUse;
        }

        public long PositionCountInFile => _positioning?.PositionCurrentCountInFile() ?? 0;

        public bool PositionIsOutOfPatch(Position position)
        {
            return _positioning?.PositionIsOutOfPatch(position) ?? true;
        }

        public Position GetFirstPosition()
        {
            return _positioning?.GetFirstPosition() ?? new Position(0);
        }

        public Position GetLastPosition()
        {
            return _positioning?.GetLastPosition() ?? new Position(0);
        }

        public ICollection<Position> GetAllPositionsInNaturalOrder()
        {
            return _positioning?.GetAllPositionsInNaturalOrder() ?? new List<Position>();
        }

        #endregion

        /// <summary>
        /// Writes the descriptors, the positions and the data header of a writable stream, then
        /// releases the sections.
        /// </summary>
        public void Close()
        {
            if (_dataSection == null)
                return;

            if (!_isReadOnly)
            {
                _descriptorSection.Clear(ClearPositionBehaviorEnum.StayAtPositionZero);
                BinarySerializer.SerializeDescriptors(_descriptorSection.Writer, _sizeInfos.Keys.Select(key => _sizeInfos[key]).ToList());
                _descriptorSection.UpdateMaxPosition();

                _positioning.WritePositions();

                _dataSection.CustomHeader.DataInfoMask = (ulong)_positioning.DataSectionCustomHeaderFlags();
                _dataSection.CustomHeader.TotalCount = _positioning.TotalcountForWrapAroundFile();
                _dataSection.CustomHeader.Axis0WrittenCountInFile = _positioning.PositionCurrentCountInFile();
                _dataSection.CustomHeader.NextPositionIndex = (_positioning as HistoricalPositioning)?.HeadEmplacementInFile ?? 0;
                _dataSection.MoveCursorTo(0);
                BinarySerializer.WriteDataCustomHeader(_dataSection.Writer, ref _dataSection.CustomHeader);
            }

            _positioning.Dispose();
            _descriptorSection.Dispose();
            _dataSection.Dispose();
            _positioning = null;
            _descriptorSection = null;
            _dataSection = null;
        }

        public void Dispose()
        {
            Close();
        }
    }
}
