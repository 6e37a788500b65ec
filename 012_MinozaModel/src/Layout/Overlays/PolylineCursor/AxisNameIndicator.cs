/*
 * Produces the axis-name label overlay for either the primary or the secondary axis, as one
 * two-point segment plus, in the 3D perspective, an anchor point. BindToConfiguration stores the
 * perspective, patch, unit system, specimen and annotation flag, hooks the patch's name-change
 * event for its own axis and rebuilds the geometry. Each Set method changes one input, rebuilds,
 * and raises Changed. Update is the one place that fills the shared point list and the anchor. In
 * 2D it yields ratio coordinates near an edge of the view; in 3D it computes a millimetre position
 * near the curved or flat specimen surface and scales it to the display unit.
 */
using BaseUtil.Net.Math;
using BaseUtil.Net.Value.Presentation;
using Minoza.BusinessCore.DataArea;
using Minoza.BusinessCore.RayTracing;
using Minoza.BusinessCore.Specimen;
using Minoza.Model.Display.Colors;
using Minoza.Model.Layout;
using Minoza.Model.Layout.Controls;
using System;
using System.Collections.Generic;
using System.Windows.Media.Media3D;
using Math = System.Math;
using PartType = Minoza.Model.Specimen.PartType;
using UnitSystem = Minoza.Model.Display.UnitSystem;
using Vector3D = System.Windows.Media.Media3D.Vector3D;

namespace Minoza.Model.Layout.Overlays.PolylineCursor
{
    /// <summary>
    /// Draws the primary-axis or secondary-axis name along the indication axis.
    /// </summary>
    internal sealed class AxisNameIndicator : PolylineCursorBase, IPolylineCursor, IDisposable
    {
        /// <summary>
        /// Distance along the axis, in millimetres, at which the 3D label is placed; for a curved
        /// axis it is passed to the helpers as a length along the outer surface.
        /// </summary>
        private const double AxisLengthInMillimeter = 50;
        /// <summary>
        /// Height of the 3D label above the surface, in millimetres; at angle 0 the projection
        /// helpers return exactly (0, this value), which matches the flat cases.
        /// </summary>
        private const double OffsetLengthInMillimeter = 10;
        /// <summary>
        /// 2D coordinates are fractions of the view (0 to 1); the label line sits 0.03 in from the
        /// edge it runs along.
        /// </summary>
        private const double LabelOffsetInRatio = 0.03;
        /// <summary>
        /// Shortens the far end of a horizontal label line, which therefore ends at x = 0.9.
        /// </summary>
        private const double HorizontalLabelOffsetInRatio = 0.1;

        /// <summary>
        /// Always holds exactly the one _points list added in the constructor, so Segments exposes
        /// a single polyline that Update refills in place.
        /// </summary>
        private readonly List<IReadOnlyList<TwoDimensionalPoint>> _segments = new List<IReadOnlyList<TwoDimensionalPoint>>();
        private readonly List<TwoDimensionalPoint> _points = new List<TwoDimensionalPoint>(2);
        private readonly bool _isPrimaryAxis;

        private Perspective _perspective;
        private IPatch _patch;
        /// <summary>
        /// Set only by the 3D branch of Update; it is null in every other case, including each
        /// early return.
        /// </summary>
        private Vector3D? _projectedThreeDimensionalAnchorPoint;
        private UnitSystem _unitSystem;
        private ISpecimen _specimen;
        private bool _showAnnotations;

        public event Action Changed;

        public Color Color { get; }

        public Color ContrastColor => Color;

        public int DashSize => 0;

        public LineStyle DashStyle => LineStyle.Solid;

        public int Thickness => 0;

        public bool IsBlinking => false;

        public string Label
        {
            // Read live from the bound patch on every call, so a name change only needs Changed
            // raised, not a rebuild; it relies on a patch being bound.
            get
            {
                if (_isPrimaryAxis)
                {
                    return _patch.PrimaryAxisName;
                }

                return _patch.SecondaryAxisName;
            }
        }

        public override LabelStackAnchor LabelStackAnchor => LabelStackAnchor.BottomRight;

        public int FontSize => 12;

        public IReadOnlyList<IReadOnlyList<TwoDimensionalPoint>> Segments => _segments;

        public override Vector3D? ProjectedThreeDimensionalAnchorPoint => _projectedThreeDimensionalAnchorPoint;

        public AxisNameIndicator(bool isPrimaryAxis)
        {
            _isPrimaryAxis = isPrimaryAxis;
            // The list is registered once, so later Update calls that clear and refill _points
            // change Segments without rebuilding it.
            _segments.Add(_points);
            // Primary and secondary labels take different ruler colours; Color is fixed here, and
            // ContrastColor returns the same value.
            Color = isPrimaryAxis
                ? UltrasoundColors.PartScanRulerColor
                : UltrasoundColors.PartIndexRulerColor;
        }

        public void Dispose()
        {
            // Unbinding also runs Update, which with the patch nulled leaves no points and no
            // anchor.
            UnbindFromConfiguration();
        }

        public void BindToConfiguration(
            Perspective perspective,
            IPatch patch,
            UnitSystem unitSystem,
            ISpecimen specimen,
            bool showAnnotations)
        {
            // Detaches from the previously bound patch before _patch is replaced, so the old patch
            // stops calling OnAxisNameChanged.
            UnsubscribeFromEvents();

            _perspective = perspective;
            _patch = patch;
            _unitSystem = unitSystem;
            _specimen = specimen;
            _showAnnotations = showAnnotations;

            SubscribeToEvents();
            // Rebuilds the geometry for the new inputs but, unlike the Set methods, does not raise
            // Changed.
            Update();
        }

        public void UnbindFromConfiguration()
        {
            UnsubscribeFromEvents();

            _patch = null;
            _specimen = null;
            // With _patch null, Update clears the points and anchor and returns at its first
            // check.
            Update();
        }

        public void SetPerspective(Perspective perspective)
        {
            // Setting the same value is a no-op: no rebuild and no Changed event; the other two
            // setters follow the same rule.
            if (_perspective == perspective)
            {
                return;
            }

            _perspective = perspective;
            Update();
            Changed?.Invoke();
        }

        public void SetSpecimen(ISpecimen specimen)
        {
            if (_specimen == specimen)
            {
                return;
            }

            _specimen = specimen;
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
            // Every rebuild starts from an empty point list and no anchor, so each early return
            // below leaves nothing drawn.
            _points.Clear();
            _projectedThreeDimensionalAnchorPoint = null;

            if (_patch == null)
            {
                return;
            }

            if (_specimen == null)
            {
                return;
            }

            if (!_showAnnotations)
            {
                return;
            }

            // Positions are computed in millimetres; a non-metric unit system scales them by
            // 0.0393701, the millimetre-to-inch factor, so 50 mm becomes about 1.97.
            var displayFactor = _unitSystem == UnitSystem.Metric
                ? 1.0
                : 0.0393701;

            if (_perspective == Perspective.ThreeDimensional)
            {
                // In 3D the anchor places the label; the two (0, 0) points below only give
                // Segments a non-empty, zero-length segment.
                var (x1, y1, z1) = GetLabelPoint3dInMillimeter();
                var scaledX1 = x1 * displayFactor;
                var scaledY1 = y1 * displayFactor;
                var scaledZ1 = z1 * displayFactor;

                _projectedThreeDimensionalAnchorPoint = new Vector3D(scaledX1, scaledY1, scaledZ1);

                _points.Add(new TwoDimensionalPoint(0, 0));
                _points.Add(new TwoDimensionalPoint(0, 0));
                return;
            }
            else
            {
                // A horizontal name gets a line from (0, 0.03) to (0.9, 0.03), a vertical one a
                // line from (0.03, 0) to (0.03, 0.97); when neither applies the list stays empty.
                if (IsHorizontalAxisNameDisplayed())
                {
                    _points.Add(
                        new TwoDimensionalPoint(
                            x: 0,
                            y: LabelOffsetInRatio));

                    _points.Add(
                        new TwoDimensionalPoint(
                            x: 1 - HorizontalLabelOffsetInRatio,
                            y: LabelOffsetInRatio));
                }
                else if (IsVerticalAxisNameDisplayed())
                {
                    _points.Add(
                        new TwoDimensionalPoint(
                            x: LabelOffsetInRatio,
                            y: 0));

                    _points.Add(
                        new TwoDimensionalPoint(
                            x: LabelOffsetInRatio,
                            y: 1 - LabelOffsetInRatio));
                }
            }

            _projectedThreeDimensionalAnchorPoint = null;
        }

        /// <summary>
        /// Returns (x, y, z) in millimetres, with the primary axis along z, the secondary axis
        /// along x and the surface offset along y, as the flat results (0, 10, 50) and (50, 10, 0)
        /// show.
        /// </summary>
        private (double x, double y, double z) GetLabelPoint3dInMillimeter()
        {
            if (_isPrimaryAxis)
            {
                return GetPrimaryAxisLabelPoint3dInMillimeter();
            }

            return GetSecondaryAxisLabelPoint3dInMillimeter();
        }

        private (double, double, double) GetSecondaryAxisLabelPoint3dInMillimeter()
        {
            // The secondary axis counts as curved when the specimen is axial; the label then lies
            // on the circular section in the x-y plane, with z = 0.
            if (IsSecondaryAxisCurved())
            {
                var outerRadius = _specimen.GetOuterRadius();

                if (_specimen.PartType.Value == PartType.CurvedPlate && !_specimen.HasWeld)
                {
                    // The angle spanned by 50 mm of surface is capped at 90 degrees, then shifted
                    // back by half the plate's angular opening; a 20 degree span on a 60 degree
                    // plate gives -10 degrees, so x falls on the negative side.
                    var angleInDegrees = AxialUtils.GetAngleInDegrees(outerRadius, AxisLengthInMillimeter);

                    angleInDegrees = Math.Min(angleInDegrees, 90);
                    angleInDegrees -= _specimen.Pipe.AngularOpening.Value / 2;

                    var (x, y) = GetLabelPositionFromAngle(outerRadius, angleInDegrees, OffsetLengthInMillimeter);

                    return (x, y, 0);
                }
                else
                {
                    // Other curved specimens measure the 50 mm from angle 0, the top of the
                    // section.
                    var (xValue, yValue) = GetLabelPosition(outerRadius, AxisLengthInMillimeter, OffsetLengthInMillimeter);

                    return (xValue, yValue, 0);
                }
            }

            // The flat secondary axis lies along x. On a welded curved plate the label is lifted to
            // the surface point at half the angular opening, and the helper's (x, y) is remapped
            // to (-x, z).
            if (_specimen.PartType.Value == PartType.CurvedPlate && _specimen.HasWeld)
            {
                var (x, z) = GetLabelPositionFromAngle(
                    _specimen.GetOuterRadius(),
                    _specimen.Pipe.AngularOpening.Value / 2,
                    OffsetLengthInMillimeter);

                return (AxisLengthInMillimeter, z, -x);
            }

            // Flat case: 50 mm along x and 10 mm above the surface.
            return (AxisLengthInMillimeter, OffsetLengthInMillimeter, 0);
        }

        private (double, double, double) GetPrimaryAxisLabelPoint3dInMillimeter()
        {
            // The primary axis counts as curved for a circumferential cylinder; the section then
            // lies in the y-z plane, so the helper's x goes to z and x stays 0.
            if (IsPrimaryAxisCurved())
            {
                if (_specimen.PartType.Value == PartType.CurvedPlate && _specimen.HasWeld)
                {
                    var outerRadius = _specimen.GetOuterRadius();
                    // Same capped and shifted angle as the unwelded secondary case, used here for
                    // welded curved plates.
                    var angleInDegrees = AxialUtils.GetAngleInDegrees(outerRadius, AxisLengthInMillimeter);

                    angleInDegrees = Math.Min(angleInDegrees, 90);
                    angleInDegrees -= _specimen.Pipe.AngularOpening.Value / 2;

                    var (x, y) = GetLabelPositionFromAngle(outerRadius, angleInDegrees, OffsetLengthInMillimeter);

                    return (0, y, x);
                }
                else
                {
                    var (xValue, yValue) = GetLabelPosition(
                        _specimen.GetOuterRadius(),
                        AxisLengthInMillimeter,
                        OffsetLengthInMillimeter);

                    return (0, yValue, xValue);
                }
            }
            else
            {
                // On a curved plate with no weld, the straight primary-axis label moves sideways to
                // the surface point at half the angular opening.
                if (_specimen.PartType.Value == PartType.CurvedPlate && !_specimen.HasWeld)
                {
                    var (x, y) = GetLabelPositionFromAngle(
                        _specimen.GetOuterRadius(),
                        _specimen.Pipe.AngularOpening.Value / 2,
                        OffsetLengthInMillimeter);

                    return (-x, y, AxisLengthInMillimeter);
                }
                else
                {
                    // Flat case: 50 mm along z and 10 mm above the surface.
                    return (0, OffsetLengthInMillimeter, AxisLengthInMillimeter);
                }
            }
        }

        private bool IsHorizontalAxisNameDisplayed()
        {
            // Side and Top views show the secondary name horizontally and the End view the primary
            // name; the 3D perspective and any other value give false.
            return _perspective switch
            {
                Perspective.Side => !_isPrimaryAxis,
                Perspective.End => _isPrimaryAxis,
                Perspective.Top => !_isPrimaryAxis,
                _ => false
            };
        }

        private bool IsVerticalAxisNameDisplayed()
        {
            // Only the Top view shows a vertical name, and only the primary one, so the primary
            // name is not drawn in Side and the secondary name is not drawn in End.
            return _perspective switch
            {
                Perspective.Side => false,
                Perspective.End => false,
                Perspective.Top => _isPrimaryAxis,
                _ => false
            };
        }

        private bool IsPrimaryAxisCurved()
        {
            return _specimen.IsCircumferentialCylinder();
        }

        private bool IsSecondaryAxisCurved()
        {
            return _specimen.IsAxial();
        }

        /// <summary>
        /// Turns a surface length into an angle as its share of the circumference times 360, capped
        /// at 90 degrees, then projects the same way as GetLabelPositionFromAngle.
        /// </summary>
        private static (double x, double y) GetLabelPosition(
            double radius,
            double surfaceLength,
            double projectionHeight)
        {
            var circumference = AxialUtils.GetCircumference(radius);
            var angleInRadians = AngleConversion.ConvertDegreesToRadians(Math.Min(surfaceLength / circumference * 360, 90));
            var firstProjectionXValue = radius * Math.Sin(angleInRadians);
            var firstProjectionYValue = radius * Math.Cos(angleInRadians);

            // Adding the surface point scaled by height / radius moves it outward along the radius
            // by the height, giving ((r + h) sin a, (r + h) cos a - r), measured from the top of
            // the circle.
            var projectionRatio = projectionHeight / radius;

            var secondProjectionXValue = firstProjectionXValue * projectionRatio;
            var secondProjectionYValue = firstProjectionYValue * projectionRatio;

            return (
                x: firstProjectionXValue + secondProjectionXValue,
                y: firstProjectionYValue + secondProjectionYValue - radius);
        }

        /// <summary>
        /// Example: radius 100, 30 degrees and height 10 give a surface point (50, 86.60), an added
        /// (5, 8.66), and the result (55, -4.74); angle 0 gives (0, 10).
        /// </summary>
        private static (double x, double y) GetLabelPositionFromAngle(
            double radius,
            double angleInDegrees,
            double projectionHeight)
        {
            var angleInRadians = AngleConversion.ConvertDegreesToRadians(angleInDegrees);

            var firstProjectionXValue = radius * Math.Sin(angleInRadians);
            var firstProjectionYValue = radius * Math.Cos(angleInRadians);

            var projectionRatio = projectionHeight / radius;

            var secondProjectionXValue = firstProjectionXValue * projectionRatio;
            var secondProjectionYValue = firstProjectionYValue * projectionRatio;

            return (
                x: firstProjectionXValue + secondProjectionXValue,
                y: firstProjectionYValue + secondProjectionYValue - radius);
        }

        /// <summary>
        /// Only the name-change event of this instance's own axis is hooked; with no patch nothing
        /// is subscribed.
        /// </summary>
        private void SubscribeToEvents()
        {
            if (_patch == null)
            {
                return;
            }

            if (_isPrimaryAxis)
            {
                _patch.PrimaryAxisNameChanged += OnAxisNameChanged;
            }
            else
            {
                _patch.SecondaryAxisNameChanged += OnAxisNameChanged;
            }
        }

        private void UnsubscribeFromEvents()
        {
            if (_patch == null)
            {
                return;
            }

            if (_isPrimaryAxis)
            {
                _patch.PrimaryAxisNameChanged -= OnAxisNameChanged;
            }
            else
            {
                _patch.SecondaryAxisNameChanged -= OnAxisNameChanged;
            }
        }

        /// <summary>
        /// Only Changed is raised: the geometry does not depend on the name, and Label reads the
        /// new name from the patch.
        /// </summary>
        private void OnAxisNameChanged()
        {
            Changed?.Invoke();
        }
    }
}
