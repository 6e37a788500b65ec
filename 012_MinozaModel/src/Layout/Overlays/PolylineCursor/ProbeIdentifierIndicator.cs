/*
 * Places the probe assembly's user name as a 3D label at a point derived from the pulser's wedge,
 * shown only in the three-dimensional perspective while both the probe and annotations are
 * visible. The constructor hooks the wedge's solid and transformation-matrix values, and a real
 * change of perspective, probe visibility or annotation visibility, or a Value change on those
 * properties, reruns Update and raises Changed. Update finds the wedge contours' bounding box,
 * builds a point from its centre and minimum depth, moves it through the wedge transformation and
 * reorders its axes into the anchor.
 */
using BaseUtil.Net.Value.Presentation;
using FoundationCLI.Geometry3D;
using Minoza.Model.Display.Colors;
using Minoza.Model.Layout;
using Minoza.Model.Layout.Controls;
using Minoza.Model.Probe;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Media.Media3D;

namespace Minoza.Model.Layout.Overlays.PolylineCursor
{
    /// <summary>
    /// Draws the probe identifier text anchored on the wedge.
    /// </summary>
    internal sealed class ProbeIdentifierIndicator : PolylineCursorBase, IPolylineCursor, IDisposable
    {
        private readonly IProbeAssembly _probeAssembly;
        private readonly List<IReadOnlyList<TwoDimensionalPoint>> _segments = new List<IReadOnlyList<TwoDimensionalPoint>>();
        private readonly List<TwoDimensionalPoint> _points = new List<TwoDimensionalPoint>(2);

        private Perspective _perspective;
        private Vector3D? _projectedThreeDimensionalAnchorPoint;
        private bool _isProbeVisible;
        private bool _showAnnotations;

        public event Action Changed;

        public Color Color => UltrasoundColors.Black;

        public Color ContrastColor => UltrasoundColors.Black;

        public int DashSize => 0;

        public LineStyle DashStyle => LineStyle.Solid;

        public int Thickness => 0;

        public bool IsBlinking => false;

        public string Label => _probeAssembly.UserName.Value;

        public override LabelStackAnchor LabelStackAnchor => LabelStackAnchor.BottomRight;

        public int FontSize => 12;

        public IReadOnlyList<IReadOnlyList<TwoDimensionalPoint>> Segments => _segments;

        public override Vector3D? ProjectedThreeDimensionalAnchorPoint => _projectedThreeDimensionalAnchorPoint;

        public ProbeIdentifierIndicator(IProbeAssembly probeAssembly, Perspective perspective, bool showAnnotations)
        {
            // The single point list is registered once; Update refills it in place.
            _segments.Add(_points);
            _probeAssembly = probeAssembly;
            _perspective = perspective;
            _showAnnotations = showAnnotations;
            // No Update runs here and _isProbeVisible starts false, so nothing is shown until
            // SetProbeVisibility(true) is called.
            SubscribeToEvents();
        }

        public void Dispose()
        {
            UnsubscribeFromEvents();
        }

        public void SetPerspective(Perspective perspective)
        {
            if (_perspective == perspective)
            {
                return;
            }

            _perspective = perspective;
            Update();
            Changed?.Invoke();
        }

        public void SetProbeVisibility(bool isProbeVisible)
        {
            if (_isProbeVisible == isProbeVisible)
            {
                return;
            }

            _isProbeVisible = isProbeVisible;
            Update();
            Changed?.Invoke();
        }

        public void SetAnnotationsVisibility(bool showAnnotations)
        {
            if (_showAnnotations == showAnnotations)
            {
                return;
            }

            _showAnnotations = showAnnotations;
            Update();
            Changed?.Invoke();
        }

        private void Update()
        {
            // Clearing first means each early return below leaves no points and no anchor.
            _points.Clear();
            _projectedThreeDimensionalAnchorPoint = null;

            if (_probeAssembly == null)
            {
                return;
            }

            if (_perspective != Perspective.ThreeDimensional)
            {
                return;
            }

            if (!_isProbeVisible)
            {
                return;
            }

            if (!_showAnnotations)
            {
                return;
            }

            // The box is fed the origin and the wedge's end, top and side contours; its min and
            // max values then give the centre.
            var probeBounds = new Minoza.Model.Layout.Scans.BoundingBox();
            probeBounds.AddPoint(0, 0, 0);

            var wedgeShape = _probeAssembly.Pulser.Geometry.WedgeShape;

            probeBounds.AddContour(wedgeShape.End.Value);
            probeBounds.AddContour(wedgeShape.Top.Value);
            probeBounds.AddContour(wedgeShape.Side.Value);

            // Index and scan take the box midpoint, so index bounds -10 and 30 give 10; depth
            // takes the minimum depth minus 5 instead of a midpoint.
            var probeCentreInIndex = (probeBounds.BoundingBoxIndexMin + probeBounds.BoundingBoxIndexMax) / 2.0;
            var probeCentreInScan = (probeBounds.BoundingBoxScanMin + probeBounds.BoundingBoxScanMax) / 2.0;
            var probeCentreInDepth = probeBounds.BoundingBoxDepthMin - 5.0;
            // The point is built as (scan, index, depth) and then moved by the wedge's
            // transformation matrix.
            var probeRoofCentrePoint = new Point(probeCentreInScan, probeCentreInIndex, probeCentreInDepth);
            var projectedProbeRoofCentrePoint = probeRoofCentrePoint.Transform(wedgeShape.TransformationMatrix.Value);

            // The transformed coordinates are reordered to (Y, -Z, X) for the anchor vector.
            _projectedThreeDimensionalAnchorPoint = new Vector3D(
                projectedProbeRoofCentrePoint.Y,
                -projectedProbeRoofCentrePoint.Z,
                projectedProbeRoofCentrePoint.X);

            // Both points are disposed once their coordinates have been copied into the Vector3D.
            probeRoofCentrePoint.Dispose();
            projectedProbeRoofCentrePoint.Dispose();

            // Two (0, 0) points give Segments a zero-length segment; the label position comes from
            // the anchor.
            _points.Add(new TwoDimensionalPoint(0, 0));
            _points.Add(new TwoDimensionalPoint(0, 0));
        }

        private void SubscribeToEvents()
        {
            if (_probeAssembly == null)
            {
                return;
            }

            _probeAssembly.Pulser.Geometry.WedgeShape.Solid.PropertyChanged += OnPulserPropertyChanged;
            _probeAssembly.Pulser.Geometry.WedgeShape.TransformationMatrix.PropertyChanged += OnPulserPropertyChanged;
        }

        private void UnsubscribeFromEvents()
        {
            if (_probeAssembly == null)
            {
                return;
            }

            _probeAssembly.Pulser.Geometry.WedgeShape.Solid.PropertyChanged -= OnPulserPropertyChanged;
            _probeAssembly.Pulser.Geometry.WedgeShape.TransformationMatrix.PropertyChanged -= OnPulserPropertyChanged;
        }

        private void OnPulserPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only notifications for the Value property trigger a rebuild; other property names
            // are ignored.
            if (e.PropertyName != nameof(IValueProperty<int>.Value))
            {
                return;
            }

            Update();
            Changed?.Invoke();
        }
    }
}
