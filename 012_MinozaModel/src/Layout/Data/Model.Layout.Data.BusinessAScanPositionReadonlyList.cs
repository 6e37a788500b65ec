/*
 * Presents a scan's per-point positions as a read-only float list. Each index returns the
 * half-path distance, angle-corrected depth or volume depth, depending on the scan's correction
 * level. Values are read from the current scan on each access and are not copied. UpdateSource
 * swaps the scan underneath.
 */
namespace Minoza.Model.Layout.Data
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using Minoza.BusinessCore;
    using Minoza.BusinessCore.Data;
    using Minoza.Model.Tool;

    internal sealed class BusinessAScanPositionReadonlyList : IReadOnlyList<float>, IDisposable
    {
        /// <summary>
        /// Chosen once in the constructor from the correction level of the first scan.
        /// </summary>
        private readonly System.Func<IAScan, int, float> _correctionLevelAccessor;
        private readonly GenericListEnumerator<float> _enumerator;

        private IAScan _businessAScan;

        public float this[int index] => _correctionLevelAccessor.Invoke(_businessAScan, index);

        /// <summary>
        /// The count tracks the current scan, so it changes after UpdateSource.
        /// </summary>
        public int Count => _businessAScan.PointCount;

        public BusinessAScanPositionReadonlyList(IAScan businessAScan)
        {
            _businessAScan = businessAScan;
            UltrasoundPositionCorrectionLevel positionCorrectionLevel = _businessAScan.CorrectionLevel;
            // Each level reads the matching position component. For the same three levels,
            // AScanCycle's gate logic picks the matching axis.
            switch (positionCorrectionLevel)
            {
                case UltrasoundPositionCorrectionLevel.VolumeCorrected:
                    _correctionLevelAccessor = (businessAScanData, index) => businessAScanData.PositionAt(index).VolumeDepth;
                    break;

                case UltrasoundPositionCorrectionLevel.AngleCorrected:
                    _correctionLevelAccessor = (businessAScanData, index) => businessAScanData.PositionAt(index).AngleCorrectedDepth;
                    break;

                case UltrasoundPositionCorrectionLevel.SoundPath:
                    _correctionLevelAccessor = (businessAScanData, index) => businessAScanData.PositionAt(index).HalfPathDistance;
                    break;
            }
            // Re-assigns the scan already set above; the result is the same.
            UpdateSource(businessAScan);
            _enumerator = new GenericListEnumerator<float>();
        }

        public void Dispose()
        {
            _enumerator.Dispose();
        }

        public void UpdateSource(IAScan businessAScan)
        {
            // The correction level is not re-read here, so a later scan is still indexed with the
            // component that was chosen at construction.
            _businessAScan = businessAScan;
        }

        public IEnumerator<float> GetEnumerator()
        {
            // The single enumerator is reset to this list and returned on every call.
            _enumerator.Initialize(this);
            return _enumerator;
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
