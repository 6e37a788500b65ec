/*
 * Builds the shaded mask over the uncalibrated rectangles of the computation zone, shown only
 * while the bound state is Calibration. BindToConfiguration replaces any earlier binding, then
 * hooks the business area's Changed event and the TCG-calibrated value's ValueChanged event.
 * Either event triggers a full rebuild followed by Changed. Each rectangle from the business area
 * becomes one polygon, traced through depth segments for axial specimens or as four ratio corners
 * otherwise.
 */
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Presentation;
using Minoza.BusinessCore.FullMatrixCapture;
using Minoza.BusinessCore.Specimen;
using Minoza.Model.Layout.Utils;
using Minoza.Model.UltrasoundTechnology.Calibration;
using System;
using System.Collections.Generic;

namespace Minoza.Model.Layout.Controls
{
    public sealed class UncalibratedArea : IGeometryOverlays
    {
        public event Action Changed;

        public Color FillColor { get; } = new Color(0x40, 0xC0, 0xC0, 0xC0);

        public Color OutlineColor { get; } = new Color(0x00, 0x00, 0x00, 0x00);

        public bool IsFilled => true;

        public IReadOnlyList<TwoDimensionalPolygon> Polygons => _polygons;

        public void BindToConfiguration(State state, IObservableValue<bool> tcgCalibrated, ISpecimen specimen, IUncalibratedArea businessUncalibratedArea, ITotalFocusingMethodComputationZone zone)
        {
            // Unbinding first removes the handlers from the old area and observable and empties
            // the polygons before the new references are stored.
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
            UnsubscribeFromBusinessEvents();
        }

        public void UnbindFromConfiguration()
        {
            UnsubscribeFromBusinessEvents();
            // The polygons are emptied without raising Changed, and the references stay so a later
            // Dispose can still detach the handlers.
            _polygons.Clear();
        }

        private void SubscribeToBusinessEvents()
        {
            if (_businessUncalibratedArea != null)
            {
                _businessUncalibratedArea.Changed += OnBusinessAreaChanged;
            }

            if (_tcgCalibrated != null)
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
            // The calibrated value itself is never read here; its change only prompts a rebuild
            // from the current rectangles.
            UpdatePolygons();
        }

        private void UpdatePolygons()
        {
            _polygons.Clear();

            // When the mask shows, _zone, _businessUncalibratedArea and _specimen must all be
            // bound, since they are dereferenced without checks. Otherwise the list stays empty
            // but Changed still fires.
            if (ShouldDisplayMask())
            {
                // These spans are computed once per rebuild and are used only by the non-axial
                // path.
                double indexRange = _zone.IndexOffsetMaximum.Value - _zone.IndexOffsetMinimum.Value;
                double depthRange = _zone.DepthOffsetMaximum.Value - _zone.DepthOffsetMinimum.Value;

                foreach (var rectangle in _businessUncalibratedArea.Rectangles)
                {
                    if (_specimen.IsAxial())
                    {
                        CreateAxialRectangle(rectangle);
                    }
                    else
                    {
                        CreatePlateRectangle(rectangle, indexRange, depthRange);
                    }
                }
            }

            RaiseChanged();
        }

        private void CreateAxialRectangle(Geometry.IReadonlyRectangle rectangle)
        {
            // In axial we have to flip a point for each axial segment, for some reason they are defined left to right.
            var axialPolygon = new TwoDimensionalPolygon();
            TfmZoneGeometryUtils.CreateAxialDepthSegment(rectangle.Left, rectangle.Right, rectangle.Bottom, _specimen, _zone, axialPolygon);
            // The second segment runs Right to Left along Top after the first ran Left to Right
            // along Bottom. As a result, the points appended to the single polygon go out along
            // one edge and come back along the other.
            TfmZoneGeometryUtils.CreateAxialDepthSegment(rectangle.Right, rectangle.Left, rectangle.Top, _specimen, _zone, axialPolygon);
            _polygons.Add(axialPolygon);
        }

        private void CreatePlateRectangle(Geometry.IReadonlyRectangle rectangle, double horizontalRange, double verticalRange)
        {
            // Just calculate the standard ratio based on zone and geometry, the zone is just rotated the polygon is also rotated in the probe geometry.
            double left = TfmZoneGeometryUtils.GetIndexPositionRatio(_zone, rectangle.Left, horizontalRange);
            double right = TfmZoneGeometryUtils.GetIndexPositionRatio(_zone, rectangle.Right, horizontalRange);
            double top = TfmZoneGeometryUtils.GetDepthPositionRatio(_zone, rectangle.Top, verticalRange);
            double bottom = TfmZoneGeometryUtils.GetDepthPositionRatio(_zone, rectangle.Bottom, verticalRange);

            var polygon = new TwoDimensionalPolygon();
            // The corners go top-left, top-right, bottom-right, bottom-left, giving one consistent
            // winding around the rectangle.
            polygon.AddPoint(left, top);
            polygon.AddPoint(right, top);
            polygon.AddPoint(right, bottom);
            polygon.AddPoint(left, bottom);
            _polygons.Add(polygon);
        }

        private bool ShouldDisplayMask()
        {
            // _state is a value captured at bind time, so entering or leaving Calibration shows or
            // hides the mask only after BindToConfiguration is called again.
            return _state == State.Calibration;
        }

        private void RaiseChanged()
        {
            Changed?.Invoke();
        }

        private readonly List<TwoDimensionalPolygon> _polygons = new List<TwoDimensionalPolygon>();
        private State _state;
        private IObservableValue<bool> _tcgCalibrated;
        private ISpecimen _specimen;
        private IUncalibratedArea _businessUncalibratedArea;
        private ITotalFocusingMethodComputationZone _zone;
    }
}
