/*
 * Reads one raw amplitude cycle at a time, either 16-bit A-scan samples or normalized float TFM
 * samples, into the first memory zone of an IRawCycleData. The kind of data is decided only by the
 * first group's counts. The file handle, group list and patch size come through delegates on every
 * call, so they are never fixed at construction. With caching, the first read loads the whole
 * patch into one array, and later reads copy a single cycle's slice out of it. ClearCache drops
 * that array so the next cached read reloads it from the file.
 */
using Minoza.DataAbstraction.RawCycleFile.FileAccess;
using Minoza.DataComponent.RawCycleStream;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Minoza.DataAbstraction.RAWCycleDataFile.RawCycleFile
{
    using Minoza.DataComponent.RawData;
    using Group = Minoza.DataComponent.RawData.Group;

    /// <summary>
    /// Utility to read cycle from File.
    /// Handle adjacent TFM and AScan
    /// Handle Cache.
    /// </summary>
    public sealed partial class UnifiedFileAccessAmplitudeReader
    {
        /// <summary>
        /// These delegates are called again on every use, so a different handle or group list
        /// returned later takes effect at once. The cached arrays, however, keep their old size
        /// until ClearCache is called.
        /// </summary>
        Func<IntPtr> _getH5File;
        Func<IReadOnlyList<Group>> _getGroups;

        /// <summary>
        /// When both caches are null, nothing has been loaded yet. After InitCache, at most one of
        /// them is non-null, chosen by the first group's counts.
        /// </summary>
        short[] _ascanCache = null;
        float[] _tfmAmplitudeNormalizedCache = null;

        /// <summary>
        /// _currentGroup is used only for the TFM cycle length and the single-group TFM bulk read.
        /// The A-scan paths always use all groups or group 0.
        /// </summary>
        private int _currentGroup;
        private Func<Size> _getPatchSize;

        public UnifiedFileAccessAmplitudeReader(Func<IntPtr> getH5File, Func<IReadOnlyList<Group>> getGroups, Func<Size> getPatchSize, int currentGroup = 0)
        {
            _getH5File = getH5File;
            _getGroups = getGroups;
            _ascanCache = null;
            _tfmAmplitudeNormalizedCache = null;
            _currentGroup = currentGroup;
            _getPatchSize = getPatchSize;
        }

        /// <summary>
        /// scanCell selects the cycle within the patch; its upper bound is _getPatchSize()[0]. The
        /// value returned by ReadCache is not used.
        /// </summary>
        public void Read(long scanCell, long indexCell, IRawCycleData rawCycleData, bool useCache)
        {
            //the cache is persistent so we use it if it's available, and we create it when it's missing
            if (useCache)
            {
                ReadCache(scanCell, indexCell, rawCycleData);
            }

            //the not use cache operation is not persistent so we don't use the cache.
            if (!useCache)
            {
                // A first group with both A-scans and TFM columns gets both buffers filled here,
                // while the cached path serves only A-scans for it.
                if (FirstGroupIsPhasedArray())
                    ReadAscanFile(scanCell, indexCell, rawCycleData.AscanAmplitude16.AdjacentsMemoryZones[0].Memory, 0);

                if (FirstGroupIsTotalFocusingMethod())
                    ReadTFMsFile(scanCell, indexCell, rawCycleData.TfmAmplitudeNormalized.AdjacentsMemoryZones[0].Memory, 0);
            }
        }

        public void ClearCache()
        {
            _ascanCache = null;
            _tfmAmplitudeNormalizedCache = null;
        }

        /// <summary>
        /// Counts the elements in the whole patch: for each group, count times points times the
        /// patch size's first dimension, added up. Example: two groups of 64 A-scans × 500 points
        /// with patch size 10 give (32000 + 32000) × 10 = 640000.
        /// </summary>
        public long GetArraySize()
        {
            return FirstGroupIsPhasedArray() ? GetArraySizePa() : (FirstGroupIsTotalFocusingMethod()) ? GetArraySizeTfm() : 0;
        }

        public long GetCacheSizeInBytes()
        {
            // Converts element counts to bytes: 2 per short A-scan sample and 4 per float TFM
            // sample. The 640000-element example above is 1280000 bytes.
            return FirstGroupIsPhasedArray() ? 2 * GetArraySizePa() : (FirstGroupIsTotalFocusingMethod()) ? 4 * GetArraySizeTfm() : 0;
        }

        private long GetArraySizePa()
        {
            long arraySize = 0;
            for (int indexGroup = 0; indexGroup < _getGroups().Count; indexGroup++)
            {
                arraySize += _getGroups()[indexGroup].AscanCount * _getGroups()[indexGroup].AscanPointCount * _getPatchSize()[0];
            }
            return arraySize;
        }

        private long GetArraySizeTfm()
        {
            long arraySize = 0;
            for (int indexGroup = 0; indexGroup < _getGroups().Count; indexGroup++)
            {
                arraySize += _getGroups()[indexGroup].TfmColumnCount * _getGroups()[indexGroup].TfmPointCountPerColumn * _getPatchSize()[0];
            }
            return arraySize;
        }

        private bool FirstGroupIsTotalFocusingMethod()
        {
            return _getGroups()[0].TfmColumnCount > 0;
        }

        /// <summary>
        /// Only group 0 is checked. When it has both A-scans and TFM columns, every size and cache
        /// decision takes the A-scan path.
        /// </summary>
        private bool FirstGroupIsPhasedArray()
        {
            return _getGroups()[0].AscanCount > 0;
        }

        /// <summary>
        /// Always returns true. The cache is built lazily on the first cached read and reused until
        /// ClearCache sets both arrays back to null.
        /// </summary>
        private bool ReadCache(long scanCell, long indexCell, IRawCycleData rawCycleData)
        {
            if (_ascanCache == null && _tfmAmplitudeNormalizedCache == null)
            {
                InitCache();
            }

            // Whenever the first group has A-scans, the A-scan cache is served, even if it also
            // has TFM columns.
            if (_ascanCache != null)
            {
                GetAscanCycleFromCache(scanCell, indexCell, rawCycleData);
            }
            else
            {
                GetTfmCycleFromCache(scanCell, indexCell, rawCycleData);
            }

            return true;
        }

        private void GetTfmCycleFromCache(long scanCell, long indexCell, IRawCycleData rawCycleData)
        {
            // Example: two groups of 8 columns × 100 points with _currentGroup 0 give a stride of
            // 1600 and a copy length of 800. scanCell 3 then starts copying at element 4800.
            var result = rawCycleData.TfmAmplitudeNormalized.AdjacentsMemoryZones[0].Memory;

            // Only scanCell selects the cycle; indexCell does not affect the offset. The cycle
            // stride here is the cycle size summed over all groups; the copied length is one
            // group's TFM size, taken from _currentGroup.
            Array.Copy(_tfmAmplitudeNormalizedCache, scanCell * GetCycleSizePhasedArray(), result, 0, GetCycleSizeTfm());
        }

        private int GetCycleSizeTfm()
        {
            var pointCount = _getGroups()[_currentGroup].TfmPointCountPerColumn;
            var nbrColumn = _getGroups()[_currentGroup].TfmColumnCount;

            return pointCount * nbrColumn;
        }

        private void GetAscanCycleFromCache(long scanCell, long indexCell, IRawCycleData rawCycleData)
        {
            var result16 = rawCycleData.AscanAmplitude16.AdjacentsMemoryZones[0].Memory;

            // Example: a cycle size of 64000 and scanCell 2 copy 64000 shorts starting at element
            // 128000, which is exactly one cycle's slice.
            Array.Copy(_ascanCache, scanCell * GetCycleSizePhasedArray(), result16, 0, GetCycleSizePhasedArray());
        }

        /// <summary>
        /// The first group picks which counts are summed for every group, so a TFM first group adds
        /// up TFM sizes for all groups. Example: groups of 64×500 and 32×500 A-scans give 48000 per
        /// cycle.
        /// </summary>
        private long GetCycleSizePhasedArray()
        {
            long cycleSize = 0;
            for (int indexGroup = 0; indexGroup < _getGroups().Count(); indexGroup++)
            {
                if (FirstGroupIsPhasedArray())
                {
                    cycleSize += _getGroups()[indexGroup].AscanCount * _getGroups()[indexGroup].AscanPointCount;
                }
                else if (FirstGroupIsTotalFocusingMethod())
                {
                    cycleSize += _getGroups()[indexGroup].TfmColumnCount * _getGroups()[indexGroup].TfmPointCountPerColumn;
                }
            }
            return cycleSize;
        }

        /// <summary>
        /// The array is allocated first and the fill method is chosen by which array now exists.
        /// When group 0 has neither A-scans nor TFM columns, both arrays stay null and nothing is
        /// read.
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
        /// A single group is loaded with one native call for the whole patch. Several groups are
        /// read scan cell by scan cell into consecutive cycle-sized slices.
        /// </summary>
        private void FillTfmAmplitudeCache()
        {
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
            // Each scan cell's cycle starts at scanCell × cycle size, the same offset the cached
            // copy later reads from, with indexCell fixed at 0.
            for (var scanCell = 0L; scanCell < _getPatchSize()[0]; scanCell++)
            {
                {
                    ReadTFMsFile(scanCell, 0, _tfmAmplitudeNormalizedCache, scanCell * GetCycleSizePhasedArray());
                }
            }
        }

        unsafe private void InitSingleGroupTfmCache()
        {
            fixed (float* dataPtrUnpinned = &_tfmAmplitudeNormalizedCache[0])
            {
                if (_getGroups().Count == 1)
                {
                    var dataPtrPinned = (void*)dataPtrUnpinned;
                    // Reads into the pinned float array, starting at 0, 0 for _currentGroup:
                    // TfmColumnCount columns, one cycle of columns × points per column, and patch
                    // size [0] scan cells.
                    UnifiedFileAccess.ReadTfmAmplitudes(_getH5File(), _currentGroup, 0, 0, _getGroups()[_currentGroup].TfmColumnCount, (float*)dataPtrPinned, _getGroups()[_currentGroup].TfmColumnCount * _getGroups()[_currentGroup].TfmPointCountPerColumn, _getPatchSize()[0]);
                }
            }
        }

        unsafe private void FillAscanCache()
        {
            // The array is pinned in both branches, but only the single-group read uses the
            // pointer. The multi-group path goes through ReadAscanFile with the managed array.
            fixed (short* dataPtrUnpinned = &_ascanCache[0])
            {
                if (_getGroups().Count == 1)
                {
                    InitSingleGroupCachePhasedArray(dataPtrUnpinned);
                }
                else
                {
                    InitMultiGroupCachePhasedArray();
                }
            }
        }

        private void InitMultiGroupCachePhasedArray()
        {
            for (var scanCell = 0L; scanCell < _getPatchSize()[0]; scanCell++)
            {
                {
                    ReadAscanFile(scanCell, 0, _ascanCache, scanCell * GetCycleSizePhasedArray());
                }
            }
        }

        unsafe private void InitSingleGroupCachePhasedArray(short* dataPtrPinned)
        {
            var pinnedPtrAscanCache = dataPtrPinned;

            // Always reads group 0, starting at 0, 0, 0: AscanCount A-scans, one cycle of
            // AscanCount × AscanPointCount samples, for patch size [0] scan cells, into the pinned
            // cache.
            UnifiedFileAccess.ReadAScans(_getH5File(), 0, 0, 0, _getGroups()[0].AscanCount, pinnedPtrAscanCache,
                _getGroups()[0].AscanCount * _getGroups()[0].AscanPointCount, _getPatchSize()[0]);
        }

        private void CreateFloatArray()
        {
            // GetArraySize checks for A-scans first. This method runs only when group 0 has no
            // A-scans, so it always receives the TFM element count.
            _tfmAmplitudeNormalizedCache = new float[GetArraySize()];
        }

        private void CreateShortArray()
        {
            _ascanCache = new short[GetArraySize()];
        }
    }
}
