/*
 * Stores each A-scan's data/no-data state, plus its overload and envelope-peak-error bits, as one
 * byte per A-scan in the file or its cache. Before a write, the raw cycle's A-scan status masks
 * are packed into a private buffer that spans every group. After a read,
 * OverwriteApplicationStatusWithDomainStatus unpacks the low bit of each byte back into the NoData
 * flag of the A-scan and of its C-scans. Initialize must run before either direction, since it
 * sizes that buffer. File access goes through the UnifiedFileAccess A-scan status calls.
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
    internal class DomainAscanStatus : DomainDataBeamScanOffsetBase<byte> 
    {
        /// <summary>
        /// Status bits copied unchanged into the stored byte next to the data bit; the byte cast in
        /// ConvertAScanStatus keeps only the low eight bits of the result.
        /// </summary>
        private const RawAScan.StatusFlag UnchangedAScanStatusMask = RawAScan.StatusFlag.Overloaded | RawAScan.StatusFlag.CalcEnvelopePeakError;
        /// <summary>
        /// Masks that clear only NoData, so a merge changes that one flag and keeps every other
        /// status bit.
        /// </summary>
        private const uint CScanNoDataInvertedStatusFlag = ~(uint)RawAScan.StatusFlag.NoData;
        private const uint AScanNoDataInvertedStatusFlag = ~(uint)RawAScan.StatusFlag.NoData;
        
        /// <summary>
        /// Each A-scan contributes one status value, so every group is laid out as one element per
        /// A-scan.
        /// </summary>
        private const int GateCount = 1;

        private byte[] _readWriteBuffer;
        
        /// <summary>
        /// Returns null: this class supplies its buffers through GetMemoryToReadTo and
        /// GetMemoryToWriteFrom, and neither override calls this.
        /// </summary>
        protected override IMemoryZoneCollection<byte> GetScanMemoryZoneCollection(IRawCycleData rawCycleData)
        {
            return null;
        }

        protected override int GetGroupScanCount(Group group)
        {
            return group.AscanCount;
        }

        protected override int GetGroupScanPointCount(Group group)
        {
            return GateCount;
        }

        public DomainAscanStatus(Func<IntPtr> getH5File, Func<long?> getMaxScanWrapAround, Func<IReadOnlyList<Group>> getGroups, Func<Size> getPatchSize) 
            : base(getH5File, getMaxScanWrapAround, getGroups, getPatchSize, GateCount)
        {
        }

        public override void Initialize()
        {
            base.Initialize();
            
            IReadOnlyList<Group> cycleGroups = _getGroups();
            // With no groups the early return leaves the read/write buffer as it was.
            if (cycleGroups == null || cycleGroups.Count == 0)
            {
                return;
            }

            // The buffer spans all groups back to back, so it is sized by the sum of their A-scan
            // counts.
            int maxAscanCount = cycleGroups.Sum(GetGroupScanCount);
            
            _readWriteBuffer = new byte[maxAscanCount];
        }

        /// <summary>
        /// If app is stopping acquisition and there are only one group the sequence is following:
        ///       on raw cycle
        ///          * resize patch
        ///          * modify cscan data domain status
        ///          * merge status with ascan  domain status
        ///          * write patch
        ///          * read patch
        ///          * split status from ascan back to ascan and cscan domain
        ///       on CycleDetectorNotificationReceptor::OnAcquisitionStopping:
        ///          * save patch - with domain status written to file
        /// On case when application does not stop acquisition:
        ///       on raw cycle
        ///          * resize patch
        ///          * modify cscan data domain status
        ///          * merge status with ascan  domain status
        ///          * write patch in cache
        ///          * refresh cscan and ascan discriptor: causes a copy of status from cscan to descriptors
        /// </summary>
        /// <param name="rawCycleData"></param>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void OverwriteApplicationStatusWithDomainStatus(IRawCycleData rawCycleData)
        {
            IReadOnlyList<Group> cycleGroups = _getGroups();
            // Only the single-group case is handled; with two or more groups the raw cycle's
            // statuses are left as they are.
            if (cycleGroups.Count > 1)
            {
                return;
            }

            int cscanInGroup = cycleGroups[0].CscanCountPerAscan;
            // Bit 0 of each stored byte means the A-scan has data; a 0 there becomes the NoData
            // flag, a 1 becomes no flag.
            for (int scanIndex = 0; scanIndex < _readWriteBuffer.Length; scanIndex++)
            {
                // we save invert domain data of status 
                uint invDomainStatus = (_readWriteBuffer[scanIndex] & 0x01) != 0 ? 0u : (uint)RawAScan.StatusFlag.NoData;
                for (int index = 0; index < cscanInGroup; index++)
                {
                    // C-scans are taken as stored per A-scan in blocks of cscanInGroup, so A-scan
                    // 3 with 2 C-scans each owns C-scans 6 and 7.
                    int cscanOffset = (scanIndex * cscanInGroup) + index;
                    MergeDomainStatusIntoCScan(rawCycleData, cscanOffset, invDomainStatus);
                }
                // The same value goes into the A-scan after its C-scans, so all of them end with
                // matching NoData states.
                MergeDomainStatusIntoAScan(rawCycleData, scanIndex, invDomainStatus);
            }
        }

        protected override unsafe bool ReadGroupDataset(IntPtr file, int groupId, long scanCell, long indexCell, long scanCount, byte[] readBuffer, long readBufferOffset,
            long scanCellCount = 1)
        {
            // Pins the buffer at readBufferOffset so the native reader fills it from that element
            // on.
            fixed (byte* ptr = &readBuffer[readBufferOffset])
            {
                return UnifiedFileAccess.ReadAScanStatus(file, groupId, scanCell, indexCell, ptr, scanCount, scanCellCount);
            }
        }

        protected override unsafe bool WriteGroupDataset(IntPtr file, int groupId, long scanCell, long indexCell, long scanCount, byte[] writeBuffer, long writeBufferOffset)
        {
            fixed (byte* ptr = &writeBuffer[writeBufferOffset])
            {
                return UnifiedFileAccess.WriteAScanStatusAt(file, groupId, scanCell, indexCell, ptr, scanCount);
            }
        }

        protected override unsafe bool WriteGroupDatasetWithBeamScanOffsets(IntPtr file, byte[] data, long scanCount)
        {
            fixed (byte* ptr = &data[0])
            {
                fixed (long* scanOffsetPtr = &_calculatedBeamScanOffsets[0])
                {
                    // Always addresses group 0 and uses the per-beam scan cells computed by the
                    // base class, so this path covers one group only.
                    return UnifiedFileAccess.WriteAScanStatusAtWithScanOffsets(file, 0, scanOffsetPtr, 0, ptr, scanCount);
                }
            }
        }
        
        protected override byte[] GetMemoryToReadTo(IRawCycleData rawCycleData)
        {
            // Reads land in _readWriteBuffer and reach the raw cycle only when
            // OverwriteApplicationStatusWithDomainStatus is called afterwards.
            return _readWriteBuffer;
        }

        protected override byte[] GetMemoryToWriteFrom(IRawCycleData rawCycleData)
        {
            // Refreshes the buffer from the raw cycle on every write, so the stored bytes match
            // the current statuses.
            ConvertAScanStatus(rawCycleData);
            return _readWriteBuffer;
        }

        /// <summary>
        /// No check runs on the raw cycle's memory here.
        /// </summary>
        protected override void ValidateMemoryFromRawCycle(IRawCycleData rawCycleData)
        {
        }

        private void ConvertAScanStatus(IRawCycleData rawCycleData)
        {
            // Only the first adjacent memory zone is read, and it must hold at least as many
            // A-scans as the buffer has entries.
            IMemoryZone<RawAScan> memZone = rawCycleData.AscanData.AdjacentsMemoryZones[0];
            for (int i = 0; i < _readWriteBuffer.Length; i++)
            {
                RawAScan.StatusFlag status = (RawAScan.StatusFlag)memZone.Memory[i].StatusMask;
                // Packs data presence into bit 0 and ORs in the kept bits. A status of NoData
                // alone gives 0; Overloaded with data gives 1 plus the Overloaded bit.
                _readWriteBuffer[i] = (byte)(((status & RawAScan.StatusFlag.NoData) != 0 ? 0 : 1) | (int)(status & UnchangedAScanStatusMask));
            }
        }

        private static void MergeDomainStatusIntoAScan(IRawCycleData rawCycleData, int context, uint domainStatus)
        {
            RawAScan[] ascanMemory  = rawCycleData.AscanData.AdjacentsMemoryZones[0].Memory;
            // & binds tighter than |, so NoData is cleared first and set again only when
            // domainStatus carries it.
            uint newAScanStatus = ascanMemory[context].StatusMask & AScanNoDataInvertedStatusFlag | domainStatus;
            ascanMemory[context].StatusMask = newAScanStatus;
        }
        
        private static void MergeDomainStatusIntoCScan(IRawCycleData rawCycleData, int index, uint domainStatus)
        {
            RawCScan[] cscanMemory  = rawCycleData.CscanData.AdjacentsMemoryZones[0].Memory;
            // Same merge as for A-scans, applied to one C-scan status.
            uint newAScanStatus = cscanMemory[index].StatusMask & CScanNoDataInvertedStatusFlag | domainStatus;
            cscanMemory[index].StatusMask = newAScanStatus;
        }
    }
}
