/*
 * Normalizes a list of index ranges in place. MergeAdjacents sorts the ranges, drops those without
 * capacity, and folds each range that is adjacent to the last kept one into it. Because the list
 * is sorted first, each range only needs comparing with the last kept entry. An overlap stops the
 * pass with an ArgumentException after the sorted entries are put back.
 */
using System;
using System.Collections.Generic;


namespace BaseUtil.Net.MemoryZone
{
    public class IndexRangeCollection : List<IndexRange>
    {
        public IndexRangeCollection()
        {
            
        }

        public IndexRangeCollection(IEnumerable<IndexRange> other) : base(other)
        {
           
        }


        public void MergeAdjacents()
        {
            Sort();

            // Snapshot of the sorted entries, needed because the list itself is cleared and
            // rebuilt from it, and is restored from it on overlap.
            var oldIndexRangeCollection = new List<IndexRange>(this);

            Clear();
            foreach (var range in oldIndexRangeCollection)
            {
                //Do not keep empty collection
                if (!range.HasCapacity)
                    continue;

                if (Count == 0)
                    Add(range);
                else
                {
                    var lastZoneIndex = Count - 1;
                    var lastZone = this[lastZoneIndex];

                    //We can not have overlapping; the sorted ranges are put back before throwing
                    if (range.IsOverlapping(lastZone))
                    {
                        Clear();
                        AddRange(oldIndexRangeCollection);
                        throw new ArgumentException("Overlaping index range found.");
                    }

                    if (range.IsAdjacent(lastZone))
                    {
                        // Merge works on the local copy taken from the list, so the result is
                        // written back to make the stored entry hold the merged range.
                        lastZone.Merge(range);
                        this[lastZoneIndex] = lastZone;
                    }
                    else
                    {
                        Add(range);
                    }
                }
            }
        }
        
    }
}
