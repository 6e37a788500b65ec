/*
 * Converts per-A-scan and per-TFM-column status flags between in-memory raw cycle data and
 * per-group status records in the file, one byte per A-scan or column. In that byte, bit 0 means
 * valid and overflow or underflow bits are carried through. Initialize must run before any read,
 * write or clear, because it sizes the per-group working and zero buffers. Reads either go
 * straight to the file for one cell or go through a patch-wide cache that is built lazily and
 * dropped by A-scan writes and Clear. The class also tracks which positions hold data, in a set
 * fed by WritePosition or rebuilt from the file by probing status bytes when marked dirty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Minoza.DataAbstraction.RAWCycleDataFile.Format.V1;
using Minoza.DataAbstraction.RAWCycleDataFile.RawCycleFile.NdeFile.Hdf5;
using Minoza.DataComponent;
using Minoza.DataComponent.RawData;

namespace Minoza.DataAbstraction.RAWCycleDataFile.RawCycleFile.NdeFile
{
    #pragma warning disable 1591

    /// <summary>
    /// Utility to read and write status from/to unified file.
    /// </summary>
    internal class NdeStatus
    {
        #region Constructors

        /// <summary>
        /// Positions start dirty, so the first GetAllPositions call rebuilds the set from the file.
        /// The patch size is read through the delegate each time the cache is sized or filled, so
        /// it follows later size changes.
        /// </summary>
        internal NdeStatus(Func<RawCycleStream.Size> getPatchSize, bool useNdeChunking)
        {
            _positions = new HashSet<Position>();
            _positionsAreDirty = true;
            _useNdeChunking = useNdeChunking;
            _getPatchSize = getPatchSize;
            _ascanStatusCache = null;
        }
        
        #endregion

        #region Properties

        /// <summary>
        /// Assigning a tracker marks the positions dirty, which forces the next GetAllPositions
        /// call to rescan the file.
        /// </summary>
        internal NextPositionTracker NextPositionTracker
        {
            get
            {
                return _nextPositionTracker;
            }

            set
            {
                _positionsAreDirty = true;
                _nextPositionTracker = value;
            }
        }

        internal bool PositionsAreDirty
        {
            get
            {
                return _positionsAreDirty;
            }
        }

        /// <summary>
        /// Returns the live set. GetAllPositions may replace it with a new instance, so a reference
        /// kept by a caller can go stale.
        /// </summary>
        internal HashSet<Position> Positions
        {
            get
            {
                return _positions;
            }
        }

        #endregion

        #region Methods

        private void ClearCache()
        {
            _ascanStatusCache = null;
        }

        /// <summary>
        /// Only the first offset list is used by later calls, and the scratch array gets one slot
        /// per entry in it. When no offsets are present, the scratch array stays null and writes
        /// target a single scan cell. The maximum offset feeds GetWrappedAroundPosition.
        /// </summary>
        internal void SetBeamScanOffsets(IReadOnlyList<long[]> beamScanOffsets, long maxBeamScanOffset)
        {
            _calculatedBeamScanOffsets = null;
            _beamScanOffsets = beamScanOffsets;
            _maxBeamScanOffset = maxBeamScanOffset;

            if (!NdeUtilities.ContainsOffsets(_beamScanOffsets))
            {
                return;
            }

            _calculatedBeamScanOffsets = new long[_beamScanOffsets[0].Length];
        }

        /// <summary>
        /// Clearing both lists first lets a repeated call replace the buffers instead of appending
        /// to them.
        /// </summary>
        internal void Initialize(IReadOnlyList<Group> groups)
        {
            _groups = groups;

            _readWriteBuffers.Clear();
            _clearBuffers.Clear();

            foreach (Group group in _groups)
            {
                // A group with A-scans gets a buffer of AscanCount bytes; otherwise it gets
                // TfmColumnCount bytes. For example, 0 A-scans and 64 TFM columns gives 64-byte
                // buffers. A group with neither gets empty buffers, which writes and ClearAt skip.
                int bufferSize = group.AscanCount > 0 ? group.AscanCount : group.TfmColumnCount;
                _readWriteBuffers.Add(new byte[bufferSize]);
                _clearBuffers.Add(Enumerable.Repeat((byte) 0, bufferSize).ToArray());
            }
        }

        internal virtual void WriteAScanStatus(IntPtr h5File, long scanCell, long indexCell, IRawCycleData rawCycleData, long? maxScanWrapAround)
        {
            // Rejects split amplitude data before anything is changed.
            if (rawCycleData.AscanAmplitude16.AdjacentsMemoryZones.Count > 1)
            {
                throw new NotImplementedException("Multiple memory zones are not supported yet");
            }

            // The cache is dropped before the early return, so even a call that writes nothing
            // invalidates it.
            ClearCache();

            if (rawCycleData.AscanData.AdjacentsMemoryZones.Count == 0 || _groups[0].AscanCount == 0)
            {
                return;
            }

            ConvertAScanStatus(rawCycleData);

            // Groups are written in order. If one fails, the exception leaves the earlier groups
            // already written.
            for (int group = 0; group < _groups.Count; group++)
            {
                if (_readWriteBuffers[group].Length != 0)
                {
                    if (!WriteGroupAScanStatus(h5File, scanCell, indexCell, maxScanWrapAround, group))
                    {
                        throw new InvalidOperationException("Could not write AScan status to UnifiedFileAccess");
                    }
                }
            }
        }

        /// <summary>
        /// The memory zone holds the A-scans of all groups back to back in group order, so one
        /// running index spans the groups. With groups of 3 and 2 A-scans, entries 0–2 fill group
        /// 0's buffer and entries 3–4 fill group 1's.
        /// </summary>
        private void ConvertAScanStatus(IRawCycleData rawCycleData)
        {
            var memoryZone = rawCycleData.AscanData.AdjacentsMemoryZones[0];

            int memoryZoneIndex = 0;
            for (int groupIndex = 0; groupIndex < _groups.Count; groupIndex++)
            {
                for (int ascanIndex = 0; ascanIndex < _groups[groupIndex].AscanCount; ascanIndex++)
                {
                    var status = (RawAScan.StatusFlag) memoryZone.Memory[memoryZoneIndex++].StatusMask;
                    // Bit 0 is set when the Invalid flag is clear, then the Overflow and Underflow
                    // bits are OR'd in unchanged. An entry that is Invalid with Overflow set
                    // becomes a byte with bit 0 clear and the Overflow bit kept.
                    _readWriteBuffers[groupIndex][ascanIndex] = (byte) (((status & RawAScan.StatusFlag.Invalid) != 0 ? 0 : 1) | (int) (status & UnchangedAScanStatusMask));
                }
            }
        }

        /// <summary>
        /// The buffer stays pinned for the native call. With beam offsets, the scan cell for each
        /// beam is derived from scanCell and the first offset list, and the offset-aware write
        /// spreads the statuses across those cells. Otherwise all statuses go to the single cell.
        /// </summary>
        private unsafe bool WriteGroupAScanStatus(IntPtr h5File, long scanCell, long indexCell, long? maxScanWrapAround, int groupIndex)
        {
            bool success;
            fixed (byte* readWriteBuffer = &_readWriteBuffers[groupIndex][0])
            {
                int ascanCount = _groups[groupIndex].AscanCount;

                if (_calculatedBeamScanOffsets != null)
                {
                    NdeUtilities.CalculateScanCellOffsets(scanCell, _beamScanOffsets[0], _calculatedBeamScanOffsets, positionUnit: 1, maxScanWrapAround);
                    fixed (long* scanOffsets = &_calculatedBeamScanOffsets[0])
                    {
                        success = UnifiedFileAccess.WriteAScanStatusAtWithScanOffsets(h5File, groupIndex, scanOffsets, indexCell, readWriteBuffer, ascanCount);
                    }
                }
                else
                {
                    success = UnifiedFileAccess.WriteAScanStatusAt(h5File, groupIndex, scanCell, indexCell, readWriteBuffer, ascanCount);
                }
            }

            return success;
        }

        /// <summary>
        /// useCache selects the patch-wide cache; otherwise each group's status is read from the
        /// file for this one cell.
        /// </summary>
        internal virtual void ReadAScanStatus(IntPtr h5File, long scanCell, long indexCell, IRawCycleData rawCycleData, bool useCache)
        {
            if (useCache)
            {
                ReadCache(h5File, scanCell, indexCell, rawCycleData);
            }
            else
            {
                ReadAscanStatus(h5File, scanCell, indexCell, rawCycleData);
            }
        }

        private unsafe void ReadAscanStatus(IntPtr h5File, long scanCell, long indexCell, IRawCycleData rawCycleData)
        {
            bool success = true;
            // The loop ends as soon as a group read returns false, and the method then returns
            // normally.
            for (int group = 0; group < _groups.Count && success; group++)
            {
                fixed (byte* readWriteBuffer = &_readWriteBuffers[group][0])
                {
                    success &= UnifiedFileAccess.ReadAScanStatusAt(h5File, group, scanCell, indexCell, readWriteBuffer, _readWriteBuffers[group].Length);
                }

                // The merge runs after each group read, but it only acts when there is exactly one
                // group.
                OverwriteApplicationStatusWithDomainStatus(rawCycleData);
            }
        }

        /// <summary>
        /// The cache is built on first use and reused until a write or Clear drops it.
        /// </summary>
        private void ReadCache(IntPtr h5File, long scanCell, long indexCell, IRawCycleData rawCycleData)
        {
            if (_ascanStatusCache == null)
            {
                InitCache(h5File);
            }

            GetAscanCycleFromCache(scanCell, indexCell);

            OverwriteApplicationStatusWithDomainStatus(rawCycleData);
        }

        /// <summary>
        /// The cache holds one row of AscanCount bytes per scan cell. With 8 A-scans and scanCell
        /// 5, bytes 40–47 are copied. indexCell is not used, so the cache covers a single index
        /// line.
        /// </summary>
        private void GetAscanCycleFromCache(long scanCell, long indexCell)
        {
            for (int group = 0; group < _groups.Count; group++)
            {
                int ascansPerGroup = _groups[group].AscanCount;
                Array.Copy(_ascanStatusCache, scanCell * ascansPerGroup, _readWriteBuffers[group], 0, ascansPerGroup);
            }
        }

        /// <summary>
        /// The allocation size comes from GetArraySizePa; the file is read into it right away.
        /// </summary>
        private void InitCache(IntPtr h5File)
        {
            CreateByteList();
            if (_ascanStatusCache != null)
            {
                FillAscanCache(h5File);
            }
        }

        /// <summary>
        /// Uses the same formula as the allocation, so the size can be reported before the cache
        /// exists.
        /// </summary>
        internal long GetCacheSizeInBytes()
        {
            return GetArraySizePa();
        }

        /// <summary>
        /// Each group reads AscanCount statuses for every scan cell of the patch, starting at scan
        /// 0 and index 0, into the pinned start of the cache.
        /// </summary>
        private unsafe void FillAscanCache(IntPtr h5File)
        {
            fixed (byte* data = &_ascanStatusCache[0])
            {
                for (int group = 0; group < _groups.Count; group++)
                {
                    UnifiedFileAccess.ReadAScansStatus(h5File, group, 0, 0, data, _groups[group].AscanCount, _getPatchSize()[0]);
                }
            }
        }


        private void CreateByteList()
        {
            _ascanStatusCache = new byte[GetArraySizePa()];
        }

        /// <summary>
        /// Sums AscanCount times the scan length of the patch over all groups. Groups of 8 and 4
        /// A-scans with 100 scan cells give 1200 bytes.
        /// </summary>
        private long GetArraySizePa()
        {
            long arraySizePa = 0;
            for (int group = 0; group < _groups.Count; group++)
            {
                arraySizePa += _groups[group].AscanCount * _getPatchSize()[0];
            }

            return arraySizePa;
        }

        /// <summary>
        /// Turns bit 0 of each stored byte back into the in-memory Invalid flag, for both the
        /// A-scan and every C-scan derived from it. This is skipped for multi-group layouts.
        /// </summary>
        private void OverwriteApplicationStatusWithDomainStatus(IRawCycleData rawCycleData)
        {
            if (_groups.Count > 1)
            {
                // this special handling is made for the DM aside
                return;
            }

            var tfmColumnCount = _groups[0]
                .CscanCountPerAscan;

            for (int ascan = 0; ascan < _readWriteBuffers[0].Length; ascan++)
            {
                // A clear bit 0 yields the Invalid flag, and a set bit 0 yields 0, so valid
                // entries only lose the masked bit.
                var domainStatus = (uint) ((_readWriteBuffers[0][ascan] & 0x1) != 0 ? 0 : RawAScan.StatusFlag.Invalid);

                for (int tfmIndex = 0; tfmIndex < tfmColumnCount; tfmIndex++)
                {
                    // C-scans are laid out CscanCountPerAscan per A-scan. With 3 per A-scan,
                    // A-scan 2 updates C-scan entries 6, 7 and 8.
                    int memoryZoneIndex = ascan * tfmColumnCount + tfmIndex;
                    MergeDomainStatusIntoCScan(rawCycleData, memoryZoneIndex, domainStatus);
                }

                MergeDomainStatusIntoAScan(rawCycleData, ascan, domainStatus);
            }
        }

        /// <summary>
        /// Keeps every bit except 0x10 of the existing A-scan status, then ORs in the domain
        /// status.
        /// </summary>
        private static void MergeDomainStatusIntoAScan(IRawCycleData rawCycleData, int context, uint domainStatus)
        {
            const uint unchangedAScanStatusMask = ~0x10U;

            rawCycleData.AscanData.AdjacentsMemoryZones[0].Memory[context].StatusMask = (rawCycleData.AscanData.AdjacentsMemoryZones[0].Memory[context].StatusMask & unchangedAScanStatusMask) | domainStatus;
        }

        /// <summary>
        /// Applies the same masking as the A-scan merge, but to the C-scan entry.
        /// </summary>
        private static void MergeDomainStatusIntoCScan(IRawCycleData rawCycleData, int index, uint domainStatus)
        {
            const uint unchangedCScanStatusMask = ~0x10U;

            rawCycleData.CscanData.AdjacentsMemoryZones[0].Memory[index].StatusMask = (rawCycleData.CscanData.AdjacentsMemoryZones[0].Memory[index].StatusMask &
                                                                                       unchangedCScanStatusMask) | domainStatus;
        }

        /// <summary>
        /// Writes zero buffers at every candidate position: each scan cell of a one-dimensional
        /// patch, or the filled positions of a two-dimensional one. Afterwards the position set is
        /// emptied and marked dirty, and the tracker is reset.
        /// </summary>
        internal virtual void Clear(RawCycleDataPlacementType placement, IntPtr h5File, RawCycleStream.Size patchSize, bool isRawCycleDataNull)
        {
            var allPositions = GetAllPossiblePositions(placement, h5File, patchSize, isRawCycleDataNull, _groups[0].AscanCount, _groups[0].TfmColumnCount);

            ClearCache();

            foreach (Position position in allPositions)
            {
                long indexCell = NdeUtilities.GetIndexCell(position);
                ClearAt(h5File, position.Index[0], indexCell);
            }

            _positionsAreDirty = true;
            _positions.Clear();
            NextPositionTracker?.ResetPosition();
        }

        internal long GetWrappedAroundPosition(Position position, RawCycleStream.Size patchSize)
        {
            // Shifts the scan index by the tracker tail and the largest beam offset, then wraps it
            // into the patch. Scan 2 with tail 10, max offset 3 and patch length 12 gives 2 + 10 −
            // 1 + 3 = 14, which wraps to 2.
            return NdeUtilities.PositiveModulo(position.Index[0] + NextPositionTracker.TailScanPosition() - 1 + _maxBeamScanOffset, patchSize[0]);
        }

        internal bool HasWrappedAround()
        {
            // The head sitting behind the tail means writing has restarted from the start of the
            // patch.
            return NextPositionTracker.HeadScanPosition() < NextPositionTracker.TailScanPosition();
        }

        /// <summary>
        /// Mirrors WriteAScanStatus for TFM columns. Unlike it, this ignores beam offsets and does
        /// not drop the A-scan cache.
        /// </summary>
        internal virtual unsafe void WriteDomainTfmStatus(IntPtr h5File, long scanCell, long indexCell, IRawCycleData rawCycleData)
        {
            if (rawCycleData.TFMColumnData.AdjacentsMemoryZones.Count > 1)
            {
                throw new NotImplementedException("Multiple memory zones are not supported yet");
            }

            if (rawCycleData.TFMColumnData.AdjacentsMemoryZones.Count == 0 || _groups[0].TfmColumnCount == 0)
            {
                return;
            }

            ConvertTfmStatus(rawCycleData);

            for (int group = 0; group < _groups.Count; group++)
            {
                if (_readWriteBuffers[group].Length != 0)
                {
                    int tfmColumnCount = _groups[group].TfmColumnCount;

                    fixed (byte* readWriteBuffer = &_readWriteBuffers[group][0])
                    {
                        if (!UnifiedFileAccess.WriteTfmStatusAt(h5File, group, scanCell, indexCell, readWriteBuffer, tfmColumnCount))
                        {
                            throw new InvalidOperationException("Could not write TFM status to UnifiedFileAccess");
                        }
                    }
                }
            }
        }

        private void ConvertTfmStatus(IRawCycleData rawCycleData)
        {
            var memoryZone = rawCycleData.TFMColumnData.AdjacentsMemoryZones[0];

            int memoryZoneIndex = 0;
            for (int groupIndex = 0; groupIndex < _groups.Count; groupIndex++)
            {
                for (int tfmIndex = 0; tfmIndex < _groups[groupIndex].TfmColumnCount; tfmIndex++)
                {
                    var status = (TFMColumn.StatusFlag) memoryZone.Memory[memoryZoneIndex++].StatusMask;
                    // Uses the same packing as A-scans: bit 0 means valid, and only the Overflow
                    // bit is carried through.
                    _readWriteBuffers[groupIndex][tfmIndex] = (byte) (((status & TFMColumn.StatusFlag.Invalid) != 0 ? 0 : 1) | (int) (status & UnchangedTfmColumnStatusMask));
                }
            }
        }

        /// <summary>
        /// The scan index must be in [0, patch[0]). For 2D positions the index must be in [0,
        /// patch[1]). On a 100×16 patch, (99, 15) is valid and (99, 16) is not.
        /// </summary>
        internal bool IsPositionValid(Position position, RawCycleStream.Size patchSize)
        {
            long scanMaxOneLine = patchSize[0];

            long indexMaxOneLine, indexCell;
            GetIndexCellAndIndexMax(position, patchSize, scanMaxOneLine, out indexMaxOneLine, out indexCell);

            bool isScanValid = position.Index[0] < scanMaxOneLine && position.Index[0] >= 0;
            bool isIndexValid = indexCell < indexMaxOneLine && indexCell >= 0;

            if (!isScanValid || !isIndexValid)
            {
                return false;
            }

            return true;
        }

        private static void GetIndexCellAndIndexMax(Position position, RawCycleStream.Size patchSize, long scanMaxOneLine, out long indexMaxOneLine, out long indexCell)
        {
            if (position.Dimension == PositionDimension.TwoDimensional)
            {
                indexMaxOneLine = patchSize[1];
                indexCell = position.Index[1];
            }
            else
            {
                // One-dimensional positions have no index axis, so index 0 is checked against the
                // scan length and passes whenever the scan check passes.
                indexMaxOneLine = scanMaxOneLine;
                indexCell = 0;
            }
        }

        /// <summary>
        /// Records written cells without touching the file. With beam offsets, each derived scan
        /// cell inside [0, scanSize) is added as a 1D position, along with a copy of the given
        /// position.
        /// </summary>
        internal void WritePosition(RawCycleDataPlacementType placement, Position position, long scanSize, long? maxScanWrapAround)
        {
            if (_calculatedBeamScanOffsets != null)
            {
                NdeUtilities.CalculateScanCellOffsets(position.Index[0], _beamScanOffsets[0], _calculatedBeamScanOffsets, positionUnit: 1, maxScanWrapAround);
                foreach (long offset in _calculatedBeamScanOffsets)
                {
                    if (offset >= 0 && offset < scanSize)
                    {
                        _positions.Add(new Position(offset));
                    }
                }
            }

            _positions.Add(position.Clone());

            // Historical placement marks the set as current, so GetAllPositions returns it instead
            // of rescanning. Other placements leave the dirty flag unchanged.
            if (placement == RawCycleDataPlacementType.Historical)
            {
                _positionsAreDirty = false;
            }
        }

        /// <summary>
        /// Rescans the file only when dirty and always returns a new list. Its order follows
        /// HashSet enumeration and is not sorted.
        /// </summary>
        internal virtual IReadOnlyList<Position> GetAllPositions(
            RawCycleDataPlacementType placement,
            IntPtr h5File,
            RawCycleStream.Size patchSize,
            bool isRawCycleDataNull,
            int ascanCountGroupZero,
            int tfmColumnCountGroupZero)
        {
            if (isRawCycleDataNull)
            {
                return new List<Position>(0);
            }

            if (_positionsAreDirty)
            {
                if (patchSize.Dimension == PositionDimension.OneDimensional)
                {
                    _positions = CreatePositionsOneLineScan(placement, h5File, (int) patchSize[0]);
                }
                else
                {
                    // The index axis is probed once per cycle, stepping by the larger of the
                    // group-0 counts. With 4 A-scans and 16 index cells, it probes index cells 0,
                    // 4, 8 and 12.
                    int contextPerCycle = Math.Max(ascanCountGroupZero, tfmColumnCountGroupZero);
                    _positions = CreatePositionsRasterStackedSlabs(h5File, (int) patchSize[0], (int) patchSize[1], contextPerCycle);
                }

                _positionsAreDirty = false;
            }

            return _positions.ToList();
        }

        /// <summary>
        /// When the tracker's next scan index reaches capacity, the tracker is reset and asked
        /// again, so writing resumes from its first position.
        /// </summary>
        internal Position GetPositionWithWrapAround()
        {
            Position nextPosition = NextPositionTracker.NextPositionToWrite();

            if (nextPosition.Index[0] >= NextPositionTracker.Capacity)
            {
                NextPositionTracker.ResetPosition();
                nextPosition = NextPositionTracker.NextPositionToWrite();
            }

            return nextPosition;
        }

        /// <summary>
        /// Groups with empty zero buffers are skipped. A-scan status is cleared when the group has
        /// A-scans, otherwise TFM status. The first failure throws, after earlier groups are
        /// already cleared.
        /// </summary>
        internal unsafe void ClearAt(IntPtr h5File, long scanCell, long indexCell)
        {
            for (int group = 0; group < _groups.Count; group++)
            {
                var clearBuffer = _clearBuffers[group];
                if (clearBuffer.Length == 0)
                {
                    continue;
                }

                fixed (byte* buffer = &clearBuffer[0])
                {
                    bool success = true;
                    // ReSharper disable once ArrangeStaticMemberQualifier
                    if (_groups[group].AscanCount > 0)
                    {
                        success = UnifiedFileAccess.WriteAScanStatusAt(h5File, group, scanCell, indexCell, buffer, clearBuffer.Length);
                    }
                    else if (_groups[group].TfmColumnCount > 0)
                    {
                        success = UnifiedFileAccess.WriteTfmStatusAt(h5File, group, scanCell, indexCell, buffer, clearBuffer.Length);
                    }

                    if (!success)
                    {
                        throw new InvalidOperationException("Could not clear status");
                    }
                }
            }
        }

        /// <summary>
        /// A one-dimensional patch lists every scan cell whether or not it holds data; a
        /// two-dimensional one yields only the filled positions.
        /// </summary>
        private IReadOnlyList<Position> GetAllPossiblePositions(
            RawCycleDataPlacementType placement,
            IntPtr h5File,
            RawCycleStream.Size patchSize,
            bool isRawCycleDataNull,
            int ascanCountGroupZero,
            int tfmColumnCountGroupZero)
        {
            List<Position> positions = new List<Position>();

            if (patchSize.Dimension == PositionDimension.OneDimensional)
            {
                for (int index = 0; index < patchSize[0]; index++)
                {
                    positions.Add(new Position(index));
                }
            }
            else
            {
                return GetAllPositions(placement, h5File, patchSize, isRawCycleDataNull, ascanCountGroupZero, tfmColumnCountGroupZero);
            }

            return positions;
        }

        /// <summary>
        /// Probes group 0 only. A cell counts as filled when any stored byte has bit 0 set. Probing
        /// overwrites group 0's working buffer.
        /// </summary>
        private unsafe bool IsPositionFilled(IntPtr h5File, long scanCell, long indexCell)
        {
            var readWriteBuffer = _readWriteBuffers[0];
            if (readWriteBuffer.Length == 0)
            {
                return false;
            }

            Group group = _groups[0];
            if (group.AscanCount > 0)
            {
                fixed (byte* status = &readWriteBuffer[0])
                {
                    UnifiedFileAccess.ReadAScanStatusAt(h5File, 0, scanCell, indexCell, status, group.AscanCount);
                }

                bool anyValid = false;
                foreach (var bits in readWriteBuffer)
                {
                    anyValid |= (bits & 0x1) != 0;
                }

                return anyValid;
            }

            if (group.TfmColumnCount > 0)
            {
                fixed (byte* status = &readWriteBuffer[0])
                {
                    // ReSharper disable once ArrangeStaticMemberQualifier
                    UnifiedFileAccess.ReadTfmStatusAt(h5File, 0, scanCell, indexCell, status, group.TfmColumnCount);
                }

                bool anyValid = false;
                foreach (var bits in readWriteBuffer)
                {
                    anyValid |= (bits & 0x1) != 0;
                }

                return anyValid;
            }

            return false;
        }

        private HashSet<Position> CreatePositionsRasterStackedSlabs(
            IntPtr h5File,
            int scanAxisCellCount,
            int indexAxisCellCount,
            int contextPerCycle)
        {
            HashSet<Position> writtenPositions = new HashSet<Position>();

            for (int stepIndex = 0; stepIndex < scanAxisCellCount; stepIndex++)
            {
                for (int contextIndex = 0; contextIndex < indexAxisCellCount; contextIndex += contextPerCycle)
                {
                    if (IsPositionFilled(h5File, stepIndex, contextIndex))
                    {
                        // Raster positions are recorded in context units, with scan step and index
                        // cell.
                        writtenPositions.Add(new Position(stepIndex, contextIndex, PositionUnitType.Context));
                    }
                }
            }

            return writtenPositions;
        }

        private HashSet<Position> CreatePositionsOneLineScan(
            RawCycleDataPlacementType placement,
            IntPtr h5File,
            int scanAxisCellCount)
        {
            HashSet<Position> writtenPositions = new HashSet<Position>();

            for (int scanIndex = 0; scanIndex < scanAxisCellCount; scanIndex++)
            {
                if (IsPositionFilled(h5File, scanIndex, 0))
                {
                    writtenPositions.Add(new Position(scanIndex));
                }
            }

            // For Preview placement, the filled cells are renumbered from 0. This keeps the count
            // and discards the actual indices.
            if (placement == RawCycleDataPlacementType.Preview)
            {
                SquashHistoricalPositions(writtenPositions);
            }

            return writtenPositions;
        }

        /// <summary>
        /// Filled cells 3, 7 and 9 become positions 0, 1 and 2.
        /// </summary>
        private static void SquashHistoricalPositions(HashSet<Position> positions)
        {
            int count = positions.Count();

            positions.Clear();

            for (int index = 0; index < count; index++)
            {
                positions.Add(new Position(index));
            }
        }

        #endregion

        #region Fields

        private const int DefaultGroupID = 0;
        private const int AScanStatusGateCount = 1;
        private const uint CScanNoDataInvertedStatusFlag = ~(uint) TFMColumn.StatusFlag.Invalid;
        private const uint AScanNoDataInvertedStatusFlag = ~(uint) RawAScan.StatusFlag.Invalid;
        /// <summary>
        /// These A-scan flags are copied unchanged into the stored status byte next to the valid
        /// bit.
        /// </summary>
        private const RawAScan.StatusFlag UnchangedAScanStatusMask = RawAScan.StatusFlag.Overflow | RawAScan.StatusFlag.Underflow;
        private const TFMColumn.StatusFlag UnchangedTfmColumnStatusMask = TFMColumn.StatusFlag.Overflow;
        private const byte DefaultUnifiedFileAccessUnWrittenStatus = 0x0;

        private HashSet<Position> _positions;
        private bool _positionsAreDirty;
        /// <summary>
        /// One byte per A-scan per scan cell of the patch. Null means not built yet or invalidated.
        /// </summary>
        private byte[] _ascanStatusCache;
        private NextPositionTracker _nextPositionTracker;

        private IReadOnlyList<long[]> _beamScanOffsets;
        private long _maxBeamScanOffset;
        /// <summary>
        /// Scratch array refilled before each offset write or WritePosition call. It is null when
        /// there are no beam offsets.
        /// </summary>
        private long[] _calculatedBeamScanOffsets;
        private IReadOnlyList<Group > _groups;
        /// <summary>
        /// One buffer per group, shared by conversion, reads, writes and probing, so calls on one
        /// instance must not overlap.
        /// </summary>
        private readonly List<byte[]> _readWriteBuffers = new List<byte[]>();
        /// <summary>
        /// Zero-filled buffers the same size as the working buffers, written by ClearAt to erase
        /// status.
        /// </summary>
        private readonly List<byte[]> _clearBuffers = new List<byte[]>();
        private readonly bool _useNdeChunking;
        private readonly Func<RawCycleStream.Size> _getPatchSize;

        #endregion
    }

    #pragma warning restore 1591
}
