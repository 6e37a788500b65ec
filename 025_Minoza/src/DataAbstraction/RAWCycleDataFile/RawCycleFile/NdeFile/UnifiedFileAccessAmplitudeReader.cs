using Minoza.DataAbstraction.RAWCycleDataFile.RawCycleFile.NdeFile.Hdf5;
using Minoza.DataComponent;
using Minoza.DataComponent.RawCycleStream;
using Minoza.DataComponent.RawData;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Minoza.DataAbstraction.RAWCycleDataFile.RawCycleFile.NdeFile
{
    /// <summary>
    /// Class to read the Amplitude data from the file using the unified file access
    /// </summary>
    public sealed partial class UnifiedFileAccessAmplitudeReader
    {
        /// <summary>
        /// Get H5 file Id function
        /// </summary>
        private Func<IntPtr> _getH5File;

        /// <summary>
        /// Tries to get the group list
        /// </summary>
        private Func<IReadOnlyList<Group>> _getGroups;

        /// <summary>
        /// A-scan preloaded cache data
        /// </summary>
        private short[] _ascanCache;

        /// <summary>
        /// TFM preloaded cache data
        /// </summary>
        private float[] _tfmAmplitudeNormalizedCache;

        /// <summary>
        /// The index for the current group in the file
        /// </summary>
        private int _currentGroup;

        /// <summary>
        /// Called action to get the size of the patch
        /// </summary>
        private Func<Size> _getPatchSize;

        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="getH5File">called to get the H5 file</param>
        /// <param name="getGroups">called to get the group information</param>
        /// <param name="getPatchSize">called action to retrieve patch size.</param>
        /// <param name="currentGroup">The current file's main group.</param>
        public UnifiedFileAccessAmplitudeReader(Func<IntPtr> getH5File, Func<IReadOnlyList<Group>> getGroups, Func<Size> getPatchSize, int currentGroup = 0)
        {
            // Groups and patch size come from callbacks and are queried again on each use, so the
            // values always reflect the current file state.
            _getH5File = getH5File;
            _getGroups = getGroups;
            // Both caches start empty and are built on the first cached read.
            _ascanCache = null;
            _tfmAmplitudeNormalizedCache = null;
            _currentGroup = currentGroup;
            _getPatchSize = getPatchSize;
        }

        /// <summary>
        /// Performing A-scan read from the scan cell and index cell
        /// </summary>
        /// <param name="scanCell">Scan Cell number</param>
        /// <param name="indexCell">Index Cell number</param>
        /// <param name="rawCycleData">The raw cycle data for filling</param>
        /// <param name="useCache">True to use the existing cache data, otherwise false.</param>
        public void Read(long scanCell, long indexCell, IRawCycleData rawCycleData, bool useCache)
        {
            // A cached read fills the whole file cache on first use; this can allocate a large
            // array (see GetCacheSizeInBytes).
            if (useCache)
                ReadCache(scanCell, indexCell, rawCycleData);

            if (!useCache)
            {
                // The mode is decided only by group 0; later groups are assumed to be of the same
                // kind.
                if (FirstGroupIsPhasedArray())
                {
                    ReadAscanFile(scanCell, indexCell,
                      rawCycleData.AscanAmplitude16.AdjacentsMemoryZones[0].Memory, 0);
                }

                if (FirstGroupIsTotalFocusingMethod())
                {
                    // Direct reads fill only the first memory zone of the destination.
                    ReadTFMsFile(scanCell, indexCell, rawCycleData.TfmAmplitudeNormalized.AdjacentsMemoryZones[0].Memory, 0);
                }
            }
        }

        /// <summary>
        /// Clears as much memory as possible.
        /// </summary>
        public void ClearCache()
        {
            // Dropping the references lets the GC reclaim the arrays; the next cached read
            // rebuilds the cache.
            _ascanCache = null;
            _tfmAmplitudeNormalizedCache = null;
        }

        /// <summary>
        /// Gets size of the array for cache data. 
        /// </summary>
        /// <returns>Array size to cache entire file.</returns>
        public long GetArraySize()
        {
            // Phased array is tested first, so a first group that has both A-scans and TFM columns
            // is sized as phased array.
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

        /// <summary>
        /// Gets the number of bytes that represent the array size if we 
        /// cache the entire file. 
        /// </summary>
        /// <returns>Number of bytes that represent the array size of entire file.</returns>
        public long GetCacheSizeInBytes()
        {
            if (FirstGroupIsPhasedArray())
            {
                // checked makes an overflowing byte count throw instead of wrapping.
                return checked(GetArraySizePa() * sizeof(short));
            }

            if (FirstGroupIsTotalFocusingMethod())
            {
                return checked(GetArraySizeTfm() * sizeof(float));
            }

            return 0;
        }

        /// <summary>
        /// Gets size of array for Phased array
        /// </summary>
        /// <returns>Size of array</returns>
        private long GetArraySizePa()
        {
            long arraySize = 0;
            for (int i = 0; i < _getGroups().Count; i++)
            {
                // Total = sum over groups of beams x points x scan positions. For example, 2
                // groups of 64 beams x 500 points over 1000 positions give 64,000,000 shorts.
                arraySize = checked(arraySize + (long)_getGroups()[i].AscanCount * _getGroups()[i].AscanPointCount *
                             _getPatchSize()[0]);
            }

            return arraySize;
        }

        /// <summary>
        /// Gets size of array for TFM
        /// </summary>
        /// <returns>Size of array</returns>
        private long GetArraySizeTfm()
        {
            long arraySize = 0;
            for (int i = 0; i < _getGroups().Count; i++)
            {
                // Same layout as the phased-array case, using columns x points per column instead.
                arraySize = checked(arraySize + (long)_getGroups()[i].TfmColumnCount * _getGroups()[i].TfmPointCountPerColumn *
                             _getPatchSize()[0]);
            }

            return arraySize;
        }

        /// <summary>
        /// Returns true if the first group in the file is a TFM
        /// </summary>
        /// <returns>true iff the first group in the file is a TFM</returns>
        private bool FirstGroupIsTotalFocusingMethod()
        {
            // Throws if the group list is empty; every caller relies on there being at least one
            // group.
            return _getGroups()[0].TfmColumnCount > 0;
        }

        /// <summary>
        /// Returns true if the first group in the file is a phased array.
        /// </summary>
        /// <returns>true iff the first group in the file is a phased array. </returns>
        private bool FirstGroupIsPhasedArray()
        {
            return _getGroups()[0].AscanCount > 0;
        }

        /// <summary>
        /// Performing indexed A-scan read from caches
        /// </summary>
        /// <param name="scanCell">Scan Cell number</param>
        /// <param name="indexCell">Index Cell number</param>
        /// <param name="rawCycleData">Raw cycle data to fill</param>
        private bool ReadCache(long scanCell, long indexCell, IRawCycleData rawCycleData)
        {
            // The cache is built once per mode; after ClearCache it is rebuilt on the next cached
            // read.
            if ((_ascanCache == null && FirstGroupIsPhasedArray()) 
                || (_tfmAmplitudeNormalizedCache == null && !FirstGroupIsPhasedArray() && FirstGroupIsTotalFocusingMethod()))
            {
                InitCache();
            }

            // Phased array takes precedence; anything that is not TFM, including a file with
            // neither mode, is read as A-scans.
            if (FirstGroupIsPhasedArray() || !FirstGroupIsTotalFocusingMethod())
            {
                GetAscanCycleFromCache(scanCell, indexCell, rawCycleData);
            }
            else
            {
                GetTfmCycleFromCache(scanCell, indexCell, rawCycleData);
            }

            return true;
        }

        /// <summary>
        /// Gets data from the TFM cycle cache.
        /// </summary>
        /// <param name="scanCell">The scan cell index.</param>
        /// <param name="indexCell">The index cell index. For normalized TFM this is always 0.</param>
        /// <param name="rawCycleData">The buffer to fill</param>
        private void GetTfmCycleFromCache(long scanCell, long indexCell, IRawCycleData rawCycleData)
        {
            var destination = rawCycleData.TfmAmplitudeNormalized.AdjacentsMemoryZones[0].Memory;
            // The cache holds cycles back to back, so scan cell s starts at s x cycle size.
            // indexCell is not used.
            Array.Copy(_tfmAmplitudeNormalizedCache,
                scanCell * GetCycleSizeTfm(),
                destination,
                0, GetCycleSizeTfm());
        }

        /// <summary>
        /// The number of tfm amplitudes in a single cycle.
        /// </summary>
        private long GetCycleSizeTfm()
        {
            long cycleSize = 0;
            IReadOnlyList<Group> groups = _getGroups();
            for (int i = 0; i < groups.Count(); i++)
            {
                Group group = groups[i];
                // The check is on group 0, not on the loop's group, so all groups count when the
                // first group is TFM.
                if (FirstGroupIsTotalFocusingMethod())
                {
                    cycleSize = checked(cycleSize + (long)group.TfmColumnCount * group.TfmPointCountPerColumn);
                }
            }

            return cycleSize;
        }

        /// <summary>
        /// Gets data from the A-SCan cache
        /// </summary>
        /// <param name="scanCell">Scan Cell number</param>
        /// <param name="indexCell">Index Cell number</param>
        /// <param name="rawCycleData">The raw cycle data</param>
        private void GetAscanCycleFromCache(long scanCell, long indexCell, IRawCycleData rawCycleData)
        {
            // Fill data from cache
            var destination = rawCycleData.AscanAmplitude16.AdjacentsMemoryZones[0].Memory;

            long cycleSize = GetCycleSizePhasedArray();
            // An out-of-range scanCell makes Array.Copy throw ArgumentException.
            Array.Copy(_ascanCache, scanCell * cycleSize, destination, 0, cycleSize);
        }

        /// <summary>
        /// Gets the number of ascan data points in a cycle.
        /// </summary>
        /// <returns>number of ascan data points in a cycle.</returns>
        private long GetCycleSizePhasedArray()
        {
            long cycleSize = 0;
            for (int i = 0; i < _getGroups().Count(); i++)
            {
                // Both branches test group 0, so every group is summed with the same formula.
                if (FirstGroupIsPhasedArray())
                {
                    cycleSize = checked(cycleSize + (long)_getGroups()[i].AscanCount * _getGroups()[i].AscanPointCount);
                }
                else if (FirstGroupIsTotalFocusingMethod())
                {
                    cycleSize = checked(cycleSize + (long)_getGroups()[i].TfmColumnCount * _getGroups()[i].TfmPointCountPerColumn);
                }
            }

            return cycleSize;
        }

        /// <summary>
        /// Call to initialize the cache for the cycle data
        /// </summary>
        private void InitCache()
        {
            if (FirstGroupIsPhasedArray())
            {
                CreateShortArray();
            }
            else if (FirstGroupIsTotalFocusingMethod())
            {
                CreateFloatArray();
            }

            // The array created just above decides which fill runs; with neither mode no cache is
            // made.
            if (_ascanCache != null)
            {
                FillAscanCache();
            }
            else if (_tfmAmplitudeNormalizedCache != null)
            {
                FillTfmAmplitudeCache();
            }
        }

        /// <summary>
        /// Fills the TFM amplitude normalized cache.
        /// </summary>
        private void FillTfmAmplitudeCache()
        {
            if (_getGroups().Count == 1)
            {
                InitSingleGroupTfmCache();
                return;
            }

            InitMultiGroupCacheTfm();
        }

        /// <summary>
        /// Fills the cache for multi groups TFM.
        /// </summary>
        private void InitMultiGroupCacheTfm()
        {
            // Each scan position's cycle is written at offset i x cycle size. When group 0 is TFM,
            // GetCycleSizePhasedArray sums TFM sizes.
            for (int i = 0; i < _getPatchSize()[0]; i++)
                ReadTFMsFile(i, 0, _tfmAmplitudeNormalizedCache, i * GetCycleSizePhasedArray());
        }

        /// <summary>
        /// Inits the single group TFM cache.
        /// </summary>
        private unsafe void InitSingleGroupTfmCache()
        {
            // Indexing element 0 throws if the computed cache size is zero.
            fixed (float* dataPtrPinned = &(_tfmAmplitudeNormalizedCache[0]))
            {
                // if group count = 1 we could load the entire file else data overlapps in the file but not in existing memory            
                if (_getGroups().Count == 1)
                {
                    var dataPtr = dataPtrPinned;
                    // Reads every column of the group for all scan positions straight into the
                    // pinned cache.
                    UnifiedFileAccess.ReadTfmAmplitudes(_getH5File(),
                        _currentGroup, 0, 0,
                        _getGroups()[_currentGroup].TfmColumnCount,
                        dataPtr, checked(_getGroups()[_currentGroup].TfmColumnCount * _getGroups()[_currentGroup].TfmPointCountPerColumn),
                        _getPatchSize()[0]);
                }
            }
        }

        /// <summary>
        /// Fills the A-Scan amplitude cache.
        /// </summary>
        private unsafe void FillAscanCache()
        {
            // The pin is held only for the duration of this block. The multi-group path does not
            // use the pointer.
            fixed (short* dataPtrPinned = &(_ascanCache[0]))
            {
                // if group count = 1 we could load the entire file else data overlapps in the file but not in existing memory
                if (_getGroups().Count == 1)
                {
                    InitSingleGroupCachePhasedArray(dataPtrPinned);
                    return;
                }

                InitMultiGroupCachePhasedArray();
            }
        }

        /// <summary>
        /// Inits the cache for multi-group phased array.
        /// </summary>
        private void InitMultiGroupCachePhasedArray()
        {
            // Precompute phased array
            for (int i = 0; i < _getPatchSize()[0]; i++)
                ReadAscanFile(i, 0, _ascanCache, i * GetCycleSizePhasedArray());
        }

        /// <summary>
        /// Inits the single group cache for phased array.
        /// </summary>
        /// <param name="dataPtrPinned">The pinned pointer to the cache.</param>
        private unsafe void InitSingleGroupCachePhasedArray(short* dataPtrPinned)
        {
            var dataPtr = dataPtrPinned;
            // One bulk read of all beams of group 0 across every scan position.
            UnifiedFileAccess.ReadAScans(_getH5File(), 0, 0, 0, _getGroups()[0].AscanCount, dataPtr,
                _getPatchSize()[0]);
        }

        /// <summary>
        /// Call to create the array to support TFM's
        /// </summary>
        private void CreateFloatArray()
        {
            // The size covers all groups over all scan positions; the constructor throws if the
            // count exceeds the array limits.
            _tfmAmplitudeNormalizedCache = new float[GetArraySize()];
        }

        /// <summary>
        /// Call to create the array to support A-scans
        /// </summary>
        private void CreateShortArray()
        {
            _ascanCache = new short[GetArraySize()];
        }
    }
}
