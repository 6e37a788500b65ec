/*
 * Stores TFM amplitudes as floats in the domain data framework. It takes the normalized TFM
 * amplitude zones of a raw cycle and sizes each group by its TFM column count and points per
 * column. Group reads and writes go to UnifiedFileAccess with a pointer into the buffer at the
 * given offset, and they return the native call's success flag instead of throwing.
 */
using BaseUtil.Net.MemoryZone;
using Minoza.DataComponent.RawCycleStream;
using Minoza.DataComponent.RawData;
using Minoza.RAWCycleDataFile.RawCycleFile.NdeFile.Hdf5;
using System;
using System.Collections.Generic;

namespace Minoza.RAWCycleDataFile.RawCycleFile.NdeFile
{
    internal class DomainTfmData : DomainDataBase<float>
    {
        protected override IMemoryZoneCollection<float> GetScanMemoryZoneCollection(IRawCycleData rawCycleData) => rawCycleData.TfmAmplitudeNormalized;

        protected override int GetGroupScanCount(Group group) => group.TfmColumnCount;

        protected override int GetGroupScanPointCount(Group group) => group.TfmPointCountPerColumn;

        public DomainTfmData(Func<IntPtr> getH5File, Func<IReadOnlyList<Group>> getGroups, Func<Size> getPatchSize) : base(getH5File, getGroups, getPatchSize)
        {
        }
        /// <summary>
        /// The buffer is pinned from readBufferOffset, so the native read fills it from that
        /// element onward. The offset must lie inside the array, or taking the element throws.
        /// </summary>
        protected unsafe override bool ReadGroupDataset(IntPtr file, int groupId, long scanCell, long indexCell, long scanCount, float[] readBuffer, long readBufferOffset, long scanCellCount = 1)
        {
            fixed (float* ptr = &readBuffer[readBufferOffset])
            {
                return UnifiedFileAccess.ReadTfmAmplitudes(file, groupId, scanCell, indexCell, scanCount, ptr, scanCellCount);
            }
        }

        /// <summary>
        /// Pinning from writeBufferOffset lets the caller write one group's slice of a shared
        /// buffer without copying it.
        /// </summary>
        protected unsafe override bool WriteGroupDataset(IntPtr file, int groupId, long scanCell, long indexCell, long scanCount, float[] writeBuffer, long writeBufferOffset)
        {
            fixed (float* ptr = &writeBuffer[writeBufferOffset])
            {
                return UnifiedFileAccess.WriteTfmAmplitudeAt(file, groupId, scanCell, indexCell, scanCount, ptr);
            }
        }
    }
}
