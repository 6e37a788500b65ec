/*
 * Computes where a data area's scan range falls on the merged scan axis, as start and end
 * fractions of that axis, shifted by the probe's scan offset. BindToConfiguration stores the
 * sources, computes the ratios at once, then keeps them current by recomputing on axis-limit and
 * scan-offset changes. RatiosChanged fires only when a recomputation actually changes either
 * ratio. Dispose and UnbindFromConfiguration detach the source handlers.
 */
namespace Minoza.Model.Layout.Scans
{
    using System;
    using System.Collections.Generic;

    using BaseUtil.Net.Data;
    using BaseUtil.Net.Extensions;
    using BaseUtil.Net.Unit;
    using BaseUtil.Net.Value;
    using BaseUtil.Net.Value.Presentation;

    using Minoza.BusinessCore;
    using Minoza.BusinessCore.Mechanical;
    using Minoza.Model.Inspection;
    using Minoza.Model.UltrasoundTechnology;
    using IContext = Minoza.Model.UltrasoundTechnology.IContext;

    internal sealed class ScanDisplayOffset:
        IScanDisplayOffset, IDisposable
    {
        /// <summary>
        /// Raised only from UpdateRatios, and only when the start/end pair differs from its value
        /// before the recomputation.
        /// </summary>
        public event Action RatiosChanged;

        public float HorizontalStartRatio
        {
            get;
            private set;
        }

        public float HorizontalEndRatio
        {
            get;
            private set;
        }

        public IValueProperty<IContext> CurrentContext
        {
            get;
            private set;
        }

        public IReadOnlyList<int> CellScanOffsets
        {
            // Yields null when no delegate has been bound.
            get { return _getBeamScanOffset?.Invoke(); }
        }

        private IPatchAxisContainer _patchAxisContainer;
        private IProbePositioning _probePositioning;
        private IDataArea _dataArea;
        private Func<IReadOnlyList<int>> _getBeamScanOffset;
        /// <summary>
        /// Optional; a null source counts as a resolution of 0.
        /// </summary>
        private IObservableValue<double> _scanResolutionBoundedValue;

        #region ctor, dtor

        public ScanDisplayOffset()
        {
            SetDefaultHorizontalRatios();
        }

        public void Dispose()
        {
            UnsubscribeFromEvents();
        }

        #endregion

        #region functions

        public void BindToConfiguration(
            IPatchAxisContainer patchAxisContainer,
            IProbePositioning probePositioning,
            IDataArea dataArea,
            IObservableValue<double> scanResolution,
            IValueProperty<IContext> currentContext,
            Func<IReadOnlyList<int>> getBeamScanOffset)
        {
            patchAxisContainer.ThrowIfNull("patchAxisContainer");
            probePositioning.ThrowIfNull("probePositioning");
            dataArea.ThrowIfNull("dataArea");

            // Detaches handlers from any previously bound sources before the fields are
            // overwritten, so the old sources stop calling into this instance.
            UnsubscribeFromEvents();

            _patchAxisContainer = patchAxisContainer;
            _probePositioning = probePositioning;
            _dataArea = dataArea;
            _scanResolutionBoundedValue = scanResolution;
            _getBeamScanOffset = getBeamScanOffset;
            CurrentContext = currentContext;

            // Computes before subscribing, so listeners get a RatiosChanged here if the new
            // binding moves the ratios.
            UpdateRatios();
            SubscribeToEvents();
        }

        public void UnbindFromConfiguration()
        {
            UnsubscribeFromEvents();

            // Ratios are not recomputed here, so they keep their last values; resolution, context
            // and the offset delegate also stay set.
            _patchAxisContainer = null;
            _probePositioning = null;
            _dataArea = null;
        }

        private void SubscribeToEvents()
        {
            if(_patchAxisContainer != null)
            {
                _patchAxisContainer.Scan.Limits.Changed +=
                    OnMergedAxisChanged;
            }

            if(_probePositioning != null)
            {
                _probePositioning.ScanOffset.ValueChanged +=
                    OnOffsetValueChanged;
            }
        }

        private void UnsubscribeFromEvents()
        {
            if(_patchAxisContainer != null)
            {
                _patchAxisContainer.Scan.Limits.Changed -=
                    OnMergedAxisChanged;
            }

            if(_probePositioning != null)
            {
                _probePositioning.ScanOffset.ValueChanged -=
                    OnOffsetValueChanged;
            }
        }

        private void SetDefaultHorizontalRatios()
        {
            HorizontalStartRatio = 0f;
            HorizontalEndRatio = 1f;
        }

        private Tuple<double, double> GetRatiosTuple()
        {
            return new Tuple<double, double>(HorizontalStartRatio, HorizontalEndRatio);
        }

        private void UpdateHorizontalRatios()
        {
            // Without all three sources the ratios fall back to the full range, 0 to 1.
            if(_patchAxisContainer == null
               || _probePositioning == null
               || _dataArea == null)
            {
                SetDefaultHorizontalRatios();
                return;
            }

            IReadOnlyAxis mergedAxis = GetMergedAxis();
            double horizontalResolution = GetHorizontalResolution();
            // Offset and area bounds are all converted into the merged axis's unit, so they can be
            // combined with its Start and Range.
            double horizontalOffset = GetHorizontalOffset(mergedAxis.Unit);
            // The offset gains half a resolution step, and the range gains a full step. Example:
            // axis start 0, range 100, resolution 2, offset 0, area 10 to 50 gives offset 1 and
            // range 102, so start is 11/102 ≈ 0.108 and end is 51/102 = 0.5. Results are not
            // clamped and may fall outside 0 to 1.
            horizontalOffset += (horizontalResolution / 2f);

            double areaStart = GetAreaStart(mergedAxis.Unit);
            double areaEnd = GetAreaEnd(mergedAxis.Unit);

            double mergedAxisRange = mergedAxis.Range + horizontalResolution;

            HorizontalStartRatio =
                (float)((areaStart + horizontalOffset - mergedAxis.Start) /
                    mergedAxisRange);

            HorizontalEndRatio =
                (float)((areaEnd + horizontalOffset - mergedAxis.Start) /
                    mergedAxisRange);
        }

        private void UpdateRatios()
        {
            // Snapshot taken before recomputing; the tuple's Equals compares both elements, so an
            // unchanged pair suppresses the event.
            Tuple<double, double> oldRatios = GetRatiosTuple();
            UpdateHorizontalRatios();

            if(!GetRatiosTuple().Equals(oldRatios))
            {
                RatiosChanged?.Invoke();
            }
        }

        private IReadOnlyAxis GetMergedAxis()
        {
            return _patchAxisContainer.Scan.Limits;
        }

        private double GetHorizontalOffset(UnitType unit)
        {
            return _probePositioning
                .ScanOffset
                .Value
                .Convert(_probePositioning.ScanOffset.Unit, unit);
        }

        private double GetHorizontalResolution()
        {
            return _scanResolutionBoundedValue?.Value ?? 0;
        }

        private double GetAreaEnd(UnitType unit)
        {
            return _dataArea
                .ScanEnd
                .Value
                .Convert(_dataArea.ScanEnd.Unit, unit);
        }

        private double GetAreaStart(UnitType unit)
        {
            return _dataArea
                .ScanStart
                .Value
                .Convert(_dataArea.ScanStart.Unit, unit);
        }

        #endregion

        #region event handlers

        private void OnOffsetValueChanged(object sender, EventArgs e)
        {
            UpdateRatios();
        }

        /// <summary>
        /// Both handlers ignore their arguments and simply recompute.
        /// </summary>
        private void OnMergedAxisChanged(object source)
        {
            UpdateRatios();
        }

        #endregion

        /// <summary>
        /// Detaches every subscriber from RatiosChanged; GetInvocationList returns a snapshot
        /// array, so removing entries inside the loop does not disturb the iteration.
        /// </summary>
        public void RemoveHandlers()
        {
            if (RatiosChanged == null)
            {
                return;
            }

            foreach (Delegate eventDelegate in RatiosChanged.GetInvocationList())
            {
                RatiosChanged -= eventDelegate as Action;
            }
        }
    }
}
