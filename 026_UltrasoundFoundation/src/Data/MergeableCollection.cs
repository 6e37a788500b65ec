/*
 * Holds items that describe spans and can combine them. MergeAdjacents sorts the items, drops
 * those whose Capacity is zero or less, and rebuilds the list so that each item adjacent to the
 * previous kept one is merged into it. Overlapping neighbours stop the process with an exception.
 */
using System;
using System.Collections.Generic;

namespace UltrasoundFoundation.Data
{
    [Obsolete("Use BaseUtil.Net.MergeableCollection")]
    public class MergeableCollection<T> : List<T> where T : IMergeableCollectionConstraint<T>
    {
        public MergeableCollection() : base()
        {
        }

        public MergeableCollection(IEnumerable<T> other) : base(other)
        {
        }

        public void MergeAdjacents()
        {
            Sort();
            // A copy of the sorted items is kept so the list can be emptied and rebuilt in place,
            // and restored if an overlap is found.
            var reconstructedCollection = new List<T>(this);
            Clear();

            foreach (var item in reconstructedCollection)
            {
                if (item.Capacity <= 0) continue;

                if (Count == 0)
                {
                    Add(item);
                }
                else
                {
                    var last = Count - 1;
                    // Each item is compared only with the last kept item, relying on the sort to
                    // bring neighbours together; for sorted items A, B, C where B is adjacent to A
                    // and C is adjacent to neither, the result is the merge of A and B followed by
                    // C.
                    var previousItem = this[last];
                    if (item.IsOverlapping(previousItem))
                    {
                        // Overlapping items are rejected rather than merged, and the sorted
                        // items are put back before throwing.
                        Clear();
                        AddRange(reconstructedCollection);
                        throw new ArgumentException("Overlaping index range found.");
                    }
                    else if (item.IsAdjacent(previousItem))
                    {
                        var merge = previousItem.Merge(item);
                        this[last] = merge;
                    }
                    else
                    {
                        Add(item);
                    }
                }
            }
        }
    }

}
