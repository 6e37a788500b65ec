/*
 * Produces filled dark gray regions over an S-scan that cover the contexts lying outside the range
 * selected in a merged B-scan window. When the indicator is visible, UpdatePolygons builds one
 * region from context 0 to the first selected context and one from the last selected context to
 * the final context. Each region is built from the first segment of its two bounding contexts and
 * closed with an elliptical arc. The start and end ids are re-read whenever the formation, the
 * range or the window's enabled state changes, and each rebuild raises Changed.
 * BindToConfiguration stores the axes and providers and draws once before subscribing.
 */
using Minoza.Model.Display.Colors;
using Minoza.Model.Layout.Axes;
using Minoza.Model.Layout.Controls;
using Minoza.Model.UltrasoundTechnology;
using Minoza.Model.UltrasoundTechnology.Calibration;
using BaseUtil.Net.Value.Presentation;
using System;
using System.Collections.Generic;
using System.Windows;
using Point = Minoza.Model.Layout.TwoDimensionalPoint;

namespace Minoza.Model.Layout.Overlays
{
    internal sealed class SScanOverlays : IGeometryOverlays
    {
        #region Fields

        private readonly List<TwoDimensionalPolygon> _polygons = new List<TwoDimensionalPolygon>();
        /// <summary>
        /// Zero-based ids of the first and last selected contexts, checked against the context
        /// count before any drawing.
        /// </summary>
        private int _startId;
        private int _endId;
        private IBeamFormationPositioningProvider _beamFormationPositioning;
        private IAxis _xAxis;
        private IAxis _yAxis;
        private Func<int> _contextCountGetter;
        private IContextRange _contextRange;
        /// <summary>
        /// Mirrors the merged window's indicator state; while it is false the overlay has no
        /// polygons.
        /// </summary>
        private bool _isMergedBScanIndicatorVisible;

        #endregion Fields

        #region IGeometryOverlays Members

        public event Action Changed;

        public Color FillColor                              
        {
            get { return UltrasoundColors.DarkGray; }
        }
        public Color OutlineColor
        {
            get { return UltrasoundColors.Transparent; }
        }

        public bool IsFilled                            
        {
            get { return true; }
        }

        public IReadOnlyList<TwoDimensionalPolygon> Polygons
        {
            get { return _polygons; }
        }

        /// <summary>
        /// contextRange is dereferenced straight away, so it must be non-null here. The first
        /// polygons are drawn before any handler is attached.
        /// </summary>
        public void BindToConfiguration(IAxis xAxis, IAxis yAxis, IContextRange contextRange, 
                                        IBeamFormationPositioningProvider beamFormationPositioningProvider,
                                        Func<int> contextCountGetter)
        {
            UnsubscribeToEvents();

            _xAxis = xAxis;
            _yAxis = yAxis;
            _contextCountGetter = contextCountGetter;
            _beamFormationPositioning = beamFormationPositioningProvider;
            _contextRange = contextRange;
            _isMergedBScanIndicatorVisible = _contextRange.IsIndicatorVisible;
            _startId = _contextRange.FirstContextId;
            _endId = _contextRange.LastContextId;

            UpdatePolygons();

            SubscribeToEvents();
        }

        private void OnFormationChanged(object sender, EventArgs e)
        {
            // Re-reads both ids from the context range, when one is bound, before redrawing.
            if (_contextRange != null)
            {
                _startId = _contextRange.FirstContextId;
                _endId = _contextRange.LastContextId;
            }
            UpdatePolygons();
        }

        /// <summary>
        /// Only detaches handlers; the stored axes, ids and polygons stay as they are.
        /// </summary>
        public void UnbindToConfiguration()
        {
            UnsubscribeToEvents();
        }

        #endregion IGeometryOverlays Members

        #region Event Handlers

        private void SubscribeToEvents()
        {
            _beamFormationPositioning.FormationChanged += OnFormationChanged;

            if (_contextRange == null) return;
            _contextRange.ContextRangeChanged += OnContextRangeChanged;
            var mergeWindow = _contextRange as IMergedBScanWindow;
            if (mergeWindow != null)
            {
                mergeWindow.IsEnabledChanged += OnIsEnabledChanged;
            }
        }

        private void UnsubscribeToEvents()
        {
            if (_beamFormationPositioning != null)
            {
                _beamFormationPositioning.FormationChanged -= OnFormationChanged;
            }

            if (_contextRange == null) return;
            _contextRange.ContextRangeChanged -= OnContextRangeChanged;
            var mergeWindow = _contextRange as IMergedBScanWindow;
            if (mergeWindow != null)
            {
                mergeWindow.IsEnabledChanged -= OnIsEnabledChanged;
            }
        }

        private void OnIsEnabledChanged(bool isIndicatorVisible)
        {
            _isMergedBScanIndicatorVisible = isIndicatorVisible;
            _startId = _contextRange.FirstContextId;
            _endId = _contextRange.LastContextId;
            UpdatePolygons();
        }

        private void OnContextRangeChanged((int firstId, int lastId) contextRange)
        {
            // Takes the ids from the event tuple rather than re-reading the context range.
            _startId = contextRange.firstId;
            _endId = contextRange.lastId;
            UpdatePolygons();
        }

        #endregion Event Handlers

        #region Private Methods

        private void UpdatePolygons()
        {
            var count = _contextCountGetter();

            // If either id is not below the context count, the method returns before clearing. The
            // previous polygons then stay and Changed is not raised.
            if (_endId >= count)
            {
                return;
            }

            if (_startId >= count)
            {
                return;
            }

            _polygons.Clear();

            // With the indicator hidden the list stays empty, and Changed still tells listeners to
            // drop the shading.
            if (_isMergedBScanIndicatorVisible)
            {
                // The left region exists only when the selection does not start at context 0, and
                // the right region only when it does not end at the last context. For example,
                // count 10 with ids 3 and 9 gives only the region between contexts 0 and 3.
                if (_startId != 0)
                {
                    AddPolygon(_beamFormationPositioning.GetContextPositions(_startId), _beamFormationPositioning.GetContextPositions(0));
                }

                if (_endId != count - 1)
                {
                    AddPolygon(_beamFormationPositioning.GetContextPositions(count - 1), _beamFormationPositioning.GetContextPositions(_endId));
                }
            }

            RaiseChanged();
        }

        /// <summary>
        /// Corners are taken in the order start-start, end-start, end-end, start-end: three line
        /// points and then an arc point at the fourth corner.
        /// </summary>
        private void AddPolygon(IReadOnlyList<TwoDimensionalSegment> startSegment, IReadOnlyList<TwoDimensionalSegment> endSegment)
        {
            var polygon = new TwoDimensionalPolygon();

            var sPoint1 = startSegment[0].Start;
            var ePoint1 = endSegment[0].Start;
            var ePoint2 = endSegment[0].End;
            var sPoint2 = startSegment[0].End;

            var px1 = _xAxis.ConvertValueToRatio(sPoint1.X);
            var py1 = _yAxis.ConvertValueToRatio(sPoint1.Y);

            var px2 = _xAxis.ConvertValueToRatio(ePoint1.X);
            var py2 = _yAxis.ConvertValueToRatio(ePoint1.Y);

            var px3 = _xAxis.ConvertValueToRatio(ePoint2.X);
            var py3 = _yAxis.ConvertValueToRatio(ePoint2.Y);

            var px4 = _xAxis.ConvertValueToRatio(sPoint2.X);
            var py4 = _yAxis.ConvertValueToRatio(sPoint2.Y);

            // Winding is tested in value coordinates, on the triangle formed by the midpoint of
            // the two start points and the two end points. The arc direction passed below is its
            // negation.
            var clockwise = IsTriangleSignedAreaNegative(new System.Windows.Point((ePoint1.X + sPoint1.X) / 2.0, (ePoint1.Y + sPoint1.Y) / 2.0), new System.Windows.Point(ePoint2.X, ePoint2.Y), new System.Windows.Point(sPoint2.X, sPoint2.Y));
            // Computed in ratio coordinates, with the first corner as origin.
            var center = CalculateRadius(px1, py1, px4, py4, px3, py3);

            polygon.AddLinePoint(new Point(px1, py1));
            polygon.AddLinePoint(new Point(px2, py2));
            polygon.AddLinePoint(new Point(px3, py3));
            polygon.AddArcPoint(new Point(px4, py4), !clockwise, center);

            _polygons.Add(polygon);
        }

        /// <summary>
        /// Returns the half-axes X and Y of an axis-aligned ellipse centred at the origin point and
        /// passing through points 3 and 4. Solving dx^2/X^2 + dy^2/Y^2 = 1 for both points gives
        /// Y^2 = (dy4^2 dx3^2 - dy3^2 dx4^2) / (dx3^2 - dx4^2). Example: origin (0,0) with points
        /// (0.4,0.3) and (0.3,0.4) gives Y^2 = 0.0175 / 0.07 = 0.25 and X^2 = 0.09 / 0.36 = 0.25, a
        /// circle of radius 0.5.
        /// </summary>
        private static Point CalculateRadius(double originX, double originY, double px4, double py4, double px3, double py3)
        {
            var part1 = Math.Pow(py4 - originY, 2.0) * Math.Pow(px3 - originX, 2.0);
            var part2 = Math.Pow(py3 - originY, 2.0) * Math.Pow(px4 - originX, 2.0);
            var firstDivision = part1 - part2;

            var part3 = Math.Pow(px3 - originX, 2.0);
            var part4 = Math.Pow(px4 - originX, 2.0);
            var secondDivision = part3 - part4;

            var yCenter = firstDivision / secondDivision;

            var top = Math.Pow(px4 - originX, 2.0);
            var bottom = 1.0 - (Math.Pow(py4 - originY, 2.0) / yCenter);

            var xCenter = Math.Sqrt(top / bottom);
            var yValue = Math.Sqrt(yCenter);

            // A negative value under the root, or 0/0, makes xCenter NaN; the origin coordinates
            // are then returned instead.
            if (double.IsNaN(xCenter))
            {
                xCenter = originX;
                yValue = originY;
            }


            return new Point(xCenter, yValue);
        }

        /// <summary>
        /// Twice the signed area is (a.X - c.X)(b.Y - a.Y) - (a.X - b.X)(c.Y - a.Y). For example,
        /// a(0,0), b(1,0), c(0,1) gives 1, which is positive, so the result is false.
        /// </summary>
        private static bool IsTriangleSignedAreaNegative(System.Windows.Point a, System.Windows.Point b, System.Windows.Point c)
        {
            return 0.5 * ((a.X-c.X)*(b.Y-a.Y)-(a.X-b.X)*(c.Y-a.Y)) < 0;
        }

        private void RaiseChanged()
        {
            Changed?.Invoke();
        }

        #endregion Private Methods

        #region IDisposable Members

        /// <summary>
        /// Disposing only detaches handlers, the same as UnbindToConfiguration.
        /// </summary>
        public void Dispose()
        {
            UnsubscribeToEvents();
        }

        #endregion
    }
}
