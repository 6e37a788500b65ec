/*
 * A MergeableCollection of IndexRange values that adds no members of its own.
 */
using System;


namespace UltrasoundFoundation.Data
{
    [Obsolete("Use BaseUtil.Net.IndexRangeCollection")]
    public class IndexRangeCollection : MergeableCollection<IndexRange>
    {
    }
}
