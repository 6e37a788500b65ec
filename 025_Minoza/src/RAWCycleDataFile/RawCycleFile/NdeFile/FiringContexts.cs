/*
 * Handles firing contexts, one short per scan of the first group at each position, and only for a
 * single-group, two-dimensional patch with A-scans. When enabled, Initialize builds a preset
 * sequence 0, 1, 2, … that serves as the data to write, and fresh write caches start filled with
 * DefaultFiringContext. When disabled, Read and Write return at once and ReadAt reports the
 * default. Failed native reads or writes throw instead of returning false.
 */
using System;
using System.Collections.Generic;
using Minoza.DataComponent;
using Minoza.RAWCycleDataFile.RawCycleFile.NdeFile.Hdf5;
using BaseUtil.Net.MemoryZone;
using Minoza.DataComponent.RawCycleStream;
using Minoza.DataComponent.RawData;

namespace Minoza.RAWCycleDataFile.RawCycleFile.NdeFile
{
    internal sealed class FiringContexts : DomainDataBase<short>
    {
        /// <summary>
        /// Reported by ReadAt when nothing can be read, and used to fill new write caches; presets
        /// start at 0, so -1 never equals one of them.
        /// </summary>
        public const short DefaultFiringContext = -1;
        /// <summary>
        /// Null means the domain is disabled, and Read and Write test it to return early.
        /// </summary>
        private short[] _presetFiringContexts;
        private readonly Func<Position, bool> _isPositionValid;
        /// <summary>
        /// Chosen in Initialize from the first group; GetGroupScanCount calls through it, so it
        /// must be assigned before any scan count is asked for.
        /// </summary>
        private Func<Group, int> _getGroupScanCount;
        private short[] _readSingleValueBuffer;

        protected override IMemoryZoneCollection<short> GetScanMemoryZoneCollection(IRawCycleData rawCycleData)
        {
            return rawCycleData.FiringContext;
        }

        protected override int GetGroupScanCount(Group group)
        {
            return _getGroupScanCount(group);
        }
        
        protected override int GetGroupScanPointCount(Group group)
        {
            return 1;
        }

        private int GetPaGroupScanCount(Group group)
        {
            return group.AscanCount;
        }
        
        private int GetTfmGroupScanCount(Group group)
        {
            return group.TfmColumnCount;
        }

        public FiringContexts(Func<IntPtr> getH5File, Func<IReadOnlyList<Group>> getGroups, Func<Size> getPatchSize, Func<Position, bool> isPositionValid) : base(getH5File, getGroups, getPatchSize)
        {
            _isPositionValid = isPositionValid;
        }

        public override void Initialize()
        {
            // Cleared first, so a layout that no longer qualifies leaves the domain disabled and
            // skips base initialization.
            _presetFiringContexts = null;
            if (!CanReadWrite())
            {
                return;
            }

            IReadOnlyList<Group> groups = _getGroups();
            if (groups[0].AscanCount > 0)
            {
                _getGroupScanCount = GetPaGroupScanCount;
            }
            else
            {
                _getGroupScanCount = GetTfmGroupScanCount;
            }

            // E.g. a scan count of 4 gives presets {0, 1, 2, 3} and a 4-element read buffer.
            int scanCount = _getGroupScanCount(groups[0]);
            _presetFiringContexts = new short[scanCount];
            _readSingleValueBuffer = new short[scanCount];
            for (int i = 0; i < scanCount; i++)
            {
                _presetFiringContexts[i] = (short)i;
            }
            // Runs last, once _getGroupScanCount is assigned.
            base.Initialize();
        }
        
        public override void Write(long scanCell, long indexCell, IRawCycleData rawCycleData, bool useCache)
        {
            if (_presetFiringContexts == null)
            {
                return;
            }
            
            base.Write(scanCell, indexCell, rawCycleData, useCache);
        }

        public override void Read(long scanCell, long indexCell, IRawCycleData rawCycleData, bool useCache)
        {
            if (_presetFiringContexts == null)
            {
                return;
            }
            base.Read(scanCell, indexCell, rawCycleData, useCache);
        }

        /// <summary>
        /// Uses position.Index[0] and [1] as scan and index cells, reads into
        /// _readSingleValueBuffer at offset 0 and returns its first element. When the domain is off
        /// or isPositionValid rejects the position, it returns false with DefaultFiringContext
        /// instead.
        /// </summary>
        internal bool ReadAt(Position position, bool useCache, out short firingContext)
        {
            if (!CanReadWriteAtPosition(position))
            {
                firingContext = DefaultFiringContext; 
                return false;
            }
            
            ReadToBuffer(0, position.Index[0], position.Index[1], _readSingleValueBuffer, 0, useCache);
            firingContext = _readSingleValueBuffer[0];
            return true;
        }

        /// <summary>
        /// Pins readBuffer at readBufferOffset for the native call. A failed read throws
        /// InvalidOperationException, so whenever the method returns, it returns true.
        /// </summary>
        unsafe protected override bool ReadGroupDataset(IntPtr file, int groupId, long scanCell, long indexCell, long scanCount, short[] readBuffer, long readBufferOffset,
            long scanCellCount = 1L)
        {
            fixed (short* readBufferPtrAddr = &readBuffer[readBufferOffset])
            {
                if (!UnifiedFileAccess.ReadFiringSources(file, groupId, scanCell, indexCell, scanCount, readBufferPtrAddr, scanCellCount))
                {
                    throw new InvalidOperationException($"Could not read {scanCount*scanCellCount}({scanCount}*{scanCellCount}) firing contexts at ({scanCell}, {indexCell})");
                }
            }

            return true;
        }
        
        /// <summary>
        /// Follows the same contract as ReadGroupDataset: failure throws, success returns true.
        /// </summary>
        unsafe protected override bool WriteGroupDataset(IntPtr file, int groupId, long scanCell, long indexCell, long scanCount, short[] writeBuffer, long writeBufferOffset)
        {
            fixed (short* writeBufferPtrAddr = &writeBuffer[writeBufferOffset])
            {
                if (!UnifiedFileAccess.WriteFiringSourcesAt(file, groupId, scanCell, indexCell, scanCount, writeBufferPtrAddr))
                {
                    throw new InvalidOperationException($"Could not write #{scanCount} firing contexts at ({scanCell}, {indexCell})");
                }
            }
            return true;
        }

        /// <summary>
        /// Ignores rawCycleData and returns the preset sequence built in Initialize.
        /// </summary>
        protected override short[] GetMemoryToWriteFrom(IRawCycleData rawCycleData)
        {
            return _presetFiringContexts;
        }

        protected override void InitCachesForWrite(IntPtr file)
        {
            // Only the first cache is filled, and only after the base has set the caches up.
            base.InitCachesForWrite(file);
            //  Fill the whole infinite cache with the default value like when creating a new data file where this domain doesn't have any earlier content.
            _dataCaches[0].FillCacheWithValue(DefaultFiringContext);
        }

        private bool CanReadWrite()
        {
            IReadOnlyList<Group> groups = _getGroups();
            // Requires exactly one group, a two-dimensional patch and a first group with A-scans.
            return groups.Count == 1 && 
                   _getPatchSize().Dimension == PositionDimension.TwoDimension && 
                   groups[0].AscanCount > 0;
                //  Currently only HA data has enabled Firing Contexts
        }

        private bool CanReadWriteAtPosition(Position position)
        {
            // The domain check runs first, so isPositionValid is not called while the domain is
            // disabled.
            return CanReadWrite() && _isPositionValid(position);
        }
    }
}
