/*
 * Reads and writes one acquisition cycle at a time into a three-axis application dataset (scan,
 * index cell, gate) in an open file, either directly or through an in-memory cache. Initialize
 * must run first: it drops any cache, sums the groups' cell counts, sizes the clear buffer and the
 * read and write extents, and can create the dataset. Write, Read and Clear then clip the cycle's
 * cell count to the patch and go through the cache, the file, or both. Every dataset access uses
 * the shared _offset array, which each path sets just before the native call.
 */
using BaseUtil.Net.MemoryZone;
using Minoza.DataComponent;
using Minoza.DataComponent.RawCycleStream;
using Minoza.DataComponent.RawData;
using Minoza.RAWCycleDataFile.RawCycleFile.NdeFile.Hdf5;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Minoza.RAWCycleDataFile.RawCycleFile.NdeFile
{
    internal abstract class ApplicationScanDataBase<TBuffer> where TBuffer : unmanaged
    {
        /// <summary>
        /// Called on each use rather than stored, so a change of patch size applies to later calls
        /// without re-creating this object.
        /// </summary>
        protected readonly Func<Size> _getPatchSize;
        protected readonly Func<IReadOnlyList<Group>> _getGroups;
        /// <summary>
        /// Length of the third dataset axis: each index cell takes _gateCount consecutive elements
        /// in every buffer, which is why cell counts are multiplied by it for offsets.
        /// </summary>
        protected readonly int _gateCount;
        /// <summary>
        /// Start position handed by pointer to every native read and write; only the scan and index
        /// entries are ever changed, so the gate offset stays 0.
        /// </summary>
        protected long[] _offset;
        /// <summary>
        /// Extent used for file reads; its index entry is overwritten with the cycle's cell count
        /// on each read.
        /// </summary>
        protected long[] _scanDimensions;
        /// <summary>
        /// A separate copy of the read extents, so that a write trimming its index extent does not
        /// change the extent of later reads.
        /// </summary>
        protected long[] _writeDimensions;
        protected readonly string _scanDatasetPath;
        protected readonly string _scanDatasetName;
        protected readonly int _dataSize;
        protected Cache<TBuffer> _dataCache;
        /// <summary>
        /// Filled with default elements and sized for one full cycle, so Clear writes zeros over
        /// every cell and gate.
        /// </summary>
        protected TBuffer[] _clearScanDataBuffer;
        /// <summary>
        /// Stays 0 until Initialize finds groups. When Initialize returns early because there are
        /// no groups, the value from the previous call is kept.
        /// </summary>
        protected int _allGroupsScanCount = 0;

        internal Cache<TBuffer> DataCache => _dataCache;

        protected unsafe ApplicationScanDataBase(Func<IReadOnlyList<Group>> getGroups, Func<Size> getPatchSize,
                                          int gateCount,
                                          string scanDatasetName, string scanDatasetPath)
        {
            _getPatchSize = getPatchSize;
            _getGroups = getGroups;
            _gateCount = gateCount;
            _scanDimensions = new long[] { 1, 1, 1 };
            _offset = new long[] { 0, 0, 0 };
            _scanDatasetName = scanDatasetName;
            _scanDatasetPath = scanDatasetPath;
            _dataSize = sizeof(TBuffer);
        }

        /// <summary>
        /// Always discards the cache first, so cached data from an earlier layout is never reused
        /// after re-initialization.
        /// </summary>
        internal virtual unsafe void Initialize(IntPtr file, IRawCycleData rawCycleData, bool createDataSet = true)
        {
            ClearCache();

            var groups = _getGroups();
            if (groups == null || groups.Count == 0)
                return;

            // Example: two groups with 64 and 32 cells give 96 cells, and with 3 gates the clear
            // buffer holds 288 elements.
            _allGroupsScanCount = groups.Sum(GetGroupScanCount);
            if (_allGroupsScanCount == 0)
                return;

            _clearScanDataBuffer = new TBuffer[_allGroupsScanCount * _gateCount];

            var patchSize = _getPatchSize();
            long[] datasetDims;
            // A two-axis patch gives the dataset its own scan and index extents. Otherwise the
            // index axis holds every group's cells. Example: a one-axis patch of 1000 scan
            // positions, 96 cells and 3 gates gives {1000, 96, 3}.
            if (patchSize.Dimension == PositionDimension.TwoDimension)
                datasetDims = new long[] { patchSize[0], patchSize[1], _gateCount };
            else
                datasetDims = new long[] { patchSize[0], _allGroupsScanCount, _gateCount };

            // One cycle covers a single scan row across all cells and gates.
            _scanDimensions = new long[] { 1, _allGroupsScanCount, _gateCount };
            _writeDimensions = new long[] { _scanDimensions[0], _scanDimensions[1], _scanDimensions[2] };

            // When the dataset already exists, only the in-memory sizes are prepared and the file
            // is left untouched.
            if (!createDataSet)
                return;

            var chunkDims = NdeUtilities.GetChunkSize(_dataSize, _allGroupsScanCount, datasetDims);

            fixed (long* pChunkDims = &chunkDims[0])
            fixed (long* pDatasetDims = &datasetDims[0])
            {
                // The dimension and chunk arrays are pinned so the native call can read them
                // through pointers.
                UnifiedFileAccess.CreateApplicationDataset(file, _scanDatasetPath, _scanDatasetName, _dataSize, datasetDims.Length, pDatasetDims, pChunkDims, 0, UnifiedFileAccess.AllocationTime.Incremental);
            }
        }

        internal virtual void Write(IntPtr file, long scanCell, long indexCell, IRawCycleData rawCycleData, bool useCache)
        {
            // A raw cycle with no memory zone yields null, and the write is silently skipped.
            var data = GetAndValidateMemoryFromRawCycle(rawCycleData);
            if (data == null)
                return;
            Write(file, scanCell, indexCell, data, useCache);
        }

        private void Write(IntPtr file, long scanCell, long indexCell, TBuffer[] data, bool useCache)
        {
            var patchSize = _getPatchSize();
            // Throws when no cells remain or when a negative index cell places the whole cycle
            // before the dataset start. Example: with 96 cells, index cell -96 throws and -10 is
            // accepted.
            var cycleCellCount = GetCycleCellCount(indexCell, patchSize);
            if (cycleCellCount <= 0 || indexCell <= -cycleCellCount)
                throw new ArgumentException($"Trying to write (at index cell {indexCell}) outside scan area {patchSize[1]}");

            // C-scan amplitudes are gated, so need to compensate for negative index cells in the dataset offsets
            var dataOffset = (long)0;
            // Cells before index 0 are skipped in the source buffer. Example: index cell -10 with
            // 3 gates gives data offset 30 and 86 cells, written from index cell 0.
            if (indexCell < 0)
            {
                dataOffset += (-indexCell) * _gateCount;
                cycleCellCount += indexCell;
                indexCell = 0;
            }

            // The cache receives the same trimmed range as the file; the cell count is narrowed to
            // int here.
            if (useCache)
                WriteCache(file, scanCell, indexCell, data, (int)cycleCellCount, dataOffset);

            // The file is written whether or not the cache was used, with its index extent set to
            // the trimmed cell count.
            _writeDimensions[1] = cycleCellCount;
            WriteFile(file, scanCell, indexCell, data, _writeDimensions, dataOffset);
        }

        /// <summary>
        /// Returns all groups' cells, trimmed on a two-axis patch so the cycle does not run past
        /// the patch's index extent. Example: index extent 100, index cell 64 and 96 cells give 36.
        /// </summary>
        private long GetCycleCellCount(long indexCell, Size patchSize)
        {
            long cycleCellCount = _allGroupsScanCount;
            if (patchSize.Dimension == PositionDimension.TwoDimension)
            {
                // Message Handling also ensures that next two-dim load patch is complete, so end of scan data in file contains data for the partial patch
                if (indexCell + cycleCellCount > patchSize[1])
                    cycleCellCount = patchSize[1] - indexCell;
            }
            return cycleCellCount;
        }

        /// <summary>
        /// Goes through the same private write path as real data, so the clipping and
        /// negative-index rules apply to clears as well.
        /// </summary>
        internal virtual void Clear(IntPtr file, long scanCell, long indexCell, bool useCache)
        {
            Write(file, scanCell, indexCell, _clearScanDataBuffer, useCache);
        }

        /// <summary>
        /// With no cache yet, the size is computed from the patch extents and gate count without
        /// allocating a cache.
        /// </summary>
        internal virtual long GetCacheSizeInBytes()
        {
            if (_dataCache != null)
                return _dataCache.GetTotalSizeInBytes();

            var patchSize = _getPatchSize();
            var x = patchSize[0];
            var y = NdeUtilities.GetIndexAxisCount(patchSize, _allGroupsScanCount);
            var z = _gateCount;

            return Cache<TBuffer>.GetTotalSizeInBytes(x, y, z);
        }

        /// <summary>
        /// Reads either from the cache or from the file, never both. Unlike Write, it has no
        /// handling for negative index cells.
        /// </summary>
        internal virtual void Read(IntPtr file, long scanCell, long indexCell, IRawCycleData rawCycleData, bool useCache)
        {
            var data = GetAndValidateMemoryFromRawCycle(rawCycleData);
            if (data == null)
                return;

            var patchSize = _getPatchSize();
            var cycleCellCount = GetCycleCellCount(indexCell, patchSize);

            if (useCache)
                ReadCache(file, scanCell, indexCell, cycleCellCount, data);
            else
                ReadFile(file, scanCell, indexCell, cycleCellCount, data);
        }

        /// <summary>
        /// Exactly one adjacent memory zone is supported. Zero zones returns null and more than one
        /// throws.
        /// </summary>
        protected virtual TBuffer[] GetAndValidateMemoryFromRawCycle(IRawCycleData rawCycleData)
        {
            var memoryZoneCollection = GetScanMemoryZoneCollection(rawCycleData);
            if (memoryZoneCollection.AdjacentsMemoryZones.Count > 1)
                throw new NotImplementedException("Multiple memory zones are not supported yet");
            if (memoryZoneCollection.AdjacentsMemoryZones.Count == 0)
                return null;
            return memoryZoneCollection.AdjacentsMemoryZones[0].Memory;
        }

        protected abstract IMemoryZoneCollection<TBuffer> GetScanMemoryZoneCollection(IRawCycleData rawCycleData);

        protected abstract int GetGroupScanCount(Group group);

        public virtual void ClearCache()
        {
            _dataCache = null;
        }

        /// <summary>
        /// The first cached read builds the cache and loads it from the file.
        /// </summary>
        protected virtual void ReadCache(IntPtr file, long scanCell, long indexCell, long cycleCellCount, TBuffer[] data)
        {
            if (_dataCache == null)
                InitCacheForRead(file);

            GetCycleFromCache(scanCell, indexCell, cycleCellCount, data);
        }

        protected virtual void GetCycleFromCache(long scanCell, long indexCell, long cycleCellCount, TBuffer[] data)
        {
            _dataCache.Read(scanCell, indexCell, data, cycleCellCount);
        }

        /// <summary>
        /// The first cached write builds the cache through InitCacheForWrite, which in this class
        /// does not load existing file contents.
        /// </summary>
        protected virtual void WriteCache(IntPtr file, long scanCell, long indexCell, TBuffer[] data, int cycleCellCount, long dataOffset)
        {
            if (_dataCache == null)
                InitCacheForWrite(file);
            _dataCache.Write(scanCell, indexCell, data, cycleCellCount, dataOffset);
        }

        protected virtual void InitCacheForRead(IntPtr file)
        {
            CreateCache();
            _dataCache.FillCacheFromFile(file, FillCache);
        }

        protected virtual void InitCacheForWrite(IntPtr file)
        {
            CreateCache();
        }

        /// <summary>
        /// Callback used while the cache loads: each call reads one block of scanPositions by
        /// indexPositions cells, with all gates, starting at the given cells.
        /// </summary>
        protected virtual void FillCache(IntPtr file, long scanCell, long indexCell, TBuffer[] readBuffer, long scanPositions, long indexPositions)
        {
            _offset[0] = scanCell;
            _offset[1] = indexCell;
            var scanDimensions = new long[] { scanPositions, indexPositions, _gateCount };
            ReadApplicationDataset(file, readBuffer, scanDimensions);
        }

        /// <summary>
        /// The cache spans the patch's scan length, the index count from the patch and total cells,
        /// and one slot per gate.
        /// </summary>
        protected virtual void CreateCache()
        {
            var patchSize = _getPatchSize();
            var x = patchSize[0];
            var y = NdeUtilities.GetIndexAxisCount(patchSize, _allGroupsScanCount);
            var z = _gateCount;
            _dataCache = new Cache<TBuffer>(x, y, z);
        }

        /// <summary>
        /// Mutates the shared _scanDimensions, so the next read uses whatever cell count was set
        /// here until it is set again.
        /// </summary>
        protected virtual void ReadFile(IntPtr file, long scanCell, long indexCell, long cycleCellCount, TBuffer[] data)
        {
            _offset[0] = scanCell;
            _offset[1] = indexCell;
            _scanDimensions[1] = cycleCellCount;
            ReadApplicationDataset(file, data, _scanDimensions);
        }

        protected virtual void WriteFile(IntPtr file, long scanCell, long indexCell, TBuffer[] data, long[] dimensions, long dataOffset)
        {
            _offset[0] = scanCell;
            _offset[1] = indexCell;
            WriteApplicationDataset(file, data, dimensions, dataOffset);
        }

        /// <summary>
        /// The buffer, extents and offset are pinned for the native read. A false result throws,
        /// and an empty buffer fails when its first element is taken.
        /// </summary>
        protected virtual unsafe void ReadApplicationDataset(IntPtr file, TBuffer[] readBuffer, long[] dimensions)
        {
            fixed (TBuffer* pReadBuffer = &readBuffer[0])
            fixed (long* pDimensions = &dimensions[0])
            fixed (long* pOffset = &_offset[0])
            {
                if (!UnifiedFileAccess.ReadApplicationDataset(file, _scanDatasetPath, pOffset, pDimensions, pReadBuffer))
                    throw new NotSupportedException("Could not read application scan data set");
            }
        }

        /// <summary>
        /// Pinning starts at dataOffset, so the native write reads the data from that element
        /// onward, which skips the cells trimmed for negative index cells.
        /// </summary>
        protected virtual unsafe void WriteApplicationDataset(IntPtr file, TBuffer[] data, long[] dimensions, long dataOffset)
        {
            fixed (TBuffer* pData = &data[dataOffset])
            fixed (long* pDimensions = &dimensions[0])
            fixed (long* pOffset = &_offset[0])
            {
                if (!UnifiedFileAccess.WriteApplicationDataset(file, _scanDatasetPath, pOffset, pDimensions, pData))
                    throw new NotSupportedException("Could not write application scan data set");
            }
        }
    }
}
