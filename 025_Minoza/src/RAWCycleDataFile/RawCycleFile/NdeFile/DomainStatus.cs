/*
 * Tracks which cells of the acquisition patch hold data, using per-cycle status bytes. These are
 * handled by DomainAscanStatus for phased-array groups or DomainTfmStatus for TFM groups, chosen
 * by the first group. The set of filled positions grows through WritePosition, or is rebuilt from
 * the status bytes by GetAllPositions while PositionsAreDirty is true. A NextPositionTracker maps
 * logical scan indexes onto a circular scan buffer for wrap-around acquisition. Initialize sizes
 * the status read buffer from group 0, so it must run before any rebuild.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Minoza.DataComponent;
using Minoza.DataComponent.RawData;
using Minoza.DataComponent.RawCycleStream;
using Minoza.RAWCycleDataFile.RawCycleFile.OdatFile.ReaderWriter.Positioning;

namespace Minoza.RAWCycleDataFile.RawCycleFile.NdeFile
{
    internal class DomainStatus
    {
        private const int DefaultGroupId = 0;

        private const int AScanStatusGateCount = 1;

        private readonly Func<IReadOnlyList<Group>> _getGroups;

        /// <summary>
        /// A null result means no wrap-around: CalculateScanCellOffsets then leaves offset scan
        /// cells unwrapped.
        /// </summary>
        private readonly Func<long?> _getMaxScanWrapAround;

        private readonly Func<Size> _getPatchSize;

        private readonly DomainAscanStatus _ascanStatus;

        private readonly DomainTfmStatus _tfmStatus;

        private NextPositionTracker _nextPositionTracker;

        /// <summary>
        /// Per-group beam scan offsets. Only the first group's array is used in this class.
        /// </summary>
        private IReadOnlyList<long[]> _beamScanOffsets;

        /// <summary>
        /// Added to every logical scan index in GetWrappedAroundPosition.
        /// </summary>
        private long _maxBeamScanOffset;

        /// <summary>
        /// Scratch array with one slot per beam of the first group, reused on each WritePosition.
        /// It is non-null only when offsets exist, and that switches WritePosition into offset
        /// mode.
        /// </summary>
        private long[] _calculatedBeamScanOffsets;

        /// <summary>
        /// Holds the status bytes of every cycle at one cell. Its length is the cycle count of
        /// group 0.
        /// </summary>
        private byte[] _readStatusBuffer;

        private HashSet<Position> _positions = new HashSet<Position>();

        /// <summary>
        /// Starts true. While true, the next GetAllPositions rebuilds the position set from the
        /// stored status bytes instead of trusting _positions.
        /// </summary>
        internal bool PositionsAreDirty { get; private set; } = true;

        internal IReadOnlyCollection<Position> Positions => _positions;

        internal NextPositionTracker NextPositionTracker
        {
            get
            {
                return _nextPositionTracker;
            }
            set
            {
                // A new tracker changes the scan mapping, so the known positions must be rebuilt.
                PositionsAreDirty = true;
                _nextPositionTracker = value;
            }
        }

        internal DomainStatus(Func<IntPtr> getH5File, Func<long?> getMaxScanWrapAround, Func<IReadOnlyList<Group>> getGroups, Func<Size> getPatchSize)
        {
            _getGroups = getGroups;
            _getMaxScanWrapAround = getMaxScanWrapAround;
            _getPatchSize = getPatchSize;
            _ascanStatus = new DomainAscanStatus(getH5File, getMaxScanWrapAround, getGroups, getPatchSize);
            _tfmStatus = new DomainTfmStatus(getH5File, getGroups, getPatchSize);
        }

        /// <summary>
        /// Resets the scratch array first, so that offsets without any beams leave offset mode
        /// switched off.
        /// </summary>
        internal void SetBeamScanOffsets(List<long[]> beamScanOffsets, long maxBeamScanOffset)
        {
            _calculatedBeamScanOffsets = null;
            _beamScanOffsets = beamScanOffsets;
            _maxBeamScanOffset = maxBeamScanOffset;
            _ascanStatus.SetBeamScanOffsets(beamScanOffsets);
            if (NdeUtilities.ContainsOffsets(beamScanOffsets))
            {
                _calculatedBeamScanOffsets = new long[_beamScanOffsets[0].Length];
            }
        }

        internal void Initialize()
        {
            _ascanStatus.Initialize();
            _tfmStatus.Initialize();
            IReadOnlyList<Group> groups = _getGroups();
            if (groups != null && groups.Count != 0)
            {
                // Uses the A-scan count, or the TFM column count when there are no A-scans. For
                // example, AscanCount 0 and TfmColumnCount 16 give a 16-byte buffer.
                int cycleCount = ((groups[0].AscanCount > 0) ? groups[0].AscanCount : groups[0].TfmColumnCount);
                _readStatusBuffer = new byte[cycleCount];
            }
        }

        internal IReadOnlyList<Cache<byte>> GetPaCaches()
        {
            return _ascanStatus.DataCaches;
        }

        internal IReadOnlyList<Cache<byte>> GetTfmCaches()
        {
            return _tfmStatus.DataCaches;
        }

        /// <summary>
        /// Group 0 alone decides the group kind. For a non-PA first group the write is silently
        /// ignored.
        /// </summary>
        internal virtual void WriteAScanStatus(long scanCell, long indexCell, IRawCycleData rawCycleData, bool useCache)
        {
            if (NdeUtilities.IsPaGroup(_getGroups()[0]))
            {
                _ascanStatus.Write(scanCell, indexCell, rawCycleData, useCache);
            }
        }

        internal virtual void ReadAScanStatus(long scanCell, long indexCell, IRawCycleData rawCycleData, bool useCache)
        {
            if (NdeUtilities.IsPaGroup(_getGroups()[0]))
            {
                _ascanStatus.Read(scanCell, indexCell, rawCycleData, useCache);
                // After reading, the domain status replaces the application status in
                // rawCycleData.
                _ascanStatus.OverwriteApplicationStatusWithDomainStatus(rawCycleData);
            }
        }

        internal virtual void ReadTfmStatus(long scanCell, long indexCell, IRawCycleData rawCycleData, bool useCache, bool isOneDimension)
        {
            if (NdeUtilities.IsTfmGroup(_getGroups()[0]))
            {
                _tfmStatus.Read(scanCell, indexCell, rawCycleData, useCache);
                // One-dimension reads keep the application status as read; only two-dimension
                // reads have it overwritten.
                if (!isOneDimension)
                {
                    _tfmStatus.OverwriteApplicationStatusWithDomainStatus(rawCycleData);
                }
            }
        }

        internal long GetCacheSizeInBytes()
        {
            if (NdeUtilities.IsPaGroup(_getGroups()[0]))
            {
                return _ascanStatus.GetCacheSizeInBytes();
            }
            // Any group that is not PA is measured as TFM.
            return _tfmStatus.GetCacheSizeInBytes();
        }

        /// <summary>
        /// Clears the status at every possible position, then empties the position set and resets
        /// the tracker. In one dimension this means every scan cell. In two dimensions it means
        /// only the positions GetAllPositions returns, which may first trigger a rebuild.
        /// </summary>
        internal virtual void ClearAll(RawCycleDataPlacementType placement, Size patchSize, bool isRawCycleDataNull, bool useCache)
        {
            IReadOnlyList<Group> groups = _getGroups();
            int ascanCount = groups[0].AscanCount;
            int tfmColumnCount = groups[0].TfmColumnCount;
            IReadOnlyList<Position> allPossiblePositions = GetAllPossiblePositions(placement, patchSize, isRawCycleDataNull, ascanCount, tfmColumnCount, useCache);
            foreach (Position position in allPossiblePositions)
            {
                long indexCell = NdeUtilities.GetIndexCell(position);
                Clear(position.Index[0], indexCell, useCache);
            }
            ClearPositions();
        }

        internal void ClearPositions()
        {
            PositionsAreDirty = true;
            _positions.Clear();
            NextPositionTracker?.ResetPosition();
        }

        internal long GetWrappedAroundPosition(Position position, Size patchSize)
        {
            // Maps a logical scan index to a cell in the circular buffer. Example: index 2, tail
            // 5, max offset 1, scan size 6 gives (2+5+1) mod 6 = 2.
            return NdeUtilities.PositiveModulo(position.Index[0] + NextPositionTracker.TailScanPosition() + _maxBeamScanOffset, patchSize[0]);
        }

        internal bool HasWrappedAround()
        {
            // Once wrapped the tail sits on the head, the oldest record. Before that the tail is 0
            // and the head is the count, so they also meet on an empty ring, which holds nothing.
            return NextPositionTracker.HeadScanPosition() == NextPositionTracker.TailScanPosition();
        }

        internal virtual void WriteDomainTfmStatus(long scanCell, long indexCell, IRawCycleData rawCycleData, bool useCache)
        {
            if (NdeUtilities.IsTfmGroup(_getGroups()[0]))
            {
                _tfmStatus.Write(scanCell, indexCell, rawCycleData, useCache);
            }
        }

        /// <summary>
        /// A one-dimension position is treated as index cell 0 on a line one cell wide, so only its
        /// scan index is checked.
        /// </summary>
        internal bool IsPositionInsidePatch(Position position, Size patchSize)
        {
            long scanMax = patchSize[0];
            GetIndexCellAndIndexMax(position, patchSize, out long indexMax, out long indexCell);
            bool isScanOutside = position.Index[0] >= scanMax || position.Index[0] < 0;
            bool isIndexOutside = indexCell < 0 || indexCell >= indexMax;
            return !isScanOutside && !isIndexOutside;
        }

        /// <summary>
        /// In two dimensions a cycle that starts before index 0 still counts as inside while any
        /// part of it overlaps the patch. With 8 cycles, index -5 reaches 3 and is inside, while
        /// index -8 reaches 0 and is outside. The upper bound checks only the start cell.
        /// </summary>
        internal bool IsCycleInsidePatch(Position position, Size patchSize)
        {
            long scanMax = patchSize[0];
            GetIndexCellAndIndexMax(position, patchSize, out long indexMax, out long indexCell);
            bool isScanOutside = position.Index[0] >= scanMax || position.Index[0] < 0;
            bool isIndexOutside = indexCell >= indexMax;
            if (position.Dimension == PositionDimension.TwoDimension)
            {
                Group group = _getGroups()[0];
                int cycleCount = ((group.AscanCount > 0) ? group.AscanCount : group.TfmColumnCount);
                isIndexOutside |= indexCell + cycleCount <= 0;
            }
            else
            {
                isIndexOutside |= indexCell < 0;
            }
            return !isScanOutside && !isIndexOutside;
        }

        private static void GetIndexCellAndIndexMax(Position position, Size patchSize, out long indexMaxOneLine, out long indexCell)
        {
            if (position.Dimension == PositionDimension.TwoDimension)
            {
                indexMaxOneLine = patchSize[1];
                indexCell = position.Index[1];
            }
            else
            {
                indexMaxOneLine = 1L;
                indexCell = 0L;
            }
        }

        /// <summary>
        /// With beam offsets, each beam's offset scan cell inside the scan range is recorded as a
        /// one-dimension position, whatever the position's index. For example, scan 10 with offsets
        /// {0, 2, -1}, no wrap and scan size 11 gives cells 10, 12 and 9, of which 10 and 9 are
        /// kept.
        /// </summary>
        internal void WritePosition(RawCycleDataPlacementType placement, Position position)
        {
            Size patchSize = _getPatchSize();
            if (_calculatedBeamScanOffsets != null)
            {
                NdeUtilities.CalculateScanCellOffsets(position.Index[0], _beamScanOffsets[0], _calculatedBeamScanOffsets, 1, _getMaxScanWrapAround());
                long[] calculatedBeamScanOffsets = _calculatedBeamScanOffsets;
                foreach (long scanCell in calculatedBeamScanOffsets)
                {
                    if (scanCell >= 0 && scanCell < patchSize[0])
                    {
                        _positions.Add(new Position(scanCell));
                    }
                }
            }
            else if (position.Dimension == PositionDimension.OneDimension)
            {
                _positions.Add(position.Clone());
            }
            else
            {
                // A two-dimension cycle that is not aligned to the cycle count covers two aligned
                // cycle slots. Each slot is kept only if it lies inside the index range.
                SplitPositions(position, _getGroups()[0], out Position positionLow, out Position positionHigh);
                if (positionLow.Index[1] >= 0)
                {
                    _positions.Add(positionLow);
                }
                if (positionHigh != null && positionHigh.Index[1] < patchSize[1])
                {
                    _positions.Add(positionHigh);
                }
            }
            // Only positional placement marks the set as current. For other placements the flag is
            // left unchanged, so a pending rebuild still happens.
            if (placement == RawCycleDataPlacementType.Positional)
            {
                PositionsAreDirty = false;
            }
        }

        /// <summary>
        /// Rounds the index down to a multiple of the cycle count using a positive modulo. With 8
        /// cycles, index 13 gives low 8 and high 16, and index -3 gives low -8 and high 0. An
        /// aligned index gives one position and a null high.
        /// </summary>
        private static void SplitPositions(Position position, Group group, out Position positionLow, out Position positionHigh)
        {
            int cycleCount = Math.Max(group.AscanCount, group.TfmColumnCount);
            long indexCell = position.Index[1];
            if (indexCell % cycleCount == 0)
            {
                positionLow = position.Clone();
                positionHigh = null;
                return;
            }
            long lowIndexCell = indexCell - NdeUtilities.PositiveModulo(indexCell, cycleCount);
            positionLow = new Position(position.Index[0], lowIndexCell, position.Unit);
            positionHigh = new Position(position.Index[0], lowIndexCell + cycleCount, position.Unit);
        }

        /// <summary>
        /// Returns an empty list when there is no raw cycle data. Otherwise it rebuilds only when
        /// dirty and returns a new list, so callers cannot change _positions.
        /// </summary>
        internal virtual IReadOnlyList<Position> GetAllPositions(RawCycleDataPlacementType placement, Size patchSize, bool isRawCycleDataNull, int ascanCountGroupZero, int tfmColumnCountGroupZero, bool useCache)
        {
            if (isRawCycleDataNull)
            {
                return new List<Position>(0);
            }
            if (PositionsAreDirty)
            {
                if (patchSize.Dimension == PositionDimension.OneDimension)
                {
                    _positions = CreatePositionsOneLineScan(placement, (int)patchSize[0], useCache);
                }
                else
                {
                    int contextPerCycle = Math.Max(ascanCountGroupZero, tfmColumnCountGroupZero);
                    // The step along the index axis is the larger of the two per-cycle counts, so
                    // only cells where a cycle starts are checked.
                    _positions = CreatePositionsRasterStackedSlabs((int)patchSize[0], (int)patchSize[1], contextPerCycle, useCache);
                }
                PositionsAreDirty = false;
            }
            return Positions.ToList();
        }

        /// <summary>
        /// When the next position's scan index reaches the tracker's capacity, the tracker is reset
        /// and the next position is taken again from the start.
        /// </summary>
        internal Position GetPositionWithWrapAround()
        {
            Position position = NextPositionTracker.NextPositionToWrite();
            if (position.Index[0] >= NextPositionTracker.Capacity)
            {
                NextPositionTracker.ResetPosition();
                position = NextPositionTracker.NextPositionToWrite();
            }
            return position;
        }

        internal void ClearCache()
        {
            _ascanStatus.ClearCaches();
            _tfmStatus.ClearCaches();
        }

        internal void Clear(long scanCell, long indexCell, bool useCache)
        {
            if (NdeUtilities.IsPaGroup(_getGroups()[0]))
            {
                _ascanStatus.Clear(scanCell, indexCell, useCache);
            }
            else
            {
                _tfmStatus.Clear(scanCell, indexCell, useCache);
            }
        }

        /// <summary>
        /// In one dimension every scan cell is returned, filled or not. Two dimensions rely on the
        /// known or rebuilt filled positions.
        /// </summary>
        private IReadOnlyList<Position> GetAllPossiblePositions(RawCycleDataPlacementType placement, Size patchSize, bool isRawCycleDataNull, int ascanCountGroupZero, int tfmColumnCountGroupZero, bool useCache)
        {
            List<Position> positions = new List<Position>();
            if (patchSize.Dimension == PositionDimension.OneDimension)
            {
                for (int i = 0; i < patchSize[0]; i++)
                {
                    positions.Add(new Position(i));
                }
                return positions;
            }
            return GetAllPositions(placement, patchSize, isRawCycleDataNull, ascanCountGroupZero, tfmColumnCountGroupZero, useCache);
        }

        /// <summary>
        /// A cell counts as filled when the low bit is set in the status byte of any cycle read at
        /// that cell. An empty buffer always means not filled.
        /// </summary>
        private bool IsPositionFilled(long scanCell, long indexCell, bool useCache)
        {
            if (_readStatusBuffer.Length == 0)
            {
                return false;
            }
            bool result = false;
            if (NdeUtilities.IsPaGroup(_getGroups()[0]))
            {
                _ascanStatus.ReadToBuffer(0, scanCell, indexCell, _readStatusBuffer, 0L, useCache);
                byte[] readStatusBuffer = _readStatusBuffer;
                foreach (byte status in readStatusBuffer)
                {
                    result |= (status & 1) != 0;
                }
            }
            else
            {
                _tfmStatus.ReadToBuffer(0, scanCell, indexCell, _readStatusBuffer, 0L, useCache);
                byte[] readStatusBuffer = _readStatusBuffer;
                foreach (byte status in readStatusBuffer)
                {
                    result |= (status & 1) != 0;
                }
            }
            return result;
        }

        /// <summary>
        /// Checks only the cycle-start cells along the index axis. For example, 32 index cells with
        /// 8 per cycle checks indexes 0, 8, 16 and 24.
        /// </summary>
        private HashSet<Position> CreatePositionsRasterStackedSlabs(int scanAxisCellCount, int indexAxisCellCount, int contextPerCycle, bool useCache)
        {
            HashSet<Position> hashSet = new HashSet<Position>();
            for (int i = 0; i < scanAxisCellCount; i++)
            {
                for (int j = 0; j < indexAxisCellCount; j += contextPerCycle)
                {
                    if (IsPositionFilled(i, j, useCache))
                    {
                        hashSet.Add(new Position(i, j, PositionUnitType.PositionIndex));
                    }
                }
            }
            return hashSet;
        }

        private HashSet<Position> CreatePositionsOneLineScan(RawCycleDataPlacementType placement, int scanAxisCellCount, bool useCache)
        {
            HashSet<Position> hashSet = new HashSet<Position>();
            for (int i = 0; i < scanAxisCellCount; i++)
            {
                if (IsPositionFilled(i, 0L, useCache))
                {
                    hashSet.Add(new Position(i));
                }
            }
            if (placement == RawCycleDataPlacementType.Historical)
            {
                // Historical placement keeps only how many cells are filled, not where they are.
                SquashHistoricalPositions(hashSet);
            }
            return hashSet;
        }

        /// <summary>
        /// Replaces the set with consecutive scan indexes from 0. For example, filled cells {3, 7,
        /// 9} become {0, 1, 2}.
        /// </summary>
        private static void SquashHistoricalPositions(HashSet<Position> positions)
        {
            int count = positions.Count();
            positions.Clear();
            for (int i = 0; i < count; i++)
            {
                positions.Add(new Position(i));
            }
        }
    }
}
