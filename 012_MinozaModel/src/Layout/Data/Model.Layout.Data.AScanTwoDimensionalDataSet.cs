/*
 * Presents one business A-scan as a plottable two-dimensional curve. Y values are the scan
 * amplitudes scaled by the percentage mode, and X values come from a position list and accessor
 * that a subclass supplies through Initialize. The X members fail until Initialize has run.
 * UpdateSource re-points every view at a new scan, so the same object follows scan after scan
 * without being rebuilt.
 */
namespace Minoza.Model.Layout.Data
{
    using System;
    using System.Collections.Generic;
    using BaseUtil.Net.Extensions;
    using BaseUtil.Net.Value.Presentation;
    using Minoza.BusinessCore.Data;

    internal abstract class AScanTwoDimensionalDataSet : ITwoDimensionalDataSet, IDisposable
    {
        private readonly BusinessAScanAmplitudeReadonlyList _businessAmplitudeList;
        private readonly AmplitudeAccessor _amplitudeAccess;

        private BusinessAScanPositionReadonlyList _businessPositionList;
        private IUpdatableAScanPositionAccessor _positionAccessUpdater;
        private IAScan _businessAScan;

        public int Id { get; }

        /// <summary>
        /// The count comes from the amplitude list, which reads PointCount from the current scan.
        /// </summary>
        public int PointCount => _amplitudeAccess.AbsoluteValues.Count;

        public IReadOnlyList<float> AbsoluteXValues => _positionAccessUpdater.AbsoluteValues;

        public IReadOnlyList<float> AbsoluteYValues => _amplitudeAccess.AbsoluteValues;

        public IReadOnlyList<float> RatioOfXAxisValues => _positionAccessUpdater.RelativeValues;

        public IReadOnlyList<float> RatioOfYAxisValues => _amplitudeAccess.RatioOfAxisValues;

        public Color DisplayColor { get; }

        protected AScanTwoDimensionalDataSet(int id, Color displayColor, IAScan businessAScan, float percentageMode)
        {
            Id = id;
            DisplayColor = displayColor;

            _businessAScan = businessAScan;
            _businessAmplitudeList = new BusinessAScanAmplitudeReadonlyList(businessAScan, percentageMode);
            _amplitudeAccess = new AmplitudeAccessor(_businessAmplitudeList, businessAScan.AmplitudeAxis);
        }

        public float RelativeXPositionAt(int index)
        {
            return _positionAccessUpdater.ConvertToRatio(index);
        }

        public float RelativeYPositionAt(int index)
        {
            // This returns the scaled amplitude minus the axis start, an offset in axis units, not
            // a 0-to-1 ratio.
            return _amplitudeAccess.GetRelativeValue(index);
        }

        public float AmplitudeAt(int index)
        {
            // This reads the raw amplitude straight from the scan; it is not multiplied by the
            // percentage factor that AbsoluteYValues applies.
            return _businessAScan.AmplitudeAt(index);
        }

        public void UpdateSource(IAScan businessAScan)
        {
            _businessAScan = businessAScan;
            _businessAmplitudeList.UpdateSource(businessAScan);
            _businessPositionList.UpdateSource(businessAScan);
            _positionAccessUpdater.UpdateSource(businessAScan);
            // The amplitude axis is re-read because a new scan may carry a different start or
            // range, which changes the ratios.
            _amplitudeAccess.UpdateAxis(businessAScan.AmplitudeAxis);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                _positionAccessUpdater?.Dispose();
                _positionAccessUpdater = null;
                _businessAmplitudeList.Dispose();
                _businessPositionList?.Dispose();
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }

        protected void Initialize(BusinessAScanPositionReadonlyList businessPositionList, IUpdatableAScanPositionAccessor positionAccessUpdater)
        {
            // Only the accessor is checked for null; the position list is stored even if it is
            // null.
            positionAccessUpdater.ThrowIfNull();
            _businessPositionList = businessPositionList;
            _positionAccessUpdater = positionAccessUpdater;
        }
    }
}
