/*
 * Keeps a WeldOverlay's weld sections and custom segments in step with a weld solid, an optional
 * custom weld overlay and the display axes. BindToConfiguration stores its inputs and subscribes
 * to the weld segment collections, the custom overlay's ValueChanged event, and property triggers
 * for the axes, the distance unit, the beam angle step and the multiple-legs flag, then runs
 * Update once. UnbindConfiguration, also reached through Dispose, removes those subscriptions and
 * drops the references. Update pushes axis ranges to the overlay and rebuilds both segment sets,
 * while collection changes rebuild only the weld sections and custom-overlay changes rebuild only
 * the custom segments. Weld geometry is transformed, mirrored about the weld thickness and stacked
 * upward to draw repeated legs, except for axial pipes under a formation other than
 * TotalFocusingMethod, where sections are built from OverlayCod point curves.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using BaseUtil.Net.Math;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Utilities;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Presentation;
using Minoza.Model.Display;
using Minoza.Model.Layout.Axes;
using Minoza.Model.Specimen;
using Minoza.Model.Tool;
using Minoza.Model.UltrasoundTechnology;
using FoundationCLI.Geometry3D;
using UnitUtils = BaseUtil.Net.Unit.UnitUtils;

namespace Minoza.Model.Layout.Overlays
{
    /// <summary>
    /// Updates a weld overlay to observe changes in an associated weld solid.
    /// </summary>
    internal sealed class WeldOverlayUpdater
    {
        /// <summary>
        /// Unit assumed for weld solid dimensions; its conversion factor to the current display
        /// distance unit scales the thickness used as the height of one leg.
        /// </summary>
        private const UnitType WeldSolidUnit = BaseUtil.Net.Unit.UnitType.Millimeter;

        /// <summary>
        /// References captured by BindToConfiguration; a null _weldSolid is the unbound state that
        /// makes the rebuild methods return early.
        /// </summary>
        private WeldOverlay _overlay;
        private ITransformableWeldSolid _weldSolid;
        private ICustomWeldOverlay _customWeldOverlay;
        private IValueProperty<IContextCollection> _contexts;
        private ISpecimen _specimen;
        private IBeamFormationPositioningProvider _angleCorrectedBeamFormationPositioningProvider;

        /// <summary>
        /// Owns the property triggers created during binding; UnbindConfiguration disposes and
        /// clears them.
        /// </summary>
        private readonly List<PropertyChangeActionTrigger> _observers = new List<PropertyChangeActionTrigger>();
        private IValueProperty<bool> _showMultipleLegs;
        private IFormationSettings _formationSettings;
        /// <summary>
        /// Beam angle step of the active sectorial or compound formation, held only so that a
        /// change to it triggers Update.
        /// </summary>
        private IValueProperty<double> _beamAngleStep;

        /// <summary>
        /// Read on every Update and passed to the overlay; changes to them are observed as well.
        /// </summary>
        private IReadOnlyNumericProperty<double> _horizontalAxisStart;
        private IReadOnlyNumericProperty<double> _horizontalAxisRange;
        private IAxis _verticalAxis;

        /// <summary>
        /// Picks the factor passed to OverlayCod in CalculateOverlayCod; SetUnitSystem replaces it
        /// and redraws.
        /// </summary>
        private UnitSystem _unitSystem;

        /// <summary>
        /// Disposes the updater.
        /// </summary>
        public void Dispose()
        {
            UnbindConfiguration();
        }

        /// <summary>
        /// Binds a weld overlay to a weld solid.
        /// </summary>
        /// <param name="overlay">The overlay to update.</param>
        /// <param name="weldSolid">The weld solid to bind to.</param>
        /// <param name="customWeldOverlay">The custom weld overlay to bind to.</param>
        /// <param name="showMultipleLegs">Indicates whether to display the multiple legs of the weld overlay.</param>
        /// <param name="contexts">Value property with contexts.</param>
        /// <param name="horizontalAxisStart">The horizontal axis start value.</param>
        /// <param name="horizontalAxisRange">The horizontal axis range.</param>
        /// <param name="verticalAxis">The vertical axis.</param>
        /// <param name="unitSystem">The unit system.</param>
        /// <param name="specimen">Pipe configuration.</param>
        /// <param name="angleCorrectedBeamFormationPositioningProvider">The angle-corrected beam formation positioning provider.</param>
        /// <param name="formationSettings">Configuration of the formation settings.</param>
        public void BindToConfiguration(
            WeldOverlay overlay,
            ITransformableWeldSolid weldSolid,
            ICustomWeldOverlay customWeldOverlay,
            IValueProperty<bool> showMultipleLegs,
            IValueProperty<IContextCollection> contexts,
            ISpecimen specimen,
            IBeamFormationPositioningProvider angleCorrectedBeamFormationPositioningProvider,
            IFormationSettings formationSettings,
            IReadOnlyNumericProperty<double> horizontalAxisStart,
            IReadOnlyNumericProperty<double> horizontalAxisRange,
            IAxis verticalAxis,
            UnitSystem unitSystem)
        {
            // With no weld solid the overlay gets an empty section list and nothing is stored or
            // subscribed, so the segment rebuilds stay inert until a later bind.
            if (weldSolid == null)
            {
                overlay.Sections = new List<IWeldOverlaySection>();
                return;
            }

            _overlay = overlay;
            _weldSolid = weldSolid;
            _contexts = contexts;
            _customWeldOverlay = customWeldOverlay;
            _showMultipleLegs = showMultipleLegs;
            _specimen = specimen;
            _angleCorrectedBeamFormationPositioningProvider = angleCorrectedBeamFormationPositioningProvider;
            _formationSettings = formationSettings;
            _horizontalAxisStart = horizontalAxisStart;
            _horizontalAxisRange = horizontalAxisRange;
            _verticalAxis = verticalAxis;
            _unitSystem = unitSystem;

            // init beamAngleStep based on formation settings
            if (_formationSettings != null)
                switch (_formationSettings.Type.Value)
                {
                    case FormationType.Sectorial:
                        _beamAngleStep = _formationSettings.Sectorial.Value.BeamAngleStep;
                        break;
                    case FormationType.Compound:
                        _beamAngleStep = _formationSettings.Compound.Value.BeamAngleStep;
                        break;
                    default:
                        _beamAngleStep = null;
                        break;
                }

            // Both sides share one handler, which rebuilds only the weld sections, not the axes or
            // custom segments.
            weldSolid.LeftSideSegments.CollectionChanged += OnWeldSegmentsCollectionChanged;
            weldSolid.RightSideSegments.CollectionChanged += OnWeldSegmentsCollectionChanged;

            if (_customWeldOverlay != null)
                _customWeldOverlay.ValueChanged += OnCustomWeldOverlayValueChanged;

            // Each trigger runs the full Update, so any axis change also restacks the legs up to
            // the new axis end.
            _observers.Add(
                PropertyChangeActionTriggerFactory.CreateValueActionTrigger(horizontalAxisStart, _ => Update()));
            _observers.Add(
                PropertyChangeActionTriggerFactory.CreateValueActionTrigger(horizontalAxisRange, _ => Update()));

            _observers.Add(
                PropertyChangeActionTriggerFactory.CreateValueActionTrigger(verticalAxis.Start, _ => Update()));
            _observers.Add(
                PropertyChangeActionTriggerFactory.CreateValueActionTrigger(verticalAxis.Range, _ => Update()));
            // The global distance unit is observed because the upscale factor in both segment
            // rebuilds depends on it.
            _observers.Add(
                PropertyChangeActionTriggerFactory.CreateValueActionTrigger(
                    Units.Instance.DistanceUnitType, _ => Update()));

            if (_beamAngleStep != null)
                _observers.Add(
                    PropertyChangeActionTriggerFactory.CreateValueActionTrigger(_beamAngleStep, _ => Update()));

            if (_showMultipleLegs != null)
                _observers.Add(
                    PropertyChangeActionTriggerFactory.CreateValueActionTrigger(_showMultipleLegs, _ => Update()));

            // Draws the overlay once immediately, since the subscriptions only react to later
            // changes.
            Update();
        }

        /// <summary>
        /// Unbinds the weld overlay from the current weld solid.
        /// </summary>
        public void UnbindConfiguration()
        {
            // A second call, or a call after binding with a null weld solid, returns here without
            // touching events.
            if (_weldSolid == null)
                return;

            _weldSolid.LeftSideSegments.CollectionChanged -= OnWeldSegmentsCollectionChanged;
            _weldSolid.RightSideSegments.CollectionChanged -= OnWeldSegmentsCollectionChanged;

            if (_customWeldOverlay != null)
                _customWeldOverlay.ValueChanged -= OnCustomWeldOverlayValueChanged;

            // Disposing each trigger ends its observation before the list is cleared.
            _observers.ForEach(o => o.Dispose());
            _observers.Clear();

            _overlay = null;
            _weldSolid = null;
            _contexts = null;
            _customWeldOverlay = null;
            _showMultipleLegs = null;
            _specimen = null;
            _angleCorrectedBeamFormationPositioningProvider = null;
            _formationSettings = null;
        }

        /// <summary>
        /// Sets the unit system.
        /// </summary>
        /// <param name="unitSystem">The unit system.</param>
        public void SetUnitSystem(UnitSystem unitSystem)
        {
            _unitSystem = unitSystem;
            Update();
        }

        /// <summary>
        /// Axes go first; the segment rebuilds then read the overlay's AxisYStart and AxisYRange to
        /// decide how far to stack legs.
        /// </summary>
        private void Update()
        {
            UpdateAxes();
            UpdateSegments();
            UpdateCustomSegments();
        }

        private void OnWeldSegmentsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            UpdateSegments();
        }

        private void OnCustomWeldOverlayValueChanged(object sender, EventArgs e)
        {
            UpdateCustomSegments();
        }

        private void UpdateAxes()
        {
            // The null-conditional call skips the update when no overlay is held.
            _overlay?.UpdateAxes(
                _horizontalAxisStart.Value,
                _horizontalAxisRange.Value,
                _verticalAxis.Start.Value,
                _verticalAxis.Range.Value);
        }

        private void UpdateSegments()
        {
            if (_weldSolid == null)
                return;

            var sections = new List<IWeldOverlaySection>();
            // Both sides must have segments; otherwise the overlay is cleared with an empty
            // section list.
            if (!_weldSolid.LeftSideSegments.Any() || !_weldSolid.RightSideSegments.Any())
            {
                _overlay.Sections = sections;
                return;
            }

            // Calculate upscale
            var upscale = UnitUtils.GetConversionFactor(WeldSolidUnit, Units.Instance.DistanceUnitType.Value);

            // Height of one leg: the solid's Thickness when set, else the Z extent of the left
            // segments, then converted; e.g. no Thickness and left segments running from Z 0 to Z
            // -12 give 12 before scaling.
            var weldSolidHeight = (_weldSolid.Thickness?.Value ?? GetSegmentsHeight(_weldSolid.LeftSideSegments)) * upscale;

            // Top of the vertical axis, where stacking stops; e.g. start -5 and range 30 give 25.
            var overlayEnd = _overlay.AxisYRange + _overlay.AxisYStart;

            // Segments are brought into place with the weld solid's transformation matrix before
            // any mirroring or offset.
            var leftSegments = SegmentsUtils.GetCorrectedSegments(_weldSolid.LeftSideSegments, _weldSolid.TransformationMatrix.Value);
            var rightSegments = SegmentsUtils.GetCorrectedSegments(_weldSolid.RightSideSegments, _weldSolid.TransformationMatrix.Value);

            // Define other weld solid sides
            var mirroredLeftSegments = MirrorVertically(leftSegments, weldSolidHeight);
            // Mirrored copies are drawn on every second leg so consecutive legs alternate
            // orientation.
            var mirroredRightSegments = MirrorVertically(rightSegments, weldSolidHeight);

            IEnumerable<ISegment> leftHazSegments;
            IEnumerable<ISegment> rightHazSegments;
            IReadOnlyList<ISegment> leftHazSegmentsCorrected;
            IReadOnlyList<ISegment> rightHazSegmentsCorrected;
            IEnumerable<ISegment> mirroredLeftHazSegmentsCorrected;
            IEnumerable<ISegment> mirroredRightHazSegmentsCorrected;

            var currentHeight = 0.0;

            var drawOnOppositeSide = false;

            // neglecting legs for axial pipe
            leftHazSegments = _weldSolid.IsPipeAxial ? _weldSolid.LeftSideHazSegments.Take(_weldSolid.LeftSideHazSegments.Count - 2) : _weldSolid.LeftSideHazSegments;
            // As on the left, axial pipes drop the last two HAZ segments; with fewer than two,
            // Take gets a negative count and yields nothing.
            rightHazSegments = _weldSolid.IsPipeAxial ? _weldSolid.RightSideHazSegments.Take(_weldSolid.RightSideHazSegments.Count - 2) : _weldSolid.RightSideHazSegments;
            leftHazSegmentsCorrected = SegmentsUtils.GetCorrectedSegments(leftHazSegments, _weldSolid.TransformationMatrix.Value);
            rightHazSegmentsCorrected = SegmentsUtils.GetCorrectedSegments(rightHazSegments, _weldSolid.TransformationMatrix.Value);
            mirroredLeftHazSegmentsCorrected = MirrorVertically(leftHazSegmentsCorrected, weldSolidHeight);
            mirroredRightHazSegmentsCorrected = MirrorVertically(rightHazSegmentsCorrected, weldSolidHeight);

            // Axial pipes outside TotalFocusingMethod get at most two sections, weld and HAZ, each
            // built from OverlayCod curves rather than stacked geometry.
            if (_weldSolid.IsPipeAxial && _formationSettings.Type.Value != FormationType.TotalFocusingMethod)
            {
                var leftCOD = CalculateOverlayCod(leftSegments);
                var rightCOD = CalculateOverlayCod(rightSegments);
                sections.Add(new WeldOverlaySection(leftCOD.ToList(), rightCOD.ToList()));

                // A zero HAZ width leaves only the weld section.
                if (Comparison.AreNotEqual(_weldSolid.HazWidth.Value, 0))
                {
                    // reverse order of segments
                    var iterateableRightSegments = new List<ISegment>();
                    // Both reversed lists are sized by the left count, so the right side must hold
                    // at least as many HAZ segments.
                    for (var i = 0; i < leftHazSegmentsCorrected.Count; i++)
                    {
                        iterateableRightSegments.Add(rightHazSegmentsCorrected[leftHazSegmentsCorrected.Count - i - 1]);
                    }
                    var iterateableLeftSegments = new List<ISegment>();
                    for (var i = 0; i < leftHazSegmentsCorrected.Count; i++)
                    {
                        iterateableLeftSegments.Add(leftHazSegmentsCorrected[leftHazSegmentsCorrected.Count - i - 1]);
                    }
                
                    leftCOD = CalculateOverlayCod(iterateableLeftSegments);
                    rightCOD = CalculateOverlayCod(iterateableRightSegments);
                    sections.Add(new WeldOverlaySection(leftCOD.ToList(), rightCOD.ToList()));
                }
            }
            else
            {
                // Stacks legs from height 0 up to overlayEnd; e.g. leg height 10 and overlayEnd 25
                // give sections at 0, 10 and 20 (plain, mirrored, plain) when multiple legs are
                // on, and nothing at all if overlayEnd is not above 0.
                while (currentHeight < overlayEnd)
                {
                    var left = !drawOnOppositeSide ? leftSegments : mirroredLeftSegments;
                    var right = !drawOnOppositeSide ? rightSegments : mirroredRightSegments;
                    // The local copy fixes the offset used by the deferred Select, independent of
                    // later increments to currentHeight.
                    var currentHeight1 = currentHeight;
                    left = left.Select(s => OffsetVertically(s, currentHeight1));
                    currentHeight1 = currentHeight;
                    right = right.Select(s => OffsetVertically(s, currentHeight1));

                    // HAZ segments for this leg are appended after the weld segments inside the
                    // same section.
                    if (Comparison.AreNotEqual(_weldSolid.HazWidth.Value, 0))
                    {
                        leftHazSegments = !drawOnOppositeSide ? leftHazSegmentsCorrected : mirroredLeftHazSegmentsCorrected;
                        rightHazSegments = !drawOnOppositeSide ? rightHazSegmentsCorrected : mirroredRightHazSegmentsCorrected;

                        var currentHeight2 = currentHeight;
                        leftHazSegments = leftHazSegments.Select(s => OffsetVertically(s, currentHeight2));
                        var height = currentHeight;
                        rightHazSegments = rightHazSegments.Select(s => OffsetVertically(s, height));

                        left = left.Concat(leftHazSegments);
                        right = right.Concat(rightHazSegments);
                    }

                    // Set up the new weld overlay segments
                    sections.Add(new WeldOverlaySection(left.ToList(), right.ToList()));

                    // Without the flag, or with it false, only the first unmirrored leg is drawn.
                    if (_showMultipleLegs == null || !_showMultipleLegs.Value) break;

                    // Flip orientation and move up one leg height for the next pass.
                    drawOnOppositeSide = !drawOnOppositeSide;
                    currentHeight += weldSolidHeight;
                }
            }

            _overlay.Sections = sections;
        }

        private IEnumerable<ISegment> CalculateOverlayCod(IEnumerable<ISegment> segments)
        {
            // Radius is half the pipe's outer diameter as stored.
            double outerRadiusInInches = _specimen.Pipe.OuterDiameter.Value / 2;

            List<ISegment> segmentsNonOptimized = new List<ISegment>();
            List<TwoDimensionalPoint> pointsNonOptimized = new List<TwoDimensionalPoint>();

            int numberSegments = 0;

            List<ISegment> segmentsList = segments.ToList();

            // One slot per input segment, filled in input order.
            List<TwoDimensionalPoint>[] pointsArray = new List<TwoDimensionalPoint>[segmentsList.Count()];

            foreach (var segment in segmentsList)
            {
                OverlayCod overlayCod = new OverlayCod();

                // One of two fixed factors is chosen by the unit system and passed through to
                // OverlayCod.
                var unitIndicator = _unitSystem == UnitSystem.Imperial ? 39.3701 : 1e3;

                // A fresh OverlayCod is created per segment, using the current contexts, pipe
                // thickness and angle-corrected positioning.
                var points = overlayCod.GetOverlayCod(_contexts.Value, 8, outerRadiusInInches, _specimen.Pipe.Thickness.Value, _angleCorrectedBeamFormationPositioningProvider, segment, unitIndicator);

                // Each segment's points are sorted by Y on their own.
                pointsArray[numberSegments] = points.OrderBy(p => p.Y).ToList();

                numberSegments++;
            }

            // Point lists are concatenated in reverse segment order; since OrderBy is stable, this
            // order decides only how equal-Y points stay arranged after the sort below.
            for (var j = 0; j < numberSegments; j++)
            {
                pointsNonOptimized.AddRange(pointsArray[numberSegments - j - 1]);
            }

            // The merged points are sorted by Y into one curve.
            pointsNonOptimized = pointsNonOptimized.OrderBy(p => p.Y).ToList();

            // Consecutive points are chained into lines, so n points give n - 1 segments; e.g.
            // three segments of four points give 12 points and 11 lines, and fewer than two points
            // give an empty result.
            for (var i = 0; i < pointsNonOptimized.Count - 1; i++)
            {
                // Each 2D point becomes a 3D point with first coordinate 0, keeping the curve in
                // the same plane as the weld geometry.
                var p0 = new Point(0, pointsNonOptimized[i].X, pointsNonOptimized[i].Y);
                var p1 = new Point(0, pointsNonOptimized[i + 1].X, pointsNonOptimized[i + 1].Y);
                segmentsNonOptimized.Add(new LineSegment(p0, p1));
            }

            return segmentsNonOptimized;
        }

        private void UpdateCustomSegments()
        {
            if (_weldSolid == null)
                return;

            var segments = new List<ISegment>();
            // Cleared up front, so a missing or empty custom overlay leaves the overlay with no
            // custom segments.
            _overlay.CustomWeldOverlaySegments = segments;

            if (_customWeldOverlay == null || !_customWeldOverlay.Segments.Any())
                return;

            // Calculate upscale
            var upscale = UnitUtils.GetConversionFactor(WeldSolidUnit, Units.Instance.DistanceUnitType.Value);

            // Leg height comes from the custom overlay's own specimen thickness, converted like
            // the weld solid's.
            var weldSolidHeight = _customWeldOverlay.SpecimenThickness * upscale;

            var overlayEnd = _overlay.AxisYRange + _overlay.AxisYStart;

            // TransformSegments also reverses the segment order and direction.
            var transformedSegments = TransformSegments(_customWeldOverlay.Segments, _customWeldOverlay.TransformationMatrix.Value);

            // Only an explicit false draws a single copy; a null flag still stacks legs, unlike
            // UpdateSegments.
            if (_showMultipleLegs != null && !_showMultipleLegs.Value)
            {
                segments.AddRange(transformedSegments);
                _overlay.CustomWeldOverlaySegments = segments;
                return;
            }

            var mirroredSegments = MirrorVertically(transformedSegments, weldSolidHeight);
            double currentHeight = 0;
            var drawOnOppositeSide = false;
            // Same alternating stacking as UpdateSegments, but all legs are flattened into one
            // segment list.
            while (currentHeight < overlayEnd)
            {
                var source = !drawOnOppositeSide ? transformedSegments : mirroredSegments;
                var currentHeight1 = currentHeight;
                source = source.Select(s => OffsetVertically(s, currentHeight1));

                segments.AddRange(source);

                drawOnOppositeSide = !drawOnOppositeSide;
                currentHeight += weldSolidHeight;
            }

            _overlay.CustomWeldOverlaySegments = segments;
        }

        /// <summary>
        /// Applies transform to each segment in reverse order, returning a new list; partial arcs
        /// are rebuilt from transformed centroid and end points with radius scaled by the absolute
        /// X scale, and all other segments are inverted before transforming so the chain keeps a
        /// consistent direction.
        /// </summary>
        private static IReadOnlyList<ISegment> TransformSegments(IReadOnlyList<ISegment> segments, TransformationMatrix transform)
        {
            var newSegments = new List<ISegment>();
            // Mirroring is detected when the product of the Y and Z diagonal elements is negative.
            // The arc keeps its normal, so its end points are swapped to keep it on its side.
            bool mirror = Comparison.IsSmallerThan(transform.Elements[5] * transform.Elements[10], 0);
            var scales = transform.ExtractScale();

            // A near-zero X scale returns an empty list.
            if (Comparison.AreApproximatelyEqual(scales.X, 0))
                return newSegments;

            for (int i = 0; i < segments.Count; i++)
            {
                // Walking from the end reverses the chain order, matching the Inverse call on each
                // non-arc segment.
                ISegment segment = segments[segments.Count - i - 1];
                // Full 360° arcs skip the rebuild and take the Inverse path like any other
                // segment.
                if (segment is ArcSegment arc && !Comparison.AreApproximatelyEqual(Math.Abs(arc.LastAngle.Degrees - arc.FirstAngle.Degrees), 360))
                {
                    var newArc = new ArcSegment(arc.Centroid.Transform(transform), arc.Radius * Math.Abs(scales.X), arc.PlaneNormal, arc.RadialOrientation, mirror ? ((ISegment)arc).SecondPoint.Transform(transform) : ((ISegment)arc).FirstPoint.Transform(transform), mirror ? ((ISegment)arc).FirstPoint.Transform(transform) : ((ISegment)arc).SecondPoint.Transform(transform));
                    newSegments.Add(newArc);
                }
                else
                {
                    newSegments.Add(segment.Inverse().Transform(transform));
                }
            }

            return newSegments;
        }

        /// <summary>
        /// Z distance from the first segment's first point to the last segment's second point;
        /// needs a non-empty list, which UpdateSegments ensures before calling.
        /// </summary>
        private static double GetSegmentsHeight(IReadOnlyList<ISegment> segments)
        {
            var start = segments[0].FirstPoint;
            return Math.Abs(segments[segments.Count - 1].SecondPoint.Z - start.Z);
        }

        /// <summary>
        /// Builds a matrix from a Z scale of -1 and a Z translation by -verticalPosition, then
        /// applies it through TransformSegments, so the result is also reversed.
        /// </summary>
        private static IEnumerable<ISegment> MirrorVertically(
            IReadOnlyList<ISegment> segments,
            double verticalPosition)
        {
            var transform =
                TransformationMatrix.CreateScale(new Vector(1, 1, -1)) *
                TransformationMatrix.CreateTranslation(new Vector(0, 0, -verticalPosition));

            return TransformSegments(segments, transform);
        }

        /// <summary>
        /// Shifts a segment along Z only, leaving X and Y unchanged.
        /// </summary>
        private static ISegment OffsetVertically(ISegment segment, double offset)
        {
            return segment.Transform(TransformationMatrix.CreateTranslation(new Vector(0, 0, offset)));
        }
    }
}
