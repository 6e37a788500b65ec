/*
 * Constraint for mergeable items: a capacity, adjacency and overlap tests against another item,
 * and a merge that returns a T.
 */
using System;

namespace UltrasoundFoundation.Data
{
    [Obsolete("Use BaseUtil.Net.IndexRangeCollection")]
    public interface IMergeableCollectionConstraint<T>
    {
        int Capacity { get; }
        bool IsAdjacent(T other);
        bool IsOverlapping(T other);
        T Merge(T other);
    }
}
