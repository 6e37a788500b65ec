using System;
using System.Collections;
using System.Collections.Generic;
using BaseUtil.Net.Data;
using Minoza.BusinessCore;
using Minoza.BusinessCore.Data;
using Minoza.Model.Tool;

namespace Minoza.Model.Layout.Data
{
    /// <summary>
    ///     A readonly list of TFM data points based on the business
    ///     <see cref="IAScan{TChannel}"/> type, in which the Y-value
    ///     is the actual ultrasound depth.
    /// </summary>
    /// <seealso cref="System.Collections.Generic.IEnumerable{T}" />
    /// <seealso cref="System.Collections.Generic.IReadOnlyCollection{T}" />
    /// <seealso cref="System.Collections.Generic.IReadOnlyList{T}" />
    internal class BusinessAScanFormationPositionReadonlyList : IReadOnlyList<float>
    {
        private readonly GenericListEnumerator<float> _enumerator;
        private readonly int _id;
        private IAScan _businessAScan;
        /// <summary>
        /// Chosen once per source update so the indexer does not branch on the correction level for
        /// every point.
        /// </summary>
        private Func<int, float> _correctionLevelAccessor;

        /// <summary>
        ///     Gets the depth of the <see cref="IAScan" /> at the specified index, according to its correction level.
        /// </summary>
        /// <value>
        ///     The depth.
        /// </value>
        public float this[int index] => _correctionLevelAccessor.Invoke(index);

        /// <summary>
        ///     Gets the number of elements in the collection.
        /// </summary>
        /// <value>
        ///     The count.
        /// </value>
        public int Count => _businessAScan.PointCount;

        public BusinessAScanFormationPositionReadonlyList(int id, IAScanFormation aScanFormation)
        {
            _id = id;
            _enumerator = new GenericListEnumerator<float>();

            UpdateSource(aScanFormation);
        }

        public void UpdateSource(IAScanFormation aScanFormation)
        {
            // The correction level is read again on every update, so a channel that changes level
            // gets the matching depth accessor.
            _businessAScan = aScanFormation[(uint)_id];

            switch(_businessAScan.CorrectionLevel)
            {
                case UltrasoundPositionCorrectionLevel.VolumeCorrected:
                    // The lambda reads the _businessAScan field, not a captured copy, so it always
                    // uses the current AScan.
                    _correctionLevelAccessor = index => _businessAScan.PositionAt(index).VolumeDepth;
                    break;

                case UltrasoundPositionCorrectionLevel.AngleCorrected:
                    _correctionLevelAccessor = index => _businessAScan.PositionAt(index).AngleCorrectedDepth;
                    break;

                case UltrasoundPositionCorrectionLevel.SoundPath:
                    _correctionLevelAccessor = index => _businessAScan.PositionAt(index).HalfPathDistance;
                    break;

                default:
                    // Any level other than Volume, AngleCorrected or HalfPath is rejected, leaving
                    // the previous accessor and the new AScan in place.
                    throw new ArgumentException("Unknown ultrasound correction level");
            }
        }

        /// <summary>
        ///     Gets the enumerator.
        /// </summary>
        /// <returns>
        ///     A <see cref="System.Collections.Generic.IEnumerable{T}" /> iterator.
        /// </returns>
        public IEnumerator<float> GetEnumerator()
        {
            // The shared enumerator is reset here, so two enumerations of the same list cannot run
            // together.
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
