/*
 * Adapts the beam/scan-offset domain base to 16-bit A-scan amplitudes. It names the raw-cycle
 * memory zone and the per-group counts the base works with. It also hands pinned buffers to the
 * native UnifiedFileAccess calls that read and write A-scans, returning their success flag
 * unchanged.
 */
using System;
using System.Collections.Generic;
using BaseUtil.Net.MemoryZone;
using Minoza.DataComponent.RawCycleStream;
using Minoza.DataComponent.RawData;
using Minoza.RAWCycleDataFile.RawCycleFile.NdeFile.Hdf5;

namespace Minoza.RAWCycleDataFile.RawCycleFile.NdeFile
{
    internal class DomainAscanData : DomainDataBeamScanOffsetBase<short>
    {
        private const int GateCount = 1;

        protected override IMemoryZoneCollection<short> GetScanMemoryZoneCollection(IRawCycleData rawCycleData)
        {
            return rawCycleData.AscanAmplitude16;
        }

        /// <summary>
        /// One scan per A-scan of the group, each of AscanPointCount points.
        /// </summary>
        protected override int GetGroupScanCount(Group group)
        {
            return group.AscanCount;
        }
        
        protected override int GetGroupScanPointCount(Group group)
        {
            return group.AscanPointCount;
        }

        public DomainAscanData(Func<IntPtr> getH5File, Func<long?> getMaxScanWrapAround, Func<IReadOnlyList<Group>> getGroups, Func<Size> getPatchSize)
            :base(getH5File, getMaxScanWrapAround, getGroups, getPatchSize, GateCount)
        {
        }

        /// <summary>
        /// Pins readBuffer at readBufferOffset so the native reader fills the array in place; an
        /// offset outside the array throws before the call.
        /// </summary>
        unsafe protected override bool ReadGroupDataset(IntPtr file, int groupId, long scanCell, long indexCell, long scanCount, short[] readBuffer, long readBufferOffset, long scanCellCount = 1)
        {
            fixed (short* readBufferPtrAddr = &readBuffer[readBufferOffset])
            {
                return UnifiedFileAccess.ReadAScans(file, groupId, scanCell, indexCell, scanCount, readBufferPtrAddr, scanCellCount);
            }
        }
        
        /// <summary>
        /// Pins writeBuffer at writeBufferOffset for the native writer, with the same bounds check
        /// as the read path.
        /// </summary>
        unsafe protected override bool WriteGroupDataset(IntPtr file, int groupId, long scanCell, long indexCell, long scanCount, short[] writeBuffer, long writeBufferOffset)
        {
            fixed (short* writeBufferPtrAddr = &writeBuffer[writeBufferOffset])
            {
                return UnifiedFileAccess.WriteAScanAt(file, groupId, scanCell, indexCell, scanCount, writeBufferPtrAddr);
            }
        }

        /// <summary>
        /// Writes all of data in one call, using the offsets held in _calculatedBeamScanOffsets,
        /// with group and index cell fixed at 0. Both arrays must be non-empty, because taking
        /// element 0 of an empty array throws.
        /// </summary>
        unsafe protected override bool WriteGroupDatasetWithBeamScanOffsets(IntPtr file, short[] data, long scanCount)
        {
            fixed (short* writeBufferPtrAddr = &data[0])
            {
                fixed (long* offsetBufferPtrAddr = &_calculatedBeamScanOffsets[0])
                {
                    const long indexCellForOffset0 = 0;
                    const long groupId = 0;

                    return UnifiedFileAccess.WriteAScanAtWithScanOffsets(file, groupId, offsetBufferPtrAddr, indexCellForOffset0,
                        scanCount, writeBufferPtrAddr);
                }
            }
        }
    }
}
