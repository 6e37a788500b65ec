/*
 * Produces translucent filled polygons for the uncalibrated rectangles reported by a
 * business-layer area, drawn over a TFM computation zone only while the application is in
 * calibration state. BindToConfiguration first unbinds, then stores the state, TCG calibrated
 * flag, specimen, business area and zone, subscribes to the change events of the area and the
 * flag, and rebuilds. Each rebuild clears the list, fills it again when the mask applies, and
 * raises Changed. The state is stored rather than observed, so a new state takes effect only on
 * the next bind.
 */
using Minoza.BusinessCore.FullMatrixCapture;
using Minoza.BusinessCore.Specimen;
using Minoza.Model.Display.Colors;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Presentation;
using Minoza.Model.UltrasoundTechnology.Calibration;

using System;
using System.Collections.Generic;
using Minoza.Model.Geometry;
using Minoza.Model.Layout.Utils;
using Minoza.Model.Layout.Controls;

namespace Minoza.Model.Layout.Overlays
{
    public sealed class UncalibratedArea : IGeometryOverlays
    {
        private readonly List<TwoDimensionalPolygon> _polygons = new List<TwoDimensionalPolygon>();

        /// <summary>
        /// Captured at bind time; ShouldDisplayMask compares only this value.
        /// </summary>
        private State _state;
        /// <summary>
        /// Its value is never read here; a change to it only triggers a rebuild.
        /// </summary>
        private IObservableValue<bool> _tcgCalibrated;
        private ISpecimen _specimen;
        private IUncalibratedArea _businessUncalibratedArea;
        private ITotalFocusingMethodComputationZone _zone;

        public event Action Changed;

        public Color FillColor { get; } = new Color(64, 192, 192, 192);
        public Color OutlineColor { get; } = new Color(0, 0, 0, 0);
        public bool IsFilled => true;

        public IReadOnlyList<TwoDimensionalPolygon> Polygons => _polygons;

        public void BindToConfiguration(State state, IObservableValue<bool> tcgCalibrated, ISpecimen specimen, IUncalibratedArea businessUncalibratedArea, ITotalFocusingMethodComputationZone zone)
        {
            // Unbinding first detaches the previous area and flag before the fields are
            // overwritten, so the old sources stop calling this instance.
            UnbindFromConfiguration();

            _state = state;
            _tcgCalibrated = tcgCalibrated;
            _specimen = specimen;
            _businessUncalibratedArea = businessUncalibratedArea;
            _zone = zone;

            SubscribeToBusinessEvents();
            UpdatePolygons();
        }

        public void Dispose()
        {
            // Dispose only detaches the handlers; the polygon list is left as it is.
            UnsubscribeFromBusinessEvents();
        }

        public void UnbindFromConfiguration()
        {
            UnsubscribeFromBusinessEvents();
            // Clearing here does not raise Changed; listeners learn of the change at the next
            // rebuild.
            _polygons.Clear();
        }

        private void SubscribeToBusinessEvents()
        {
            if (_businessUncalibratedArea != null)
            {
                _businessUncalibratedArea.Changed += OnBusinessAreaChanged;
            }

            if(_tcgCalibrated != null)
            {
                _tcgCalibrated.ValueChanged += OnTcgCalibratedChanged;
            }
        }

        private void UnsubscribeFromBusinessEvents()
        {
            if (_businessUncalibratedArea != null)
            {
                _businessUncalibratedArea.Changed -= OnBusinessAreaChanged;
            }

            if (_tcgCalibrated != null)
            {
                _tcgCalibrated.ValueChanged -= OnTcgCalibratedChanged;
            }
        }

        private void OnBusinessAreaChanged()
        {
            UpdatePolygons();
        }

        private void OnTcgCalibratedChanged(object sender, EventArgs eventArgs)
        {
            UpdatePolygons();
        }

        private void UpdatePolygons()
        {
            _polygons.Clear();

            // In calibration state the zone, specimen and area must all be bound, because they are
            // dereferenced below without null checks.
            if (ShouldDisplayMask())
            {
                // Both spans are computed once per rebuild and shared by every plate rectangle;
                // axial rectangles use the zone's volumetric bounds instead.
                double horizontalRange = _zone.IndexOffsetMaximum.Value - _zone.IndexOffsetMinimum.Value;
                double verticalRange = _zone.DepthOffsetMaximum.Value - _zone.DepthOffsetMinimum.Value;

                foreach (var rectangle in _businessUncalibratedArea.Rectangles)
                {
                    // The specimen decides the geometry of each rectangle: axial specimens get
                    // segments built by the helper, and all others get straight rectangles in
                    // ratio space.
                    if (_specimen.IsAxial())
                    {
                        CreateAxialRectangle(rectangle);
                    }
                    else
                    {
                        CreatePlateRectangle(rectangle, horizontalRange, verticalRange);
                    }
                }
            }

            // Changed is raised even when nothing was added, so an emptied area or a
            // non-calibration state clears the drawing.
            RaiseChanged();
        }

        private void CreateAxialRectangle(IReadonlyRectangle rectangle)
        {
            var polygon = new TwoDimensionalPolygon();

            // Both segment calls append to the same polygon. The first passes Left then Right at
            // Bottom, and the second passes the edges reversed, Right then Left, at Top, which
            // yields one polygon per rectangle.
            TfmZoneGeometryUtils.CreateAxialDepthSegment(rectangle.Left,
                                                         rectangle.Right,
                                                         rectangle.Bottom,
                                                         _specimen,
                                                         _zone,
                                                         _zone.VolumetricIndexOffsetMinimum.Value,
                                                         _zone.VolumetricIndexOffsetMaximum.Value,
                                                         _zone.VolumetricDepthOffsetMinimum.Value,
                                                         _zone.VolumetricDepthOffsetMaximum.Value,
                                                         polygon);

            TfmZoneGeometryUtils.CreateAxialDepthSegment(rectangle.Right,
                                                         rectangle.Left,
                                                         rectangle.Top,
                                                         _specimen,
                                                         _zone,
                                                         _zone.VolumetricIndexOffsetMinimum.Value,
                                                         _zone.VolumetricIndexOffsetMaximum.Value,
                                                         _zone.VolumetricDepthOffsetMinimum.Value,
                                                         _zone.VolumetricDepthOffsetMaximum.Value,
                                                         polygon);

            _polygons.Add(polygon);
        }

        private void CreatePlateRectangle(IReadonlyRectangle rectangle, double horizontalRange, double verticalRange)
        {
            double leftRatio = TfmZoneGeometryUtils.GetIndexPositionRatio(_zone, rectangle.Left, horizontalRange);
            double rightRatio = TfmZoneGeometryUtils.GetIndexPositionRatio(_zone, rectangle.Right, horizontalRange);
            double topRatio = TfmZoneGeometryUtils.GetDepthPositionRatio(_zone, rectangle.Top, verticalRange);
            double bottomRatio = TfmZoneGeometryUtils.GetDepthPositionRatio(_zone, rectangle.Bottom, verticalRange);

            var polygon = new TwoDimensionalPolygon();
            // Corners go top-left, top-right, bottom-right, bottom-left, forming one loop in zone
            // ratio coordinates.
            polygon.AddLinePoint(new TwoDimensionalPoint(leftRatio, topRatio));
            polygon.AddLinePoint(new TwoDimensionalPoint(rightRatio, topRatio));
            polygon.AddLinePoint(new TwoDimensionalPoint(rightRatio, bottomRatio));
            polygon.AddLinePoint(new TwoDimensionalPoint(leftRatio, bottomRatio));
            _polygons.Add(polygon);
        }

        private bool ShouldDisplayMask()
        {
            // Only the stored state matters here; whether TCG is calibrated does not change the
            // result.
            return _state == State.Calibration;
        }

        private void RaiseChanged()
        {
            Changed?.Invoke();
        }
    }
}
