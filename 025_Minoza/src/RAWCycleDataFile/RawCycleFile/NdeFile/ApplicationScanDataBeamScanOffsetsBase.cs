/*
 * Writes A-scan application data to the file, and optionally to a cache, placing each beam at its
 * own scan cell shifted by a per-beam offset. SetBeamScanOffsets picks the mode. When offsets are
 * present it allocates a working array that each acquisition write refills. When they are absent
 * the array stays null and writes go through the base class unchanged. The offset path supports
 * only one-dimensional patches. It computes the shifted scan cells before touching the cache or
 * the file, so both see the same positions.
 */
using System;
using System.Collections.Generic;
using Minoza.DataComponent;
using Minoza.DataComponent.RawCycleStream;
using Minoza.DataComponent.RawData;
using Minoza.RAWCycleDataFile.RawCycleFile.NdeFile.Hdf5;

namespace Minoza.RAWCycleDataFile.RawCycleFile.NdeFile
{
    internal abstract class ApplicationScanDataBeamScanOffsetsBase<TBuffer> : ApplicationScanDataBase<TBuffer> where TBuffer : unmanaged
    {

        /// <summary>
        /// Offset sets as supplied; only the first set, index 0, is used when computing scan cells.
        /// </summary>
        protected IReadOnlyList<long[]> _beamScanOffsets;
        /// <summary>
        /// Per-beam target scan cells, one per entry of the first offset set, overwritten on each
        /// acquisition write; null turns the offset path off.
        /// </summary>
        protected long[] _calculatedBeamScanOffsets;
        protected readonly Func<long?> _getMaxScanWrapAround;

        protected ApplicationScanDataBeamScanOffsetsBase(Func<IReadOnlyList<Group>> getGroups, Func<Size> getPatchSize, int gateCount, string scanDatasetName, string scanDatasetPath,
            Func<long?> getMaxScanWrapAround) : base(getGroups, getPatchSize, gateCount, scanDatasetName, scanDatasetPath)
        {
            _getMaxScanWrapAround = getMaxScanWrapAround;
        }

        internal void SetBeamScanOffsets(IReadOnlyList<long[]> beamScanOffsets)
        {
            // Cleared first so that offsets with no content turn the offset path off instead of
            // keeping an array from an earlier call.
            _calculatedBeamScanOffsets = null;
            _beamScanOffsets = beamScanOffsets;
            if (!NdeUtilities.ContainsOffsets(_beamScanOffsets))
            {
                return;
            }

            _calculatedBeamScanOffsets = new long[_beamScanOffsets[0].Length];
        }

        /// <summary>
        /// Writes through this override always count as coming from acquisition, so they use the
        /// offsets whenever offsets are set.
        /// </summary>
        internal override void Write(IntPtr file, long scanCell, long indexCell, IRawCycleData rawCycleData, bool useCache)
        {
            WriteWithAcquisitionFlag(file, scanCell, indexCell, rawCycleData, useCache, true);
        }

        protected void WriteWithAcquisitionFlag(IntPtr file, long scanCell, long indexCell, IRawCycleData rawCycleData, bool useCache, bool isFromAcquisition)
        {
            // Writes not from acquisition, or made with no offsets set, take the ordinary path
            // with no shifting.
            if (!isFromAcquisition || _calculatedBeamScanOffsets == null)
            {
                base.Write(file, scanCell, indexCell, rawCycleData, useCache);
                return;
            }
            Size patchSize = _getPatchSize();
            if (patchSize.Dimension != PositionDimension.OneDimension)
            {
                throw new NotSupportedException($"{nameof(WriteCache)} does not support writing with beam scan offsets with dimension {patchSize.Dimension}");
            }
            
            long? maxScanWrapAround = _getMaxScanWrapAround();

            // Fills _calculatedBeamScanOffsets in place from the scan cell and the first offset
            // set. It must run before the cache and file writes below, which read that array.
            NdeUtilities.CalculateScanCellOffsets(scanCell, _beamScanOffsets[0], _calculatedBeamScanOffsets, 1, maxScanWrapAround);

            TBuffer[] data = GetAndValidateMemoryFromRawCycle(rawCycleData);
            // With no data from the raw cycle, nothing is written, neither to the cache nor to the
            // file.
            if (data == null)
            {
                return;
            }

            if (useCache)
            {
                // The patch's scan extent bounds which shifted cells may enter the cache.
                WriteCacheWithBeamScanOffsets(file, data, patchSize[0]);
            }

            WriteFileWithBeamScanOffsets(file, data);
        }

        protected unsafe void WriteFileWithBeamScanOffsets(IntPtr file, TBuffer[] data)
        {
            // Pins both arrays so the native writer can read them; each must have at least one
            // element, since element 0 is addressed.
            fixed (TBuffer* ptr = &data[0])
            {
                fixed (long* scanOffsetPtr = &_calculatedBeamScanOffsets[0])
                {
                    if (!UnifiedFileAccess.WriteApplicationScanAtWithScanOffsets(file, _scanDatasetPath, scanOffsetPtr, 0, _scanDimensions[1], ptr, _dataSize))
                    {
                        throw new NotSupportedException("Could not write A-scans application data set");
                    }
                }
            }
        }

        protected void WriteCacheWithBeamScanOffsets(IntPtr file, TBuffer[] data, long maxScan)
        {
            if (_dataCache == null)
            {
                InitCacheForWrite(file);
            }

            for (int i = 0; i < _calculatedBeamScanOffsets.Length; i++)
            {
                long scanToWrite = _calculatedBeamScanOffsets[i];
                // Cells outside 0 to maxScan - 1 are skipped for the cache only; the file write is
                // given the whole offset array. With maxScan 100 and computed cells 98, 100 and
                // -1, only beam 0 is cached.
                if (scanToWrite >= maxScan || scanToWrite < 0)
                {
                    continue;
                }

                // Beam i is cached at scan cell scanToWrite and index i, reading one entry from
                // data starting at i * _gateCount. Beams therefore lie in data one after another,
                // each _gateCount values wide.
                _dataCache.Write(scanToWrite, i, data, 1, i * _gateCount);
            }
        }
    }
}
