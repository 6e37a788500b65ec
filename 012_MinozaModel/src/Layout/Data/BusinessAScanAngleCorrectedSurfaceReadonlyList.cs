using System.Collections;
using System.Collections.Generic;
using BaseUtil.Net.Data;
using Minoza.BusinessCore.Data;
using Minoza.Model.Tool;

namespace Minoza.Model.Layout.Data
{
    /// <summary>
    ///     A readonly list of TFM data points based on the business
    ///     <see cref="IAScan{TChannel}"/> type, in which the Y-value
    ///     is the half path distance.
    /// </summary>
    /// <seealso cref="System.Collections.Generic.IEnumerable{T}" />
    /// <seealso cref="System.Collections.Generic.IReadOnlyCollection{T}" />
    /// <seealso cref="System.Collections.Generic.IReadOnlyList{T}" />
    internal class BusinessAScanAngleCorrectedSurfaceReadonlyList : IReadOnlyList<float>
    {
        /// <summary>
        /// One shared enumerator is re-initialized per GetEnumerator call, so two enumerations of
        /// the same list cannot run at the same time.
        /// </summary>
        private readonly GenericListEnumerator<float> _enumerator;
        private readonly int _id;

        /// <summary>
        /// This is replaced by UpdateSource, so indexer and Count always reflect the latest
        /// formation, not a snapshot.
        /// </summary>
        private IAScan _businessAScan;

        /// <summary>
        ///     Gets the angle corrected surface position of the <see cref="IAScan" /> at the specified index.
        /// </summary>
        /// <value>
        ///     The angle corrected surface position.
        /// </value>
        public float this[int index] => _businessAScan.PositionAt(index).AngleCorrectedSurface;

        /// <summary>
        ///     Gets the number of elements in the collection.
        /// </summary>
        /// <value>
        ///     The count.
        /// </value>
        public int Count => _businessAScan.PointCount;

        public BusinessAScanAngleCorrectedSurfaceReadonlyList(int id, IAScanFormation aScanFormation)
        {
            _id = id;
            _enumerator = new GenericListEnumerator<float>();

            UpdateSource(aScanFormation);
        }

        public void UpdateSource(IAScanFormation aScanFormation)
        {
            // The AScan is looked up by the fixed channel id; a formation lacking that key fails
            // at this indexer.
            _businessAScan = aScanFormation[(uint) _id];
        }

        /// <summary>
        ///     Gets the enumerator.
        /// </summary>
        /// <returns>
        ///     A <see cref="System.Collections.Generic.IEnumerable{T}" /> iterator.
        /// </returns>
        public IEnumerator<float> GetEnumerator()
        {
            // Re-initializing resets any enumeration already in progress on this list.
            _enumerator.Initialize(this);
            return _enumerator;
        }

        /// <summary>
        ///     Returns an enumerator that iterates through the collection.
        /// </summary>
        /// <returns>
        ///     A <see cref="T:System.Collections.IEnumerator" /> that can be used to iterate through the collection.
        /// </returns>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

    }
}
