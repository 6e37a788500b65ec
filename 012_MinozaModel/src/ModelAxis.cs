/*
 * Keeps a zoomed view of a source axis; the zoomed axis is recomputed from the source limits and
 * the zoom and pan factors whenever any of them changes. UpdateZoomPan lets the owner react to new
 * limits or rules. It resets the zoom when the availability rules forbid zoom for this axis type,
 * or otherwise rescales the factors so the same range stays in view. Event handlers are attached
 * in the constructor and detached by Dispose.
 */
using System;
using BaseUtil.Net.Data;
using Minoza.Model.Data;
using Minoza.Model.Tool;
using Minoza.Model.UltrasoundTechnology.Zoom;

namespace Minoza.Model
{
    internal sealed class ModelAxis : IModelAxis, IDisposable
    {
        private readonly DiscreteAxis _zoomedAxis;
        private readonly ZoomPan _zoomPan;
        private readonly AxisType _axisType;
        private readonly IZoomAvailabilityRules _zoomAvailabilityRules;

        /// <summary>
        /// Source limits last used to set the factors; AdjustZoomPanFromLimits compares against
        /// them to detect that the limits changed.
        /// </summary>
        private double _lastUpdatedZoomPanStart;
        private double _lastUpdatedZoomPanEnd;

        public IReadOnlyDiscreteAxis Limits { get; }
        public IReadOnlyAxis ZoomedLimits => _zoomedAxis;
        public IZoomPan Zoom => _zoomPan;

        public ModelAxis(IReadOnlyDiscreteAxis sourceAxis, IZoomAvailabilityRules zoomAvailabilityRules, AxisType axisType)
        {
            Limits = sourceAxis;
            // Starts as an axis built from the source and is then resized on every change.
            _zoomedAxis = new DiscreteAxis(sourceAxis);

            _axisType = axisType;
            _zoomAvailabilityRules = zoomAvailabilityRules;
            _zoomPan = new ZoomPan(1d, 0.5, true);

            _lastUpdatedZoomPanStart = sourceAxis.Start;
            _lastUpdatedZoomPanEnd = sourceAxis.End;

            Subscribe();
        }

        public void Dispose()
        {
            UnSubscribe();
        }

        public void UpdateZoomPan(bool adjustFromPreviousLimits)
        {
            // A reset takes priority: once the zoom is reset, the limit-based adjustment is
            // skipped.
            var axisWasReset = TryResetZoomPan();
            if (adjustFromPreviousLimits && !axisWasReset)
                AdjustZoomPanFromLimits();

            // Runs last because the reset and the adjustment both check IsZoomable; the flag is
            // switched off only after any reset has happened.
            UpdateIsZoomable();
        }

        private void Subscribe()
        {
            Limits.Changed += OnSourceAxisOnChanged;
            _zoomPan.ZoomFactorChanged += OnZoomOrPanFactorOnValueChanged;
            _zoomPan.PanFactor.ValueChanged += OnZoomOrPanFactorOnValueChanged;
        }

        private void UnSubscribe()
        {
            Limits.Changed -= OnSourceAxisOnChanged;
            _zoomPan.ZoomFactorChanged -= OnZoomOrPanFactorOnValueChanged;
            _zoomPan.PanFactor.ValueChanged -= OnZoomOrPanFactorOnValueChanged;
        }

        private void OnSourceAxisOnChanged(object obj)
        {
            UpdateZoomedAxis();
        }

        /// <summary>
        /// There are two overloads because the zoom factor event and the pan factor event have
        /// different delegate signatures; both do the same recompute.
        /// </summary>
        private void OnZoomOrPanFactorOnValueChanged()
        {
            UpdateZoomedAxis();
        }

        private void OnZoomOrPanFactorOnValueChanged(object sender, EventArgs e)
        {
            UpdateZoomedAxis();
        }

        private void UpdateZoomedAxis()
        {
            CalculateZoomLimits(out var start, out var end);
            _zoomedAxis.ResizeEnd(start, end);
        }

        private void CalculateZoomLimits(out double start, out double end)
        {
            var sourceStart = Limits.Start;
            var sourceEnd = Limits.End;
            var zoomFactor = _zoomPan.ZoomFactor;
            var panFactor = _zoomPan.PanFactor.Value;

            ZoomPanUtils.CalculateZoomedLimitsFromLimitsAndFactors(sourceStart, sourceEnd, zoomFactor, panFactor, out start, out end);
        }

        private void UpdateIsZoomable()
        {
            var zoomAvailabilityRetrievedFromRules = IsAvailable();
            var zoomAvailabilityStoredInModel = _zoomPan.IsZoomable;
            if (zoomAvailabilityRetrievedFromRules != zoomAvailabilityStoredInModel)
                _zoomPan.SetZoomable(zoomAvailabilityRetrievedFromRules);
        }

        /// <returns>
        /// Returns true if it was reset.
        /// </returns>
        private bool TryResetZoomPan()
        {
            // Only a zoomable axis can be reset. Returns false here, and also when zoom is still
            // available.
            if (!_zoomPan.IsZoomable)
                return false;

            var zoomIsAvailable = IsAvailable();
            
            if(!zoomIsAvailable)
                _zoomPan.Reset();

            return !zoomIsAvailable;
        }

        private void AdjustZoomPanFromLimits()
        {
            if (!_zoomPan.IsZoomable)
                return;

            // A zero-width axis is skipped, and the remembered limits stay as they were.
            if (BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(Limits.Start, Limits.End))
                return;

            // At zoom factor 1 only the new limits are remembered, and the factors are left as
            // they are.
            if (BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(_zoomPan.ZoomFactor, 1d))
            {
                _lastUpdatedZoomPanStart = Limits.Start;
                _lastUpdatedZoomPanEnd = Limits.End;
                return;
            }
           
            // Limits that have not changed need no rescaling.
            if (BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(_lastUpdatedZoomPanStart, Limits.Start)
                && BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(_lastUpdatedZoomPanEnd, Limits.End))
            {
                return;
            }

            // Example: say the factors selected 20..40 on previous limits 0..100, and the limits
            // become 30..200. That window is clipped to 30..40, and new factors are derived for
            // 30..40 on 30..200.
            ZoomPanUtils.CalculateZoomedLimitsFromLimitsAndFactors(_lastUpdatedZoomPanStart, _lastUpdatedZoomPanEnd, _zoomPan.ZoomFactor, _zoomPan.PanFactor.Value, out var newStart, out var newEnd);
            var clippedStart = BaseUtil.Net.Math.Clipping.Clip(newStart, Limits.Start, Limits.End);
            var clippedEnd = BaseUtil.Net.Math.Clipping.Clip(newEnd, Limits.Start, Limits.End);
            
            var newZoomFactor = ZoomPanUtils.CalculateZoomFactor(Limits.Start, Limits.End, clippedStart, clippedEnd);
            var newPanFactor = ZoomPanUtils.CalculatePanFactor(Limits.Start, Limits.End, clippedStart, clippedEnd);
            _zoomPan.SetZoomAndPanFactors(newZoomFactor, newPanFactor);
            // Stored so that later calls compare against the limits the current factors refer to.
            _lastUpdatedZoomPanStart = Limits.Start;
            _lastUpdatedZoomPanEnd = Limits.End;
        }

        private bool IsAvailable()
        {
            return _zoomAvailabilityRules.IsAvailable(_axisType);
        }
    }
}
