/*
 * Moves one kind of per-group scan data, for every group of a cycle, between a flat buffer and an
 * HDF5 file, with an optional per-group in-memory cache. Read and Write walk the groups in order
 * and give each group a block of scan count times scan point count elements in the buffer. Each
 * block goes to ReadGroup or WriteGroup, which clip it to the patch and then use the cache, the
 * file, or both. Derived classes supply the native dataset calls, the per-group sizes and the
 * raw-cycle memory. Caches are built lazily on the first cached read (filled from the file) or the
 * first cached write (left empty). Initialize or ClearCaches drops them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using BaseUtil.Net.MemoryZone;
using Minoza.DataComponent;
using Minoza.DataComponent.RawCycleStream;
using Minoza.DataComponent.RawData;

namespace Minoza.RAWCycleDataFile.RawCycleFile.NdeFile
{
    internal abstract class DomainDataBase<TBuffer> where TBuffer : unmanaged
    {
        protected readonly Func<IntPtr> _getH5File;
        protected readonly Func<IReadOnlyList<Group>> _getGroups;
        /// <summary>
        /// One cache per group in group order, so the list index is the group id; null until the
        /// first cached access.
        /// </summary>
        protected List<Cache<TBuffer>> _dataCaches;
        protected readonly Func<Size> _getPatchSize;
        /// <summary>
        /// Default-valued block as large as the largest group, written by Clear; Initialize builds
        /// it, so Clear depends on Initialize having run.
        /// </summary>
        protected TBuffer[] _clearScanBuffer;

        internal IReadOnlyList<Cache<TBuffer>> DataCaches => _dataCaches;

        protected abstract IMemoryZoneCollection<TBuffer> GetScanMemoryZoneCollection(IRawCycleData rawCycleData);
        protected abstract bool ReadGroupDataset(IntPtr file, int groupId, long scanCell, long indexCell, long scanCount, TBuffer[] readBuffer, long readBufferOffset, long scanCellCount = 1);
        protected abstract bool WriteGroupDataset(IntPtr file, int groupId, long scanCell, long indexCell, long scanCount, TBuffer[] writeBuffer, long writeBufferOffset);
        protected abstract int GetGroupScanCount(Group group);
        protected abstract int GetGroupScanPointCount(Group group);

        protected DomainDataBase(Func<IntPtr> getH5File, Func<IReadOnlyList<Group>> getGroups, Func<Size> getPatchSize)
        {
            _getH5File = getH5File;
            _getGroups = getGroups;
            _getPatchSize = getPatchSize;
        }

        public virtual void Initialize()
        {
            // Caches are dropped first, so a new layout is never served from caches sized for the
            // old one.
            ClearCaches();

            IReadOnlyList<Group> cycleGroups = _getGroups();
            if (cycleGroups == null || cycleGroups.Count == 0)
            {
                return;
            }

            // Largest group block: a group of 64 scans with 1 point and one of 16 scans with 4
            // points give 64.
            int maxSize = cycleGroups.Select(g => GetGroupScanCount(g) * GetGroupScanPointCount(g)).Max();
            // A largest size of 0 leaves no clear buffer.
            _clearScanBuffer = maxSize > 0 ? new TBuffer[maxSize] : null;
        }

        public virtual long GetCacheSizeInBytes()
        {
            // Once caches exist, their real sizes are summed. Before that, the size is computed
            // from the patch with the same sizing CreateCaches uses.
            if (_dataCaches != null)
            {
                return _dataCaches.Sum(c => c.GetTotalSizeInBytes());
            }

            Size patchSize = _getPatchSize();
            return _getGroups().Sum(g => GetGroupCacheSizeInBytes(g, patchSize));
        }

        public virtual void Read(long scanCell, long indexCell, IRawCycleData rawCycleData, bool useCache)
        {
            ValidateMemoryFromRawCycle(rawCycleData);
            TBuffer[] readBuffer = GetMemoryToReadTo(rawCycleData);
            IntPtr h5File = _getH5File();
            IReadOnlyList<Group> groups = _getGroups();

            // Running start of the current group's block; with groups of 64 and 32 scans at 1
            // point each, group 1 starts at 64.
            long offset = 0;
            for (int i = 0; i < groups.Count(); i++)
            {
                Group g = groups[i];
                int groupScanCount = GetGroupScanCount(g);
                int groupScanPointCount = GetGroupScanPointCount(g);
                // A cached read always reports success, so this exception can come only from a
                // direct file read.
                if (!ReadGroup(h5File, i, scanCell, indexCell, groupScanCount, readBuffer, offset, useCache))
                {
                    throw new InvalidOperationException("Could not read scan from UnifiedFileAccess");
                }

                offset += groupScanCount * groupScanPointCount;
            }
        }

        public virtual void Write(long scanCell, long indexCell, IRawCycleData rawCycleData, bool useCache)
        {
            ValidateMemoryFromRawCycle(rawCycleData);
            TBuffer[] writeBuffer = GetMemoryToWriteFrom(rawCycleData);
            // A null buffer, as when the raw cycle has no memory zones, makes the write do nothing
            // for every group.
            if (writeBuffer == null)
            {
                return;
            }

            IntPtr h5File = _getH5File();
            IReadOnlyList<Group> groups = _getGroups();

            long offset = 0;
            for (int i = 0; i < groups.Count; i++)
            {
                Group g = groups[i];
                int groupScanCount = GetGroupScanCount(g);
                int groupScanPointCount = GetGroupScanPointCount(g);
                if (!WriteGroup(h5File, i, scanCell, indexCell, groupScanCount, writeBuffer, offset, useCache))
                {
                    throw new InvalidOperationException("Could not write scan to UnifiedFileAccess");
                }

                offset += groupScanCount * groupScanPointCount;
            }
        }

        public virtual void Clear(long scanCell, long indexCell, bool useCache)
        {
            IntPtr h5File = _getH5File();
            IReadOnlyList<Group> groups = _getGroups();

            for (int i = 0; i < groups.Count; i++)
            {
                Group g = groups[i];
                int groupScanCount = GetGroupScanCount(g);
                // Every group is written from the start of the shared clear buffer, which is large
                // enough for the largest group.
                WriteGroup(h5File, i, scanCell, indexCell, groupScanCount, _clearScanBuffer, 0, useCache);
            }
        }

        public virtual void ReadToBuffer(int groupId, long scanCell, long indexCell, TBuffer[] readBuffer, long readBufferOffset, bool useCache, long readCount = -1)
        {
            var groups = _getGroups();
            IntPtr h5File = _getH5File();
            Group g = groups[groupId];
            // A readCount of -1 stands for the group's full scan count.
            long groupScanCount = readCount;
            if (groupScanCount == -1)
            {
                groupScanCount = GetGroupScanCount(g);    
            }
            if (!ReadGroup(h5File, groupId, scanCell, indexCell, groupScanCount, readBuffer, readBufferOffset, useCache))
            {
                throw new InvalidOperationException("Could not read scan from UnifiedFileAccess");
            }
        }

        protected virtual bool WriteGroup(IntPtr file, int groupId, long scanCell, long indexCell, long scanCount, TBuffer[] data, long dataOffset, bool useCache)
        {
            Size patchSize = _getPatchSize();
            // Clips the count so the block ends at the patch's index extent.
            long cycleScanCount = GetGroupCycleCellCount(indexCell, scanCount, patchSize);

            // Rejects blocks lying wholly outside the patch: nothing is left after clipping, or
            // the block ends at or before index 0.
            if (cycleScanCount <= 0 || indexCell <= -cycleScanCount)
            {
                throw new ArgumentException($"Trying to write (at index cell {indexCell}) outside scan area {patchSize[1]}");
            }

            // A block starting before index 0 is trimmed at the front: with indexCell -2 and 5
            // cells, 2 cells are skipped and 3 are written from index 0.
            if (indexCell < 0)
            {
                Group g = _getGroups()[groupId];
                // We only need dataOffset to cache to be modified
                int gateCount = GetGroupScanPointCount(g);
                // The offset moves by the gate count of the group being written.
                dataOffset += -indexCell * gateCount;
                cycleScanCount += indexCell;
                indexCell = 0;
            }

            // The cache is updated before the file, and it stays updated even if the file write
            // then fails.
            if (useCache)
            {
                WriteGroupCache(file, groupId, scanCell, indexCell, cycleScanCount, data, dataOffset);
            }

            return WriteGroupDataset(file, groupId, scanCell, indexCell, cycleScanCount, data, dataOffset);
        }

        private static long GetGroupCycleCellCount(long indexCell, long scanCount, Size patchSize)
        {
            long cycleScanCount = scanCount;
            // Only two-dimensional patches are clipped: with an index extent of 100, indexCell 90
            // and 16 scans, the count becomes 10. One-dimensional patches keep the full count.
            if (patchSize.Dimension == PositionDimension.TwoDimension && indexCell + scanCount > patchSize[1])
            {
                cycleScanCount = (int)(patchSize[1] - indexCell);
            }

            return cycleScanCount;
        }

        protected virtual bool ReadGroup(IntPtr file, int groupId, long scanCell, long indexCell, long scanCount, TBuffer[] data, long dataOffset, bool useCache)
        {
            Size patchSize = _getPatchSize();
            // Unlike WriteGroup, no rejection or front trimming is done for a negative start.
            long cycleScanCount = GetGroupCycleCellCount(indexCell, scanCount, patchSize);

            // With the cache, the block is copied from memory and success is reported; only the
            // first such read touches the file, to fill the caches.
            if (useCache)
            {
                ReadGroupCache(file, groupId, scanCell, indexCell, cycleScanCount, data, dataOffset);
                return true;
            }

            return ReadGroupDataset(file, groupId, scanCell, indexCell, cycleScanCount, data, dataOffset);
        }
        
        public void ClearCaches()
        {
            if (_dataCaches == null)
            {
                return;
            }

            _dataCaches.Clear();
            // Set to null so the next cached read or write rebuilds the caches.
            _dataCaches = null;
        }

        protected void ReadGroupCache(IntPtr file, int groupId, long scanCell, long indexCell, long scanCount, TBuffer[] data, long dataOffset)
        {
            if (_dataCaches == null)
            {
                // The first cached read loads every group's cache from the file, not just this
                // group's.
                InitCachesForRead(file);
            }

            GetCycleFromCache(groupId, scanCell, indexCell, scanCount, data, dataOffset);
        }

        protected virtual void GetCycleFromCache(int groupId, long scanCell, long indexCell, long scanCount, TBuffer[] data, long dataOffset)
        {
            _dataCaches[groupId].Read(scanCell, indexCell, data, scanCount, dataOffset);
        }

        protected virtual void WriteGroupCache(IntPtr file, int groupId, long scanCell, long indexCell, long scanCount, TBuffer[] data, long dataOffset)
        {
            if (_dataCaches == null)
            {
                // A cache created by a write starts empty, with nothing loaded from the file.
                InitCachesForWrite(file);
            }

            _dataCaches[groupId].Write(scanCell, indexCell, data, scanCount, dataOffset);
        }

        protected virtual void InitCachesForRead(IntPtr file)
        {
            CreateCaches();
            int groupId = 0;
            // groupId follows list order, which matches the order in which CreateCaches added the
            // groups.
            foreach (Cache<TBuffer> cache in _dataCaches)
            {
                cache.FillCacheFromFileByGroup(file, groupId, FillCache);
                groupId++;
            }
        }

        protected virtual void InitCachesForWrite(IntPtr file)
        {
            CreateCaches();
        }

        protected virtual void FillCache(IntPtr file, int groupId, long scanCell, long indexCell, TBuffer[] readBuffer, long scanPositions, long indexPositions)
        {
            // Argument order matters: indexPositions becomes the scan count and scanPositions the
            // scan-cell count, with data placed from element 0.
            ReadGroupDataset(file, groupId, scanCell, indexCell, indexPositions, readBuffer, 0, scanPositions);
        }

        protected virtual void CreateCaches()
        {
            Size size = _getPatchSize();
            IReadOnlyList<Group> groups = _getGroups();
            _dataCaches = new List<Cache<TBuffer>>(groups.Count);
            foreach (Group g in groups)
            {
                // Every group shares the patch's scan extent; only the index extent depends on the
                // group's scan count.
                long scanAxisDim = size[0];
                int groupScanCount = GetGroupScanCount(g);
                
                long indexAxisDim = NdeUtilities.GetIndexAxisCount(size, groupScanCount);
                int groupScanPointCount = GetGroupScanPointCount(g);
                _dataCaches.Add(new Cache<TBuffer>(scanAxisDim, indexAxisDim, groupScanPointCount));
            }
        }

        protected virtual void ValidateMemoryFromRawCycle(IRawCycleData rawCycleData)
        {
        }

        protected virtual TBuffer[] GetMemoryToReadTo(IRawCycleData rawCycleData)
        {
            return GetMemoryFromRawCycleData(rawCycleData);
        }

        protected virtual TBuffer[] GetMemoryToWriteFrom(IRawCycleData rawCycleData)
        {
            return GetMemoryFromRawCycleData(rawCycleData);
        }

        private TBuffer[] GetMemoryFromRawCycleData(IRawCycleData rawCycleData)
        {
            IMemoryZoneCollection<TBuffer> scanMemoryZoneCollection = GetScanMemoryZoneCollection(rawCycleData);
            // Uses only the first adjacent zone; with none it returns null, which Write treats as
            // nothing to write.
            return scanMemoryZoneCollection.AdjacentsMemoryZones.Count > 0 ? scanMemoryZoneCollection.AdjacentsMemoryZones[0].Memory : null;
        }

        private long GetGroupCacheSizeInBytes(Group group, Size patchSize)
        {
            long scanAxisDim = patchSize[0];
            long indexAxisDim = NdeUtilities.GetIndexAxisCount(patchSize, GetGroupScanCount(group));
            int gateCount = GetGroupScanPointCount(group);
            // Mirrors the sizing in CreateCaches, so the estimate equals the size the caches will
            // have.
            return Cache<TBuffer>.GetTotalSizeInBytes(scanAxisDim, indexAxisDim, gateCount);
        }
    }
}
