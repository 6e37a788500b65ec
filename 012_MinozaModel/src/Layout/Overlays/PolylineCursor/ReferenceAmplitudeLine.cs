/*
 * Draws a solid red horizontal polyline whose height is the reference amplitude as a fraction,
 * from x 0 out to the last sizing-curve point relative to the zone's depth span. Binding stores
 * the amplitude, sizing curve and zone, subscribes to amplitude and curve changes, and computes
 * the points. UpdateSizingCurve swaps only the curve subscription. Every recomputation goes
 * through UpdatePoints, which raises Changed.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Minoza.BusinessCore.FullMatrixCapture;
using Minoza.Model.Display.Colors;
using Minoza.Model.Layout.Controls;
using Minoza.Model.UltrasoundTechnology.Sizing;
using BaseUtil.Net.Value.Presentation;
using BaseUtil.Net.Value;

namespace Minoza.Model.Layout.Overlays.PolylineCursor
{
    public sealed class ReferenceAmplitudeLine : PolylineCursorBase, IPolylineCursor
    {
        /// <summary>
        /// A single segment wrapping _points, so each rebuild shows up through Segments in place.
        /// </summary>
        private readonly List<IReadOnlyList<TwoDimensionalPoint>> _segments;
        private readonly List<TwoDimensionalPoint> _points = new List<TwoDimensionalPoint>();

        private IObservableValue<double> _referenceAmplitude;
        private IReadOnlySizingCurve _sizingCurve;
        private ITotalFocusingMethodComputationZone _zone;

        public event Action Changed;

        public ReferenceAmplitudeLine()
        {
            _segments = new List<IReadOnlyList<TwoDimensionalPoint>>() { _points };
        }

        public Color Color => UltrasoundColors.Red;
        public Color ContrastColor => UltrasoundColors.Red;
        public int DashSize => 0;
        public LineStyle DashStyle => LineStyle.Solid;
        public int Thickness => 1;
        public bool IsBlinking => false;
        public string Label => null;
        public int FontSize => 0;
        public IReadOnlyList<IReadOnlyList<TwoDimensionalPoint>> Segments => _segments;

        /// <summary>
        /// Dispose only detaches the event handlers; the stored references stay in place.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed", MessageId = "_observers", Justification = "Use of FinalizeEventListenerInBeforeDisposed pattern")]
        public void Dispose()
        {
            UnsubscribeFromEvents();
        }

        public void BindToConfiguration(IObservableValue<double> referenceAmplitude, IReadOnlySizingCurve sizingCurve, ITotalFocusingMethodComputationZone zone)
        {
            // Handlers on the previous amplitude and curve are removed before they are replaced,
            // so old sources stop triggering updates.
            UnsubscribeFromEvents();
            _referenceAmplitude = referenceAmplitude;
            _sizingCurve = sizingCurve;
            _zone = zone;
            SubscribeToEvents();
            UpdatePoints();
        }

        public void UnbindFromConfiguration()
        {
            UnsubscribeFromEvents();
            _referenceAmplitude = null;
            _sizingCurve = null;
            _zone = null;
        }

        public void UpdateSizingCurve(IReadOnlySizingCurve sizingCurve)
        {
            // Interfaces have no overloaded ==, so this is a reference check: passing the same
            // curve instance does nothing, and no Changed is raised.
            if (_sizingCurve == sizingCurve)
            {
                return;
            }

            InternalUpdateSizingCurve(sizingCurve);
        }

        private void InternalUpdateSizingCurve(IReadOnlySizingCurve sizingCurve)
        {
            // Only the curve subscription is swapped here; the reference amplitude handler stays
            // attached.
            UnsubscribeFromSizingCurveEvents();
            _sizingCurve = sizingCurve;
            SubscribeToSizingCurveEvents();
            UpdatePoints();
        }

        private void UnsubscribeFromSizingCurveEvents()
        {
            if (_sizingCurve != null)
            {
                _sizingCurve.Changed -= OnSizingCurveChanged;
            }
        }

        private void SubscribeToSizingCurveEvents()
        {
            if (_sizingCurve != null)
            {
                _sizingCurve.Changed += OnSizingCurveChanged;
            }
        }

        private void UnsubscribeFromEvents()
        {
            UnsubscribeFromSizingCurveEvents();
            if (_referenceAmplitude != null)
            {
                _referenceAmplitude.ValueChanged -= OnReferenceAmplitudeChanged;
            }
        }

        private void SubscribeToEvents()
        {
            SubscribeToSizingCurveEvents();
            if (_referenceAmplitude != null)
            {
                _referenceAmplitude.ValueChanged += OnReferenceAmplitudeChanged;
            }
        }

        private void OnReferenceAmplitudeChanged(object sender, EventArgs e)
        {
            UpdatePoints();
        }

        private void OnSizingCurveChanged()
        {
            UpdatePoints();
        }

        private void UpdatePoints()
        {
            _points.Clear();
            // Points are drawn only with a bound amplitude, zone and sizing curve that is not the
            // default curve and has at least one point; otherwise the line is empty.
            if (_referenceAmplitude != null && _sizingCurve != null && !_sizingCurve.IsDefaultCurve() && _sizingCurve.Points.Count > 0 && _zone != null)
            {
                const double lowerLimit = 0;
                // A percentage becomes a vertical ratio. Example: 80 gives 0.8.
                double referenceAmplitude = _referenceAmplitude.Value / 100;
                IReadOnlySizingPoint lastSizingPoint = _sizingCurve.Points[_sizingCurve.Points.Count - 1];
                double maxSizingCurveDepth = _zone.DepthOffsetMaximum.Value - _zone.DepthOffsetMinimum.Value;
                // Example: depth offsets from 5 to 45 give a span of 40, and a last sizing
                // position of 30 gives an x of 0.75.
                double xPosition = lastSizingPoint.Position / maxSizingCurveDepth;

                _points.Add(new TwoDimensionalPoint(lowerLimit, referenceAmplitude));
                _points.Add(new TwoDimensionalPoint(xPosition, referenceAmplitude));
            }

            // Changed is raised even when the line was only cleared, so viewers also refresh when
            // it disappears.
            RaiseChangedEvent();
        }

        private void RaiseChangedEvent()
        {
            Changed?.Invoke();
        }
    }
}
