/*
 * Shades the strips of a total-focusing-method computation zone that lie outside a box gate's
 * index range, as full-height rectangles in zone ratios. BindToConfiguration stores the gate and
 * zone, hooks the gate's Changed event and builds the polygons. Every later gate change rebuilds
 * them from scratch and raises Changed. Dispose and UnbindFromConfiguration only detach that
 * handler.
 */
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Presentation;
using Minoza.BusinessCore.FullMatrixCapture;
using Minoza.Model.Display.Colors;
using Minoza.Model.Layout.Utils;
using Minoza.Model.UltrasoundTechnology.Gate;
using System;
using System.Collections.Generic;

namespace Minoza.Model.Layout.Controls
{
    /// <summary>
    /// A geometry overlay that shades the parts of the computation zone outside the box gate's index range.
    /// </summary>
    internal sealed class TfmEnvelopeOverlays : IGeometryOverlays
    {
        public event Action Changed;

        public Color FillColor => UltrasoundColors.Gray;

        public Color OutlineColor => UltrasoundColors.Gray;

        public bool IsFilled => true;

        public IReadOnlyList<TwoDimensionalPolygon> Polygons => _polygons;

        public void BindToConfiguration(IBoxGate boxGate, ITotalFocusingMethodComputationZone zone)
        {
            // Detaching from the previously bound gate first means a rebind never leaves a stale
            // gate driving this overlay and never adds the handler twice.
            UnsubscribeFromGateEvents();

            _boxGate = boxGate;
            _zone = zone;

            SubscribeToGateEvents();
            UpdatePolygons();
        }

        public void Dispose()
        {
            UnsubscribeFromGateEvents();
        }

        public void UnbindFromConfiguration()
        {
            // Only the gate handler is removed, and the current polygons and references stay, so
            // listeners keep seeing the last shading until the next bind.
            UnsubscribeFromGateEvents();
        }

        private void UnsubscribeFromGateEvents()
        {
            if (_boxGate != null)
            {
                _boxGate.Changed -= OnBoxGateChanged;
            }
        }

        private void SubscribeToGateEvents()
        {
            if (_boxGate != null)
            {
                _boxGate.Changed += OnBoxGateChanged;
            }
        }

        private void OnBoxGateChanged()
        {
            UpdatePolygons();
        }

        private void UpdatePolygons()
        {
            // The list is cleared before the null check, so an unbound gate or zone yields no
            // shading. Changed is raised in every case, even when the list stays empty.
            _polygons.Clear();

            if (_boxGate != null && _zone != null)
            {
                // Example: a zone index range of 0 to 100 with a gate of 20 to 70 gives two
                // strips, 0 to 20 and 70 to 100, while a gate covering the whole zone gives none.
                if (_boxGate.IndexStart > _zone.IndexOffsetMinimum.Value)
                {
                    AddPolygon(_zone.IndexOffsetMinimum.Value, _boxGate.IndexStart);
                }

                if (_boxGate.IndexEnd < _zone.IndexOffsetMaximum.Value)
                {
                    AddPolygon(_boxGate.IndexEnd, _zone.IndexOffsetMaximum.Value);
                }
            }

            RaiseChanged();
        }

        private void AddPolygon(double left, double right)
        {
            var polygon = new TwoDimensionalPolygon();
            // Both ends are mapped through TfmZoneGeometryUtils with the same zone span, and the
            // strip covers the full height from ratio 1 down to 0 as four corners in loop order.
            double horizontalRange = _zone.IndexOffsetMaximum.Value - _zone.IndexOffsetMinimum.Value;
            double leftRatio = TfmZoneGeometryUtils.GetIndexPositionRatio(_zone, left, horizontalRange);
            double rightRatio = TfmZoneGeometryUtils.GetIndexPositionRatio(_zone, right, horizontalRange);
            polygon.AddPoint(leftRatio, 1);
            polygon.AddPoint(rightRatio, 1);
            polygon.AddPoint(rightRatio, 0);
            polygon.AddPoint(leftRatio, 0);
            _polygons.Add(polygon);
        }

        private void RaiseChanged()
        {
            Changed?.Invoke();
        }

        private readonly List<TwoDimensionalPolygon> _polygons = new List<TwoDimensionalPolygon>();
        private IBoxGate _boxGate;
        private ITotalFocusingMethodComputationZone _zone;
    }
}
