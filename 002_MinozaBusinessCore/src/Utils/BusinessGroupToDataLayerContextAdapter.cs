/*
 * Keeps one context count per business group, indexed by group position, and numbers data layer
 * contexts consecutively across the groups in that order. The constructors and SetGroupQuantity
 * size the list, and SetContextQuantity and CopyFrom change the counts.
 * BusinessGroupToDataLayerContextFirstAndLast sums the counts of earlier groups to find a group's
 * context range.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Minoza.BusinessCore.Utils
{
    public class BusinessGroupToDataLayerContextAdapter
    {
        private readonly List<uint> _contextCounts;

        public BusinessGroupToDataLayerContextAdapter(IEnumerable<uint> groupIds,
            IEnumerable<int> contextCount)
        {
            _contextCounts = new List<uint>();
            // The list is first sized to one entry per group id with count 1; each id is then used
            // as a list index, so every id must be below the number of ids.
            SetGroupQuantity((uint)groupIds.Count());

            var enumerator = contextCount.GetEnumerator();
            enumerator.MoveNext();

            foreach (var e in groupIds)
            {
                SetContextQuantity((int) e, (uint) enumerator.Current);
                enumerator.MoveNext();
            }
            enumerator.Dispose();
        }

        public BusinessGroupToDataLayerContextAdapter(uint groupCount = 1, uint contextCountPerGroup = 1)
        {
            _contextCounts = new List<uint>();

            for (int i = _contextCounts.Count; i < groupCount; ++i)
            {
                _contextCounts.Add(contextCountPerGroup);
            }
        }

        public void SetGroupQuantity(uint groupQty, uint defaultContextCount = 1)
        {
            // Shrinking drops groups from the end; growing appends groups with
            // defaultContextCount.
            while (_contextCounts.Count > groupQty)
            {
                _contextCounts.RemoveAt(_contextCounts.Count - 1);
            }
            for (int i = _contextCounts.Count; i < groupQty; ++i)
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

        public void BusinessGroupToDataLayerContextFirstAndLast(int driverGroupIndex, out uint firstContextId,
            out uint lastContextId)
        {
            var count = _contextCounts.Count;
            firstContextId = 0;

            for (int i = 0; i < count; ++i)
            {
                var s = _contextCounts[i];
                if (i == driverGroupIndex)
                {
                    // Example: counts 2, 3 and 1 with group 1 give first 2 and last 4.
                    lastContextId = firstContextId + s - 1;
                    return;
                }
                firstContextId += s;
            }

            // Reached for a negative index or one at or past the group count.
            throw new ArgumentOutOfRangeException("No such group with index: " + driverGroupIndex);
        }
    }
}
