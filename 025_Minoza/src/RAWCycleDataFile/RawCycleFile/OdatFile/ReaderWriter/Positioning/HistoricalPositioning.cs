/*
 * Treats the data section as a ring of fixed-size raw cycle records indexed along one axis. Scan
 * index i, counted from the oldest record, is stored in slot (head + i) mod capacity. Its byte
 * offset is the data section header size plus the slot number times the record size on file. Until
 * the written count reaches the capacity, new records fill slots in order and the head stays 0;
 * after that, each new record overwrites the head slot and the head moves forward. Head, capacity
 * and written count come from the data section header when the section already exists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Minoza.DataComponent;
using Minoza.RAWCycleDataFile.Extension;
using Minoza.RAWCycleDataFile.RawCycleFile.OdatFile.Format.V1;
using static Minoza.RAWCycleDataFile.RawCycleFile.OdatFile.Format.V1.CachedValues;

namespace Minoza.RAWCycleDataFile.RawCycleFile.OdatFile.ReaderWriter.Positioning
{
    internal sealed class HistoricalPositioning : StreamPositioning
    {
        private static readonly Position StartPosition = new Position(0);
        /// <summary>
        /// Slot holding scan index 0, the oldest record still in the ring.
        /// </summary>
        internal long HeadEmplacementInFile { get; private set; }
        private readonly ReaderOrWriterSection<DataSectionCustomHeader> _dataSection;

        internal long TailEmplacementInFile
        {
            // Slot after the newest record. Before wrapping it is head plus written count: head 0,
            // written 2 and capacity 4 give 2. Once wrapped, head plus capacity modulo capacity is
            // the head itself.
            get
            {
                if (HasWrappedAround())
                {
                    return ModuloCapacity(HeadEmplacementInFile + _capacity);
                }

                return ModuloCapacity(HeadEmplacementInFile + _writtenCount);
            }
        }

        private readonly HistoricalPositionTracker _nextPosition;

        private long _capacity;
        private long _writtenCount;
        private long _currentPositionIndex;

        public override RawCycleDataPlacementType PlacementType => RawCycleDataPlacementType.Historical;

        public HistoricalPositioning(ReaderOrWriterSection<DataSectionCustomHeader> dataSection)
        {
            var customHeader = dataSection.CustomHeader;
            _dataSection = dataSection;
            // For a new section the capacity is the header's Axis0WrittenCountInFile; for an
            // existing one, ReadPositions replaces it with the reserved count.
            _capacity = customHeader.Axis0WrittenCountInFile;

            if (dataSection.SectionWasCreated)
            {
                InitializePositions();
            }
            else
            {
                // The custom header must be read before ReadPositions, which takes its counts from
                // it.
                dataSection.MoveCursorTo(0);
                BinarySerializer.ReadDataCustomHeader(dataSection.Reader, ref dataSection.CustomHeader);
                ReadPositions();
            }
            // Built after the capacity is settled because PositionCapacity depends on it.
            _nextPosition = new HistoricalPositionTracker(PositionCapacity());

        }

        public override PositionDimension Dimension => PositionDimension.OneDimension;

        public override void Clear()
        {
            // The capacity is kept, so the ring restarts empty with the same size.
            InitializePositions();
            _writtenCount = 0;
            _nextPosition.ResetPosition();
        }

        public override bool IsReadOnly()
        {
            return _dataSection?.IsReadOnly ?? true;
        }

        public override Position GetFirstPosition()
        {
            return StartPosition;
        }

        public override Position GetLastPosition()
        {
            return LastPosition();
        }

        public override Position GetCurrentPosition()
        {
            return new Position(_currentPositionIndex);
        }

        public override long CurrentPositionIndex()
        {
            return _currentPositionIndex;
        }

        public override IReadOnlyList<Position> GetPositions()
        {
            return GetAllPositionsList();
        }

        public override ICollection<Position> GetAllPositionsInNaturalOrder()
        {
            return GetAllPositionsList();
        }

        public override void WritePositions()
        {
            // This method is intentionally left without implementation
        }

        public override Flags<DataSectionCustomHeader.DataInfoEnum> DataSectionCustomHeaderFlags()
        {
            return new Flags<DataSectionCustomHeader.DataInfoEnum>()
                .Set(DataSectionCustomHeader.DataInfoEnum.HistoricalFile)
                .Set(DataSectionCustomHeader.DataInfoEnum.Axis0Present);
        }

        public override PositionExtrema GetPatchSize()
        {
            // A zero capacity yields empty extrema; otherwise the patch spans 0 to capacity - 1.
            if (_capacity == 0)
            {
                return new PositionExtrema();
            }

            var firstPosition = StartPosition;
            var lastPosition = LastPossiblePosition();
            return new PositionExtrema(firstPosition, lastPosition);
        }

        public override void SetPatchSize(PositionExtrema newPatchSize)
        {
            if (newPatchSize.Dimension != PositionDimension.OneDimension)
            {
                throw new ArgumentException($"size need to be {PositionDimension.OneDimension}");
            }
            // Only the capacity changes; the written count and head are not touched.
            _capacity = newPatchSize.PositionsCount();
            _nextPosition.SetCapacity(_capacity);
        }

        public override bool PatchContainsPosition(Position position)
        {
            //Implicit casts for a one-dimensional position are acceptable
            var index = position.Index[0];
            if (index < 0)
            {
                return false;
            }
            // Only written indices count as contained. With capacity 4 and two records, index 1 is
            // contained but index 3 is not, although PositionIsOutOfPatch still treats 3 as
            // inside.
            var lastScanPosition = LastScanPosition();
            return index <= lastScanPosition;
        }

        public override bool IsInitialized()
        {
            return _capacity > 0;
        }

        public override long PositionCurrentCountInFile()
        {
            // A read-only file reports the written count stored in its header. A writable ring
            // reports at most its capacity, so capacity 4 after 6 writes gives 4.
            if (IsReadOnly())
            {
                return _dataSection.CustomHeader.Axis0WrittenCountInFile;
            }
            return Math.Min(_capacity, _writtenCount);
        }

        public override long SectionCapacity()
        {
            return _dataSection?.Header?.SectionCapacity ?? 0L;
        }

        public override long PositionCapacity()
        {
            if (IsReadOnly())
            {
                return PositionCurrentCountInFile();
            }
            return _capacity;
        }

        public override void GetSuggestedSize(PositionExtrema requestedSize, long contextCount, long rawCycleMaxCount, out Position suggestedMin, out Position suggestedMax)
        {
            suggestedMin = StartPosition;
            // The requested size and context count are ignored; the suggestion spans 0 to
            // rawCycleMaxCount - 1, floored at 0.
            var largestAxis0 = Math.Max(rawCycleMaxCount - 1, 0);
            suggestedMax = new Position(largestAxis0);
        }

        public override PositionStatus TryGetOrAddPositon(Position position, DataStreamSizeInfo lastKnownSizeInfo, out long positionInBytes)
        {
            // An index below the written count reads an existing slot; any other index writes one
            // more record, whichever index was asked for.
            var index = position.Index[0];

            if (index < _writtenCount)
            {
                return GetExistingPositon(index, lastKnownSizeInfo, out positionInBytes);
            }
            if (HasWrappedAround())
            {
                return AddPositonWithWrapAround(index, lastKnownSizeInfo, out positionInBytes);
            }
            return AddPositonWithoutWrapAround(index, lastKnownSizeInfo, out positionInBytes);
        }

        public override PositionStatus TryGetPositon(Position position, DataStreamSizeInfo lastKnownSizeInfo, out long positionInBytes)
        {
            if (position.Dimension != PositionDimension.OneDimension)
            {
                throw new ArgumentException("position must only have one dimension");
            }
            var index = position.Index[0];

            if (index < _writtenCount)
            {
                return GetExistingPositon(index, lastKnownSizeInfo, out positionInBytes);
            }
            // Nothing is written here; an unwritten index reports PositionInsideButUnused with
            // offset -1.
            positionInBytes = -1;
            return PositionStatus.PositionInsideButUnused;
        }

        public override bool PositionIsOutOfPatch(Position position)
        {
            //Implicit casts for a one-dimensional position are acceptable
            var index = position.Index[0];
            if (index < 0)
            {
                return true;
            }
            var lastScanPosition = LastPossibleScanPosition();
            return index > lastScanPosition;
        }

        public override PositionStatus GetPositionStatus(Position position, out long positionInBytes)
        {
            positionInBytes = -1;

            var index = position.Index[0];
            if (_capacity != 0)
            {
                // The index is reduced modulo capacity before it is compared with the written
                // count. With capacity 4 and two records, index 5 gives 1, which is in use.
                index = index % _capacity;
            }

            if (index >= _writtenCount)
            {
                return PositionStatus.PositionInsideButUnused;
            }
            else
            {
                return PositionStatus.PositionInUse;
            }
        }

        public override long TailEmplacementForWrapAroundFile()
        {
            return TailEmplacementInFile;
        }

        public override long TotalcountForWrapAroundFile()
        {
            return _writtenCount;
        }

        public override Position NextPositionToWriteForWrapAroundFile()
        {
            // Tracker indices only count upward here; a record's slot comes from the head, not
            // from the tracker.
            return _nextPosition.NextPositionToWrite();
        }

        public override long HeadPositionForWrapAroundFile()
        {
            return 0;
        }
        public override long TailPositionForWrapAroundFile()
        {
            return 0;
        }

        public override void Dispose()
        {
        }

        private void InitializePositions()
        {
            HeadEmplacementInFile = 0;
            _currentPositionIndex = 0;
        }

        private bool HasWrappedAround()
        {
            // Also true when both counts are 0.
            return _writtenCount >= _capacity;
        }

        private void ReadPositions()
        {
            // The written count can exceed the capacity once the ring has wrapped; the head is
            // read from NextPositionIndex only in that case.
            _writtenCount = _dataSection.CustomHeader.TotalCount;
            _capacity = _dataSection.CustomHeader.Axis0ReservedCountInFile;
            if (HasWrappedAround())
            {
                HeadEmplacementInFile = _dataSection.CustomHeader.NextPositionIndex;
            }
            else
            {
                HeadEmplacementInFile = 0;
            }
        }

        private PositionStatus GetExistingPositon(long scanAxisPosition, DataStreamSizeInfo lastKnownSizeInfo, out long positionInBytes)
        {
            // Example: with capacity 4 and head 1, scan index 2 maps to slot 3 and scan index 3
            // maps to slot 0.
            var emplacementInFile = ModuloCapacity(HeadEmplacementInFile + scanAxisPosition);
            positionInBytes = EmplacementInFileToPositionInBytes(emplacementInFile, lastKnownSizeInfo);
            return PositionStatus.PositionInUse;
        }

        private PositionStatus AddPositonWithWrapAround(long scanAxisPosition, DataStreamSizeInfo lastKnownSizeInfo, out long positionInBytes)
        {
            // The new record overwrites the oldest one in the head slot, then the head advances,
            // so with capacity 4 a head of 3 becomes 0.
            positionInBytes = EmplacementInFileToPositionInBytes(HeadEmplacementInFile, lastKnownSizeInfo);
            _writtenCount++;
            HeadEmplacementInFile = ModuloCapacity(++HeadEmplacementInFile);
            return PositionStatus.PositionInUse;
        }

        private PositionStatus AddPositonWithoutWrapAround(long scanAxisPosition, DataStreamSizeInfo lastKnownSizeInfo, out long positionInBytes)
        {
            var emplacementInFile = ModuloCapacity(HeadEmplacementInFile + scanAxisPosition);
            positionInBytes = EmplacementInFileToPositionInBytes(emplacementInFile, lastKnownSizeInfo);
            _writtenCount++;
            // The status reports that the slot was unused before this write, and the written count
            // already includes the new record.
            return PositionStatus.PositionInsideButUnused;
        }

        private static long EmplacementInFileToPositionInBytes(long emplacementInFile, DataStreamSizeInfo lastKnownSizeInfo)
        {
            // Slots follow the data section custom header: slot 2 with 100-byte records starts at
            // StaticSizeOf + 200.
            return DataSectionCustomHeader.StaticSizeOf + lastKnownSizeInfo.RawCycleSizeInfo.TotalSizeInBytesOnFile * emplacementInFile;
        }

        private long ModuloCapacity(long scanAxisPosition)
        {
            // A zero capacity maps every index to slot 0 instead of dividing by zero.
            if (_capacity == 0)
            {
                return 0;
            }
            return scanAxisPosition % _capacity;
        }

        private long LastPossibleScanPosition()
        {
            return Math.Max(_capacity - 1, 0);
        }

        private long LastScanPosition()
        {
            // Before wrapping, the last readable index is the written count - 1, floored at 0 so
            // an empty ring also reports 0. After wrapping it is capacity - 1.
            if (HasWrappedAround())
            {
                return LastPossibleScanPosition();
            }

            //If can be negative if no data exist
            return Math.Max(_writtenCount - 1, 0);
        }

        private Position LastPossiblePosition()
        {
            var defaultPosition = LastPossibleScanPosition();
            return new Position(defaultPosition);
        }

        private Position LastPosition()
        {
            var defaultPosition = LastScanPosition();
            return new Position(defaultPosition);
        }

        private List<Position> GetAllPositionsList()
        {
            // No records gives an empty list; otherwise the list holds indices 0 to
            // LastScanPosition in order, which after wrapping covers capacity positions.
            if (_writtenCount == 0)
            {
                return new List<Position>();
            }

            var lest_scan_position = LastScanPosition();
            var retVal = new List<Position>((int)lest_scan_position);

            for (int i = 0; i <= lest_scan_position; i++)
            {
                var cur_scan_position = i;
                retVal.Add(new Position(cur_scan_position));
            }
            return retVal;
        }
    }
}
