using System;
using System.Linq;
using BaseUtil.Net.Math;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Utilities;
using BaseUtil.Net.Value;
using FoundationCLI.Geometry3D;
using Minoza.BusinessCore.Mechanical;
using Minoza.BusinessCore.Specimen;
using ISpecimen = Minoza.BusinessCore.Specimen.ISpecimen;
using Minoza.Model.Specimen;
using ILineSegmentsFactory = Minoza.BusinessCore.Mechanical.ILineSegmentsFactory;

namespace Minoza.BusinessCore.Conventional
{
    /// <summary>
    ///     Probe assembly parameters that are specific to the conventional UT usages.
    /// </summary>
    internal class ConventionalProbeAssemblyParameters : ProbeAssemblyParametersBase, IConventionalProbeAssemblyParameters
    {
        /// <summary>
        /// Percentage of the specimen thickness used whenever the crossing depth is reset, so 66 on
        /// a 30 mm plate puts the crossing at 19.8 mm.
        /// </summary>
        private const int DefaultCrossingDepthPercentage = 66;

        /// <summary>
        /// Backing store for CrossingDepthPercentage; kept in step with _crossingDepthDistanceValue
        /// by the two setters and UpdateCrossingDepthValues.
        /// </summary>
        private double _crossingDepthPercentValue;

        /// <summary>
        /// Crossing depth in millimeters, measured from the scan surface.
        /// </summary>
        private double _crossingDepthDistanceValue;

        private readonly BoundedValue<double> _crossingDepthPercentage;

        private readonly BoundedValue<double> _crossingDepth;

        private readonly ILineSegmentsFactory _lineSegmentsFactory;

        private readonly IGroupsUpdater _groupsUpdater;

        /// <summary>
        /// When false, both beam offsets read as zero, so the default probe center separation
        /// ignores the wedges.
        /// </summary>
        private bool _hasReceiver;

        /// <summary>
        ///     Updates the beam spread after a recalculation of it is required.
        /// </summary>
        public event Action UpdateBeamSpread;

        public IConventionalProbe PulserProbe { get; private set; }

        public IConventionalProbe ReceiverProbe { get; private set; }

        /// <summary>
        ///     Gets the crossing depth percentage.
        /// </summary>
        public IBoundedValue<double> CrossingDepthPercentage
        {
            get { return _crossingDepthPercentage; }
        }

        /// <summary>
        ///     Gets the crossing depth.
        /// </summary>
        public IBoundedValue<double> CrossingDepth
        {
            get { return _crossingDepth; }
        }

        public ConventionalProbeAssemblyParameters(
            IConventionalProbe pulserProbe,
            IProbePositioning pulserPositioning,
            IConventionalProbe receiverProbe,
            IProbePositioning receiverPositioning,
            ILineSegmentsFactory lineSegmentsFactory,
            ISpecimen specimen,
            IGroupsUpdater groupsUpdater)
            : base(pulserPositioning, receiverPositioning, specimen)
        {
            PulserProbe = pulserProbe;
            ReceiverProbe = receiverProbe;
            // Only this dependency is checked; the groups updater may be null and is then skipped.
            _lineSegmentsFactory = lineSegmentsFactory ?? throw new ArgumentNullException("lineSegmentsFactory");
            _groupsUpdater = groupsUpdater;

            // The bounded values must exist before Initialize and UpdateCrossingDepthValues, which
            // notify through them.
            _crossingDepthPercentage = InitializeCrossingDepthPercentage();
            _crossingDepth = InitializeCrossingDepth();

            Initialize();
            // Derives the crossing depth from the current probe center separation rather than
            // applying the default percentage.
            UpdateCrossingDepthValues();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _crossingDepthPercentage.Dispose();
                _crossingDepth.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Returns 0 when there is no pulser probe or no first beam segment, which makes the
        /// flat-part formulas yield a crossing depth of infinity or a separation of zero.
        /// </summary>
        private double GetRefractedAngleInRadians()
        {
            if (PulserProbe == null)
            {
                return 0;
            }

            LineSegment segment = _lineSegmentsFactory.GetFirstSegment(
                PulserPositioning,
                PulserProbe,
                Specimen,
                null);

            return segment == null ? 0 : GetRefractedAngleInRadians(segment, Specimen);
        }

        /// <summary>
        /// Pipes use wall thickness, bars use radius, and every other part type is treated as a
        /// plate.
        /// </summary>
        private static double GetThicknessInMillimeter(ISpecimen specimen)
        {
            PartType partType = specimen.PartType.Value;
            if (partType == PartType.CurvedPlate || partType == PartType.Pipe)
            {
                return specimen.Pipe.Thickness.Value;
            }

            if (partType == PartType.Bar)
            {
                return specimen.Bar.Radius.Value;
            }

            return specimen.Plate.Thickness.Value;
        }

        /// <summary>
        ///     Calculates the refracted angle between wedge and specimen: the angle between normal to pulser's surface and the
        ///     incidence ray.
        /// </summary>
        /// <param name="segment">The transmitted beam segment.</param>
        /// <param name="specimen">The specimen.</param>
        /// <returns>The refracted angle in radians.</returns>
        private static double GetRefractedAngleInRadians(ISegment segment, ISpecimen specimen)
        {
            // Projected plane is the YOZ plane going through the first point.
            // If the position is configured in a Cartesian specimen coordinate system or in a cylindrical coordinate system, 
            // the first point is at z = 0 or y = 0, and the YOZ plane is parallel to the screen, so the second point is projected
            // at the same place as if it was projected on the actual screen.
            Point point = segment.FirstPoint;

            // A first point at z = 0 projects onto the z = 0 plane; otherwise the plane faces the
            // part centroid so that the angle is measured in the section through the axis.
            Plane projectedPlane;
            if (Comparison.AreApproximatelyEqual(point.Z, 0))
            {
                projectedPlane = new Plane(new Vector(0, 0, 1), point);
            }
            else
            {
                // Otherwise, we project on a plane going through the first point and parallel to the YOZ plane of the pipe
                // coordinate system.
                Point centroid = specimen.GetPart().GetCentroid();
                if (specimen.IsAxial())
                {
                    projectedPlane = new Plane((new Point(point.X, centroid.Y, centroid.Z) - point).Normalized, point);
                }
                else
                {
                    projectedPlane = new Plane((new Point(centroid.X, point.Y, centroid.Z) - point).Normalized, point);
                }
            }

            // Project the point of the second coordinate on the previously defined screen.
            Angle angleBetweenNormalAt0DegreesAndIncidenceRay =
                (ProjectPoint(segment.SecondPoint, projectedPlane) - point).AngleBetween(segment.SecondPoint - point);

            // The projection gives the angle to the surface plane; its complement is the angle
            // from the normal, so 60 degrees to the plane means 30 degrees refracted.
            return Math.PI / 2 - angleBetweenNormalAt0DegreesAndIncidenceRay.Radians;
        }

        /// <summary>
        /// The line runs along the plane normal, so it always meets the plane at exactly one point.
        /// </summary>
        private static Point ProjectPoint(Point p, Plane screen)
        {
            // There is only one result in the collection; first element is chosen.
            return screen.CalculateIntersection(new Line(p, screen.Normal)).IntersectionPoints.First();
        }

        /// <summary>
        /// The comparison has to read the old specimen before base.ChangeSpecimen replaces it.
        /// </summary>
        public override void ChangeSpecimen(ISpecimen specimen)
        {
            // Save if an update due to a specimen change of velocity or thickness is needed prior to execute the base method
            bool needToUpdateCrossingDepthOnSpecimenChange = NeedToUpdateCrossingDepthOnSpecimenChange(Specimen, specimen);

            base.ChangeSpecimen(specimen);

            // Reset crossing depth percentage to default value if the part type, velocity or thickness has changed
            if (needToUpdateCrossingDepthOnSpecimenChange)
            {
                SetCrossingDepthPercentageAndNotify(DefaultCrossingDepthPercentage);
            }

            // On axial parts the crossing depth is derived from the separation and cannot be
            // edited.
            _crossingDepthPercentage.IsReadOnly = Specimen.IsAxial();
            _crossingDepth.IsReadOnly = Specimen.IsAxial();
        }

        public override void UpdateGeometry()
        {
            base.UpdateGeometry();

            RaiseUpdateBeamSpread();
        }

        public void ChangePulserProbe(IConventionalProbe pulserProbe, bool resetCrossingDepthPercentage)
        {
            PulserProbe = pulserProbe;
            // The reset only applies to pitch-catch setups, because without a receiver the
            // crossing depth does not drive the separation.
            if (resetCrossingDepthPercentage && _hasReceiver)
            {
                SetCrossingDepthPercentageAndNotify(DefaultCrossingDepthPercentage);
            }
        }

        public void ChangeProbes(IConventionalProbe pulserProbe, IConventionalProbe receiverProbe, bool resetCrossingDepthPercentage)
        {
            PulserProbe = pulserProbe;
            ReceiverProbe = receiverProbe;
            if (resetCrossingDepthPercentage && _hasReceiver)
            {
                SetCrossingDepthPercentageAndNotify(DefaultCrossingDepthPercentage);
            }
        }

        /// <summary>
        ///     Set the crossing depth percentage and notify the property has changed.
        /// </summary>
        /// <param name="percentage">The new percentage.</param>
        public void SetCrossingDepthPercentageAndNotify(int percentage)
        {
            SetCrossingDepthPercentage(percentage);
            _crossingDepthPercentage.NotifyValuePropertyChanged();
        }

        /// <summary>
        ///     Sets if this assembly has a receiver part or not.
        /// </summary>
        /// <param name="hasReceiver">Is a pitch-catch acquisition?</param>
        public void SetHasReceiver(bool hasReceiver)
        {
            InternalSetHasReceiver(hasReceiver);

            // The probe center separation depends on whether there is a receiver probe or not.
            InitializeProbeCenterSeparationFromPulserPosition();

            // The current crossing depth values (percentage and depth) must be updated since the PCS has changed.
            UpdateCrossingDepthValues();
        }

        public void InternalSetHasReceiver(bool hasReceiver)
        {
            _hasReceiver = hasReceiver;
        }

        /// <summary>
        ///     Sets the PCS to its default value for standard pitch catch which is the sum of the primary offsets from the pulser
        ///     wedge and the receiver wedge.
        /// </summary>
        public void SetDefaultPcsForStandardPitchCatch()
        {
            // The absolute value keeps the separation non-negative when the summed offsets are
            // negative, for example -0.00001 m each giving 0.02 mm.
            double defaultProbeCenterSeparationInMm = UnitUtils.Convert(
                Math.Abs(GetPulserBeamOffsetInMeter() + GetReceiverBeamOffsetInMeter()),
                UnitType.Meter,
                ProbeCenterSeparation.Unit);

            // Calls the base directly, so the crossing depth, beam spread and groups are not
            // refreshed here.
            base.SetProbeCenterSeparation(defaultProbeCenterSeparationInMm);
        }

        public override void ResetToDefaultValues()
        {
            base.ResetToDefaultValues();

            SetCrossingDepthPercentage(DefaultCrossingDepthPercentage);
        }

        public override void UpdateFromProbePositionings()
        {
            base.UpdateFromProbePositionings();

            UpdateCrossingDepthValues();
        }

        /// <summary>
        /// A separation entered directly recomputes the crossing depth from it, the reverse
        /// direction of AdjustProbeCenterSeparation.
        /// </summary>
        protected override void SetProbeCenterSeparation(double value)
        {
            base.SetProbeCenterSeparation(value);

            UpdateCrossingDepthValues();
            RaiseUpdateBeamSpread();
            UpdateGroupsAfterPcsChanged();
        }

        protected override double GetPulserBeamOffsetInMeter()
        {
            if (PulserProbe == null)
            {
                return 0;
            }

            if (!_hasReceiver)
            {
                return 0;
            }

            return PulserProbe.Wedge.Offset.Primary;
        }

        protected override double GetReceiverBeamOffsetInMeter()
        {
            if (ReceiverProbe == null)
            {
                return 0;
            }

            if (!_hasReceiver)
            {
                return 0;
            }

            return ReceiverProbe.Wedge.Offset.Primary;
        }

        protected override void SetIndexOffset(double value)
        {
            base.SetIndexOffset(value);

            RaiseUpdateBeamSpread();
        }

        protected override void SetScanOffset(double value)
        {
            base.SetScanOffset(value);

            RaiseUpdateBeamSpread();
        }

        private BoundedValue<double> InitializeCrossingDepthPercentage()
        {
            return ValueBuilderPool.Instance.GetBoundedValueBuilderInstance<double>()
                                   .SetValue(() => _crossingDepthPercentValue, SetCrossingDepthPercentage)
                                   .SetMinimumBoundary(0)
                                   .SetUnitType(UnitType.Percent)
                                   .SetReadOnly(Specimen.IsAxial())
                                   .BuildResult("CrossingDepthPercentage");
        }

        private BoundedValue<double> InitializeCrossingDepth()
        {
            return ValueBuilderPool.Instance.GetBoundedValueBuilderInstance<double>()
                                   .SetValue(() => _crossingDepthDistanceValue, SetCrossingDepthDistance)
                                   .SetMinimumBoundary(0)
                                   .SetUnitType(UnitType.Millimeter)
                                   .SetReadOnly(Specimen.IsAxial())
                                   .BuildResult("CrossingDepth");
        }

        /// <summary>
        /// Percentage to depth: 50 % on a 20 mm plate gives 10 mm, after which the separation
        /// follows from that depth.
        /// </summary>
        private void SetCrossingDepthPercentage(double value)
        {
            _crossingDepthPercentValue = value;

            double thickness = GetThicknessInMillimeter(Specimen);

            // Update model
            _crossingDepthDistanceValue = value * thickness / 100.0;

            // Maintain the crossing depth that is passed - adjust PCS accordingly.
            AdjustProbeCenterSeparation(_crossingDepthDistanceValue);

            // Update view model only
            _crossingDepth.NotifyValuePropertyChanged();
        }

        private void SetCrossingDepthDistance(double value)
        {
            double thickness = GetThicknessInMillimeter(Specimen);

            // Update model
            _crossingDepthDistanceValue = value;
            // A zero thickness gives an infinite or NaN percentage.
            _crossingDepthPercentValue = _crossingDepthDistanceValue / thickness * 100;

            // Maintain the crossing depth that is passed - adjust PCS accordingly.
            AdjustProbeCenterSeparation(value);

            // Update view model only
            _crossingDepthPercentage.NotifyValuePropertyChanged();
        }

        /// <summary>
        /// Solves the separation for a wanted crossing depth; on flat parts separation =
        /// 2·tan(angle)·depth, so 30 degrees and 10 mm give about 11.55 mm.
        /// </summary>
        private void AdjustProbeCenterSeparation(double crossingDepthInMm)
        {
            double refractedAngle = GetRefractedAngleInRadians();

            double probeCenterSeparation;
            if (Specimen.IsAxial())
            {
                double radius = GetPipeRadius(Specimen);
                // Law of sines in the triangle formed by the centre, the entry point and the
                // crossing point; Asin returns NaN when its argument exceeds 1, meaning the beam
                // never reaches that depth.
                double alpha2 = Math.Asin(Math.Sin(refractedAngle) * radius / (radius - crossingDepthInMm)) - refractedAngle;
                probeCenterSeparation = 2 * radius * alpha2;
            }
            else
            {
                probeCenterSeparation = 2 * Math.Tan(refractedAngle) * crossingDepthInMm;
            }

            // Only axial pipes fall back to the wall thickness; for an axial bar a NaN is dropped
            // below.
            if (double.IsNaN(probeCenterSeparation) && Specimen.IsAxialPipe())
            {
                probeCenterSeparation = Specimen.Pipe.Thickness.Value;
            }

            // A separation that could not be computed or is above the maximum is dropped silently,
            // leaving the separation unchanged while the depth fields already hold the new value.
            if (double.IsNaN(probeCenterSeparation) || probeCenterSeparation > ProbeCenterSeparation.Maximum)
            {
                return;
            }

            // The base setter is used so that the overridden setter does not recompute the depth
            // that was just entered.
            base.SetProbeCenterSeparation(probeCenterSeparation);

            UpdateGroupsAfterPcsChanged();

            RaiseUpdateBeamSpread();
        }

        private void UpdateGroupsAfterPcsChanged()
        {
            _groupsUpdater?.UpdateTofdDefaultParametersAfterPcsChanged(PulserProbeAssemblyId);
        }

        private void UpdateCrossingDepthValues()
        {
            double refractedAngle = GetRefractedAngleInRadians();

            if (Specimen.IsAxial())
            {
                PartType partType = Specimen.PartType.Value;
                if (partType == PartType.Pipe || partType == PartType.CurvedPlate)
                {
                    UpdateCrossingDepthValuesForAxialPipe(refractedAngle);
                }
                else
                {
                    double radius = GetPipeRadius(Specimen);
                    // Half the separation over the radius is the sine of the angle at the centre;
                    // a separation above the diameter gives NaN.
                    double beta = Math.Asin(ProbeCenterSeparation.Value / radius / 2);

                    _crossingDepthDistanceValue = radius - Math.Sin(refractedAngle) * radius / Math.Sin(Math.PI - refractedAngle - beta);
                }
            }
            else
            {
                // Flat case: depth = separation / (2·tan(angle)), so 20 mm at 45 degrees gives 10
                // mm.
                _crossingDepthDistanceValue = ProbeCenterSeparation.Value / 2 / Math.Tan(refractedAngle);
            }

            double thickness = GetThicknessInMillimeter(Specimen);

            _crossingDepthPercentValue = _crossingDepthDistanceValue / thickness * 100;

            _crossingDepth.NotifyValuePropertyChanged();
            _crossingDepthPercentage.NotifyValuePropertyChanged();
        }

        private void UpdateCrossingDepthValuesForAxialPipe(double refractedAngle)
        {
            double radius = GetPipeRadius(Specimen);
            double diameter = 2 * radius;

            // Calculate PCS angle from the value in mm
            double pcsAngle = ProbeCenterSeparation.Value / diameter; // beta

            double hyp = diameter * Math.Sin(pcsAngle);
            double left = radius - radius * Math.Cos(pcsAngle);
            double alpha2 = refractedAngle + pcsAngle;

            // Half the chord, divided by the tangent of the tilted ray angle, plus the sag of the
            // arc at the probe position.
            _crossingDepthDistanceValue = 0.5 * hyp / Math.Tan(alpha2) + left;
        }

        private static bool NeedToUpdateCrossingDepthOnSpecimenChange(ISpecimen oldSpecimen, ISpecimen newSpecimen)
        {
            bool partTypeDifferent = oldSpecimen.IsPartTypeDifferent(newSpecimen);
            bool velocityDifferent = oldSpecimen.IsVelocityDifferent(newSpecimen);
            bool thicknessDifferent = oldSpecimen.IsThicknessDifferent(newSpecimen);

            return partTypeDifferent || velocityDifferent || thicknessDifferent;
        }

        private void RaiseUpdateBeamSpread()
        {
            UpdateBeamSpread?.Invoke();
        }
    }
}
