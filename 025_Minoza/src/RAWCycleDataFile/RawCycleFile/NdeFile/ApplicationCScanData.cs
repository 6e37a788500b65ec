using BaseUtil.Net.MemoryZone;
using Minoza.DataComponent;
using Minoza.DataComponent.RawCycleStream;
using Minoza.DataComponent.RawData;
using Minoza.RAWCycleDataFile.RawCycleFile.NdeFile.Hdf5;
using System;
using System.Collections.Generic;

namespace Minoza.RAWCycleDataFile.RawCycleFile.NdeFile
{
    /// <summary>
    /// C-scans store three gates per cell; only acquisition writes apply beam scan offsets.
    /// </summary>
    internal sealed class ApplicationCScanData : ApplicationScanDataBeamScanOffsetsBase<RawCScan>
    {
        private const int GateCount = 3;

        private Func<RawCycleStreamMode> _getStreamMode;
        private bool _writeToFile;

        protected override IMemoryZoneCollection<RawCScan> GetScanMemoryZoneCollection(IRawCycleData rawCycleData) => rawCycleData.CscanData;

        protected override int GetGroupScanCount(Group group) => group.AscanCount;

        // Cache updates and defragmentation may have caused it to deviate from what is in the file.
        private bool _fileUpToDate = true;

        public ApplicationCScanData(Func<IReadOnlyList<Group>> getGroups, Func<Size> getPatchSize, Func<long?> getMaxScanWrapAround, Func<RawCycleStreamMode> getStreamMode)
            : base(getGroups, getPatchSize, GateCount, "RawCScan", $"MXU/RawCScan", getMaxScanWrapAround)
        {
            _getStreamMode = getStreamMode;
        }

        internal override unsafe void Initialize(IntPtr file, IRawCycleData rawCycleData, bool createDataSet = true)
        {
            // If the file was prepared with defragmented 2-d dataset (for instance, if there are 64 rows, and defragmented set has 96 rows because of patch size)
            // and we're Standard or Lazy mode, then we need to know how many rows were left from the old patch size, so that we can start using the correct amount of
            // cscan columns in RawCScan dataset and not overwrite data of the last partial patches.
            // The new rows are added to the end of RawCScan during defragmentation, so we can compare DataSetExtent to original 2-d RawCScan dataset's extents,
            // that are saved in 2d_width and 2d_height application attributes of RawCScan dataset.
            if (!createDataSet && _getStreamMode() == RawCycleStreamMode.ReadWrite)
            {
                // The 2d dataset extents are read in reverse order. In HDF5, its stored that despite that the dataset is 2d, the index axis has only 1 cell.
                // But because of defragmentation in lazy mode, its stored that the extents of the dataset are X = 64, Y = 96, meaning that the actual dataset is 2-dimensional,
                // and has 96*64 cells along the index axis (i.e., acquisition cells).
                // So the first dimension is scan (in Standard and Lazy mode in NDE file cscan dataset is always 2-dimensional).
                // When we check the attribute, the extents are reversed: width 96, height 64

                GetDatasetDimensionSizes(file, out var dims);

                // A 2-D stored dataset is rewritten into the current layout so existing rows are
                // kept.
                if (dims.Length == 2)
                {
                    _offset[0] = 0;
                    _offset[1] = 0;
                    // Buffer holds the whole old dataset, sized from its two stored extents.
                    var cscanData = new RawCScan[dims[0] * dims[1]];

                    // First read the whole RawCScan dataset to memory
                    ReadApplicationDataset(file, cscanData, dims);

                    // Then recreate the dataset (similar to Defragment call)
                    base.Initialize(file, rawCycleData, true);

                    // Finally, write the data back to dataset, so now its rows are up to date under the current scan patches, and they don't need fix afterwards
                    // Forced on because WriteApplicationDataset is skipped while _writeToFile is
                    // false.
                    _writeToFile = true;
                    // The old contents are written back from offset zero using the old dataset
                    // extents, its index axis (cells times gates) split into cells and gates.
                    WriteApplicationDataset(file, cscanData, new long[] { dims[0], dims[1] / _gateCount, _gateCount }, 0);
                    return;
                }
            }

            base.Initialize(file, rawCycleData, createDataSet);
        }

        // In Lazy/Standard file mode we shouldn't create new dataset and delete the data
        protected override void InitCacheForWrite(IntPtr file)
        {
            // Write cache starts from file contents so cells not rewritten keep existing data.
            InitCacheForRead(file);
        }

        internal void SaveCacheToFile(IntPtr file)
        {
            // Nothing to flush when the last write went to file or no cache exists.
            if (_fileUpToDate || _dataCache == null)
                return;

            _dataCache.SaveCacheToFile(file, SaveCache);
            _fileUpToDate = true;
        }

        private void SaveCache(IntPtr file, long scanCell, long indexCell, RawCScan[] data, long scanPositions, long indexPositions)
        {
            // Flushing must reach the file regardless of the last write's flag.
            _writeToFile = true;
            _offset[0] = scanCell;
            _offset[1] = indexCell;
            var dimensions = new long[] { scanPositions, indexPositions, _gateCount };
            WriteApplicationDataset(file, data, dimensions, 0);
        }

        internal override void Write(IntPtr file, long scanCell, long indexCell, IRawCycleData rawCycleData, bool useCache)
        {
            // C-scan callers must use the overload that states the data source and targets.
            throw new NotSupportedException($"This version of {nameof(Write)}(...) is not supported for {nameof(ApplicationCScanData)}");
        }

        /// <summary>
        /// isFromAcquisition is used to distinguish cscan data read by calculation engine, and cscan data read from acquisition loop.
        /// Only acquisition loop Write calls are using beam scan offsets.
        /// </summary>
        internal void Write(IntPtr file, long scanCell, long indexCell, IRawCycleData rawCycleData,
                            bool isFromAcquisition, bool writeToCache, bool writeToFile)
        {
            _writeToFile = writeToFile;
            // A cache-only write leaves the file behind until SaveCacheToFile runs.
            _fileUpToDate = writeToFile;

            // Use w/o beam scan offset version of write,
            // if group has no beam scan offsets,
            // or data is not coming from acquisition
            if (!isFromAcquisition || _calculatedBeamScanOffsets == null)
            {
                WriteWithAcquisitionFlag(file, scanCell, indexCell, rawCycleData, writeToCache, isFromAcquisition);
                return;
            }

            var patchSize = _getPatchSize();
            if (patchSize.Dimension != PositionDimension.OneDimension)
                throw new NotSupportedException($"{nameof(WriteCache)} does not support writing with beam scan offsets with dimension {patchSize.Dimension}");

            var maxScan = _getMaxScanWrapAround();
            // Offsets are computed with one gate per beam, unlike the gate-scaled size from
            // SetBeamScanOffsets.
            NdeUtilities.CalculateScanCellOffsets(scanCell, _beamScanOffsets[0], _calculatedBeamScanOffsets, 1, maxScan);

            var data = GetAndValidateMemoryFromRawCycle(rawCycleData);
            if (data == null)
                return;

            if (writeToCache)
                WriteCacheWithBeamScanOffsets(file, data, patchSize[0]);
            if (writeToFile)
                WriteFileWithBeamScanOffsets(file, data);
        }

        protected override void WriteApplicationDataset(IntPtr file, RawCScan[] data, long[] dimensions, long dataOffset)
        {
            // Every dataset write is suppressed while the current write targets only the cache.
            if (!_writeToFile)
                return;
            base.WriteApplicationDataset(file, data, dimensions, dataOffset);
        }

        private unsafe void GetDatasetDimensionSizes(IntPtr file, out long[] dimSizes)
        {
            var fileDimSizes = new long[3];
            fixed (long* pDataSetDimSizes = &fileDimSizes[0])
                UnifiedFileAccess.GetApplicationDatasetDimensionSizes(file, _scanDatasetPath, pDataSetDimSizes, 3);

            // HDF5 datasets with less than max allowed dims are still stored as max allowed dims by storing 1 count in the remainign dims.
            // Count of calculated dims, to make the dimension array as small as possible.
            var calculatedDimCount = 0;
            for (int i = 0; i < 3; i++)
            {
                // A zero extent ends the dimension list, so trailing unused dims are dropped.
                if (fileDimSizes[i] == 0)
                    break;
                calculatedDimCount++;
            }

            // The final dimension array to use
            dimSizes = new long[calculatedDimCount];
            for (int i = 0; i < calculatedDimCount; i++)
                dimSizes[i] = fileDimSizes[i];
        }
    }
}
