/*
 * Keeps a WeldOverlay's weld sections and custom overlay segments in step with a weld solid, an
 * optional custom weld overlay and display settings. BindToConfiguration stores these sources and
 * subscribes to their segment collections and value changes. It also registers triggers on the
 * axis range, the axis start, the distance unit, the beam angle step and the multiple-legs flag,
 * then computes both outputs once. A change in a weld segment collection rebuilds only the
 * sections, a custom overlay change rebuilds only the custom segments, and each trigger rebuilds
 * both. UnbindConfiguration detaches all of this and clears the stored references.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using BaseUtil.Net.Math;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Utilities;
using BaseUtil.Net.Value.Presentation;
using FoundationCLI.Geometry3D;
using Minoza.Model.Specimen;
using Minoza.Model.Tool;
using Minoza.Model.UltrasoundTechnology;

namespace Minoza.Model.Layout
{
    /// <summary>
    /// Manages the updating of the weld overlaying.
    /// </summary>
    internal sealed class WeldOverlayUpdater
    {
        /// <summary>
        /// Triggers created in BindToConfiguration; UnbindConfiguration disposes and clears them,
        /// so they stop calling Update.
        /// </summary>
        private readonly List<PropertyChangeActionTrigger> _observers = new List<PropertyChangeActionTrigger>();

        /// <summary>
        /// Unit in which weld solid and custom overlay lengths are read; heights are converted from
        /// it to the current display distance unit.
        /// </summary>
        private const UnitType WeldSolidUnit = UnitType.Millimeter;

        private WeldOverlay _overlay;
        private ITransformableWeldSolid _weldSolid;
        private ICustomWeldOverlay _customWeldOverlay;
        private IValueProperty<IContextCollection> _contexts;

        private ISpecimen _specimen;
        private IBeamFormationPositioningProvider _angleCorrectedBeamFormationPositioningProvider;
        private IValueProperty<bool> _showMultipleLegs;
        private IFormationSettings _formationSettings;

        /// <summary>
        /// Its value is never read here; it is held only so that a change in the sectorial or
        /// compound beam angle step triggers a full update.
        /// </summary>
        private IValueProperty<double> _beamAngleStep;

        /// <summary>
        /// Unbind the weld overlay from the current instance.
        /// </summary>
        public void Dispose()
        {
            UnbindConfiguration();
        }

        /// <summary>
        /// Binds weld overlay instance to the current configuration's weld solid.
        /// </summary>
        /// <param name="overlay">The weld overlay that will be bound to the configuration.</param>
        /// <param name="weldSolid">The weld solid that will act as a source of data.</param>
        /// <param name="customWeldOverlay">The custom weld overlay.</param>
        /// <param name="showMultipleLegs">The show multiple legs property.</param>
        /// <param name="contexts">The contexts value property.</param>
        /// <param name="specimen">The specimen covered by the overlay.</param>
        /// <param name="angleCorrectedBeamFormationPositioningProvider">The beam formation positioning provider for the beam formation.</param>
        /// <param name="formationSettings">The formation settings for the current beam formation.</param>
        public void BindToConfiguration(WeldOverlay overlay, ITransformableWeldSolid weldSolid,
            ICustomWeldOverlay customWeldOverlay, IValueProperty<bool> showMultipleLegs,
            IValueProperty<IContextCollection> contexts, ISpecimen specimen,
            IBeamFormationPositioningProvider angleCorrectedBeamFormationPositioningProvider,
            IFormationSettings formationSettings)
        {
            // With no weld solid, the overlay gets empty sections and nothing is stored or
            // subscribed, so a later UnbindConfiguration does nothing; CustomWeldOverlaySegments
            // is left as it was.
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

            // Formation types other than sectorial and compound have no beam angle step to
            // observe.
            if (_formationSettings != null)
            {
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
            }

            // Both sides feed into every section, so a change on either side rebuilds all
            // sections.
            _weldSolid.LeftSideSegments.CollectionChanged += OnWeldSegmentsCollectionChanged;
            _weldSolid.RightSideSegments.CollectionChanged += OnWeldSegmentsCollectionChanged;
            if (_customWeldOverlay != null)
            {
                _customWeldOverlay.ValueChanged += OnCustomWeldOverlayValueChanged;
            }

            _observers.Add(PropertyChangeActionTriggerFactory.CreateValueActionTrigger(_overlay.AxisYRange, _ => { Update(); }));
            _observers.Add(PropertyChangeActionTriggerFactory.CreateValueActionTrigger(_overlay.AxisYStart, _ => { Update(); }));
            _observers.Add(PropertyChangeActionTriggerFactory.CreateValueActionTrigger(Units.Instance.DistanceUnitType, _ => { Update(); }));

            if (_beamAngleStep != null)
            {
                _observers.Add(PropertyChangeActionTriggerFactory.CreateValueActionTrigger(_beamAngleStep, _ => { Update(); }));
            }

            if (_showMultipleLegs != null)
            {
                _observers.Add(PropertyChangeActionTriggerFactory.CreateValueActionTrigger(_showMultipleLegs, _ => { Update(); }));
            }

            // Initial computation, so the overlay is filled before any change notification
            // arrives.
            UpdateSegments();
            UpdateCustomSegments();
        }

        /// <summary>
        /// Unbind the current weld overlay instance from the current configuration.
        /// </summary>
        public void UnbindConfiguration()
        {
            // A null weld solid means nothing was bound, either because binding never ran or
            // because it received a null weld solid.
            if (_weldSolid == null)
            {
                return;
            }

            // Handlers are detached before the references are nulled, because the detach needs the
            // objects they were attached to.
            _weldSolid.LeftSideSegments.CollectionChanged -= OnWeldSegmentsCollectionChanged;
            _weldSolid.RightSideSegments.CollectionChanged -= OnWeldSegmentsCollectionChanged;
            if (_customWeldOverlay != null)
            {
                _customWeldOverlay.ValueChanged -= OnCustomWeldOverlayValueChanged;
            }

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

        private void Update()
        {
            UpdateSegments();
            UpdateCustomSegments();
        }

        private void OnWeldSegmentsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            UpdateSegments();
        }

        private void OnCustomWeldOverlayValueChanged(object sender, System.EventArgs e)
        {
            UpdateCustomSegments();
        }

        private void UpdateSegments()
        {
            // Guards against notifications that arrive after unbinding.
            if (_weldSolid == null)
            {
                return;
            }

            var sections = new List<IWeldOverlaySection>();
            // A weld needs both flanks; if either is empty the overlay shows no sections.
            if (!_weldSolid.LeftSideSegments.Any() || !_weldSolid.RightSideSegments.Any())
            {
                _overlay.Sections = sections;
                return;
            }

            double conversionFactor = UnitUtils.GetConversionFactor(WeldSolidUnit, Units.Instance.DistanceUnitType.Value);

            // Leg height comes from the weld's thickness, or else from the vertical span of the
            // untransformed left segments, converted from millimetres. The fallback needs at least
            // one left segment, which the check above ensures.
            double segmentHeight = (_weldSolid.Thickness?.Value ?? GetSegmentsHeight(_weldSolid.LeftSideSegments)) * conversionFactor;
            // The visible vertical extent; legs are stacked until they reach it.
            double overlayHeight = _overlay.AxisYRange.Value + _overlay.AxisYStart.Value;

            // ToList fixes the lazily transformed sequences, so they are not re-evaluated each
            // time they are enumerated below.
            var leftWeldSegments = GetCorrectedSegments(_weldSolid.LeftSideSegments, _weldSolid.TransformationMatrix.Value).ToList();
            var rightWeldSegments = GetCorrectedSegments(_weldSolid.RightSideSegments, _weldSolid.TransformationMatrix.Value).ToList();
            var mirroredLeftWeldSegments = MirrorVertically(leftWeldSegments, segmentHeight);
            var mirroredRightWeldSegments = MirrorVertically(rightWeldSegments, segmentHeight);

            // For pipe-axial welds the last two HAZ segments on each side are dropped. Take with a
            // count below zero yields nothing, so lists with fewer than two segments become empty.
            IEnumerable<ISegment> leftHazSegments = _weldSolid.IsPipeAxial ? _weldSolid.LeftSideHazSegments.Take(_weldSolid.LeftSideHazSegments.Count - 2) : _weldSolid.LeftSideHazSegments;
            IEnumerable<ISegment> rightHazSegments =
                _weldSolid.IsPipeAxial ? _weldSolid.RightSideHazSegments.Take(_weldSolid.RightSideHazSegments.Count - 2) : _weldSolid.RightSideHazSegments;

            var leftHazSegmentsCorrected = GetCorrectedSegments(leftHazSegments, _weldSolid.TransformationMatrix.Value).ToList();
            var rightHazSegmentsCorrected = GetCorrectedSegments(rightHazSegments, _weldSolid.TransformationMatrix.Value).ToList();
            var mirroredLeftHazSegmentsCorrected = MirrorVertically(leftHazSegmentsCorrected, segmentHeight);
            var mirroredRightHazSegmentsCorrected = MirrorVertically(rightHazSegmentsCorrected, segmentHeight);

            double currentHeight = 0;
            var useMirrored = false;

            // This branch reads _formationSettings.Type, so it needs formation settings to be
            // bound whenever the weld is pipe-axial.
            if (_weldSolid.IsPipeAxial && _formationSettings.Type.Value != FormationType.TotalFocusingMethod)
            {
                IEnumerable<ISegment> leftSideOverlayCod = CalculateOverlayCod(leftWeldSegments);
                IEnumerable<ISegment> rightSideOverlayCod = CalculateOverlayCod(rightWeldSegments);
                sections.Add(new WeldOverlaySection(leftSideOverlayCod.ToList(), rightSideOverlayCod.ToList()));

                // A HAZ width within 1e-6 of zero counts as no HAZ, and then no HAZ section is
                // added.
                if (Comparison.AreNotEqual(_weldSolid.HazWidth.Value, 0, 0.000001))
                {
                    var reversedRightHazSegmentsCorrected = new List<ISegment>();
                    var counter = rightHazSegmentsCorrected.Count;
                    // Post-decrement walks indices from Count-1 down to 0, so the copy reverses
                    // the list; an empty list gives an empty copy.
                    while (counter-- != 0)
                    {
                        reversedRightHazSegmentsCorrected.Add(rightHazSegmentsCorrected[counter]);
                    }

                    var reversedLeftHazSegmentsCorrected = new List<ISegment>();
                    counter = leftHazSegmentsCorrected.Count;
                    while (counter-- != 0)
                    {
                        reversedLeftHazSegmentsCorrected.Add(leftHazSegmentsCorrected[counter]);
                    }

                    IEnumerable<ISegment> overlayCod1 = CalculateOverlayCod(reversedLeftHazSegmentsCorrected);
                    IEnumerable<ISegment> overlayCod2 = CalculateOverlayCod(reversedRightHazSegmentsCorrected);
                    sections.Add(new WeldOverlaySection(overlayCod1.ToList(), overlayCod2.ToList()));
                }
            }
            else
            {
                // Each pass adds one leg, alternating between original and mirrored geometry and
                // shifted up by one leg height. For example, with a leg height of 10 and an
                // overlay height of 25, legs start at 0 (original), 10 (mirrored) and 20
                // (original). If the overlay height is zero or less, no section is added.
                while (currentHeight < overlayHeight)
                {
                    IEnumerable<ISegment> leftOverlaySegments = !useMirrored ? leftWeldSegments : mirroredLeftWeldSegments;
                    IEnumerable<ISegment> rightOverlaySegments = !useMirrored ? rightWeldSegments : mirroredRightWeldSegments;
                    // The lambdas capture currentHeight itself rather than a copy, so these
                    // deferred sequences must be materialised, as the ToList calls below do,
                    // before currentHeight is advanced.
                    leftOverlaySegments = leftOverlaySegments.Select(s => OffsetVertically(s, currentHeight));
                    rightOverlaySegments = rightOverlaySegments.Select(s => OffsetVertically(s, currentHeight));

                    if (Comparison.AreNotEqual(_weldSolid.HazWidth.Value, 0, 0.000001))
                    {
                        IEnumerable<ISegment> hazLeftOverlaySegments = !useMirrored ? leftHazSegmentsCorrected : mirroredLeftHazSegmentsCorrected;
                        IEnumerable<ISegment> hazRightOverlaySegments = !useMirrored ? rightHazSegmentsCorrected : mirroredRightHazSegmentsCorrected;
                        hazLeftOverlaySegments = hazLeftOverlaySegments.Select(s => OffsetVertically(s, currentHeight));
                        hazRightOverlaySegments = hazRightOverlaySegments.Select(s => OffsetVertically(s, currentHeight));
                        leftOverlaySegments = leftOverlaySegments.Concat(hazLeftOverlaySegments);
                        rightOverlaySegments = rightOverlaySegments.Concat(hazRightOverlaySegments);
                    }

                    sections.Add(new WeldOverlaySection(leftOverlaySegments.ToList(), rightOverlaySegments.ToList()));

                    // A null or false multiple-legs property limits the overlay to the first leg.
                    if (_showMultipleLegs == null || !_showMultipleLegs.Value)
                    {
                        break;
                    }

                    useMirrored = !useMirrored;
                    currentHeight += segmentHeight;
                }
            }

            _overlay.Sections = sections;
        }

        private IEnumerable<ISegment> CalculateOverlayCod(IEnumerable<ISegment> segments)
        {
            // The number of point lists kept per segment; each segment's result fills one row of
            // overlayParts.
            const int MAX_CODES_NUMBERS = 8;

            double innerPipeRadius = _specimen.Pipe.OuterRadius.Value;
            double weldOrHazThickness = _specimen.Pipe.Thickness.Value;

            List<ISegment> overlayCodSegments = new List<ISegment>();
            List<TwoDimensionalPoint> overlayCodPoints = new List<TwoDimensionalPoint>();

            var segmentsCount = 0;
            // overlayParts[segment, code] holds the points that GetOverlayCod returned for that
            // segment at that code index.
            var overlayParts = new List<TwoDimensionalPoint>[segments.Count(), MAX_CODES_NUMBERS];

            foreach (ISegment segment in segments)
            {
                var cod = new OverlayCod();
                List<TwoDimensionalPoint>[] overlayCod = cod.GetOverlayCod(_contexts.Value, MAX_CODES_NUMBERS, innerPipeRadius, weldOrHazThickness, _angleCorrectedBeamFormationPositioningProvider, segment);
                for (var i = 0; i < overlayCod.Count(); i++)
                {
                    // Each point list is copied into the table. If GetOverlayCod returns more than
                    // MAX_CODES_NUMBERS lists, this index is out of range.
                    overlayParts[segmentsCount, i] = new List<TwoDimensionalPoint>(overlayCod[i].ToList());
                }

                segmentsCount++;
            }

            // Codes are visited from the highest index down, and the segment direction switches on
            // each code's parity, so the points form one serpentine path. With two segments: code
            // 7 takes segments 0,1, code 6 takes 1,0, code 5 takes 0,1, and so on down to code 0.
            for (var codNumber = 0; codNumber < MAX_CODES_NUMBERS; codNumber++)
            {
                int reverseCodNumber = MAX_CODES_NUMBERS - codNumber - 1;
                bool order = !Comparison.AreApproximatelyEqual(reverseCodNumber % 2, 0);
                for (var partNumber = 0; partNumber < segmentsCount; partNumber++)
                {
                    int segmentIndex = order ? partNumber : segmentsCount - 1 - partNumber;
                    overlayCodPoints.AddRange(overlayParts[segmentIndex, reverseCodNumber].ToList());
                }
            }

            // Consecutive points are joined into line segments, so n points give n-1 segments and
            // fewer than two points give none. Each 2D point becomes a Point whose first
            // coordinate is 0.
            for (var i = 0; i < overlayCodPoints.Count - 1; i++)
            {
                var firstPoint = new Point(0, overlayCodPoints[i].X, overlayCodPoints[i].Y);
                var secondPoint = new Point(0, overlayCodPoints[i + 1].X, overlayCodPoints[i + 1].Y);

                overlayCodSegments.Add(new LineSegment(firstPoint, secondPoint));
            }

            return overlayCodSegments;
        }

        private void UpdateCustomSegments()
        {
            // An empty list is assigned first, so every early return leaves the overlay with no
            // custom segments.
            var segments = new List<ISegment>();
            _overlay.CustomWeldOverlaySegments = segments;
            if (_customWeldOverlay == null || !_customWeldOverlay.Segments.Any())
            {
                return;
            }

            double conversionFactor = UnitUtils.GetConversionFactor(WeldSolidUnit, Units.Instance.DistanceUnitType.Value);

            double segmentHeight = _customWeldOverlay.SpecimenThickness * conversionFactor;
            double overlayHeight = _overlay.AxisYRange.Value + _overlay.AxisYStart.Value;

            var transformedSegments = TransformSegments(_customWeldOverlay.Segments, _customWeldOverlay.TransformationMatrix.Value);

            // Only an explicit false limits this to one copy; unlike UpdateSegments, a null
            // multiple-legs property leads to stacked legs here.
            if (_showMultipleLegs != null && !_showMultipleLegs.Value)
            {
                segments.AddRange(transformedSegments);
                _overlay.CustomWeldOverlaySegments = segments;
                return;
            }

            // TransformSegments reverses the order of the segments, and mirroring reverses it
            // again, so mirrored legs run in the original order.
            var mirroredSegments = MirrorVertically(transformedSegments, segmentHeight);

            double currentHeight = 0;
            var useMirrored = false;
            // Stacks copies in the same way as the weld legs. AddRange enumerates at once, so each
            // pass uses the current value of currentHeight.
            while (currentHeight < overlayHeight)
            {
                var effectiveSegments = (useMirrored ? mirroredSegments : transformedSegments).Select(s => OffsetVertically(s, currentHeight));
                segments.AddRange(effectiveSegments);

                useMirrored = !useMirrored;
                currentHeight += segmentHeight;
            }
            // The same list instance is assigned again once it is filled.
            _overlay.CustomWeldOverlaySegments = segments;
        }

        /// <summary>
        /// Transforms the segments by a provided transformation matrix.
        /// For negative scale values it inverts the segments' order so when the segments are drawn they will not overlap. 
        /// </summary>
        /// <param name="segments">The segments.</param>
        /// <param name="transform">The transformation.</param>
        private static IReadOnlyList<ISegment> TransformSegments(IReadOnlyList<ISegment> segments, TransformationMatrix transform)
        {
            var transformedSegments = new List<ISegment>();

            // Uses the product of the matrix elements at indices 5 and 10; when it is
            // non-negative, transformed arc endpoints are swapped.
            var isRotatedByEvenMultipleOf180 = Comparison.IsGreaterThanOrEqual(transform.Elements[5] * transform.Elements[10], 0);
            var scale = transform.ExtractScale();

            // A scale with zero X yields no segments at all.
            if (Comparison.AreApproximatelyEqual(scale.X, 0))
            {
                return transformedSegments;
            }

            // Segments are read from last to first and each is reversed, whatever the sign of the
            // scale, so the result runs the chain in the opposite direction. For example,
            // A(p0→p1), B(p1→p2) becomes B'(p2→p1), A'(p1→p0).
            for (var i = 0; i < segments.Count; i++)
            {
                ISegment segment = segments[segments.Count - i - 1];
                // Partial arcs are rebuilt rather than transformed directly: the radius is scaled
                // by |scale.X| and the normal and radial orientation are kept. Arcs spanning 360°
                // and all other segments take the Inverse-then-Transform path.
                if (segment is ArcSegment arc && !Comparison.AreApproximatelyEqual(System.Math.Abs(arc.LastAngle.Degrees - arc.FirstAngle.Degrees), 360))
                {
                    var transformedArc = new ArcSegment(
                        arc.Centroid.Transform(transform),
                        arc.Radius * System.Math.Abs(scale.X),
                        arc.PlaneNormal,
                        arc.RadialOrientation,
                        isRotatedByEvenMultipleOf180 ? arc.SecondPoint.Transform(transform) : arc.FirstPoint.Transform(transform),
                        isRotatedByEvenMultipleOf180 ? arc.FirstPoint.Transform(transform) : arc.SecondPoint.Transform(transform));

                    transformedSegments.Add(transformedArc);
                }
                else
                {
                    transformedSegments.Add(segment.Inverse().Transform(transform));
                }
            }

            return transformedSegments;
        }

        /// <summary>
        /// Lazy; each line segment is first oriented so its Z increases from first to second point,
        /// then transformed. Arcs keep their direction.
        /// </summary>
        private static IEnumerable<ISegment> GetCorrectedSegments(IEnumerable<ISegment> segments, TransformationMatrix transform)
        {
            segments = segments.Select(seg =>
            {
                if (seg is LineSegment line && line.FirstPoint.Z > line.SecondPoint.Z)
                {
                    seg = seg.Inverse();
                }

                return seg;
            });

            segments = segments.Select(seg => seg.Transform(transform));

            return segments;
        }

        /// <summary>
        /// Takes the absolute Z difference between the first segment's start and the last segment's
        /// end. It assumes a non-empty list whose ends are its lowest and highest points.
        /// </summary>
        private static double GetSegmentsHeight(IReadOnlyList<ISegment> segments)
        {
            Point point = segments[0].FirstPoint;
            return System.Math.Abs(segments[segments.Count - 1].SecondPoint.Z - point.Z);
        }

        private static IEnumerable<ISegment> MirrorVertically(IReadOnlyList<ISegment> segments, double verticalPosition)
        {
            // Flips Z and shifts by verticalPosition in one matrix. The segments then go through
            // TransformSegments, which also reverses their order and direction.
            TransformationMatrix transform = TransformationMatrix.CreateScale(new Vector(1, 1, -1)) *
                                             TransformationMatrix.CreateTranslation(new Vector(0, 0, -verticalPosition));
            return TransformSegments(segments, transform);
        }

        /// <summary>
        /// Moves a segment up by offset along Z, in the display unit of the computed heights.
        /// </summary>
        private static ISegment OffsetVertically(ISegment segment, double offset)
        {
            return segment.Transform(TransformationMatrix.CreateTranslation(new Vector(0, 0, offset)));
        }
    }
}
