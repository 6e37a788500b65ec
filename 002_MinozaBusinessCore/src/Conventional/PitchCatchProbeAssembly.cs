/*
 * Keeps a pulser probe and a receiver probe in a pitch-catch pair and exposes their shared
 * geometry as bounded values: probe center separation, crossing depth (as a distance and as a
 * percentage of thickness), skew, and assembly scan and index offsets. The bounded values read and
 * write private backing fields through getter and setter delegates. Each setter turns its input
 * into new positions on the two `IProbePositioning` objects. Separation and crossing depth are
 * linked through the refracted angle, which a fresh single-ray tracer supplies. Plate specimens
 * use straight-line trigonometry and axial pipe or bar specimens use arc-based formulas. Most
 * geometry changes end by raising `UpdateBeamSpread` so listeners can recompute.
 */
using System;
using System.Linq;
using BaseUtil.Net.Math;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Utilities;
using BaseUtil.Net.Value;
using FoundationCLI.Geometry3D;
using Minoza.BusinessCore.Mechanical;
using Minoza.BusinessCore.RayTracing;
using Minoza.Model.Specimen;
using Minoza.Model.UltrasoundTechnology;
using Plane = FoundationCLI.Geometry3D.Plane;
using Vector = FoundationCLI.Geometry3D.Vector;

namespace Minoza.BusinessCore.Conventional
{
    internal class PitchCatchProbeAssembly : IPitchCatchProbeAssembly, IDisposable
    {
        /// <summary>
        /// Crossing depth percentage that the probes are reset to whenever a probe is replaced or
        /// the specimen changes in part type, velocity or thickness.
        /// </summary>
        private const int DefaultCrossingDepthPercentage = 66;

        private readonly IProbePositioning _pulserPositioning;
        private readonly IProbePositioning _receiverPositioning;
        private readonly ISingleRayTracerFactory _rayTracerFactory;

        private Specimen.ISpecimen _specimen;

        /// <summary>
        /// Backing fields for the bounded values below. Separation and crossing depth distance are
        /// in millimeters, crossing depth percentage is a percent of specimen thickness, and skew
        /// is in degrees.
        /// </summary>
        private double _probeCenterSeparationValue;
        private double _crossingDepthPercentValue;
        private double _crossingDepthDistanceValue;
        private double _skewValue;
        /// <summary>
        /// Assembly offsets are in meters. Each one starts as the midpoint of the pulser and
        /// receiver offsets and then anchors both probes symmetrically around it.
        /// </summary>
        private double _assemblyIndexOffsetInMeter;
        private double _assemblyScanOffsetInMeter;

        private readonly BoundedValue<double> _probeCenterSeparation;
        private readonly BoundedValue<double> _crossingDepthPercentage;
        private readonly BoundedValue<double> _crossingDepth;
        private readonly BoundedValue<double> _skew;
        private readonly BoundedValue<double> _scanOffset;
        private readonly BoundedValue<double> _indexOffset;

        /// <summary>
        /// Raised after any change that moves the probes, so listeners can rebuild the beam spread.
        /// </summary>
        public event Action UpdateBeamSpread;
        /// <summary>
        /// Raised with this assembly as argument whenever the separation value is replaced, whether
        /// it was set directly or derived from a crossing depth.
        /// </summary>
        internal event Action<PitchCatchProbeAssembly> ProbeCenterSeparationChanged;  

        public ConnectorIdentifier PulserConnectorId { get; }

        public ConnectorIdentifier ReceiverConnectorId { get; }

        public IProbePositioning PulserPositioning
        {
            get { return _pulserPositioning; }
        }

        public IProbePositioning ReceiverPositioning
        {
            get { return _receiverPositioning; }
        }

        public IConventionalProbe PulserProbe { get; private set; }

        public IConventionalProbe ReceiverProbe { get; private set; }

        public IBoundedValue<double> ProbeCenterSeparation
        {
            get { return _probeCenterSeparation; }
        }

        public IBoundedValue<double> CrossingDepthPercentage
        {
            get { return _crossingDepthPercentage; }
        }

        public IBoundedValue<double> CrossingDepth
        {
            get { return _crossingDepth; }
        }

        public IBoundedValue<double> Skew
        {
            get { return _skew; }
        }

        public IBoundedValue<double> IndexOffset
        {
            get { return _indexOffset; }
        }

        public IBoundedValue<double> ScanOffset
        {
            get { return _scanOffset; }
        }

        /// <summary>
        /// The order matters. Assembly offsets are computed before the bounded values that read
        /// them. All six bounded values are built before the steps that set their maximum or send
        /// their change notifications. The separation is then derived from the current pulser and
        /// receiver positions, and crossing depth from that separation. Event handlers are attached
        /// last.
        /// </summary>
        public PitchCatchProbeAssembly(IConventionalProbe pulserProbe, IProbePositioning pulserPositioning, IConventionalProbe receiverProbe, IProbePositioning receiverPositioning, ISingleRayTracerFactory rayTracerFactory, Specimen.ISpecimen specimen)
        {
            PulserConnectorId = pulserPositioning.ConnectorIdentifier;
            _pulserPositioning = pulserPositioning;
            ReceiverConnectorId = receiverPositioning.ConnectorIdentifier;
            _receiverPositioning = receiverPositioning;
            _rayTracerFactory = rayTracerFactory;
            _specimen = specimen;
            // Skew starts from the pulser's skew only. The receiver's skew is read again only when
            // a new skew is set.
            _skewValue = pulserPositioning.Skew.Value;

            PulserProbe = pulserProbe;
            ReceiverProbe = receiverProbe;

            UpdateAssemblyOffsets();
            _probeCenterSeparation = InitializeProbeCenterSeparation();
            _crossingDepthPercentage = InitializeCrossingDepthPercentage();
            _crossingDepth = InitializeCrossingDepth();
            _skew = InitializeSkew();
            _scanOffset = InitializeScanOffset();
            _indexOffset = InitializeIndexOffset();
            UpdateProbeCenterSeparationMaximum();
            UpdateProbeCenterSeparationFromPulserPosition();
            UpdateCrossingDepthValues();
            Subscribe();
        }

        /// <summary>
        /// Leaves every field at its default. No bounded values or subscriptions are created.
        /// </summary>
        protected PitchCatchProbeAssembly()
        {
        }
        /// <summary>
        /// Forcing an index-offset notification on both positionings lets their listeners refresh
        /// even when no value changed. Beam spread listeners are then told to update.
        /// </summary>
        public void UpdateGeometry()
        {
            _pulserPositioning.ForceIndexOffsetChanged();
            _receiverPositioning.ForceIndexOffsetChanged();
            RaiseUpdateBeamSpread();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Disposes the six bounded values and detaches from the positioning events. Nothing is
        /// done when called with false.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposing)
                return;
            _probeCenterSeparation.Dispose();
            _crossingDepthPercentage.Dispose();
            _crossingDepth.Dispose();
            _scanOffset.Dispose();
            _indexOffset.Dispose();
            _skew.Dispose();
            Unsubscribe();
        }
        
        /// <summary>
        /// Averages the two probes' offsets. For example, pulser index 0.08 m and receiver index
        /// 0.12 m give an assembly index offset of 0.10 m.
        /// </summary>
        private void UpdateAssemblyOffsets()
        {
            _assemblyScanOffsetInMeter = (_pulserPositioning.ScanOffset.Value + _receiverPositioning.ScanOffset.Value) / 2;
            _assemblyIndexOffsetInMeter = (_pulserPositioning.IndexOffset.Value + _receiverPositioning.IndexOffset.Value) / 2;
        }
        
        /// <summary>
        /// The full boundary 0 to 1,000,000 mm is the plate case. For axial specimens
        /// `UpdateProbeCenterSeparationMaximum` lowers the maximum to the diameter.
        /// </summary>
        private BoundedValue<double> InitializeProbeCenterSeparation()
        {
            return ValueBuilderPool.Instance.GetBoundedValueBuilderInstance<double>()
                .SetValue(() => _probeCenterSeparationValue, SetProbeCenterSeparation)
                .SetFullBoundary(0, 1000000)
                .SetUnitType(UnitType.Millimeter)
                .BuildResult("ProbeCenterSeparation");
        }

        /// <summary>
        /// Read-only for axial specimens, judged once from the specimen given at construction. Only
        /// a minimum of 0 is set here.
        /// </summary>
        private BoundedValue<double> InitializeCrossingDepthPercentage()
        {
            return ValueBuilderPool.Instance.GetBoundedValueBuilderInstance<double>()
                .SetValue(() => _crossingDepthPercentValue, SetCrossingDepthPercentage)
                .SetMinimumBoundary(0)
                .SetUnitType(UnitType.Percent)
                .SetReadOnly(_specimen.IsAxial())
                .BuildResult("CrossingDepthPercentage");
        }

        private BoundedValue<double> InitializeCrossingDepth()
        {
            return ValueBuilderPool.Instance.GetBoundedValueBuilderInstance<double>()
                .SetValue(() => _crossingDepthDistanceValue, SetCrossingDepthDistance)
                .SetMinimumBoundary(0)
                .SetUnitType(UnitType.Millimeter)
                .SetReadOnly(_specimen.IsAxial())
                .BuildResult("CrossingDepth");
        }

        private BoundedValue<double> InitializeSkew()
        {
            return ValueBuilderPool.Instance.GetBoundedValueBuilderInstance<double>()
                .SetValue(() => _skewValue, SetSkew)
                .SetFixedResolution(1E-11)
                .SetUnitType(UnitType.Degree)
                .BuildResult("Skew");
        }

        /// <summary>
        /// The read-only state and resolution follow the pulser's scan offset. Trying to set the
        /// resolution throws `NotSupportedException`.
        /// </summary>
        private BoundedValue<double> InitializeScanOffset()
        {
            return ValueBuilderPool.Instance.GetBoundedValueBuilderInstance<double>()
                .SetValue(GetScanOffset, SetScanOffset)
                .SetReadOnly(() => _pulserPositioning.ScanOffset.IsReadOnly)
                .SetDelegatedResolution(() => _pulserPositioning.ScanOffset.Resolution, (value) => { throw new NotSupportedException(); })
                .SetUnitType(_pulserPositioning.ScanOffset.Unit)
                .BuildResult("ScanOffset");
        }

        private BoundedValue<double> InitializeIndexOffset()
        {
            return ValueBuilderPool.Instance.GetBoundedValueBuilderInstance<double>()
                .SetValue(GetIndexOffset, SetIndexOffset)
                .SetFixedResolution(1E-11)
                .SetUnitType(_pulserPositioning.IndexOffset.Unit)
                .BuildResult("IndexOffset");
        }

        /// <summary>
        /// Going from separation to depth: the probes are moved first, then crossing depth and its
        /// percentage are recomputed from the new separation, and then both events fire.
        /// </summary>
        private void SetProbeCenterSeparation(double value)
        {
            _probeCenterSeparationValue = value;

            UpdateIndexProbePositioning();
            UpdateCrossingDepthValues();
            ProbeCenterSeparationChanged?.Invoke(this);
            RaiseUpdateBeamSpread();
        }

        /// <summary>
        /// Going from depth to separation. Example: 66% on a 30 mm plate gives a crossing depth of
        /// 19.8 mm. A separation is then derived from that depth. Only the distance value is
        /// notified here, because the percentage's own setter is the caller.
        /// </summary>
        private void SetCrossingDepthPercentage(double value)
        {
            _crossingDepthPercentValue = value;

            double thickness = GetThicknessInMillimeter(_specimen);
            _crossingDepthDistanceValue = value * thickness / 100.0;

            AdjustProbeCenterSeparation(_crossingDepthDistanceValue);
            _crossingDepth.NotifyValuePropertyChanged();
        }

        /// <summary>
        /// Mirror of the percentage setter. A 15 mm depth on a 30 mm plate stores 50%. A zero
        /// thickness would give an infinite or NaN percentage.
        /// </summary>
        private void SetCrossingDepthDistance(double value)
        {
            double thickness = GetThicknessInMillimeter(_specimen);

            _crossingDepthDistanceValue = value;
            _crossingDepthPercentValue = _crossingDepthDistanceValue / thickness * 100;

            AdjustProbeCenterSeparation(value);
            _crossingDepthPercentage.NotifyValuePropertyChanged();
        }

        /// <summary>
        /// The current skews are compared before either one changes. If the probes face the same
        /// way, both get the new angle. Otherwise the receiver gets the opposite direction: 90
        /// gives 270 and 200 gives (380 % 360) = 20.
        /// </summary>
        private void SetSkew(double value)
        {
            _skewValue = value;

            if (Comparison.AreApproximatelyEqual(_pulserPositioning.Skew.Value, _receiverPositioning.Skew.Value))
            {
                _pulserPositioning.SetSkewAngle(value);
                _receiverPositioning.SetSkewAngle(value);
            }
            else
            {
                _pulserPositioning.SetSkewAngle(value);
                _receiverPositioning.SetSkewAngle((value + 180.0) % 360.0);
            }

            // The assembly offsets are re-averaged from the positionings, and index offset
            // listeners are notified, so the assembly values match the probes after the skew is
            // applied.
            UpdateProbeCenterSeparationMaximum();
            UpdateAssemblyOffsets();
            _indexOffset.NotifyValuePropertyChanged();
        }

        /// <summary>
        /// Only the assembly midpoint changes. The probes are moved again around it at the current
        /// separation.
        /// </summary>
        private void SetIndexOffset(double value)
        {
            _assemblyIndexOffsetInMeter = value;
            UpdateIndexProbePositioning();
            RaiseUpdateBeamSpread();
        }

        /// <summary>
        /// Both probes are given the same scan offset, so the assembly value stays equal to their
        /// average.
        /// </summary>
        private void SetScanOffset(double value)
        {
            _assemblyScanOffsetInMeter = value;
            _pulserPositioning.SetScanOffset(_assemblyScanOffsetInMeter);
            _receiverPositioning.SetScanOffset(_assemblyScanOffsetInMeter);
            RaiseUpdateBeamSpread();
        }

        private double GetIndexOffset()
        {
            return _assemblyIndexOffsetInMeter;
        }

        private double GetScanOffset()
        {
            return _assemblyScanOffsetInMeter;
        }

        /// <summary>
        /// True when the identifier equals either the pulser's or the receiver's connector.
        /// </summary>
        public virtual bool HasMatchingConnectorId(ConnectorIdentifier connectorIdentifier)
        {
            return connectorIdentifier == PulserConnectorId || connectorIdentifier == ReceiverConnectorId;
        }

        /// <summary>
        /// Replacing a probe changes its wedge and refraction. The crossing depth is therefore
        /// reset to the default, which derives a new separation and moves both probes.
        /// </summary>
        public virtual void ChangePulserProbe(IConventionalProbe pulserProbe)
        {
            PulserProbe = pulserProbe;
            SetCrossingDepthPercentageAndNotify(DefaultCrossingDepthPercentage);
        }

        public virtual void ChangeReceiverProbe(IConventionalProbe receiverProbe)
        {
            ReceiverProbe = receiverProbe;
            SetCrossingDepthPercentageAndNotify(DefaultCrossingDepthPercentage);
        }

        /// <summary>
        /// The specimen in use must be a concrete `Specimen.Specimen`, or the cast throws
        /// `InvalidCastException`. The comparison runs before `_specimen` is replaced, so it sees
        /// both the old and the new specimen.
        /// </summary>
        public virtual void ChangeSpecimen(Specimen.Specimen specimen)
        {
            var needToUpdateProbeCenterSeparation = NeedToUpdateProbeCenterSeparationOnSpecimenChange((Specimen.Specimen)_specimen, specimen);
            _specimen = specimen;
            if (needToUpdateProbeCenterSeparation)
            {
                SetCrossingDepthPercentageAndNotify(DefaultCrossingDepthPercentage);
            }
        }

        internal double GetReceiverIndexOffset()
        {
            return _receiverPositioning.IndexOffset.Value;
        }

        internal double GetPulserIndexOffset()
        {
            return _pulserPositioning.IndexOffset.Value;
        }

        /// <summary>
        /// Writes directly to the pulser positioning. The assembly offsets and separation kept here
        /// are not recomputed by this call.
        /// </summary>
        internal void SetPulserIndexOffsetToZero()
        {
            _pulserPositioning.IndexOffset.Value = 0;
        }
        
        /// <summary>
        /// Any value change on either positioning refreshes the scan offset notification, because
        /// the assembly scan offset is shown as one combined value. Only the pulser's read-only
        /// change is watched, because the read-only delegate reads only the pulser.
        /// </summary>
        private void Subscribe()
        {
            _pulserPositioning.ValuePropertyChanged += OnScanOffsetSubValuesChanged;
            _receiverPositioning.ValuePropertyChanged += OnScanOffsetSubValuesChanged;
            _pulserPositioning.ScanOffset.ReadOnlyChanged += OnScanOffsetReadOnlyChanged;
        }

        private void Unsubscribe()
        {
            _pulserPositioning.ValuePropertyChanged -= OnScanOffsetSubValuesChanged;
            _receiverPositioning.ValuePropertyChanged -= OnScanOffsetSubValuesChanged;
            _pulserPositioning.ScanOffset.ReadOnlyChanged -= OnScanOffsetReadOnlyChanged;
        }

        /// <summary>
        /// `propertyName` and `previousValue` are ignored. The getter returns the stored assembly
        /// value, which this handler does not recompute.
        /// </summary>
        private void OnScanOffsetSubValuesChanged(IProbePositioning sender, string propertyName, double previousValue)
        {
            _scanOffset.NotifyValuePropertyChanged();
        }

        private void OnScanOffsetReadOnlyChanged(object sender, EventArgs e)
        {
            _scanOffset.NotifyReadOnlyPropertyChanged();
        }

        /// <summary>
        /// Adds the percentage notification that the private setter leaves out, because here the
        /// value comes from code and not from the bounded value itself.
        /// </summary>
        public void SetCrossingDepthPercentageAndNotify(int percentage)
        {
            SetCrossingDepthPercentage(percentage);
            _crossingDepthPercentage.NotifyValuePropertyChanged();
        }

        /// <summary>
        /// On axial specimens the separation cannot exceed the outer diameter. For example, a 100
        /// mm radius caps it at 200 mm. Otherwise the 1,000,000 mm ceiling of the full boundary
        /// applies.
        /// </summary>
        private void UpdateProbeCenterSeparationMaximum()
        {
            if (_specimen.IsAxial())
            {
                _probeCenterSeparation.Maximum = 2.0 * GetPipeRadius(_specimen, UnitType.Millimeter);
            }
            else
            {
                _probeCenterSeparation.Maximum = 1000000.0;
            }
        }

        /// <summary>
        /// A new ray tracer is built on every call from the pulser's connector. The angle therefore
        /// always reflects the current probe, wedge and specimen.
        /// </summary>
        private double GetRefractedAngleInRadians()
        {
            return GetRefractedAngleInRadians(_rayTracerFactory.CreateSingleRayTracerFromPulserConnectorId(_pulserPositioning.ConnectorIdentifier), _specimen);
        }

        /// <summary>
        /// The refracted angle is measured from the surface normal. The first refracted segment is
        /// projected onto a plane through its start point. The angle between the segment and its
        /// projection is its elevation above that plane, and `PI/2` minus it gives the angle from
        /// the normal. A start at Z = 0 uses the horizontal plane. Otherwise the plane's normal
        /// points from the start point toward the centroid line of the part.
        /// </summary>
        private static double GetRefractedAngleInRadians(ISingleRayTracer rayTracer, Specimen.ISpecimen specimen)
        {
            var refractedRay = rayTracer.GetSegments(1).First();
            var originRefractedRay = refractedRay.FirstPoint;

            Plane plane;

            if (Comparison.AreApproximatelyEqual(originRefractedRay.Z, 0.0))
            {
                plane = new Plane(new Vector(0, 0, 1), originRefractedRay);
            }
            else
            {
                // Redundant recalculation to minimize left / right, pipe / plate problems
                var centroid = specimen.GetPart().GetCentroid();

                // For axial pipes and bars the start point keeps its X and the normal points
                // toward the centroid's Y and Z. Otherwise the start keeps its Y and the normal
                // points toward the centroid's X and Z.
                if (Specimen.Specimen.IsAxialPipe(specimen) || Specimen.Specimen.IsAxialBar(specimen))
                {
                    plane = new Plane((new Point(originRefractedRay.X, centroid.Y, centroid.Z) - originRefractedRay).Normalized, originRefractedRay);
                }
                else
                {
                    plane = new Plane((new Point(centroid.X, originRefractedRay.Y, centroid.Z) - originRefractedRay).Normalized, originRefractedRay);
                }
            }


            return Math.PI / 2.0 - (ProjectPoint(refractedRay.SecondPoint, plane) - originRefractedRay).AngleBetween(refractedRay.SecondPoint - originRefractedRay).Radians;
        }

        /// <summary>
        /// Throws `InvalidOperationException` for anything but a pipe or bar, so callers use it
        /// only when the specimen is axial.
        /// </summary>
        private static double GetPipeRadius(Specimen.ISpecimen specimen, UnitType unit)
        {
            if (specimen.PartType.Value == PartType.Pipe)
            {
                return GeometryUtils.ValueIn(specimen.Pipe.OuterRadius, unit);
            }
            if (specimen.PartType.Value == PartType.Bar)
            {
                return GeometryUtils.ValueIn(specimen.Bar.Radius, unit);
            }

            throw new InvalidOperationException();
        }

        /// <summary>
        /// The percentage base is pipe wall thickness, bar radius, or plate thickness for every
        /// other part type.
        /// </summary>
        private static double GetThicknessInMillimeter(Specimen.ISpecimen specimen)
        {
            if (specimen.PartType.Value == PartType.Pipe)
            {
                return GeometryUtils.ValueIn(specimen.Pipe.Thickness, UnitType.Millimeter);
            }
            if (specimen.PartType.Value == PartType.Bar)
            {
                return GeometryUtils.ValueIn(specimen.Bar.Radius, UnitType.Millimeter);
            }
            return GeometryUtils.ValueIn(specimen.Plate.Thickness, UnitType.Millimeter);
        }

        /// <summary>
        /// A line through the point along the plane normal always meets the plane, so the first
        /// intersection is the orthogonal projection.
        /// </summary>
        private static Point ProjectPoint(Point p, Plane screen)
        {
            return screen.CalculateIntersection(new Line(p, screen.Normal)).IntersectionPoints.First();
        }

        /// <summary>
        /// The separation is the gap between the two wedge-corrected probe positions, converted
        /// from meters to millimeters. It equals receiver index minus pulser index plus twice the
        /// absolute pulser wedge offset. Example: 0.12 - 0.08 + 2 × 0.005 = 0.05 m, or 50 mm.
        /// </summary>
        private void UpdateProbeCenterSeparationFromPulserPosition()
        {
            var pulserOffset = Math.Abs(PulserProbe.Wedge.Offset.Primary);

            // The 1e-5 tolerance treats a nearly zero wedge offset as zero.
            if (IsAxialPipe()
                && Comparison.AreApproximatelyEqual(pulserOffset, 0, 1e-5))
            {
                // For axial probes above on OD when pulser offset is equal to 0
                _probeCenterSeparationValue = _specimen.Pipe.Thickness.Value;
            }
            else
            {
                var separation = (_receiverPositioning.IndexOffset.Value + pulserOffset - (_pulserPositioning.IndexOffset.Value - pulserOffset)) * 1000.0;
                _probeCenterSeparationValue = separation;
            }

            UpdateGeometry();
        }

        // Still uses old workflow (crossing depth is updated from whole block)
        private void AdjustProbeCenterSeparation(double crossingDepthInMm)
        {
            // Plate: separation = 2 · tan(angle) · depth, so 45° and 20 mm give 40 mm. Axial: by
            // the law of sines the probes subtend angle `asin(sin(r)·R/(R−d)) − r`. The separation
            // is the arc 2R times that angle. With R = 100, d = 15 and 45°, this gives asin(0.832)
            // − 0.785 ≈ 0.198 rad, or about 39.6 mm.
            var refractedAngle = GetRefractedAngleInRadians();

            double newProbeCenterSeparation;

            if (_specimen.IsAxial())
            {
                var radius = GetPipeRadius(_specimen, UnitType.Millimeter);
                var crossingAngle = Math.Asin(Math.Sin(refractedAngle) * radius / (radius - crossingDepthInMm)) - refractedAngle;
                newProbeCenterSeparation = 2.0 * radius * crossingAngle;
            }
            else
            {
                newProbeCenterSeparation = 2.0 * Math.Tan(refractedAngle) * crossingDepthInMm;
            }

            // If the depth is unreachable, the `Asin` argument goes above 1 and gives NaN. In that
            // case, or when the result is above the maximum, the separation and probe positions
            // are left unchanged.
            if (double.IsNaN(newProbeCenterSeparation))
            {
                return;
            }

            if (newProbeCenterSeparation > ProbeCenterSeparation.Maximum)
            {
                return;
            }

            _probeCenterSeparationValue = newProbeCenterSeparation;
            _probeCenterSeparation.NotifyValuePropertyChanged();
            ProbeCenterSeparationChanged?.Invoke(this);
            UpdateIndexProbePositioning();
            RaiseUpdateBeamSpread();
        }

        /// <summary>
        /// Inverse of `AdjustProbeCenterSeparation`. Plate: depth = separation / 2 / tan(angle), so
        /// 40 mm at 45° gives 20 mm, and on a 30 mm plate that is 66.7%. Axial bar: `alpha` is half
        /// the chord angle, and the law of sines gives the distance from the center to the crossing
        /// point, which is subtracted from the radius.
        /// </summary>
        private void UpdateCrossingDepthValues()
        {
            var refractedAngle = GetRefractedAngleInRadians();

            if (_specimen.IsAxial())
            {
                if (_specimen.PartType.Value == PartType.Pipe)
                {
                    UpdateCrossingDepthValuesForAxialPipe(refractedAngle);
                }
                else
                {
                    var radius = GetPipeRadius(_specimen, UnitType.Millimeter);
                    var alpha = Math.Asin(_probeCenterSeparationValue / radius / 2.0);
                    _crossingDepthDistanceValue = radius - Math.Sin(refractedAngle) * radius / Math.Sin(Math.PI - refractedAngle - alpha);
                }
            }
            else
            {
                _crossingDepthDistanceValue = _probeCenterSeparationValue / 2.0 / Math.Tan(refractedAngle);
            }

            var thickness = GetThicknessInMillimeter(_specimen);
            // Both derived values are notified, because neither of their setters ran.
            _crossingDepthPercentValue = _crossingDepthDistanceValue / thickness * 100.0;
            _crossingDepth.NotifyValuePropertyChanged();
            _crossingDepthPercentage.NotifyValuePropertyChanged();
        }

        /// <summary>
        /// Both branches put the probes symmetrically around the assembly index offset. The pulser
        /// moves toward lower index by half the separation plus its wedge offset, and the receiver
        /// moves toward higher index.
        /// </summary>
        private void UpdateIndexProbePositioning()
        {
            if (_specimen.IsAxial())
            {
                UpdateAxialIndexProbePositioning();
            }
            else
            {
                UpdatePlateIndexProbePositioning();
            }
        }

        private void UpdateAxialIndexProbePositioning()
        {
            // The absolute separation is first converted from millimeters to meters.
            // `AxialTofdUtils.AbsolutePcsToSurfacePcs` then converts it using the outer radius in
            // meters, and that result is what gets split between the two probes.
            var pcsInMeter = _probeCenterSeparationValue / 1000;
            var availablePcs = AxialTofdUtils.AbsolutePcsToSurfacePcs(_specimen.GetOuterRadius() / 1000, pcsInMeter);
            var availablePcsHalf = availablePcs / 2;
            var pulserAssemblyOffset = PulserProbe.Wedge.Offset.Primary;
            var receiverAssemblyOffset = ReceiverProbe.Wedge.Offset.Primary;
            var pulserPositionValue = _assemblyIndexOffsetInMeter - availablePcsHalf - pulserAssemblyOffset;
            var receiverPositionValue = _assemblyIndexOffsetInMeter + availablePcsHalf + receiverAssemblyOffset;
            _pulserPositioning.SetIndexOffset(pulserPositionValue);
            _receiverPositioning.SetIndexOffset(receiverPositionValue);
        }

        /// <summary>
        /// Example: assembly 0.10 m, separation 40 mm and both wedge offsets 0.005 m give a pulser
        /// position of 0.10 − 0.02 − 0.005 = 0.075 m and a receiver position of 0.125 m.
        /// </summary>
        private void UpdatePlateIndexProbePositioning()
        {
            var pcsInMeterHalf = _probeCenterSeparationValue / 1000 / 2;
            var pulserAssemblyOffset = PulserProbe.Wedge.Offset.Primary;
            var receiverAssemblyOffset = ReceiverProbe.Wedge.Offset.Primary;
            var pulserPositionValue = _assemblyIndexOffsetInMeter - pcsInMeterHalf - pulserAssemblyOffset;
            var receiverPositionValue = _assemblyIndexOffsetInMeter + pcsInMeterHalf + receiverAssemblyOffset;
            _pulserPositioning.SetIndexOffset(pulserPositionValue);
            _receiverPositioning.SetIndexOffset(receiverPositionValue);
        }

        /// <summary>
        /// A change in part type, velocity or thickness invalidates the refracted angle or the
        /// percentage base, so the default crossing depth is applied again.
        /// </summary>
        private static bool NeedToUpdateProbeCenterSeparationOnSpecimenChange(Specimen.Specimen oldSpecimen, Specimen.Specimen newSpecimen)
        {
            var isPartTypeDifferent = oldSpecimen.IsPartTypeDifferent(newSpecimen);
            var isVelocityDifferent = oldSpecimen.IsVelocityDifferent(newSpecimen);
            var isThicknessDifferent = oldSpecimen.IsThicknessDifferent(newSpecimen);

            return isPartTypeDifferent || isVelocityDifferent || isThicknessDifferent;
        }

        /// <summary>
        /// The separation is treated as an arc on the outer surface. The half angle is separation /
        /// 2R, `probeDistance` is the chord, and `transitionCenterToCenter` is the sagitta.
        /// Example: R = 100 and separation 40 give 0.2 rad, a 39.7 mm chord and a 2.0 mm sagitta.
        /// At 45° that makes 19.87 / tan(0.985) + 2.0 ≈ 15.2 mm.
        /// </summary>
        private void UpdateCrossingDepthValuesForAxialPipe(double refractedAngle)
        {
            var radius = GetPipeRadius(_specimen, UnitType.Millimeter);
            var cordLength = 2.0 * radius;

            var halfAngularWidthArc = _probeCenterSeparationValue / cordLength;

            var probeDistance = cordLength * Math.Sin(halfAngularWidthArc);

            var transitionCenterToCenter = radius - radius * Math.Cos(halfAngularWidthArc);

            var halfTotalAngularWidth = refractedAngle + halfAngularWidthArc;

            _crossingDepthDistanceValue = 0.5 * probeDistance / Math.Tan(halfTotalAngularWidth) + transitionCenterToCenter;
        }

        /// <summary>
        /// True only for an axial specimen whose part type is a pipe, which rules out axial bars.
        /// </summary>
        private bool IsAxialPipe()
        {
            return _specimen.IsAxial() && _specimen.PartType.Value == PartType.Pipe;
        }

        private void RaiseUpdateBeamSpread()
        {
            UpdateBeamSpread?.Invoke();
        }
    }
}
