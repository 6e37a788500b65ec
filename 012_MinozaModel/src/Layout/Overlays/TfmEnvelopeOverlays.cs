/*
 * Builds grey filled rectangles that mask the parts of a TFM computation zone lying outside a box
 * gate's index span. BindToConfiguration moves the Changed subscription to the new gate and
 * rebuilds, and every later gate change rebuilds again. Each rebuild replaces the polygon list and
 * raises Changed, even when the list ends up empty, so listeners can drop stale shapes.
 */
using BaseUtil.Net.Value.Presentation;
using Minoza.BusinessCore.FullMatrixCapture;
using Minoza.Model.Display.Colors;
using Minoza.Model.Layout.Controls;
using Minoza.Model.UltrasoundTechnology.Gate;

using System;
using System.Collections.Generic;
using Minoza.Model.Layout.Utils;

namespace Minoza.Model.Layout.Overlays
{
    internal sealed class TfmEnvelopeOverlays : IGeometryOverlays
    {
        private readonly List<TwoDimensionalPolygon> _polygons = new List<TwoDimensionalPolygon>();

        private IBoxGate _boxGate;
        private ITotalFocusingMethodComputationZone _zone;

        public event Action Changed;

        public Color FillColor => UltrasoundColors.Gray; 

        public Color OutlineColor => UltrasoundColors.Gray;

        public bool IsFilled => true;

        public IReadOnlyList<TwoDimensionalPolygon> Polygons => _polygons;

        public void BindToConfiguration(IBoxGate boxGate, ITotalFocusingMethodComputationZone zone)
        {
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

        /// <summary>
        /// Only the gate subscription is dropped here; the last polygons and both references stay
        /// until the next bind.
        /// </summary>
        public void UnbindFromConfiguration()
        {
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
            _polygons.Clear();

            if (_boxGate != null && _zone != null)
            {
                // Example in index units: a zone from 0 to 100 with a gate from 20 to 70 gives
                // masks [0,20] and [70,100]. A gate that reaches a zone edge leaves that side
                // unmasked.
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
            
            // The zone's index span is passed to the helper, which turns each index position into
            // a horizontal ratio.
            double range = _zone.IndexOffsetMaximum.Value - _zone.IndexOffsetMinimum.Value;
            double leftRatio = TfmZoneGeometryUtils.GetIndexPositionRatio(_zone, left, range);
            double rightRatio = TfmZoneGeometryUtils.GetIndexPositionRatio(_zone, right, range);

            // The vertical ratio runs from 1 down to 0, so each mask spans the full zone height.
            // The four corners are listed in order around the rectangle.
            polygon.AddLinePoint(new TwoDimensionalPoint(leftRatio, 1));
            polygon.AddLinePoint(new TwoDimensionalPoint(rightRatio, 1));
            polygon.AddLinePoint(new TwoDimensionalPoint(rightRatio, 0));
            polygon.AddLinePoint(new TwoDimensionalPoint(leftRatio, 0));

            _polygons.Add(polygon);
        }

        private void RaiseChanged()
        {
            Changed?.Invoke();
        }
    }
}
