/*
 * Mergeable collection fixed to memory zones of struct items, adding nothing to its base.
 */
using System;
using BaseUtil.Net.Data;

namespace UltrasoundFoundation.Data
{
    [Obsolete("Use BaseUtil.Net.IndexRangeCollection")]
    public class MergeableMemoryZoneCollection<T> : MergeableCollection<MemoryZone<T>>
        where T : struct
    {
    }
}
