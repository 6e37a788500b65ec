/*
 * Tracks which scan/index cells of an open file hold cycle data. It writes and reads per-group
 * status bytes through UnifiedFileAccess and keeps an in-memory set of written positions.
 * Initialize must run first with the groups: it sizes one read/write buffer and one clear buffer
 * per group, and later calls index those buffers by group. Writes turn each A-scan or TFM column
 * status into a byte whose lowest bit marks a written record. When the set is dirty,
 * GetAllPositions rebuilds it by reading group 0's status for candidate cells. ClearStatus blanks
 * every candidate cell, empties the set and rewinds the NextPositionTracker.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Minoza.DataAbstraction.RAWCycleDataFile.RawCycleFile.NdeFile.Hdf5;
using Minoza.DataAbstraction.RAWCycleDataFile.Format.V1;
using Minoza.DataComponent;
using Minoza.DataComponent.RawCycleStream;
using Minoza.DataComponent.RawData;

namespace Minoza.DataAbstraction.RAWCycleDataFile.RawCycleFile.NdeFile
{
    /// <summary>
    /// Handles pointer interation with NDE file.
    /// </summary>
    public sealed class NdePositions
    {
        /// <summary>
        /// Multiplier passed to CalculateScanCellOffsets, so positions get one scan cell per beam,
        /// the same as A-scans.
        /// </summary>
        private const int GateCount = 1;
        /// <summary>
        /// The Unchanged masks pick the status bits that are copied as-is into the stored byte. A
        /// set NotWritten flag clears the written bit instead.
        /// </summary>
        private const RawAScan.StatusFlag UnchangedAScanStatusMask = (RawAScan.StatusFlag)6;
        private const TFMColumn.StatusFlag UnchangedTfmColumnStatusMask = (TFMColumn.StatusFlag)2;
        private const RawAScan.StatusFlag NotWrittenAScanStatusFlag = (RawAScan.StatusFlag)16;
        private const TFMColumn.StatusFlag NotWrittenTfmColumnStatusFlag = (TFMColumn.StatusFlag)16;
        private const byte DefaultUnifiedFileAccessUnWrittenStatus = 0; // unwritten status value for UnifiedFileAccess
        /// <summary>
        /// Bit tested by IsPositionFilled. The Convert methods set it for every record not flagged
        /// as unwritten.
        /// </summary>
        private const byte MarkedOkStatus = 1;

        /// <summary>
        /// Positions known to be written. When _positionsAreDirty is true, GetAllPositions replaces
        /// this set with one rebuilt from file status.
        /// </summary>
        private HashSet<Position> _positions;
        private bool _positionsAreDirty;

        private NextPositionTracker _nextPositionTracker;
        private IReadOnlyList<long[]> _beamScanOffsets;
        /// <summary>
        /// Added in GetWrappedAroundPosition to shift a position past the largest beam offset.
        /// </summary>
        private long _maxBeamScanOffset;
        private IReadOnlyList<Group> _groups;
        private long[] _calculatedBeamScanOffsets;

        internal NextPositionTracker NextPositionTracker
        {
            get { return _nextPositionTracker; }

            set
            {
                // A new tracker makes the cached positions stale, so the next GetAllPositions
                // rebuilds them.
                _positionsAreDirty = true;
                _nextPositionTracker = value;
            }
        }

        internal bool PositionsAreDirty
        {
            get { return _positionsAreDirty; }
        }

        internal HashSet<Position> Positions
        {
            get { return _positions; }
        }

        /// <summary>
        /// Buffer i belongs to group i. The Convert methods fill it before writes, and
        /// IsPositionFilled also reads into buffer 0.
        /// </summary>
        readonly List<byte[]> _statusReadWriteBuffers = new List<byte[]>();  // Shared buffers per group for UnifiedFileAccess to read and write status 
        /// <summary>
        /// Filled with DefaultUnifiedFileAccessUnWrittenStatus and written by ClearStatusAt to
        /// blank a cell.
        /// </summary>
        readonly List<byte[]> _statusClearBuffers = new List<byte[]>();  // templates per group to clear positions for UnifiedFileAccess

        internal NdePositions()
        {
            _positions = new HashSet<Position>();
            _positionsAreDirty = true;
        }

        #region Interface
        internal void SetBeamScanOffsets(IReadOnlyList<long[]> beamScanOffsets, long maxBeamScanOffset)
        {
            // Cleared first, so that offsets lacking data turn per-beam position recording off
            // again.
            _calculatedBeamScanOffsets = null;
            _beamScanOffsets = beamScanOffsets;
            _maxBeamScanOffset = maxBeamScanOffset;
            if (!NdeUtilities.ContainsOffsets(_beamScanOffsets))
            {
                return;
            }
            _calculatedBeamScanOffsets = new long[_beamScanOffsets[0].Length]; //Because we only look at AScans, see CScanDataApplicative.cs for comparison
        }

        internal void Initialize(IReadOnlyList<Group> groups)
        {
            _groups = groups;
            // Both lists are rebuilt so their indices line up with the new groups.
            _statusReadWriteBuffers.Clear();
            _statusClearBuffers.Clear();

            foreach (var theGroup in _groups)
            {
                // A group's buffer length is its A-scan count, or its TFM column count when it has
                // no A-scans. A group with neither gets empty buffers, which status writes and
                // clears skip.
                int count = theGroup.AscanCount > 0 ? theGroup.AscanCount : theGroup.TfmColumnCount;

                var readWriteBuffer = new byte[count];
                _statusReadWriteBuffers.Add(readWriteBuffer);

                var clearStatus = Enumerable.Repeat<byte>(DefaultUnifiedFileAccessUnWrittenStatus, count).ToArray();
                _statusClearBuffers.Add(clearStatus);
            }
        }

        internal void WriteAScanStatus(IntPtr h5File, long scanCell, long indexCell, IRawCycleData rawCycleData, long? maxScanWrapAround)
        {
            if (rawCycleData.AscanAmplitude16.AdjacentsMemoryZones.Count > 1)
            {
                throw new NotImplementedException("Multiple memory zones are not supported yet");
            }

            // There is no AScan Data, so we don't need to write status either
            if (rawCycleData.AscanData.AdjacentsMemoryZones.Count == 0)
            {
                return;
            }

            // A-scan status is written only when group 0 has A-scans; TFM status goes through
            // WriteTfmStatus instead.
            if (_groups[0].AscanCount == 0)
            {
                return;
            }

            // Fills every group's buffer before any group is written.
            ConvertAScanStatus(rawCycleData);

            for (int groupIndex = 0; groupIndex < _groups.Count; ++groupIndex)
            {
                if (_statusReadWriteBuffers[groupIndex].Length == 0)
                {
                    continue;
                }
                var result = WriteGroupAScanStatus(h5File, scanCell, indexCell, maxScanWrapAround, groupIndex);
                if (!result)
                {
                    throw new InvalidOperationException("Could not write AScan status to UnifiedFileAccess");
                }
            }
        }

        private void ConvertAScanStatus(IRawCycleData rawCycleData)
        {
            var rawAScans = rawCycleData.AscanData.AdjacentsMemoryZones[0];

            int index = 0;
            for (int groupIndex = 0; groupIndex < _groups.Count; groupIndex++)
            {
                for (int lawIndex = 0; lawIndex < _groups[groupIndex].AscanCount; ++lawIndex)
                {
                    // Records are read in order across groups from the single zone. For example,
                    // groups of 4 and 2 A-scans take records 0 to 3 for group 0 and records 4 and
                    // 5 for group 1. Bit 0 of each byte is 1 unless the NotWritten flag is set.
                    RawAScan.StatusFlag status = (RawAScan.StatusFlag)rawAScans.Memory[index++].StatusMask;
                    _statusReadWriteBuffers[groupIndex][lawIndex] = (byte)(((status & NotWrittenAScanStatusFlag) != 0 ? 0 : 1) 
                                                                           | (int)(status & UnchangedAScanStatusMask));
                }
            }
        }

        private unsafe bool WriteGroupAScanStatus(IntPtr h5File, long scanCell, long indexCell, long? maxScanWrapAround, int groupIndex)
        {
            bool result;
            fixed (byte* readWriteBufferPointer = &_statusReadWriteBuffers[groupIndex][0])
            {
                int arrayLength = _groups[groupIndex].AscanCount;
                if (_calculatedBeamScanOffsets != null)
                {
                    // Refills the calculated scan cells for this write, one per beam, so the
                    // status lands on each beam's own scan cell with indexCell.
                    NdeUtilities.CalculateScanCellOffsets(scanCell, _beamScanOffsets[0], _calculatedBeamScanOffsets, 1, maxScanWrapAround); //Because we only look at AScans, see CScanDataApplicative.cs for comparison
                    fixed (long* calculatedBeamScanOffsetsPointer = &_calculatedBeamScanOffsets[0])
                    {
                        result = UnifiedFileAccess.WriteAScanStatusAtWithScanOffsets(h5File, groupIndex, calculatedBeamScanOffsetsPointer, indexCell,
                        readWriteBufferPointer, arrayLength);
                    }
                }
                else
                {
                    // Without offsets, the group's status goes to the single cell (scanCell,
                    // indexCell).
                    result = UnifiedFileAccess.WriteAScanStatusAt(h5File, groupIndex, scanCell, indexCell, readWriteBufferPointer, arrayLength);
                }
            }
            return result;
        }

        internal unsafe bool ReadAScanStatus(IntPtr h5File, long scanCell, long indexCell, IRawCycleData rawCycleData, List<byte[]> ascanStatusBuffer)
        {
            // No status to read
            if (ascanStatusBuffer.Count == 0)
            {
                return false;
            }

            bool result = true;

            // The && result condition stops at the first failed read. ascanStatusBuffer needs one
            // non-empty buffer per group, because each buffer's first element is pinned.
            for (int groupIndex = 0; groupIndex < _groups.Count && result; ++groupIndex)
            {
                fixed (byte* ascanStatusBufferPointer = &ascanStatusBuffer[groupIndex][0])
                {
                    result &= UnifiedFileAccess.ReadAScanStatusAt(h5File, groupIndex, scanCell, indexCell,
                            ascanStatusBufferPointer, ascanStatusBuffer[groupIndex].Length);
                }
            }

            return result;
        }

        internal void ClearStatus(RawCycleDataPlacementType placement, IntPtr h5File, Size patchSize, bool isRawCycleDataNull)
        {
            int ascanCountGroupZero = _groups[0].AscanCount;
            int tfmColumnCountGroupZero = _groups[0].TfmColumnCount;
            // Candidates are gathered before anything is cleared. In 1D they are every scan cell.
            // In 2D they are the known written positions, rebuilt from file status when the set is
            // dirty.
            IReadOnlyList<Position> allPositions = GetAllPossiblePositions(placement, h5File, patchSize, isRawCycleDataNull, ascanCountGroupZero > 0, tfmColumnCountGroupZero > 0, ascanCountGroupZero, tfmColumnCountGroupZero);
           
            foreach (var position in allPositions)
            {
                long indexCell = NdeUtilities.GetIndexCell(position);
                ClearStatusAt(h5File, position.Index[0], indexCell);
            }
            // After the file is blanked, the empty set is marked dirty so the next query rereads
            // the file, and the tracker starts over.
            _positionsAreDirty = true;
            _positions.Clear();
            NextPositionTracker?.ResetPosition();
        }

        internal long GetWrappedAroundPosition(Position position, Size patchSize)
        {
            // Example: index 2, tail 10, maximum offset 3 and a patch of 8 scan cells give
            // 2+10-1+3 = 14, which wraps to 14 mod 8 = 6.
            return NdeUtilities.PositiveModulo(position.Index[0] + NextPositionTracker.TailScanPosition() - 1 + _maxBeamScanOffset, patchSize[0]);
        }

        internal bool HasWrappedAround()
        {
            // Compares only the tracker's head and tail scan positions.
            return NextPositionTracker.HeadScanPosition() < NextPositionTracker.TailScanPosition();
        }

        internal void WriteTfmStatus(IntPtr h5File, long scanCell, long indexCell, IRawCycleData rawCycleData)
        {
            if (rawCycleData.TFMColumnData.AdjacentsMemoryZones.Count > 1)
            {
                throw new NotImplementedException("Multiple memory zones are not supported yet");
            }

            // Save status, not data
            if (rawCycleData.TFMColumnData.AdjacentsMemoryZones.Count == 0)
            {
                return;
            }

            // TFM status is written only when group 0 has TFM columns.
            if (_groups[0].TfmColumnCount == 0)
            {
                return;
            }

            ConvertTfmStatus(rawCycleData);
            for (int groupIndex = 0; groupIndex < _groups.Count; ++groupIndex)
            {
                if (_statusReadWriteBuffers[groupIndex].Length == 0)
                {
                    continue;
                }
                // TFM status has no per-beam path; it is always written at (scanCell, indexCell).
                int arrayLength = _groups[groupIndex].TfmColumnCount;

                unsafe
                {
                    fixed (byte* readWriteBufferPointer = &_statusReadWriteBuffers[groupIndex][0])
                    {
                        if (!UnifiedFileAccess.WriteTfmStatusAt(h5File, groupIndex, scanCell, indexCell, readWriteBufferPointer, arrayLength))
                        {
                            throw new InvalidOperationException("Could not write TFM status to UnifiedFileAccess");
                        }
                    }
                }
            }
        }

        private void ConvertTfmStatus(IRawCycleData rawCycleData)
        {
            var tfmColumnData = rawCycleData.TFMColumnData.AdjacentsMemoryZones[0];

            int index = 0;
            for (int groupIndex = 0; groupIndex < _groups.Count; groupIndex++)
            {
                for (var columnIndex = 0; columnIndex < _groups[groupIndex].TfmColumnCount; ++columnIndex)
                {
                    TFMColumn.StatusFlag status = (TFMColumn.StatusFlag)tfmColumnData.Memory[index++].StatusMask;
                    // Uses the same byte layout as A-scan status: bit 0 is set unless NotWritten
                    // is flagged, and the bits in UnchangedTfmColumnStatusMask are copied.
                    _statusReadWriteBuffers[groupIndex][columnIndex] = (byte)(((status & NotWrittenTfmColumnStatusFlag) != 0 ? 0 : 1) | (int)(status & UnchangedTfmColumnStatusMask));
                }
            }
        }

        internal bool IsPositionValid(Position position, Size patchSize)
        {
            long scanMaxOneLine = patchSize[0];
            long indexMaxOneLine;
            long indexCell;
            GetIndexCellAndIndexMax(position, patchSize, scanMaxOneLine, out indexMaxOneLine, out indexCell);
            // Example: a 2D 10 x 4 patch rejects (3, 4) because index 4 is not below 4. A 1D
            // position effectively checks only its scan index, since its index cell is 0.
            var scanIsInvalid = position.Index[0] >= scanMaxOneLine || position.Index[0] < 0;
            var indexIsInvalid = indexCell >= indexMaxOneLine || indexCell < 0;
            if (scanIsInvalid || indexIsInvalid)
            {
                return false;
            }
            return true;
        }

        private static void GetIndexCellAndIndexMax(Position position, Size patchSize, long scanMaxOneLine, out long indexMaxOneLine, out long indexCell)
        {
            // Branches on the position's own dimension, not on the patch's dimension.
            if (position.Dimension == PositionDimension.TwoD)
            {
                indexMaxOneLine = patchSize[1];
                indexCell = position.Index[1];
            }
            else
            {
                indexMaxOneLine = scanMaxOneLine;
                indexCell = 0;
            }
        }

        internal void WritePosition(RawCycleDataPlacementType placement, Position position, long scanSize, long? maxScanWrapAround)
        {
            if (_calculatedBeamScanOffsets != null)
            {
                // Each calculated scan cell inside [0, scanSize) is recorded as a 1D position, so
                // cells reached by other beams count as written. Out-of-range cells are dropped.
                NdeUtilities.CalculateScanCellOffsets(position.Index[0], _beamScanOffsets[0], _calculatedBeamScanOffsets, GateCount, maxScanWrapAround); //Because we only look at AScans, see CScanDataApplicative.cs for comparison
                foreach (var scanOffset in _calculatedBeamScanOffsets)
                {
                    if (scanOffset >= 0 && scanOffset < scanSize)
                    {
                        _positions.Add(new Position(scanOffset));
                    }
                }
            }
            _positions.Add(position.Clone());

            // LiveAppend marks the set as current, so GetAllPositions returns it without reading
            // the file. Other placements leave the dirty flag unchanged.
            if (placement == RawCycleDataPlacementType.LiveAppend)
            {
                _positionsAreDirty = false;
            }
        }

        internal IReadOnlyList<Position> GetAllPositions(
            RawCycleDataPlacementType placement, IntPtr h5File, Size patchSize, bool isRawCycleDataNull, 
            bool firstGroupIsPhasedArray, bool firstGroupIsTfm, long ascanCountGroupZero, long tfmColumnCountGroupZero)
        {
            if (isRawCycleDataNull)
            {
                return new List<Position>(0);
            }

            if (_positionsAreDirty)
            {
                // The rebuild is chosen by patch dimension, then by group 0's kind. A 2D patch
                // whose group 0 has neither A-scans nor TFM columns throws.
                if (patchSize.Dimension == PositionDimension.OneD)
                {
                    _positions = CreatePositionsOneLineScan(placement, h5File, (int)patchSize[0]);
                }
                else if (firstGroupIsPhasedArray)
                {
                    _positions = CreatePositionsRasterStackedSlabs(h5File, (int)patchSize[0], (int)patchSize[1], (int)ascanCountGroupZero);
                }
                else if (firstGroupIsTfm)
                {
                    _positions = CreatePositionsRasterStackedSlabs(h5File, (int)patchSize[0], (int)patchSize[1], (int)tfmColumnCountGroupZero);
                }
                else
                {
                    throw new InvalidOperationException();
                }
                _positionsAreDirty = false;
            }
            
            // Returns a new list, so callers never iterate the live set.
            return _positions.ToList();
        }

        internal Position GetPositionWithWrapAround()
        {
            Position nextPosition = NextPositionTracker.NextPositionToWrite();
            // When the next scan index reaches Capacity, the tracker is rewound and asked again.
            if (nextPosition.Index[0] >= NextPositionTracker.Capacity)
            {
                NextPositionTracker.ResetPosition();
                nextPosition = NextPositionTracker.NextPositionToWrite();
            }

            return nextPosition;
        }

        internal unsafe void ClearStatusAt(IntPtr h5File, long scanCell, long indexCell)
        {
            for (var index = 0; index < _groups.Count; ++index)
            {
                var status = _statusClearBuffers[index];
                if (status.Length == 0)
                {
                    continue;
                }
                fixed (byte* p = &status[0])
                {
                    var result = true;
                    var ascanCount = _groups[index].AscanCount;
                    var tfmColumnCount = _groups[index].TfmColumnCount;
                    // A-scan status takes precedence when a group has both kinds. With neither,
                    // result stays true and nothing is written.
                    if (ascanCount > 0)
                    {
                        result = UnifiedFileAccess.WriteAScanStatusAt(h5File, index, scanCell, indexCell, p, status.Length);
                    }
                    else if (tfmColumnCount > 0)
                    {
                        result = UnifiedFileAccess.WriteTfmStatusAt(h5File, index, scanCell, indexCell, p, status.Length);
                    }
                    if (!result)
                    {
                        throw new InvalidOperationException("Could not clear status");
                    }
                }
            }
        }

        private IReadOnlyList<Position> GetAllPossiblePositions(
            RawCycleDataPlacementType placement, IntPtr h5File, 
            Size patchSize, bool isRawCycleDataNull, bool isFirstGroupPhasedArray, bool isFirstGroupTfm, long ascanCountGroupZero, long tfmColumnCountGroupZero)
        {
            var size = patchSize;
            var positions = new List<Position>();
            if (size.Dimension == PositionDimension.OneD)
            {
                for (int index = 0; index < size[0]; ++index)
                {
                    positions.Add(new Position(index));
                }
            }
            else
            {
                return GetAllPositions(placement, h5File, patchSize, isRawCycleDataNull, isFirstGroupPhasedArray, isFirstGroupTfm, ascanCountGroupZero, tfmColumnCountGroupZero);
            }
            return positions;
        }

        private unsafe bool IsPositionFilled(IntPtr h5File, long scanCell, long indexCell)
        {
            // Reuses group 0's read/write buffer and overwrites what a write left there. The whole
            // buffer is refreshed, because its length equals the count that is read.
            var status = _statusReadWriteBuffers[0];
            if (status.Length == 0)
            {
                return false;
            }

            Group groupZero = _groups[0];
            int ascanCountGroupZero = groupZero.AscanCount;
            if (ascanCountGroupZero > 0)
            {
                fixed (byte* p = &status[0])
                {
                    UnifiedFileAccess.ReadAScanStatusAt(h5File, 0, scanCell, indexCell, p, ascanCountGroupZero);
                }
                var result = false;
                // The cell counts as filled if any record in group 0 has the written bit set.
                foreach (var a in status)
                {
                    result |= (a & MarkedOkStatus) != 0;
                }
                return result;
            }

            int tfmColumnCountGroupZero = groupZero.TfmColumnCount;
            if (tfmColumnCountGroupZero > 0)
            {
                fixed (byte* p = &status[0])
                {
                    UnifiedFileAccess.ReadTfmStatusAt(h5File, 0, scanCell, indexCell, p, tfmColumnCountGroupZero);
                }
                var result = false;
                foreach (var a in status)
                {
                    result |= (a & MarkedOkStatus) != 0;
                }
                return result;
            }

            return false;
        }

        /// <summary>
        /// We only look at 0th group as we currently don't distinguish between groups and old code also only checked the first group.
        /// in the future we might want a switch that checks all groups
        /// </summary>
        private HashSet<Position> CreatePositionsRasterStackedSlabs(IntPtr h5File, int scanAxisCellCount, int indexAxisCellCount, int countPerCycle)
        {
            HashSet<Position> positions = new HashSet<Position>();
            for (int scanCell = 0; scanCell < scanAxisCellCount; ++scanCell)
            {
                // Tests one cell per cycle along the index axis; for example, 64 index cells with
                // 16 per cycle test 0, 16, 32 and 48. Callers pass a group 0 count they found
                // above zero, so the step is at least 1.
                for (int indexCell = 0; indexCell < indexAxisCellCount; indexCell += countPerCycle)
                {
                    if (IsPositionFilled(h5File, scanCell, indexCell))
                    {
                        positions.Add(new Position(scanCell, indexCell));
                    }
                }
            }
            return positions;
        }

        private HashSet<Position> CreatePositionsOneLineScan(RawCycleDataPlacementType placement, IntPtr h5File, int scanAxisCellCount)
        {
            HashSet<Position> positions = new HashSet<Position>();
            for (int scanCell = 0; scanCell < scanAxisCellCount; ++scanCell)
            {
                // A 1D scan has only index cell 0.
                if (IsPositionFilled(h5File, scanCell, 0))
                {
                    positions.Add(new Position(scanCell));
                }
            }

            // History has been loaded and we want Nde to behave as a data store, not as
            // an acquisition file, so we squash all the positions
            if (placement == RawCycleDataPlacementType.Historical)
            {
                SquashHistoricalPositions(positions);
            }

            return positions;
        }

        private static void SquashHistoricalPositions(HashSet<Position> positions)
        {
            // Only the count survives. For example, filled cells {3, 7, 9} become {0, 1, 2}.
            int numberOfScanLines = positions.Count();
            positions.Clear();
            for (int index = 0; index < numberOfScanLines; ++index)
            {
                positions.Add(new Position(index));
            }
        }
        #endregion
    }
}
