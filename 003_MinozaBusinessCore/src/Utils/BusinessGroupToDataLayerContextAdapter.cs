/*
 * Maps a group index to a contiguous range of data-layer context ids by storing, for each group
 * index in order, how many contexts that group owns. Contexts are numbered consecutively across
 * groups, so a group's range starts right after the total count of all earlier groups.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Minoza.BusinessCore.Utils
{
    /// <summary>
    /// Business layer Groups and Data layer Context (AScanDescriptors) are not one to one. So this adaptor converts the Driver GroupIndex to Data layer's AScanDescriptors Index.
    /// </summary>
    public class BusinessGroupToDataLayerContextAdapter
    {
        private readonly List<uint> _contextCounts;

        /// <summary>
        /// Sizes the list to the number of ids, then pairs ids with counts in order and uses each
        /// id directly as a list index. The ids must therefore lie in 0..n-1, or the list indexer
        /// throws ArgumentOutOfRangeException.
        /// </summary>
        public BusinessGroupToDataLayerContextAdapter(IEnumerable<uint> groupIds, IEnumerable<int> contextCount)
        {
            _contextCounts = new List<uint>();
            SetGroupQuantity((uint) groupIds.Count());

            var countEnum = contextCount.GetEnumerator();
            countEnum.MoveNext();
            foreach (var groupId in groupIds)
            {
                SetContextQuantity((int)groupId, (uint)countEnum.Current);
                countEnum.MoveNext();
            }
        }

        public BusinessGroupToDataLayerContextAdapter(uint groupCount = 1, uint contextCountPerGroup = 1)
        {
            _contextCounts = new List<uint>();
            for (int i = _contextCounts.Count; i < groupCount; i++)
            {
                _contextCounts.Add(contextCountPerGroup);
            }
        }

        /// <summary>
        /// Trims from the end or pads with defaultContextCount and keeps existing entries. For
        /// example, [2,3,1] with 2 gives [2,3], and with 4 gives [2,3,1,1].
        /// </summary>
        public void SetGroupQuantity(uint groupQty, uint defaultContextCount = 1)
        {
            while (_contextCounts.Count > groupQty)
            {
                _contextCounts.RemoveAt(_contextCounts.Count - 1);
            }

            for (int i = _contextCounts.Count; i < groupQty; i++)
            {
                _contextCounts.Add(defaultContextCount);
            }
        }

        public void SetContextQuantity(int groupId, uint contextQty)
        {
            _contextCounts[groupId] = contextQty;
        }

        public uint GetContextQuantity(int groupId)
        {
            return _contextCounts[groupId];
        }

        public void CopyFrom(BusinessGroupToDataLayerContextAdapter other)
        {
            _contextCounts.Clear();
            _contextCounts.AddRange(other._contextCounts);
        }

        /// <summary>
        /// Adds up the counts of earlier groups. With counts [2,3,1], index 1 gives first 2 and
        /// last 4, and index 2 gives first 5 and last 5. An index outside the list throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public void BusinessGroupToDataLayerContextFirstAndLast(int driverGroupIndex, out uint firstContextId, out uint lastContextId)
        {
            int groupCount = _contextCounts.Count;
            firstContextId = 0;

            for (int i = 0; i < groupCount; i++)
            {
                uint count = _contextCounts[i];

                if (i == driverGroupIndex)
                {
                    lastContextId = firstContextId + (count - 1);
                    return;
                }

                firstContextId += count;
            }

            throw new ArgumentOutOfRangeException("No such group with index: " + driverGroupIndex);
        }
    }
}
