/*
 * Copies one cycle of phased array A-scan amplitudes (short) or TFM amplitudes (float) from the
 * HDF5 file into the first memory zone of an IRawCycleData, either straight from the file or from
 * a cache. The cache holds patch-size-first-dimension consecutive cycles and is built on the first
 * cached read. Group 0 decides the mode: a non-zero AscanCount means phased array, otherwise a
 * non-zero TfmColumnCount means TFM. The file handle, groups and patch size come from delegates on
 * every use, so they follow current state. Initialize must run after groups exist, and
 * SetBeamScanOffsets enables offset-based A-scan writes.
 */
using Minoza.DataAbstraction.RAWCycleDataFile.RawCycleFile.NdeFile.Hdf5;
using Minoza.DataComponent.RawCycleStream;
using Minoza.DataComponent;
using Minoza.DataComponent.RawData;
using System;
using System.Collections.Generic;
using System.Linq;


namespace Minoza.DataAbstraction.RAWCycleDataFile.RawCycleFile.NdeFile
{
    /// <summary>
    /// Responsible to handle domain data (ascan + tfm) ingestion
    /// </summary>
    internal sealed partial class DomainData
    {
        /// <summary>
        /// Responsible to grab hdf5 file on demand
        /// </summary> 
        private readonly Func<nint> _getH5File;

        /// <summary>
        /// Responsible to grab all groups on demand.
        /// </summary>
        private readonly Func<IReadOnlyList<Group>> _getGroups;

        /// <summary>
        /// Phased array levels.
        /// </summary>
        private short[] _ascanCache;

        /// <summary>
        /// Tfm amplitudes.
        /// </summary>
        private float[] _tfmAmplitudeNormalizedCache;

        /// <summary>
        /// Provides patch size for any width/height
        /// </summary>
        private readonly Func<Size> _getPatchSize;

        /// <summary>
        /// Current group in the memory.
        /// </summary>
        private readonly int _currentGroup;

        /// <summary>
        /// Optional clear buffer.
        /// </summary>
        private short[]? _clearAscanBuffer;

        /// <summary>
        /// The beam-scan offsets, a list where the array index is:
        /// 0 = channel
        /// 1 = focallaw
        /// and the items within the arrays is the per scan offset within the H5 file.
        /// or null if there is no offset data available.      
        /// </summary>
        private IReadOnlyList<long[]?>? _beamScanOffsets;

        /// <summary>
        /// Optimisation for handling
        /// </summary>
        private long[]? _calculatedBeamScanOffsets;

        /// <summary>
        /// Initializes a new instance of the <see cref="DomainData"/> class.
        /// </summary>
        /// <param name="getH5File">Delegate to retrieve H5 file handle.</param>
        /// <param name="getGroups">Delegate to retrieve groups.</param>
        /// <param name="getPatchSize">Delegate to retrieve patch size.</param>
        /// <param name="currentGroup">Current group index.</param>
        public DomainData(Func<nint> getH5File, Func<IReadOnlyList<Group>> getGroups, Func<Size> getPatchSize, int currentGroup = 0)
        {
            _getH5File = getH5File;
            _getGroups = getGroups;
            // Both caches start null; ReadCache treats null as "not yet built" and calls InitCache
            // on the first cached read.
            _ascanCache = null;
            _tfmAmplitudeNormalizedCache = null;
            _currentGroup = currentGroup;
            _getPatchSize = getPatchSize;
        }

        /// <summary>
        /// Initialisation step, has to be called after groups have been initialised.
        /// </summary>
        public void Initialize()
        {
            var groups = _getGroups();

            // With no groups, Initialize returns early and _clearAscanBuffer stays null.
            if (groups == null || groups.Count == 0)
            {
                return;
            }

            // Sized for one cycle of group 0, e.g. 64 A-scans of 500 points gives 32000 shorts.
            _clearAscanBuffer = groups[0].AscanCount > 0
                ? new short[groups[0].AscanCount * groups[0].AscanPointCount]
                : null;
        }

        public void SetBeamScanOffsets(List<long[]?> beamScanOffsets)
        {
            // Reset first, so a list without offsets leaves WriteGroupAScans on the plain
            // WriteAScanAt path.
            _calculatedBeamScanOffsets = null;

            _beamScanOffsets = beamScanOffsets;
            if (!NdeUtilities.ContainsOffsets(_beamScanOffsets))
            {
                return;
            }

            // One slot per entry of the channel 0 offset array; entry 0 is dereferenced because
            // ContainsOffsets returned true.
            _calculatedBeamScanOffsets = new long[_beamScanOffsets[0]!.Length];
        }

        public unsafe void Read(long scanCell, long indexCell, IRawCycleData rawCycleData, bool useCache)
        {
            // The cached path serves the cycle from memory; the file is read only when useCache is
            // false.
            if (useCache)
            {
                ReadCache(scanCell, indexCell, rawCycleData);
            }

            // Reading directly, a group 0 with both A-scans and TFM columns fills both
            // destinations, each at offset 0.
            if (!useCache)
            {
                if (FirstGroupIsPhasedArray())
                {
                    // single patch...
                    ReadAscanFile(scanCell, indexCell, rawCycleData.AscanAmplitude16.AdjacentsMemoryZones[0]!.Memory, 0);
                }

                if (FirstGroupIsTotalFocusingMethod())
                {
                    ReadTfmFile(scanCell, indexCell, rawCycleData.TfmAmplitudeNormalized!.AdjacentsMemoryZones[0]!.Memory, 0);
                }
            }
        }

        private void ClearCache()
        {
            _ascanCache = null;
            _tfmAmplitudeNormalizedCache = null;
        }

        internal long GetCacheSizeInBytes()
        {
            if (FirstGroupIsPhasedArray())
            {
                // Two bytes per short sample, e.g. one group of 64 A-scans of 500 points with
                // patch size 10 gives 2 * 320000 = 640000 bytes.
                return 2 * GetArraySizePa();
            }

            if (FirstGroupIsTotalFocusingMethod())
            {
                // Four bytes per float sample.
                return 4 * GetArraySizeTfm();
            }

            return 0;
        }

        private unsafe bool WriteGroupAScans(long scanCell, long indexCell, long? maxScanWrapAround,nint h5File,  int iGroup, IReadOnlyList<Group> groups, short* dataPtr)
        {
            bool writeGroupAScansResult;

            // Non-null only after SetBeamScanOffsets found offset data.
            if (_calculatedBeamScanOffsets != null)
            {
                // And scan offsets were supplied...
                NdeUtilities.CalculateScanCellOffsets(scanCell, _beamScanOffsets![0]!, _calculatedBeamScanOffsets, 1, maxScanWrapAround);
                // CalculateScanCellOffsets has just filled the buffer for this scanCell from the
                // channel 0 offsets, and pinning keeps the array address fixed while the native
                // writer reads it.
                fixed (long* offsets = &_calculatedBeamScanOffsets[0])
                {
                    writeGroupAScansResult = UnifiedFileAccess.WriteAScanAtWithScanOffsets(h5File, iGroup, offsets, indexCell, groups[iGroup].AscanCount, dataPtr);
                }
            }
            else
            {
                writeGroupAScansResult = UnifiedFileAccess.WriteAScanAt(h5File, iGroup, scanCell, indexCell, groups[iGroup].AscanCount, dataPtr);
            }

            return writeGroupAScansResult;
        }

        private long GetArraySize()
        {
            if (FirstGroupIsPhasedArray())
            {
                return GetArraySizePa();
            }

            if (FirstGroupIsTotalFocusingMethod())
            {
                return GetArraySizeTfm();
            }

            return 0;
        }

        private long GetArraySizePa()
        {
            long size = 0;

            for (int i = 0; i <= _getGroups().Count - 1; ++i)
            {
                // Sums every group's cycle size times the patch size's first dimension; e.g.
                // groups of 64×500 and 32×1000 with patch size 10 give (32000 + 32000) * 10 =
                // 640000.
                size += _getGroups()[i].AscanCount * _getGroups()[i].AscanPointCount * (_getPatchSize()[0]);
            }

            return size;
        }

        private long GetArraySizeTfm()
        {
            long size = 0;

            for (int i = 0; i <= _getGroups().Count - 1; ++i)
            {
                // Same sum with TFM columns times points per column.
                size += _getGroups()[i].TfmColumnCount * (_getGroups()[i].TfmPointCountPerColumn) * (_getPatchSize()[0]);
            }

            return size;
        }

        private bool FirstGroupIsTotalFocusingMethod()
        {
            // Looks only at group 0, so at least one group must exist.
            return _getGroups()[0].TfmColumnCount > 0;
        }

        private bool FirstGroupIsPhasedArray()
        {
            return _getGroups()[0].AscanCount > 0;
        }

        private bool ReadCache(long scanCell, long indexCell, IRawCycleData rawCycleData)
        {
            // Builds the cache for the active mode only; the TFM test excludes phased array so it
            // matches InitCache, which allocates just one of the two arrays.
            if ((_ascanCache == null && FirstGroupIsPhasedArray()) || (_tfmAmplitudeNormalizedCache == null && !FirstGroupIsPhasedArray() && FirstGroupIsTotalFocusingMethod()))
            {
                InitCache();
            }

            // Phased array takes precedence, as in InitCache, so group 0 with both counts reads from the A-scan cache.
            if (FirstGroupIsPhasedArray())
            {
                GetAscanCycleFromCache(scanCell, indexCell, rawCycleData);
            }
            else
            {
                GetTfmCycleFromCache(scanCell, indexCell, rawCycleData);
            }

            // Returns true in every case.
            return true;
        }

        private void GetTfmCycleFromCache(long scanCell, long indexCell, IRawCycleData rawCycleData)
        {
            var dest = rawCycleData.TfmAmplitudeNormalized.AdjacentsMemoryZones[0]!.Memory;
            // Cycles sit back to back, one per scan cell; with a cycle size of 2000, scanCell 3
            // copies elements 6000 to 7999.
            Array.Copy(_tfmAmplitudeNormalizedCache!, scanCell * GetCycleSizeTfm(), dest, 0,
                GetCycleSizeTfm());
        }

        private long GetCycleSizeTfm()
        {
            var cycleSize = 0L;
            var groups = _getGroups();
            for (var i = 0; i < groups.Count(); ++i)
            {
                var currentGroup = groups[i];
                // The test is on group 0, so in TFM mode every group's TFM size is added,
                // otherwise the result is 0.
                if (FirstGroupIsTotalFocusingMethod())
                {
                    cycleSize += currentGroup.TfmColumnCount * currentGroup.TfmPointCountPerColumn;
                }
            }

            return cycleSize;
        }

        private void GetAscanCycleFromCache(long scanCell, long indexCell, IRawCycleData rawCycleData)
        {
            var amp = rawCycleData.AscanAmplitude16.AdjacentsMemoryZones[0]!.Memory;
            var cycleSize = GetCycleSizePhasedArray();

            Array.Copy(_ascanCache!, scanCell * cycleSize, amp, 0, cycleSize);
        }

        private long GetCycleSizePhasedArray()
        {
            var cycleSize = 0L;
            for (var i = 0; i < _getGroups().Count(); ++i)
            {
                // The mode comes from group 0; in TFM mode this returns the TFM cycle size, which
                // InitMultiGroupCacheTfm relies on for its offsets.
                if (FirstGroupIsPhasedArray())
                {
                    cycleSize += _getGroups()[i].AscanCount * _getGroups()[i].AscanPointCount;
                }
                else if (FirstGroupIsTotalFocusingMethod())
                {
                    cycleSize += _getGroups()[i].TfmColumnCount * _getGroups()[i].TfmPointCountPerColumn;
                }
            }

            return cycleSize;
        }

        private void InitCache()
        {
            // Phased array wins when group 0 has both counts, so only the short cache is
            // allocated.
            if (FirstGroupIsPhasedArray())
            {
                CreateShortArray();
            }
            else if (FirstGroupIsTotalFocusingMethod())
            {
                CreateFloatArray();
            }

            //non multi step for ascan
            if (_ascanCache != null)
            {
                // Returning here keeps the TFM fill from running after an A-scan fill.
                FillAscanCache();
                return;
            }

            if (_tfmAmplitudeNormalizedCache != null)
            {
                FillTfmAmplitudeCache();
            }
        }

        private void FillTfmAmplitudeCache()
        {
            // One group is read in a single native call; several groups are read one cycle at a
            // time.
            if (_getGroups().Count == 1)
            {
                InitSingleGroupTfmCache();
            }
            else
            {
                InitMultiGroupCacheTfm();
            }
        }

        private void InitMultiGroupCacheTfm()
        {
            // Reads scan cells 0 up to the patch size's first dimension at index 0; cycle i lands
            // at i * cycle size, e.g. cell 2 with size 3000 starts at 6000.
            for (var i = 0; i < _getPatchSize()[0]; ++i)
            {
                ReadTfmFile( i, 0, _tfmAmplitudeNormalizedCache!, (i * GetCycleSizePhasedArray()));
            }
        }

        private unsafe void InitSingleGroupTfmCache()
        {
            // Pinning gives the native reader a stable pointer to the start of the cache.
            fixed (float* pressedPtr = &_tfmAmplitudeNormalizedCache![0])
            {
                //single group
                if (_getGroups().Count == 1)
                {
                    var dataPtrToWrite = pressedPtr;
                    // Reads patch-size-first-dimension cycles from scan 0, index 0, each of
                    // TfmColumnCount * TfmPointCountPerColumn floats, filling the cache in one
                    // call.
                    UnifiedFileAccess.ReadTfmAmplitudes(_getH5File(), _currentGroup, 0, 0,
                        _getGroups()[_currentGroup].TfmColumnCount,
                        dataPtrToWrite, _getGroups()[_currentGroup].TfmColumnCount*_getGroups()[_currentGroup].TfmPointCountPerColumn,
                        _getPatchSize()[0]);
                }
            }
        }

        private unsafe void FillAscanCache()
        {
            // The pinned pointer is used only by the single-group path; the multi-group path
            // passes the array itself.
            fixed (short* pressedPtr = &_ascanCache![0])
            {
                if (_getGroups().Count == 1)
                {
                    InitSingleGroupCachePhasedArray(pressedPtr);
                }
                else
                {
                    InitMultiGroupCachePhasedArray();
                }
            }
        }

        private void InitMultiGroupCachePhasedArray()
        {
            for (var i = 0; i < _getPatchSize()[0]; ++i)
            {
                ReadAscanFile(i, 0, _ascanCache!, (i * GetCycleSizePhasedArray()));
            }
        }

        private unsafe void InitSingleGroupCachePhasedArray(short* dataPtrPinned)
        {
            var dataPtrToWrite = dataPtrPinned;
            // Reads patch-size-first-dimension cycles of group 0 from scan 0, index 0, in one
            // call.
            UnifiedFileAccess.ReadAScans(_getH5File(), 0, 0, 0,
                _getGroups()[0].AscanCount, dataPtrToWrite,
                _getPatchSize()[0]);
            dataPtrToWrite += _getGroups()[0].AscanCount * _getGroups()[0].AscanPointCount * _getPatchSize()[0];
        }

        private void CreateFloatArray()
        {
            // Sized for all groups across the full patch, matching the GetArraySizeTfm sum.
            _tfmAmplitudeNormalizedCache = new float[GetArraySize()];
        }

        private void CreateShortArray()
        {
            _ascanCache = new short[GetArraySize()];
        }
    }
}
