/*
 * Remembers, per group ID, which B-scan index or context ID was last uploaded to the GPU, so
 * callers can tell whether a reload is needed. Reset rebuilds one entry per business group, with
 * NaN meaning nothing is loaded. Each UpdateDataInGpu overload first applies an optional clear
 * request that resets the chosen groups to NaN. It then records the new index or context ID for
 * the groups the B-scan filter enables. The matching IsBscanInGpuUpToDate overload returns true
 * only when every entry equals the current value.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Minoza.BusinessCore;
using Minoza.BusinessCore.Playback;
using Minoza.DataComponent;

namespace Minoza.Model.Playback
{
    internal sealed class DataInGpu : IDataInGpu
    {
        /// <summary>
        /// Keyed by group ID; Reset fills it with Dictionary.Add, so two business groups with the
        /// same ID would throw.
        /// </summary>
        private readonly Dictionary<uint, DataInGroup> _dataInGroups;

        public IReadOnlyDictionary<uint, DataInGroup> DataInGroups => _dataInGroups;

        public DataInGpu(IReadonlyGroups businessGroups)
        {
            _dataInGroups = new Dictionary<uint, DataInGroup>();

            Reset(businessGroups);
        }

        public void Reset(IReadonlyGroups businessGroups)
        {
            // Clearing first drops entries for groups that no longer exist and puts the remaining
            // ones back to NaN.
            _dataInGroups.Clear();

            foreach (var group in businessGroups)
            {
                _dataInGroups.Add(group.ID, new DataInGroup(group.ID));
            }
        }

        public void UpdateDataInGpu(IReadOnlyPlaybackFilters filters, IGpuClearConfiguration gpuClear, double index)
        {
            ClearIfNeeded(gpuClear);

            foreach (var dataInGroup in DataInGroups.Values)
            {
                // Groups disabled in the filter keep their previous index, so the up-to-date check
                // fails for them unless they already matched.
                if (filters.BscanPlaybackFilter.IsEnabledForGroup((int)dataInGroup.ModelGroupId))
                    dataInGroup.BscanIndex = index;
            }
        }

        public void UpdateDataInGpu(IReadOnlyPlaybackFilters filters, IGpuClearConfiguration gpuClear, IReadOnlyDictionary<uint, uint> contextIds)
        {
            ClearIfNeeded(gpuClear);

            foreach (var dataInGroup in DataInGroups.Values)
            {
                var groupId = dataInGroup.ModelGroupId;
                // Every enabled group ID must be a key of contextIds, or the lookup fails.
                if (filters.BscanPlaybackFilter.IsEnabledForGroup((int)groupId))
                    dataInGroup.BscanIndex = contextIds[groupId];
            }
        }

        public bool IsBscanInGpuUpToDate(double currentIndexPosition)
        {
            // With no groups nothing is loaded, so the answer is false rather than a vacuous true.
            if (DataInGroups.Count == 0)
                return false;

            foreach (var dataInGroup in DataInGroups.Values)
            {
                // A NaN entry never compares equal, so a fresh or cleared group forces false; for
                // example, entries 4.0 and NaN checked against position 4.0 give false.
                if (!IsSamePosition(dataInGroup.BscanIndex, currentIndexPosition))
                    return false;
            }

            return true;
        }

        public bool IsBscanInGpuUpToDate(IReadOnlyDictionary<uint, uint> contextIds)
        {
            if (DataInGroups.Count == 0)
                return false;

            foreach (var dataInGroup in DataInGroups.Values)
            {
                // Here every group ID in DataInGroups must be present in contextIds, including
                // groups that are disabled in the filter.
                var currentContextId = contextIds[dataInGroup.ModelGroupId];
                if (!IsSameContextId(dataInGroup.BscanIndex, currentContextId))
                    return false;
            }

            return true;
        }

        private void ClearIfNeeded(IGpuClearConfiguration gpuClear)
        {
            // A null configuration, or one whose IsClearNeeded is false, leaves the stored values
            // untouched; every listed group ID must exist in DataInGroups.
            if (gpuClear != null && gpuClear.IsClearNeeded)
            {
                foreach (var groupId in gpuClear.GroupIds)
                {
                    var dataInGroup = DataInGroups[groupId];
                    if (gpuClear.ClearDataType.HasFlag(GpuDataType.BscanData))
                        dataInGroup.BscanIndex = double.NaN;
                }
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static bool IsSamePosition(double lastKnonwIndexPosition, double currentIndexPosition)
        {
            return lastKnonwIndexPosition == currentIndexPosition;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static bool IsSameContextId(double lastKnonwContextId, uint currentContextId)
        {
            // Context IDs are stored in the double BscanIndex; every uint converts exactly to a
            // double, so equality is exact, e.g. a stored 7.0 equals context 7u.
            return lastKnonwContextId == currentContextId;
        }

        internal sealed class DataInGroup
        {
            /// <summary>
            /// NaN is unequal to every value, itself included, so it can never be mistaken for a
            /// real position or context ID.
            /// </summary>
            internal const double InvalidIndex = double.NaN;

            internal uint ModelGroupId { get; set; }
            internal double BscanIndex { get; set; }

            internal DataInGroup(uint id)
            {
                ModelGroupId = id;
                BscanIndex = InvalidIndex;
            }

            public override string ToString()
            {
                // A NaN index prints as the culture's NaN symbol; a real one prints with two
                // decimals, e.g. 3.456 as 3.46.
                return $"[{nameof(BscanIndex)}: {BscanIndex:0.00}]";
            }
        }
    }
}
