/*
 * Keeps a pulser and receiver pair's probe center separation consistent with a crossing depth. The
 * crossing depth is held both as a distance in millimetres and as a percentage of part thickness.
 * The refracted angle is measured on the first segment traced from the pulser. From it, a
 * requested crossing depth yields a separation (tangent geometry for flat parts, circle geometry
 * for axial parts), and a changed separation yields the crossing depth back. Replacing a probe
 * resets the depth to 66 percent, as does a new specimen whose part type, velocity or thickness
 * differ. Geometry, offset and separation changes raise UpdateBeamSpread.
 */
namespace Minoza.BusinessCore.Conventional
{
    using System;
    using System.Linq;

    using BaseUtil.Net.Unit;
    using BaseUtil.Net.Utilities;
    using BaseUtil.Net.Value;

    using FoundationCLI.Geometry3D;

    using Minoza.BusinessCore.Mechanical;
    using Minoza.BusinessCore.Specimen;
    using ISpecimen = Minoza.BusinessCore.Specimen.ISpecimen;
    using Minoza.Model.Specimen;

    using static BaseUtil.Net.Math.Comparison;
    using Math = System.Math;

    /// <label id="Conventional.PitchCatch.PitchCatchProbeAssembly"/>
    /// <summary>
    /// This class is used to describe the physical assembly of two conventional probes for PitchCatch application.
    /// </summary>
    internal class ConventionalPitchCatchProbeAssembly : PitchCatchProbeAssemblyBase, IConventionalPitchCatchProbeAssembly
    {
        /// <summary>
        /// Defines the required default value for crossing depth
        /// If this value is not same for all scenarios, then this value should be moved under specimen configuration
        /// and should be changed based on requirement.
        /// </summary>
        private const int DefaultCrossingDepthPercentage = 66;

        /// <summary>
        /// Backing stores read by the two bounded values. The distance is in millimetres and the
        /// percentage is that distance over the thickness from GetThicknessInMillimeter, times 100;
        /// every setter below rewrites both.
        /// </summary>
        private double _crossingDepthPercentValue;
        private double _crossingDepthDistanceValue;

        /// <summary>
        /// Their setters route to SetCrossingDepthPercentage and SetCrossingDepthDistance, so an
        /// edit on either one recomputes the other and moves the separation.
        /// </summary>
        private readonly BoundedValue<double> _crossingDepthPercentage;
        private readonly BoundedValue<double> _crossingDepth;
        private readonly ISingleRayTracerFactory _rayTracerFactory;

        /// <summary>
        /// While false, both beam offset overrides return 0, so SetDefaultPcsForStandardPitchCatch
        /// then yields a separation of 0.
        /// </summary>
        private bool _hasReceiver;
        public IConventionalProbe PulserProbe { get; private set; }
        public IConventionalProbe ReceiverProbe { get; private set; }
        public IBoundedValue<double> CrossingDepthPercentage => _crossingDepthPercentage;
        public IBoundedValue<double> CrossingDepth => _crossingDepth;

        /// <summary>
        /// Initializes a new instance of the <see cref="ConventionalPitchCatchProbeAssembly"/> class.
        /// </summary>
        /// <param name="pulserProbe">The pulser probe instance.</param>
        /// <param name="pulserPositioning">The pulser probe positioning.</param>
        /// <param name="receiverProbe">The receiver probe instance, if any.</param>
        /// <param name="receiverPositioning">The receiver probe positioning, if any.</param>
        /// <param name="rayTracerFactory">The single ray tracer factory instance.</param>
        /// <param name="specimen">The specimen.</param>
        public ConventionalPitchCatchProbeAssembly(IConventionalProbe pulserProbe, IProbePositioning pulserPositioning, IConventionalProbe receiverProbe, IProbePositioning receiverPositioning, ISingleRayTracerFactory rayTracerFactory, ISpecimen specimen)
            : base(pulserPositioning, receiverPositioning, specimen)
        {
            PulserProbe = pulserProbe;
            ReceiverProbe = receiverProbe;
            // Order matters: the ray tracer factory and both bounded values must be assigned
            // before UpdateCrossingDepthValues, which traces a ray through the factory and
            // notifies both values.
            _rayTracerFactory = rayTracerFactory ?? throw new ArgumentNullException(nameof(rayTracerFactory));
            _crossingDepthPercentage = InitializeCrossingDepthPercentage();
            _crossingDepth = InitializeCrossingDepth();
            Initialize();
            UpdateCrossingDepthValues();
        }

        /// <summary>
        /// ProbeCenterSeparationChanged is raised only from the separation override and
        /// AdjustProbeCenterSeparation, not from SetDefaultPcsForStandardPitchCatch.
        /// </summary>
        public event Action UpdateBeamSpread;
        public event Action<IConventionalPitchCatchProbeAssembly> ProbeCenterSeparationChanged;

        #region IPitchCatchProbeAssembly implementation

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The bounded values are released only on explicit disposal, before the base class
                // cleans up.
                _crossingDepthPercentage.Dispose();
                _crossingDepth.Dispose();
            }

            base.Dispose(disposing);
        }

        private double GetRefractedAngleInRadians()
        {
            // A new tracer is created on each call from the pulser positioning's assembly
            // identifier.
            return GetRefractedAngleInRadians(_rayTracerFactory.CreateSingleRayTracerFromPulserConnectorId(PulserPositioning.ProbeAssemblyIdentifier), Specimen);
        }

        private static double GetThicknessInMillimeter(ISpecimen specimen)
        {
            // Pipes use wall thickness and bars their radius; any other part type falls back to
            // the plate thickness, all converted to millimetres.
            if (specimen.PartType.Value == PartType.Pipe)
            {
                return GeometryUtils.ValueIn(specimen.Pipe.Thickness, UnitType.Millimeter);
            }
            else if (specimen.PartType.Value == PartType.Bar)
            {
                return GeometryUtils.ValueIn(specimen.Bar.Radius, UnitType.Millimeter);
            }
            else
            {
                return GeometryUtils.ValueIn(specimen.Plate.Thickness, UnitType.Millimeter);
            }
        }

        private static double GetRefractedAngleInRadians(ISingleRayTracer rayTracer, ISpecimen specimen)
        {
            // Only the first segment is used, from the entry point p to the next point of the ray.
            var lineSegment = rayTracer.GetSegments(1).First();

            Plane screen;
            var p = lineSegment.FirstPoint;
            // An entry point at Z zero is taken as lying on a flat top surface, so the screen
            // plane is horizontal. Otherwise the plane's normal points from p toward the centroid,
            // with no X component for axial parts and no Y component otherwise, giving the
            // cylinder's tangent plane at p.
            if (AreApproximatelyEqual(p.Z, 0))
            {
                screen = new Plane(new Vector(0, 0, 1), p);
            }
            else
            {
                var center = specimen.GetPart().GetCentroid();
                if (specimen.IsAxial())
                {
                    screen = new Plane((new Point(p.X, center.Y, center.Z) - p).Normalized, p);
                }
                else
                {
                    screen = new Plane((new Point(center.X, p.Y, center.Z) - p).Normalized, p);
                }
            }

            // Projecting the far point onto the tangent plane gives the ray's direction along the
            // surface. The angle between that and the ray is the angle below the surface, so π/2
            // minus it is the angle from the normal. Example: a ray 30° below the surface returns
            // π/2 − π/6, that is 60°.
            var q = ProjectPoint(lineSegment.SecondPoint, screen);

            return Math.PI / 2 - (((q - p).AngleBetween(lineSegment.SecondPoint - p)).Radians);
        }

        private static Point ProjectPoint(Point p, Plane screen)
        {
            // A line through p along the plane normal meets the plane at one point, the orthogonal
            // projection of p.
            var line = new Line(p, screen.Normal);
            var intersectionResult = screen.CalculateIntersection(line);

            return intersectionResult.IntersectionPoints.First();
        }

        /// <inheritdoc/>
        public override void ChangeSpecimen(Specimen specimen)
        {
            // Must be evaluated before base.ChangeSpecimen, since afterwards Specimen already
            // returns the new specimen.
            bool performPostUpdate = NeedToUpdateCrossingDepthOnSpecimenChange((Specimen)Specimen, specimen);
            base.ChangeSpecimen(specimen);
            if (performPostUpdate)
            {
                // Resetting to the default recomputes the distance from the new thickness and
                // moves the separation to match.
                SetCrossingDepthPercentageAndNotify(DefaultCrossingDepthPercentage);
            }
        }

        /// <inheritdoc/>
        public override void UpdateGeometry()
        {
            base.UpdateGeometry();
            RaiseUpdateBeamSpread();
        }

        /// <summary>
        /// Changes Pulser probe.
        /// </summary>
        /// <param name="pulserProbe">The pulser to change to.</param>
        public void ChangePulserProbe(IConventionalProbe pulserProbe)
        {
            // Replacing either probe discards the previous crossing depth in favour of the default
            // percentage.
            PulserProbe = pulserProbe;
            SetCrossingDepthPercentageAndNotify(DefaultCrossingDepthPercentage);
        }

        /// <summary>
        /// Changes Receiver probe.
        /// </summary>
        /// <param name="receiverProbe">The receiver to change to.</param>
        public void ChangeReceiverProbe(IConventionalProbe receiverProbe)
        {
            ReceiverProbe = receiverProbe;
            SetCrossingDepthPercentageAndNotify(DefaultCrossingDepthPercentage);
        }

        /// <summary>
        /// Method sets crossing depth percentage and notifies to any subscribed views.
        /// </summary>
        /// <param name="percentage">Crossing depth percentage value.</param>
        public void SetCrossingDepthPercentageAndNotify(int percentage)
        {
            // The inner setter notifies only the distance; this call also notifies the percentage.
            SetCrossingDepthPercentage(percentage);

            _crossingDepthPercentage.NotifyValuePropertyChanged();
        }

        /// <summary>
        /// Method sets whether assembly has a receiver or not.
        /// </summary>
        /// <param name="hasReceiver">Whether assembly is a TOFD assembly or not.</param>
        public void SetHasReceiver(bool hasReceiver)
        {
            // The flag is stored before the base sets the separation from the pulser position. The
            // crossing depth is then derived from the resulting separation, rather than the
            // separation being adjusted to keep the old depth.
            _hasReceiver = hasReceiver;
            InitializeProbeCenterSeparationFromPulserPosition();
            UpdateCrossingDepthValues();
        }

        /// <summary>
        /// Sets the PCS to be the distance between the exit points required for a PE configuration.
        /// </summary>
        public void SetDefaultPcsForStandardPitchCatch()
        {
            // Adds both wedge offsets, takes the absolute value and converts from metres to the
            // separation's unit; e.g. 0.010 m and 0.012 m give 22 when the unit is millimetres.
            // The base setter is called directly, so crossing depth values and events are not
            // updated here.
            var newPcs = UnitUtils.Convert(Math.Abs(GetPulserBeamOffsetInMeter() + GetReceiverBeamOffsetInMeter()), UnitType.Meter, ProbeCenterSeparation.Unit);
            base.SetProbeCenterSeparation(newPcs);
        }

        protected override void SetProbeCenterSeparation(double value)
        {
            // Unlike AdjustProbeCenterSeparation, this direction keeps the given separation and
            // derives the crossing depth from it.
            base.SetProbeCenterSeparation(value);
            UpdateCrossingDepthValues();
            RaiseUpdateBeamSpread();
            ProbeCenterSeparationChanged?.Invoke(this);
        }

        protected override double GetPulserBeamOffsetInMeter()
        {
            // Without a receiver the offset is 0, otherwise the wedge's primary offset; the
            // receiver override follows the same rule.
            if (!_hasReceiver)
            {
                return 0;
            }

            return PulserProbe.Wedge.Offset.Primary;
        }

        protected override double GetReceiverBeamOffsetInMeter()
        {
            if (!_hasReceiver)
            {
                return 0;
            }

            return ReceiverProbe.Wedge.Offset.Primary;
        }

        protected override void SetIndexOffset(double value)
        {
            // Offset changes move the beams, so listeners are asked to recompute the beam spread;
            // the scan offset override does the same.
            base.SetIndexOffset(value);
            RaiseUpdateBeamSpread();
        }

        protected override void SetScanOffset(double value)
        {
            base.SetScanOffset(value);
            RaiseUpdateBeamSpread();
        }
        #endregion

        #region Crossing depth related implementation

        private BoundedValue<double> InitializeCrossingDepthPercentage()
        {
            // Lower bound 0 and no maximum is set. The read-only flag passed here is evaluated
            // once, from the specimen at construction.
            return ValueBuilderPool.Instance
                .GetBoundedValueBuilderInstance<double>(message: nameof(InitializeCrossingDepthPercentage))
                .SetValue(() => _crossingDepthPercentValue, SetCrossingDepthPercentage)
                .SetMinimumBoundary(0)
                .SetUnitType(UnitType.None)
                .SetReadOnly(Specimen.IsAxial())
                .BuildResult(nameof(CrossingDepthPercentage));
        }

        private BoundedValue<double> InitializeCrossingDepth()
        {
            // Same setup as the percentage but in millimetres, with SetCrossingDepthDistance as
            // setter.
            return ValueBuilderPool.Instance
                .GetBoundedValueBuilderInstance<double>(message: nameof(InitializeCrossingDepth))
                .SetValue(() => _crossingDepthDistanceValue, SetCrossingDepthDistance)
                .SetMinimumBoundary(0)
                .SetUnitType(UnitType.Millimeter)
                .SetReadOnly(Specimen.IsAxial())
                .BuildResult(nameof(CrossingDepth));
        }

        private void SetCrossingDepthPercentage(double value)
        {
            _crossingDepthPercentValue = value;

            var thicknessInMm = GetThicknessInMillimeter(Specimen);
            // Example: 66 percent of a 20 mm plate gives 13.2 mm. The stored values keep this
            // request even when AdjustProbeCenterSeparation rejects the resulting separation.
            _crossingDepthDistanceValue = value * thicknessInMm / 100.0;
            AdjustProbeCenterSeparation(_crossingDepthDistanceValue);
            _crossingDepth.NotifyValuePropertyChanged();
        }

        private void SetCrossingDepthDistance(double value)
        {
            var thicknessInMm = GetThicknessInMillimeter(Specimen);
            _crossingDepthDistanceValue = value;
            // Inverse of the percentage setter: 10 mm in a 25 mm wall gives 40 percent. A zero
            // thickness gives an infinite or NaN percentage.
            _crossingDepthPercentValue = _crossingDepthDistanceValue / thicknessInMm * 100.0;

            AdjustProbeCenterSeparation(value);
            _crossingDepthPercentage.NotifyValuePropertyChanged();
        }

        /// <summary>
        /// Turns a crossing depth into the separation at which both beams cross at that depth;
        /// UpdateCrossingDepthValues is the inverse.
        /// </summary>
        private void AdjustProbeCenterSeparation(double crossingDepthInMm)
        {
            var refractedAngle = GetRefractedAngleInRadians();

            double pcs;
            if (Specimen.IsAxial())
            {
                var outsideRadius = GetPipeRadius(Specimen, UnitType.Millimeter);
                // For axial parts the separation is the arc between the entry points on the
                // outer circle of the given radius, from the triangle formed by the centre, an
                // entry point and the crossing point at crossing depth below the surface.
                var deltaAngle = Math.Asin(Math.Sin(refractedAngle) * outsideRadius / (outsideRadius - crossingDepthInMm)) - refractedAngle;
                // Example: radius 100 mm, depth 10 mm, 45° refraction gives asin(0.7071 × 100 /
                // 90) ≈ 0.904 rad; minus 0.785 leaves 0.118, so the arc is about 23.6 mm. The asin
                // argument exceeds 1 when the ray never reaches that depth, giving NaN.
                pcs = 2 * outsideRadius * deltaAngle;
            }
            else
            {
                // Each beam travels tan(angle) × depth sideways, so 45° and 13.2 mm give 26.4 mm.
                pcs = 2 * Math.Tan(refractedAngle) * crossingDepthInMm;
            }

            if (double.IsNaN(pcs) && Specimen.IsAxialPipe())
            {
                // For an axial pipe, a NaN separation is replaced by the pipe thickness value.
                pcs = Specimen.Pipe.Thickness.Value;
            }

            // A separation that could not be computed or is above the maximum is ignored, leaving
            // the previous separation while the crossing depth values keep the new request.
            if (double.IsNaN(pcs) || pcs > ProbeCenterSeparation.Maximum)
            {
                return;
            }

            // The base setter is used so the override does not run, since it would recompute the
            // crossing depth from the separation and overwrite the value just requested. The
            // events are raised here instead.
            base.SetProbeCenterSeparation(pcs);

            ProbeCenterSeparationChanged?.Invoke(this);
            RaiseUpdateBeamSpread();
        }

        /// <summary>
        /// Derives both crossing depth values from the current separation without moving it; the
        /// result is only notified, never fed back into AdjustProbeCenterSeparation.
        /// </summary>
        private void UpdateCrossingDepthValues()
        {
            var refractedAngle = GetRefractedAngleInRadians();

            if (Specimen.IsAxial())
            {
                if (Specimen.PartType.Value == PartType.Pipe)
                {
                    UpdateCrossingDepthValuesForAxialPipe(refractedAngle);
                }
                else
                {
                    var outsideRadius = GetPipeRadius(Specimen, UnitType.Millimeter);

                    // For a bar the separation is treated as a chord, so half of it over the
                    // radius is the sine of half the central angle. The law of sines in the
                    // triangle of centre, entry point and crossing point gives the crossing
                    // point's distance from the centre; the depth is the radius minus that.
                    var deltaAngle = Math.Asin(ProbeCenterSeparation.Value / outsideRadius / 2);

                    _crossingDepthDistanceValue = outsideRadius - Math.Sin(refractedAngle) * outsideRadius / Math.Sin(Math.PI - refractedAngle - deltaAngle);
                }
            }
            else
            {
                // Inverse of the flat case in AdjustProbeCenterSeparation: 26.4 mm at 45° gives
                // 13.2 mm.
                _crossingDepthDistanceValue = ProbeCenterSeparation.Value / 2 / Math.Tan(refractedAngle);
            }

            var thicknessInMm = GetThicknessInMillimeter(Specimen);
            // The percentage follows the distance, whichever branch produced it.
            _crossingDepthPercentValue = _crossingDepthDistanceValue / thicknessInMm * 100.0;

            _crossingDepth.NotifyValuePropertyChanged();
            _crossingDepthPercentage.NotifyValuePropertyChanged();
        }

        private void UpdateCrossingDepthValuesForAxialPipe(double refractedAngle)
        {
            var outsideRadius = GetPipeRadius(Specimen, UnitType.Millimeter);
            var planarHalfDistance = outsideRadius;
            var planarDistance = 2.0 * planarHalfDistance;
            // Here the separation is an arc, so deltaAngle is half the central angle.
            // radiusDistance is the chord between entry points, and radiusDistanceInverse is the
            // sagitta, how far the chord's midpoint lies below the surface. The beams meet half a
            // chord divided by tan(refracted + delta) below the chord.
            var deltaAngle = ProbeCenterSeparation.Value / planarDistance;
            var radiusDistance = planarDistance * Math.Sin(deltaAngle);
            var radiusDistanceInverse = planarHalfDistance - planarHalfDistance * Math.Cos(deltaAngle);
            var gammaAngle = refractedAngle + deltaAngle;
            // Example: radius 100 mm, separation 23.6 mm, 45° gives delta 0.118, chord ≈ 23.55 and
            // sagitta ≈ 0.70. Then 11.78 / tan(0.903) ≈ 9.28, so the depth is ≈ 9.97 mm,
            // round-tripping the 10 mm example of AdjustProbeCenterSeparation.
            var flatModelBoltHoleDistance = 0.5 * radiusDistance / Math.Tan(gammaAngle) + radiusDistanceInverse;

            _crossingDepthDistanceValue = flatModelBoltHoleDistance;
        }

        private static bool NeedToUpdateCrossingDepthOnSpecimenChange(Specimen oldSpecimen, Specimen newSpecimen)
        {
            // Any one of part type, velocity or thickness differing triggers the reset; other
            // specimen changes do not trigger it here.
            var bPartTypeDifferent = oldSpecimen.IsPartTypeDifferent(newSpecimen);
            var bVelocityDifferent = oldSpecimen.IsVelocityDifferent(newSpecimen);
            var bThicknessDifferent = oldSpecimen.IsThicknessDifferent(newSpecimen);
            return bPartTypeDifferent || bVelocityDifferent || bThicknessDifferent;
        }
        #endregion

        #region Event raising methods

        private void RaiseUpdateBeamSpread()
        {
            UpdateBeamSpread?.Invoke();
        }
        #endregion
    }
}
