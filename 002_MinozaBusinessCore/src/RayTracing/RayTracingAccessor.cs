/*
 * Turns the ray-traced legs of a beam formation into observable data: one list of legs for each
 * beam, cut to a chosen leg count, plus the focal points of the beams. Update fills a cache of all
 * legs and computes focal points. Lines is then rebuilt from that cache whenever Update runs or
 * the leg quantity changes. After each rebuild, the first line is pushed to an optional
 * beam-spread updater. Spread changes from that updater are passed on as change notifications on
 * BeamSpread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Collections;
using BaseUtil.Net.Math;
using BaseUtil.Net.MemoryZone;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Utilities;
using BaseUtil.Net.Value;
using Minoza.BusinessCore.Data;
using VolumePosition = Minoza.BusinessCore.Data.VolumePosition;
using Minoza.BusinessCore.Diagnostic;
using Minoza.BusinessCore.FocalLaws;
using Minoza.BusinessCore.Mechanical;
using Minoza.BusinessCore.Specimen;
using ISpecimen = Minoza.BusinessCore.Specimen.ISpecimen;
using Minoza.BusinessCore.Utils;
using Minoza.BusinessCore.Volumetry;
using Minoza.Model.Data;
using Minoza.Model.Specimen;
using Minoza.Model.UltrasoundTechnology;
using LineSegment = FoundationCLI.Geometry3D.LineSegment;
using Point = FoundationCLI.Geometry3D.Point;

namespace Minoza.BusinessCore.RayTracing
{
    internal sealed class RayTracingAccessor : IRayTracingAccessor, IDisposable
    {
        /// <summary>
        /// Backing store for the leg quantity, starting at 2. The bounded value reads and writes
        /// it, and the depth-based focal-point calculation uses it as the segment limit.
        /// </summary>
        private int _legQuantity;
        private readonly BaseUtil.Net.Collections.LocalObservableList<VolumePosition> _focalPoints = new BaseUtil.Net.Collections.LocalObservableList<VolumePosition>(null);
        /// <summary>
        /// When null, lines are cut to the leg quantity. When set, pitch-catch truncation is used
        /// and the leg quantity is ignored.
        /// </summary>
        private double? _indexPositionLimitForPitchCatch;
        private ISpecimen _specimen;
        /// <summary>
        /// Holds every leg of every beam from the last Update. The outer sequence is deferred, so
        /// each enumeration runs the projection again over the beam formation given to Update.
        /// </summary>
        private IEnumerable<IReadOnlyList<IAScanLeg>> _cachedLegs;
        private IBeamSpreadUpdater _beamSpreadUpdater;
        private readonly ObservableList<IReadOnlyList<IAScanLeg>> _linesObservable;
        private readonly BoundedValue<int> _legQuantityValue;
        private readonly ObservableValue<IBeamSpread> _beamSpread;

        IBoundedValue<int> IRayTracingAccessor.LegQuantity => this._legQuantityValue;

        public IObservableReadOnlyList<IReadOnlyList<IAScanLeg>> Lines => this._linesObservable;

        public IObservableReadOnlyList<VolumePosition> FocalPoints => this._focalPoints;

        public IObservableValue<IBeamSpread> BeamSpread => this._beamSpread;

        public bool IgnoreReboundFromPipeOuterSurface { get; set; }

        internal BoundedValue<int> LegQuantity => this._legQuantityValue;

        internal IBeamSpreadUpdater BeamSpreadUpdater
        {
            get => this._beamSpreadUpdater;
            // Assigning the same instance does nothing. Otherwise the ValueChanged subscription
            // moves from the old updater to the new one, and the new updater gets the current
            // first line.
            set
            {
                if (this._beamSpreadUpdater == value)
                    return;
                this.UnregisterSpreadUpdater();
                this._beamSpreadUpdater = value;
                this.RegisterSpreadUpdater();
                this.UpdateBeamSpread();
            }
        }

        public RayTracingAccessor()
        {
            this._legQuantity = 2;
            ValueBuilderPool instance = ValueBuilderPool.Instance;
            Action<string> setValueAction = new Action<string>(DiagnosticSingleton.HandlePropertyLogging);
            // The bounded range is 1 to int.MaxValue - 1 until Update lowers the maximum. Setting
            // the value goes through SetLegQuantityAndUpdateLines, so Lines is rebuilt at once.
            this._legQuantityValue = instance.GetBoundedValueBuilderInstance<int>(setValueAction, ".ctor").SetFullBoundary(1, int.MaxValue - 1).SetValue(() => this._legQuantity, new Action<int>(this.SetLegQuantityAndUpdateLines)).BuildResult("LegQuantity");
            // Read-only value that pulls the spread from the current updater on demand. It is null
            // while no updater is assigned.
            this._beamSpread = instance.GetObservableValueBuilderInstance<IBeamSpread>(setValueAction, ".ctor").SetValue(() => this.GetBeamSpread(), false).SetReadOnly(true).BuildResult("BeamSpread");
            this._cachedLegs = new List<IReadOnlyList<IAScanLeg>>();
            this._linesObservable = new LocalObservableList<IReadOnlyList<IAScanLeg>>(null);
        }

        public void Update(BeamFormation beamFormation, FormationType formationType, ISpecimen specimen, IEnumerable<double> focusingDepthsInTrueDepthMeter, IEnumerable<Point> focalizationPoints, IProbePositioning probePositioning)
        {
            this._specimen = specimen;
            // Sectorial formations keep rebounds from the pipe outer surface. Every other
            // formation type lets TruncateLegs stop at that surface.
            this.IgnoreReboundFromPipeOuterSurface = formationType != FormationType.Sectorial;
            if (beamFormation.Beams.Count == 0)
                throw new ArgumentException("Beam formation is empty!");
            // Legs alternate direction by position: legs 0, 2, 4 and so on are marked going down,
            // and odd-indexed legs going up.
            this._cachedLegs = beamFormation.Beams.Select<Beam, List<AScanLeg>>(beam => beam.Legs.Select<LineSegment, AScanLeg>((leg, index) => new AScanLeg(new RayTracingAccessor.SimpleLegAccessor(leg, beam.RefractedAngle, beam.SkewAngle, index % 2 == 0))).ToList<AScanLeg>());
            double probeIndexOffset = probePositioning.IndexOffset.Value;
            double probeScanOffset = probePositioning.ScanOffset.Value;
            ProbeAssemblyIdentifier probeAssemblyIdentifier = probePositioning.ProbeAssemblyIdentifier;
            double indexOriginOffset = specimen.GetOriginIndexOffsetInMeter();
            double scanOriginOffset = specimen.GetOriginScanOffsetInMeter();
            // Both offsets add the specimen origin to the probe position, e.g. a probe index
            // offset of 0.01 plus an origin offset of 0.002 gives 0.012.
            double indexOffset = probeIndexOffset + indexOriginOffset;
            double scanOffset = probeScanOffset + scanOriginOffset;
            List<VolumePosition> focalPoints = this.GetFocalPoints(formationType, focusingDepthsInTrueDepthMeter, focalizationPoints, indexOffset, scanOffset, probeAssemblyIdentifier);
            this._focalPoints.Swap(focalPoints);
            // The maximum comes from the first beam's leg count only. All beams are later cut with
            // the same Take count.
            this.LegQuantity.Maximum = beamFormation.Beams.First<Beam>().Legs.Count;
            this.UpdateAllLinesFromCache(this.LegQuantity.Value);
        }

        /// <summary>
        /// Only stores the limit. Lines is not recomputed until the next Update or leg-quantity
        /// change.
        /// </summary>
        public void SetIndexPositionLimitForPitchCatch(double? value)
        {
            this._indexPositionLimitForPitchCatch = value;
        }

        /// <summary>
        /// Releases the owned observables and detaches from the spread updater's change event.
        /// </summary>
        public void Dispose()
        {
            this._legQuantityValue.Dispose();
            this._linesObservable.Dispose();
            this._focalPoints.Dispose();
            this.UnregisterSpreadUpdater();
        }

        private List<VolumePosition> GetFocalPoints(FormationType formationType, IEnumerable<double> focusingDepthsInTrueDepthMeter, IEnumerable<Point> focalizationPoints, double indexOffset, double scanOffset, ProbeAssemblyIdentifier probeId)
        {
            List<VolumePosition> volumePositionList = new List<VolumePosition>();
            int? depthCount;
            if (focusingDepthsInTrueDepthMeter == null)
            {
                int? noCount = new int?();
                depthCount = noCount;
            }
            else
                depthCount = new int?(focusingDepthsInTrueDepthMeter.Count<double>());
            int? focusingDepthsCount = depthCount;
            int cachedLegCount = this._cachedLegs.Count<IReadOnlyList<IAScanLeg>>();
            // Returns an empty list when no depths are given or their count differs from the beam
            // count. For example, 3 beams with 2 depths gives no focal points, even when
            // focalization points are supplied.
            if (focusingDepthsCount.GetValueOrDefault() != cachedLegCount || !focusingDepthsCount.HasValue)
                return volumePositionList;
            // Non-empty focalization points take precedence. Otherwise each beam's focus depth is
            // measured along its legs.
            if (focalizationPoints != null && focalizationPoints.Any<Point>())
                this.AddFocalPointsNewCalculator(focalizationPoints, scanOffset, indexOffset, probeId, volumePositionList);
            else
                this.AddFocalPointsOldFocalLawCalculator(formationType, this._cachedLegs.Zip<IReadOnlyList<IAScanLeg>, double, RayTracingAccessor.BeamsZip>(focusingDepthsInTrueDepthMeter, (legs, focusDepth) => new RayTracingAccessor.BeamsZip()
                {
                    Legs = legs,
                    FocusDepth = focusDepth
                }), volumePositionList);
            return volumePositionList;
        }

        private void AddFocalPointsNewCalculator(IEnumerable<Point> focalizationPoints, double scanOffset, double indexOffset, ProbeAssemblyIdentifier probeId, ICollection<VolumePosition> focalPoints)
        {
            // Pipes and curved plates count as cylindrical. Their outer radius is converted to
            // millimeters for the coordinate conversion.
            bool isAod = this._specimen.PartType.Value == PartType.Pipe || this._specimen.PartType.Value == PartType.CurvedPlate;
            bool isAxial = isAod && this._specimen.Pipe.ScanOrientation.Value == ScanOrientation.Axial;
            double pipeOuterRadius = isAod ? UnitUtils.Convert(this._specimen.Pipe.OuterRadius.Value, this._specimen.Pipe.OuterRadius.Unit, UnitType.Millimeter) : 0.0;
            foreach (Point focusPoint in focalizationPoints)
            {
                // A point is skipped only when all three of its coordinates are NaN.
                if (RayTracingAccessor.IsPointOnAnyLeg(focusPoint))
                {
                    // The axial flag is passed into CreateCylindricalVolumePosition's isAod
                    // parameter. Non-cylindrical parts use planar conversion directly.
                    VolumePosition cylindricalVolumePosition = isAod ? this.CreateCylindricalVolumePosition(scanOffset, indexOffset, focusPoint, isAxial, pipeOuterRadius, probeId) : CoordinateSystemConverter.ToPlanarVolumePosition(scanOffset, indexOffset, focusPoint, probeId);
                    focalPoints.Add(cylindricalVolumePosition);
                }
            }
        }

        private void AddFocalPointsOldFocalLawCalculator(FormationType formationType, IEnumerable<RayTracingAccessor.BeamsZip> beams, ICollection<VolumePosition> focalPoints)
        {
            PartType partType = this._specimen.PartType.Value;
            // No focal points are produced for compound or linear formations on axially scanned
            // pipes or curved plates. They are also skipped for axially scanned bars, whatever the
            // formation type.
            if ((formationType == FormationType.Compound || formationType == FormationType.Linear) && (partType == PartType.Pipe || partType == PartType.CurvedPlate) && this._specimen.Pipe.ScanOrientation.Value == ScanOrientation.Axial || partType == PartType.Bar && this._specimen.Bar.ScanOrientation.Value == ScanOrientation.Axial)
                return;
            foreach (RayTracingAccessor.BeamsZip beam in beams)
            {
                IReadOnlyList<IAScanLeg> legs = beam.Legs;
                if (legs.Count >= 1)
                {
                    double radians = AngleConversion.ConvertDegreesToRadians(legs[0].RefractedAngle);
                    // Turns the true depth into a path length along the first leg's refraction
                    // angle. For example, a depth of 0.02 at 45° gives 0.02 / 0.7071 ≈ 0.0283. A
                    // point is added only when that distance falls within the first _legQuantity
                    // segments.
                    double segmentDistance = beam.FocusDepth / System.Math.Cos(radians);
                    VolumePosition position;
                    if (VolumetryUtils.TryGetPointOnSegmentsAtDistance(legs, segmentDistance, this._legQuantity, out position))
                        focalPoints.Add(position);
                }
            }
        }

        /// <summary>
        /// A true flag gives planar coordinates for plate-for-pipe specimens and AOD coordinates
        /// otherwise. A false flag gives COD coordinates.
        /// </summary>
        private VolumePosition CreateCylindricalVolumePosition(
          double scanOffset,
          double indexOffset,
          Point focusPoint,
          bool isAod,
          double pipeOuterRadius,
          ProbeAssemblyIdentifier probeId)
        {
            VolumePosition volumePosition;
            if (isAod)
                volumePosition = this._specimen.IsPlateForPipe ? CoordinateSystemConverter.ToPlanarVolumePosition(scanOffset, indexOffset, focusPoint, probeId) : CoordinateSystemConverter.ToAodVolumePosition(scanOffset, indexOffset, focusPoint, pipeOuterRadius, probeId);
            else
                volumePosition = CoordinateSystemConverter.ToCodVolumePosition(scanOffset, indexOffset, focusPoint, pipeOuterRadius, probeId);
            return volumePosition;
        }

        public void SetLegQuantity(int quantity) => this._legQuantity = quantity;

        /// <summary>
        /// Callback for the bounded value's setter. It stores the quantity, then rebuilds lines by
        /// reading it back through LegQuantity.Value.
        /// </summary>
        private void SetLegQuantityAndUpdateLines(int quantity)
        {
            this.SetLegQuantity(quantity);
            this.UpdateAllLinesFromCache(this.LegQuantity.Value);
        }

        private void UpdateAllLinesFromCache(int legCount)
        {
            // Replaces the whole list at once, so observers see a single swap. The spread updater
            // is then refreshed from the new first line.
            this._linesObservable.Swap(this._cachedLegs.Select<IReadOnlyList<IAScanLeg>, List<IAScanLeg>>(line => this.TruncateLegs(line, legCount).ToList<IAScanLeg>()));
            this.UpdateBeamSpread();
        }

        private IEnumerable<IAScanLeg> TruncateLegs(IEnumerable<IAScanLeg> legs, int legCount)
        {
            legs = this._indexPositionLimitForPitchCatch.HasValue ? this.TruncateLegsForPitchCatch(legs) : legs.Take<IAScanLeg>(legCount);
            // The outer-surface cut applies only to pipes and curved plates, and never together
            // with pitch-catch truncation.
            if (this.IgnoreReboundFromPipeOuterSurface && (this._specimen.PartType.Value == PartType.Pipe || this._specimen.PartType.Value == PartType.CurvedPlate))
            {
                if (!this._indexPositionLimitForPitchCatch.HasValue)
                {
                    double radius = this._specimen.Pipe.OuterRadius.Value;
                    ScanOrientation scanOrientation = this._specimen.Pipe.ScanOrientation.Value;
                    // Leg end coordinates are scaled by the factor between millimeters and the
                    // radius's own unit before being compared with the unscaled radius.
                    double unitFactor = UnitUtils.GetConversionFactor(UnitType.Millimeter, this._specimen.Pipe.OuterRadius.Unit);
                    Point firstAxisPoint = new Point(0.0, 0.0, radius);
                    // The two points define the pipe axis at depth radius. The axis runs along
                    // scan for axial scans and along index otherwise. The 100 only sets a
                    // direction.
                    Point secondAxisPoint = scanOrientation == ScanOrientation.Axial ? new Point(100.0, 0.0, radius) : new Point(0.0, 100.0, radius);
                    legs = legs.TakeUntil<IAScanLeg>(leg =>
                    {
                        Point conversion = new Point(leg.End.Scan * unitFactor, leg.End.Index * unitFactor, leg.End.Depth * unitFactor);
                        // Distance from the end point to the axis is |(A−P)×(B−P)| / |A−B|. With
                        // radius 50 and an axial end at (30, 0, 0), the cross product is (0, 5000,
                        // 0), and 5000 / 100 = 50, which matches the radius. Legs are taken until
                        // one ends on the outer surface.
                        return MathUtils.FuzzyEquals((firstAxisPoint - conversion).CrossProductWith(secondAxisPoint - conversion).Length / (firstAxisPoint - secondAxisPoint).Length, radius, 1E-06);
                    });
                }
            }
            return legs;
        }

        private IEnumerable<IAScanLeg> TruncateLegsForPitchCatch(IEnumerable<IAScanLeg> legs)
        {
            // Each leg is kept before testing, so the upward leg that crosses the limit is the
            // last one included. For example, with a limit of 0.05, an upward leg ending at index
            // −0.06 is kept and then stops the loop.
            List<IAScanLeg> scanLegList = new List<IAScanLeg>();
            foreach (IAScanLeg leg in legs)
            {
                scanLegList.Add(leg);
                if (RayTracingAccessor.LegGoesUp(leg) && this.LegExceedsIndexPositionLimit(leg))
                    break;
            }
            return scanLegList;
        }

        private static bool LegGoesUp(IAScanLeg leg) => leg.End.Depth < leg.Start.Depth;

        /// <summary>
        /// Compares the absolute index, so the limit applies on both sides of zero. The default of
        /// 0 is never reached because this runs only while a limit is set.
        /// </summary>
        private bool LegExceedsIndexPositionLimit(IAScanLeg leg) => System.Math.Abs(leg.End.Index) > this._indexPositionLimitForPitchCatch.GetValueOrDefault();

        private IBeamSpread GetBeamSpread() => this._beamSpreadUpdater?.Spread.Value;

        private void UpdateBeamSpread()
        {
            if (this._beamSpreadUpdater == null)
                return;
            // Only the first beam's truncated legs feed the spread. The updater gets null when
            // there are no lines.
            this._beamSpreadUpdater.SetBeamLegs(this._linesObservable.FirstOrDefault<IReadOnlyList<IAScanLeg>>());
        }

        private void UnregisterSpreadUpdater()
        {
            if (this._beamSpreadUpdater == null)
                return;
            this._beamSpreadUpdater.Spread.ValueChanged -= new EventHandler(this.OnUpdaterSpreadChanged);
        }

        private void RegisterSpreadUpdater()
        {
            if (this._beamSpreadUpdater == null)
                return;
            this._beamSpreadUpdater.Spread.ValueChanged += new EventHandler(this.OnUpdaterSpreadChanged);
        }

        /// <summary>
        /// Re-raises the updater's change so BeamSpread observers read the spread again through
        /// GetBeamSpread.
        /// </summary>
        private void OnUpdaterSpreadChanged(object sender, EventArgs e) => this._beamSpread.NotifyValuePropertyChanged();

        private static bool IsPointOnAnyLeg(Point focusPoint)
        {
            return !double.IsNaN(focusPoint.X) || !double.IsNaN(focusPoint.Y) || !double.IsNaN(focusPoint.Z);
        }

        /// <summary>
        /// Minimal leg source that carries only the segment geometry, angles and direction.
        /// </summary>
        private class SimpleLegAccessor : AScanLeg.IAScanAccessor
        {
            public LineSegment Leg { get; }

            public BaseUtil.Net.MemoryZone.IndexRange LegPointIndexes { get; }

            public double RefractedAngle { get; }

            public bool IsGoingDown { get; }

            public double SkewAngle { get; }

            public SimpleLegAccessor(FoundationCLI.Geometry3D.LineSegment leg, double refractedAngle, double skewAngle, bool isLegGoindDown)
            {
                this.Leg = leg;
                // Holds no sampled points, so the index range is empty and GetPositionAt throws.
                this.LegPointIndexes = BaseUtil.Net.MemoryZone.IndexRange.CreateFromCount(0, 0);
                this.RefractedAngle = refractedAngle;
                this.SkewAngle = skewAngle;
                this.IsGoingDown = isLegGoindDown;
            }

            public Positions GetPositionAt(int index) => throw new NotSupportedException();
        }

        /// <summary>
        /// Pairs each beam's cached legs with its focus depth by position. The counts were already
        /// checked to be equal before zipping.
        /// </summary>
        private struct BeamsZip
        {
            public IReadOnlyList<IAScanLeg> Legs;
            public double FocusDepth;
        }
    }
}
