/*
 * Builds a red polyline with visible points from a sizing curve, placed against a computation
 * zone's depth offset span. Binding stores the zone and then installs the sizing curve, which
 * subscribes to its Changed event and computes the points. Each recompute clears the list, refills
 * it and raises Changed. UpdateSizingCurve swaps only the curve and ignores the instance already
 * bound. Unbinding detaches and drops both references but leaves the last points in place.
 */
using System;
using System.Collections.Generic;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Presentation;
using Minoza.BusinessCore.FullMatrixCapture;
using Minoza.Model.Display.Colors;
using Minoza.Model.Layout.Controls;
using Minoza.Model.UltrasoundTechnology.Sizing;

namespace Minoza.Model.Layout.Overlays.UpdatablePolyline
{
    public sealed class TfmTcgCurve : IUpdatablePolyline
    {
        public event Action Changed;

        public Boolean HollowAppearance => true;
        public Boolean DisplayPoints => true;
        public Int32 Thickness => 1;
        public Color Color => UltrasoundColors.Red;
        public Color PointColor => UltrasoundColors.Red;
        public Color ActivePointColor => UltrasoundColors.White;
        public Int32 PointSize => 5;
        public Int32 ActivePointSize => 5;
        public Int32 ActivePointIndex => -1;
        public IReadOnlyList<TwoDimensionalPoint> Points => _points;

        public void Dispose()
        {
            UnsubscribeFromEvents();
        }

        /// <summary>
        /// The zone must be set before the curve is installed, because the recompute reads the
        /// zone's depth offsets.
        /// </summary>
        public void BindToConfiguration(IReadOnlySizingCurve sizingCurve, ITotalFocusingMethodComputationZone zone)
        {
            _zone = zone;

            InternalUpdateSizingCurve(sizingCurve);
        }

        public void UnbindFromConfiguration()
        {
            UnsubscribeFromEvents();

            _sizingCurve = null;
            _zone = null;
        }

        /// <summary>
        /// Passing the instance already bound does nothing, since its own Changed events already
        /// keep the points current.
        /// </summary>
        public void UpdateSizingCurve(IReadOnlySizingCurve sizingCurve)
        {
            if (ReferenceEquals(_sizingCurve, sizingCurve))
            {
                return;
            }

            InternalUpdateSizingCurve(sizingCurve);
        }

        /// <summary>
        /// Unsubscribes from the old curve before replacing it, so only the current curve can
        /// trigger a recompute.
        /// </summary>
        private void InternalUpdateSizingCurve(IReadOnlySizingCurve sizingCurve)
        {
            UnsubscribeFromSizingCurveEvents();

            _sizingCurve = sizingCurve;

            SubscribeToSizingCurveEvents();

            UpdateDisplayCurve();
        }

        private void UpdateDisplayCurve()
        {
	        _points.Clear();

			// A null or default curve leaves the list empty, but Changed is still raised.
			if (null != _sizingCurve && !_sizingCurve.IsDefaultCurve())
			{
                Double startInMicroseconds = _zone.DepthOffsetMinimum.Value;
                Double rangeInMicroseconds = _zone.DepthOffsetMaximum.Value - startInMicroseconds;

				foreach (IReadOnlySizingPoint sizingPoint in _sizingCurve.Points)
				{
                    // u is the position divided by the span between the zone's minimum and maximum
                    // depth offset, without subtracting the minimum; for a minimum of 5 and a
                    // maximum of 25, a position of 10 gives 0.5. v maps a value of 80 to 0.8.
                    Double u = (sizingPoint.Position / rangeInMicroseconds);
                    Double v = (sizingPoint.Value / 100);

					_points.Add(new TwoDimensionalPoint(u, v));
				}

                if (_points.Count > 0)
                {
                    TwoDimensionalPoint lastPoint = _points[_points.Count - 1];
                    // Adds one closing point at u = 2.0 with the last point's height, so the curve
                    // continues flat past the last sizing point.
                    _points.Add(new TwoDimensionalPoint(2.0, lastPoint.Y));
                }
			}

			RaiseChangedEvent();
		}

        private void UnsubscribeFromSizingCurveEvents()
        {
            if (null != _sizingCurve)
            {
                _sizingCurve.Changed -= OnSizingCurveChanged;
            }
        }

        private void SubscribeToSizingCurveEvents()
        {
            if (null != _sizingCurve)
            {
	            _sizingCurve.Changed += OnSizingCurveChanged;
            }
        }

        private void UnsubscribeFromEvents()
        {
            UnsubscribeFromSizingCurveEvents();
        }

        private void OnSizingCurveChanged()
        {
            UpdateDisplayCurve();
        }

        private void RaiseChangedEvent()
        {
            Changed?.Invoke();
        }

        private IReadOnlySizingCurve _sizingCurve;
        private ITotalFocusingMethodComputationZone _zone;

        private readonly List<TwoDimensionalPoint> _points = new List<TwoDimensionalPoint>();
    }
}
