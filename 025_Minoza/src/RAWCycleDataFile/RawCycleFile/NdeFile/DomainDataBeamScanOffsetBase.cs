/*
 * Adds beam scan offsets to a domain data writer, so that one cycle's beams can land on different
 * scan cells. SetBeamScanOffsets stores the offsets and, only when some are present, allocates one
 * calculated scan cell per beam and gate. WriteGroup uses the base write while none are set.
 * Otherwise it recomputes the scan cells for the current scan position with the wrap-around limit
 * read during Initialize, then writes the cache and the dataset.
 */
using Minoza.DataComponent.RawData;
using Minoza.DataComponent.RawCycleStream;
using System;
using System.Collections.Generic;

namespace Minoza.RAWCycleDataFile.RawCycleFile.NdeFile
{
    internal abstract class DomainDataBeamScanOffsetBase<TBuffer> : DomainDataBase<TBuffer> where TBuffer : unmanaged
    {
        protected IReadOnlyList<long[]> _beamScanOffsets;
        /// <summary>
        /// Null means no offsets are in use. Otherwise its length is the first offset list's length
        /// times the gate count.
        /// </summary>
        protected long[] _calculatedBeamScanOffsets = null;
        protected readonly Func<long?> _getMaxScanWrapAround;
        protected long? _maxScanWrapAround = null;
        protected int _gateCount = 0;

        protected DomainDataBeamScanOffsetBase(Func<IntPtr> getH5File, Func<long?> getMaxScanWrapAround, Func<IReadOnlyList<Group>> getGroups, Func<Size> getPatchSize, int gateCount) : base(getH5File, getGroups, getPatchSize)
        {
            _getMaxScanWrapAround = getMaxScanWrapAround;
            _gateCount = gateCount;
        }

        public override void Initialize()
        {
            base.Initialize();

            var groups = _getGroups();
            if (groups == null || groups.Count == 0)
                return;
            // Read only when groups exist, so an empty group list leaves the previous value in
            // place.
            _maxScanWrapAround = _getMaxScanWrapAround();
        }

        public virtual void SetBeamScanOffsets(List<long[]> beamScanOffsets)
        {
            _calculatedBeamScanOffsets = null;
            _beamScanOffsets = beamScanOffsets;
            if (!NdeUtilities.ContainsOffsets(_beamScanOffsets))
                return;
            // Only the first offset list sizes the array. Example: 16 offsets with 3 gates give 48
            // entries.
            _calculatedBeamScanOffsets = new long[_beamScanOffsets[0].Length * _gateCount];
        }

        protected override bool WriteGroup(IntPtr file, int groupId, long scanCell, long indexCell, long scanCount, TBuffer[] data, long dataOffset, bool useCache)
        {
            if (_calculatedBeamScanOffsets == null)
                return base.WriteGroup(file, groupId, scanCell, indexCell, scanCount, data, dataOffset, useCache);

            var patchSize = _getPatchSize();
            // Recomputed on every write, because each offset is relative to the current scan cell.
            NdeUtilities.CalculateScanCellOffsets(scanCell, _beamScanOffsets[0], _calculatedBeamScanOffsets, _gateCount, _maxScanWrapAround);

            if (useCache)
                WriteGroupCacheWithBeamScanOffsets(file, data, patchSize[0]);

            return WriteGroupDatasetWithBeamScanOffsets(file, data, scanCount);
        }

        protected virtual void WriteGroupCacheWithBeamScanOffsets(IntPtr file, TBuffer[] data, long maxScan)
        {
            if (_dataCaches == null)
                InitCachesForWrite(file);

            var depth = _dataCaches[0].Depth;
            // Entry g is written as one cell at its own scan cell and index position g, from data
            // starting at g times the cache depth. Entries below 0 or at or beyond maxScan are
            // skipped. Only the first cache is used.
            for (int g = 0; g < _calculatedBeamScanOffsets.Length; g++)
            {
                var scanCell = _calculatedBeamScanOffsets[g];
                if (scanCell >= maxScan || scanCell < 0)
                    continue;
                _dataCaches[0].Write(scanCell, g, data, 1, g * depth);
            }
        }

        protected abstract bool WriteGroupDatasetWithBeamScanOffsets(IntPtr file, TBuffer[] data, long scanCount);
    }
}
