/*
 * Stores one status byte per TFM column in the file and converts it to and from the StatusMask of
 * the raw cycle's TFM column data. A single buffer, sized in Initialize to the TFM column total of
 * all groups, serves both directions. ConvertTfmStatus fills it before a write, and
 * OverwriteApplicationStatusWithDomainStatus turns its HasData bits into NoData flags after a
 * read. On the way back only the NoData bit of StatusMask changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using BaseUtil.Net.MemoryZone;
using Minoza.DataComponent.RawCycleStream;
using Minoza.DataComponent.RawData;
using Minoza.RAWCycleDataFile.RawCycleFile.NdeFile.Hdf5;

namespace Minoza.RAWCycleDataFile.RawCycleFile.NdeFile
{
    internal class DomainTfmStatus : DomainDataBase<byte>
    {
        /// <summary>
        /// Shared by reads and writes. It is null until Initialize has run with at least one group,
        /// so every method that indexes it needs Initialize first.
        /// </summary>
        private byte[] _readWriteBuffer;
        protected override IMemoryZoneCollection<byte> GetScanMemoryZoneCollection(IRawCycleData rawCycleData)
        {
            //  Domain doesn't have one-to-one relation with the domains handled in DomAscan or DomTfm, no statics or optimizations there
            return null;
        }

        protected override int GetGroupScanCount(Group group)
        {
            return group.TfmColumnCount;
        }
        
        /// <summary>
        /// One byte per TFM column, so each scan has a single point.
        /// </summary>
        protected override int GetGroupScanPointCount(Group group)
        {
            return 1;
        }

        #region Constants
        /// <summary>
        /// Group1 is the only StatusMask bit copied into the file byte besides the HasData
        /// conversion.
        /// </summary>
        private const TFMColumn.StatusFlag UnchangedTfmColumnStatusMask = TFMColumn.StatusFlag.Group1;
        /// <summary>
        /// All bits except NoData, so ANDing with it clears NoData and keeps the rest.
        /// </summary>
        private const uint TfmNoDataInvertedStatusFlag = ~ (uint)TFMColumn.StatusFlag.NoData;
        #endregion Constants
        
        public DomainTfmStatus(Func<IntPtr> getH5File, Func<IReadOnlyList<Group>> getGroups, Func<Size> getPatchSize) 
            : base(getH5File, getGroups, getPatchSize)
        {
        }

        public override void Initialize()
        {
            base.Initialize();
            var groups = _getGroups();
            if (groups == null || groups.Count == 0)
            {
                //  This should not happen in production normal use
                return;
            }
            
            // E.g. two groups with 8 and 4 TFM columns give a 12-byte buffer.
            int singleValuesPerGlobalPosition = groups.Sum(GetGroupScanCount);
            _readWriteBuffer = new byte[singleValuesPerGlobalPosition];
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void OverwriteApplicationStatusWithDomainStatus(IRawCycleData rawCycleData)
        {
            // A byte with HasData clear yields the NoData flag and one with HasData set yields 0,
            // so a column read as empty is marked NoData and any other has NoData cleared.
            for (int context = 0; context < _readWriteBuffer.Length; context++)
            {
                uint domainStatus = (_readWriteBuffer[context] & (byte)DomainTfmColumnStatusFlag.HasData) == 0 ? (uint)TFMColumn.StatusFlag.NoData : 0;
                MergeDomainStatusIntoTfmData(rawCycleData, context, domainStatus);
            }
        }

        /// <summary>
        /// Updates only the first adjacent memory zone of TFMColumnData, at the same position the
        /// byte has in the buffer.
        /// </summary>
        private static void MergeDomainStatusIntoTfmData(IRawCycleData rawCycleData, int context, uint domainStatus)
        {
            var tfmColumn = rawCycleData.TFMColumnData.AdjacentsMemoryZones[0].Memory;
            uint unchangedTfmColumnStatusCleared = tfmColumn[context].StatusMask & TfmNoDataInvertedStatusFlag;
            uint newTfmColumnStatus = unchangedTfmColumnStatusCleared | domainStatus;
            tfmColumn[context].StatusMask = newTfmColumnStatus;
        }

        unsafe protected override bool ReadGroupDataset(IntPtr file, int groupId, long scanCell, long indexCell, long scanCount, byte[] readBuffer, long readBufferOffset,
            long scanCellCount = 1L)
        {
            fixed (byte* readBufferPtrAddr = &readBuffer[readBufferOffset])
            {
                return UnifiedFileAccess.ReadTfmStatus(file, groupId, scanCell, indexCell, readBufferPtrAddr, scanCount, scanCellCount);
            }
        }

        unsafe protected override bool WriteGroupDataset(IntPtr file, int groupId, long scanCell, long indexCell, long scanCount, byte[] writeBuffer, long writeBufferOffset)
        {
            fixed (byte* writeBufferPtrAddr = &writeBuffer[writeBufferOffset])
            {
                return UnifiedFileAccess.WriteTfmStatusAt(file, groupId, scanCell, indexCell, writeBufferPtrAddr, scanCount);
            }
        }

        protected override byte[] GetMemoryToReadTo(IRawCycleData rawCycleData)
        {
            return _readWriteBuffer;
        }

        /// <summary>
        /// Converting first means a write always stores the statuses now in rawCycleData, replacing
        /// whatever a previous read left in the shared buffer.
        /// </summary>
        protected override byte[] GetMemoryToWriteFrom(IRawCycleData rawCycleData)
        {
            ConvertTfmStatus(rawCycleData);
            return _readWriteBuffer;
        }

        protected override void ValidateMemoryFromRawCycle(IRawCycleData rawCycleData)
        {
            //  Need not validate any TFMColumn memory zones
            return;
        }

        /// <summary>
        /// Converts from internal integer representation to actual byte representation in file
        /// </summary>
        private void ConvertTfmStatus(IRawCycleData rawCycleData)
        {
            var tfmColumnDataZone = rawCycleData.TFMColumnData.AdjacentsMemoryZones[0];
            // For each column the byte gets HasData when NoData is clear, otherwise 0x00, and the
            // column's Group1 bit is ORed in; e.g. NoData set with Group1 clear gives 0x00.
            for (int i = 0; i < _readWriteBuffer.Length; ++i)
            {
                var tfmColumnStatus = (TFMColumn.StatusFlag)tfmColumnDataZone.Memory[i].StatusMask;
                _readWriteBuffer[i] = (byte) ( 
                                                ((tfmColumnStatus & TFMColumn.StatusFlag.NoData) != 0 ? 0x00 : (byte)DomainTfmColumnStatusFlag.HasData)
                                                | (int)(tfmColumnStatus & UnchangedTfmColumnStatusMask)
                                             );
            }
        }
    }
}
