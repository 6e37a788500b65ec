/*
 * For a collection that borrows points held by another collection, keeps the index ranges of those
 * points in the source's shared point array. UpdateSharedMemory rebuilds the ranges from each
 * value's IndexRange. Both CopyTo overloads copy only those ranges out of the source collection's
 * Points, so UpdateSharedMemory must run after the values change and before any copy.
 */
using System;
using System.Collections.Generic;

namespace UltrasoundFoundation.Data
{
    [Obsolete("use class Minoza.DataComponent.data.BunchedCScanPointCollectionContainerReference")]
    public class BunchedCScanPointReferences<TAmplitude, TPosition>: BunchedCScanPointCollectionByContext<TAmplitude, TPosition> 
        where TAmplitude : struct 
        where TPosition: struct
    {
        private readonly IndexRangeCollection _sourceIndexes;
        private BunchedCScanPointCollectionByContext<TAmplitude, TPosition> _sourceCollection;

        public BunchedCScanPointReferences(BunchedCScanPointCollectionByContext<TAmplitude, TPosition> sourceCollection)
            : base(sourceCollection)
        {
            if (sourceCollection == null)
            {
                throw new ArgumentNullException();
            }

            _sourceIndexes = new IndexRangeCollection();
            _sourceCollection = sourceCollection;
        }

        public override void UpdateSharedMemory()
        {
            // Cleared before the empty check, so an emptied collection keeps no ranges left over
            // from an earlier update.
            _sourceIndexes.Clear();

            if (Count == 0)
            {
                return;
            }

            foreach (var collection in Values)
            {
                var indexRange = collection.IndexRange;
                if (indexRange.IsEmpty)
                {
                    // A value with no mapped points adds nothing to copy.
                    continue; 
                }
                _sourceIndexes.Add(indexRange);
            }

            _sourceIndexes.MergeAdjacents();

            UpdateTotalPointQuantity();
        }

        public override void CopyTo(BunchedCScanPointCollectionByContext<TAmplitude, TPosition> destination)
        {
            // Nothing is copied while the collection is empty or while the source collection has
            // no point array.
            if (Count == 0 || _sourceCollection.Points == null)
            {
                return;
            }
            

            _sourceCollection.Points.CopyTo(destination.Points, _sourceIndexes);               
            
        }

        public override void CopyTo(CScanPoint<TAmplitude, TPosition>[] destination, int destinationOffset)
        {
            if (Count == 0 || _sourceCollection.Points == null)
            {
                return;
            }
          
            _sourceCollection.Points.CopyTo(destination, destinationOffset, _sourceIndexes);
        }
    }
}
