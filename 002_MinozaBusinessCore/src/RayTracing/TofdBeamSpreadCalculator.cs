/*
 * Builds the TOFD beam-spread geometry for a pulser/receiver pair as two leg spreads: a centre
 * segment and, when the set-up allows, a closed contour bounded by the two edge rays of the
 * divergent beam. Axial specimens go to AxialTofdBeamCalculator. Every other case goes through the
 * plate path, which runs in a fixed order. First the pulser centre segment is taken along the
 * first A-scan leg and mirrored to give the receiver centre. Then the spread angle in the wedge is
 * computed, and the two edge rays are traced from the element point through the wedge. The rays
 * are refracted into the specimen, extended to the crossing Y, clipped by the specimen raytracer
 * and closed into a contour, which is then mirrored for the receiver. Positions use X = scan, Y =
 * index and Z = depth, in meters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Value;
using FoundationCLI.Geometry3D;
using LineSegment = FoundationCLI.Geometry3D.LineSegment;
using Minoza.BusinessCore.Conventional;
using Minoza.BusinessCore.Data;
using VolumePosition = Minoza.BusinessCore.Data.VolumePosition;
using Minoza.BusinessCore.FocalLaws;
using IBeamPositioning = Minoza.BusinessCore.FocalLaws.IBeamPositioning;
using Minoza.BusinessCore.Mechanical;
using Minoza.BusinessCore.Specimen;
using ISpecimen = Minoza.BusinessCore.Specimen.ISpecimen;
using IPipe = Minoza.BusinessCore.Specimen.IPipe;
using IBar = Minoza.BusinessCore.Specimen.IBar;
using Minoza.Model.Data;
using Minoza.Model.Specimen;
using Minoza.Model.UltrasoundTechnology;
using Point = FoundationCLI.Geometry3D.Point;
using Vector = FoundationCLI.Geometry3D.Vector;

namespace Minoza.BusinessCore.RayTracing
{
    /// <summary>
    /// Stateless helper: every method works only on its arguments and the read-only constants
    /// below, so calls can be made in any order as long as each method's inputs are ready.
    /// </summary>
    internal static class TofdBeamSpreadCalculator
    {
        /// <summary>
        /// One edge ray of the spread after it enters the specimen: the point where it meets the
        /// surface and its refracted angle. A refracted angle of 0 is also what the refraction step
        /// returns past the critical angle.
        /// </summary>
        public class RefractionPoint
        {
            public Point EntryPointInMeter;
            public double RefractedAngleInDegree;
        }

        /// <summary>
        /// Multipliers for the spread-angle quotient, picked by element shape in
        /// ChooseGeometryConstant: the first for a round element, the second for a rectangular one.
        /// </summary>
        private const double CircularGeometryConstant = 0.931;
        private const double RectangularGeometryConstant = 0.787;
        /// <summary>
        /// Factor by which an in-wedge ray is stretched from the element point, so that it reaches
        /// past the specimen surface before the intersection is tested.
        /// </summary>
        private const double WedgeSpreadSegmentScale = 10;

        /// <summary>
        /// Assembly skews, in degrees, accepted for a pipe or bar whose scan orientation is not
        /// Axial. Any other skew disables the contour spread for those parts.
        /// </summary>
        private static readonly double[] SupportedAxialSkewAngles = new double[] { 90, 270 };

        /// <summary>
        /// Normal passed to every contour built here. Plate-case segments keep the X of their start
        /// point, so each contour lies in a plane of constant X.
        /// </summary>
        private static readonly Vector Normal = new Vector(1, 0, 0);

        /// <summary>
        /// Entry point. Returns either the axial calculator's result or the plate spread, which can
        /// be null when the centre spread cannot be computed.
        /// </summary>
        public static IBeamSpread CalculateSpread(
            IConventionalProbeAssemblyParameters probeAssemblyParameters,
            IProbePositioning probePositioning,
            ISpecimen specimen,
            ISpecimenRaytracer specimenRaytracer,
            WaveType waveType,
            IReadOnlyList<IAScanLeg> legs,
            IConventionalTransducerBuilder transducerBuilder,
            IBeamPositioning beamPositioning)
        {
            LogBegin();

            // Axial specimens take a separate calculator that uses only the assembly, the specimen
            // and the beam positioning; the raytracer, legs and wave type are ignored on that
            // path.
            if (specimen.IsAxial())
            {
                return CalculateAxialSpread(probeAssemblyParameters, specimen, beamPositioning);
            }

            return CalculatePlateSpread(probeAssemblyParameters, probePositioning, specimen,
                specimenRaytracer, waveType, legs, transducerBuilder);
        }

        /// <summary>
        /// Returns null when the assembly, crossing depth or first leg is unusable. Otherwise it
        /// always returns a spread with two leg spreads, whose centres and contours may still be
        /// unset when later steps bail out.
        /// </summary>
        private static IBeamSpread CalculatePlateSpread(IConventionalProbeAssemblyParameters probeAssemblyParameters,
            IProbePositioning probePositioning, ISpecimen specimen, ISpecimenRaytracer specimenRaytracer,
            WaveType waveType, IReadOnlyList<IAScanLeg> legs, IConventionalTransducerBuilder transducerBuilder)
        {
            if (!CanCalculateCenterSpread(probeAssemblyParameters, legs))
                return null;

            IAScanLeg firstLeg = legs[0];

            BeamSpread spread = new BeamSpread();

            // Order matters: the first leg spread added is the pulser and the second is the
            // receiver.
            LegSpread pulserSpread = spread.AddNew();
            LegSpread receiverSpread = spread.AddNew();

            CalculateCenterSpread(probeAssemblyParameters, firstLeg, pulserSpread, receiverSpread);

            // The contour uses only the pulser probe's element and wedge. The receiver probe is
            // validated here, but its contour is derived by mirroring the pulser contour.
            if (CanCalculateContourSpread(probeAssemblyParameters, probePositioning, specimen, waveType, transducerBuilder))
            {
                CalculateContourSpread(probeAssemblyParameters.PulserProbe, probePositioning, specimen,
                    specimenRaytracer, waveType, firstLeg, pulserSpread, receiverSpread);
            }

            return spread;
        }

        private static IBeamSpread CalculateAxialSpread(
            IConventionalProbeAssemblyParameters probeAssemblyParameters,
            ISpecimen specimen,
            IBeamPositioning beamPositioning)
        {
            var calculator = new AxialTofdBeamCalculator(probeAssemblyParameters, specimen, beamPositioning);
            return calculator.CalculateBeamSpread();
        }

        #region CalculateCenterSpread

        /// <summary>
        /// The crossing depth value only gates the calculation. The centre segment's end comes from
        /// the crossing-depth percentage applied along the first leg. When the pulser centre can't
        /// be built, both centres stay unset.
        /// </summary>
        public static void CalculateCenterSpread(IConventionalProbeAssemblyParameters probeAssemblyParameters, 
            IAScanLeg firstLeg, LegSpread pulserSpread, LegSpread receiverSpread)
        {
            CalculatePulserCenterSegment(GetMeter(probeAssemblyParameters.CrossingDepth),
                probeAssemblyParameters.CrossingDepthPercentage.Value, firstLeg, out LineSegment pulserCenterSegment);
            if (pulserCenterSegment == null)
                return;

            pulserSpread.CenterSpread = pulserCenterSegment;

            // The receiver centre is the pulser centre mirrored across the plane Y =
            // crossing-point Y (see CreateZMirroredSegment).
            LineSegment receiverCenterSegment = CreateZMirroredSegment(pulserCenterSegment, "Receiver center");
            receiverSpread.CenterSpread = receiverCenterSegment;
        }

        #endregion

        #region CalculateContourSpread

        /// <summary>
        /// Any failure leaves the leg spreads as they were. The failures are a spread angle that
        /// cannot be computed, no surface hit for either edge ray, or two edge rays that both
        /// refract to 0.
        /// </summary>
        public static void CalculateContourSpread(IConventionalProbe probe, IProbePositioning probePositioning,
            ISpecimen specimen, ISpecimenRaytracer specimenRaytracer, WaveType waveType,
            IAScanLeg firstLeg, LegSpread pulserSpread, LegSpread receiverSpread)
        {
            if (!TryCalculateBeamSpreadAngle(probe, out double spreadAngleInDegree))
                return;

            if (!CalculateSpreadEntryPoints(probe.Wedge, specimen, waveType, spreadAngleInDegree, firstLeg,
                out RefractionPoint negativeSpreadRefractionPoint, out RefractionPoint positiveSpreadRefractionPoint))
            {
                return;
            }

            // Both edge rays at 0 degrees means neither refracts into the specimen, so no usable
            // contour can be drawn.
            if (Comparison.AreApproximatelyEqual(0, positiveSpreadRefractionPoint.RefractedAngleInDegree) &&
                Comparison.AreApproximatelyEqual(0, negativeSpreadRefractionPoint.RefractedAngleInDegree))
            {
                return;
            }

            // Reads pulserSpread.CenterSpread, so CalculateCenterSpread must have set it first.
            CreateBeamSpread(probePositioning, specimenRaytracer, pulserSpread.CenterSpread, negativeSpreadRefractionPoint,
                positiveSpreadRefractionPoint, pulserSpread, receiverSpread);
        }

        #endregion

        #region CalculateSpreadEntryPoints

        /// <summary>
        /// Traces the two edge rays. It first rebuilds the element point from the first leg's
        /// start, which is where the beam enters the specimen, and from the wedge geometry. It then
        /// refracts each edge ray into the specimen.
        /// </summary>
        public static bool CalculateSpreadEntryPoints(IConventionalWedge conventionalWedge, ISpecimen specimen, 
            WaveType waveType, double spreadAngleInWedgeInDegree, IAScanLeg firstLeg, 
            out RefractionPoint negativeSpreadRefractionPoint, out RefractionPoint positiveSpreadRefractionPoint)
        {
            Point legEntryPoint = ToPoint(firstLeg.Start);

            CalculateElementPoint(conventionalWedge, specimen, waveType, legEntryPoint, out Point elementPoint, out double beamAngleInWedgeInDegree);

            return CalculateSpreadEntryPoints(conventionalWedge, legEntryPoint, elementPoint, beamAngleInWedgeInDegree,
                spreadAngleInWedgeInDegree, specimen, waveType, out negativeSpreadRefractionPoint, out positiveSpreadRefractionPoint);
        }

        #endregion

        #region CalculatePulserCenterSegment

        /// <summary>
        /// A crossing depth of zero or less yields a null segment, which callers test before using
        /// it.
        /// </summary>
        public static void CalculatePulserCenterSegment(double crossingDepthMeter, double crossingDepthPercentage,
            IAScanLeg firstLeg, out LineSegment pulserCenterSegment)
        {
            if (!IsCrossingDepthValid(crossingDepthMeter))
            {
                pulserCenterSegment = null;

                return;
            }

            Point firstLegEnd = ToPoint(firstLeg.End);
            Point firstLegStart = ToPoint(firstLeg.Start);

            CalculateCenterSegments(firstLegStart, firstLegEnd, crossingDepthPercentage, 
                out pulserCenterSegment);
        }

        #endregion

        #region CalculateBeamSpreadAngle

        /// <summary>
        /// Uses the pulser transducer of the probe and the wedge velocity, so the angle found is
        /// the half-spread in the wedge material. Example: rectangular constant 0.787, 2330 m/s, 5
        /// MHz and a 6.35 mm element give 0.787·2330/(5e6·0.00635) ≈ 0.0578, and asin of that is ≈
        /// 3.31°.
        /// </summary>
        public static bool TryCalculateBeamSpreadAngle(IConventionalProbe probe, out double angle)
        {
            IConventionalTransducer probeTransducer = probe.Pulser;
            double geometryConstant = ChooseGeometryConstant(probeTransducer);
            double elementWidthInMeter = GetElementWidthInMeter(probeTransducer);
            double probeFrequencyInHertz = probeTransducer.InspectionFrequency;
            double wedgeVelocityInMeterPerSecond = probe.Wedge.Velocity;

            return TryCalculateBeamSpreadAngle(geometryConstant, elementWidthInMeter, probeFrequencyInHertz, wedgeVelocityInMeterPerSecond, out angle);
        }

        #endregion

        #region CalculateElementPoint

        /// <summary>
        /// Element point plus the central beam angle in the wedge. The distance from element to
        /// entry point is the wedge delay times the wedge velocity.
        /// </summary>
        public static void CalculateElementPoint(IConventionalWedge conventionalWedge, ISpecimen specimen, WaveType waveType, 
            Point legFirstPoint, out Point point, out double beamAngleInWedgeInDegree)
        {
            double wedgeBeamLenghtInMeter = CalculateWedgeBeamLength(conventionalWedge);

            beamAngleInWedgeInDegree = CalculateBeamAngleInWedge(conventionalWedge, specimen, waveType);
            point = CalculateElementPoint(beamAngleInWedgeInDegree, wedgeBeamLenghtInMeter, legFirstPoint);
        }

        #endregion

        #region CalculateBeamAngleInWedge

        /// <summary>
        /// Feeds the wedge's Angle into the inverse Snell relation as the angle in the specimen,
        /// with the specimen velocity picked by wave type. The result is the matching angle inside
        /// the wedge.
        /// </summary>
        public static double CalculateBeamAngleInWedge(IConventionalWedge conventionalWedge, ISpecimen specimen,
            WaveType waveType)
        {
            double angleInWedgeInDegree = conventionalWedge.Angle;
            double wedgeVelocityInMeterPerSecond = conventionalWedge.Velocity;
            double specimenVelocityInMeterPerSecond = GetSpecimenVelocity(specimen, waveType);

            return CalculateBeamAngleInWedge(wedgeVelocityInMeterPerSecond, specimenVelocityInMeterPerSecond, angleInWedgeInDegree);
        }

        #endregion

        private static bool CalculateSpreadEntryPoints(IConventionalWedge conventionalWedge, Point legEntryPoint, Point elementPoint,
            double beamAngleInWedgeInDegree, double spreadAngleInWedgeInDegree, ISpecimen specimen, WaveType waveType, 
            out RefractionPoint negativeSpreadRefractionPoint, out RefractionPoint positiveSpreadRefractionPoint)
        {
            // A zero wedge path (delay or velocity zero) puts the element on the entry point. No
            // direction can then be rotated, so both outputs are null.
            if (elementPoint.IsApproximatelyEqualTo(legEntryPoint))
            {
                negativeSpreadRefractionPoint = null;
                positiveSpreadRefractionPoint = null;

                return false;
            }

            var inWedgeSegment = new LineSegment(elementPoint, legEntryPoint);

            // The negative edge is traced first; if it misses the surface, the positive one is not
            // attempted and is reported as null.
            if (TryCalculateSpreadRefractionPoint(conventionalWedge, inWedgeSegment,
                beamAngleInWedgeInDegree, -spreadAngleInWedgeInDegree, specimen, waveType, out negativeSpreadRefractionPoint))
            {
                return TryCalculateSpreadRefractionPoint(conventionalWedge, inWedgeSegment,
                    beamAngleInWedgeInDegree, spreadAngleInWedgeInDegree, specimen, waveType, out positiveSpreadRefractionPoint);
            }

            positiveSpreadRefractionPoint = null;

            return false;
        }

        /// <summary>
        /// Checked before anything is allocated. It needs non-null assembly parameters, a positive
        /// crossing depth, and a first leg that passes IsFirstLegValid.
        /// </summary>
        private static bool CanCalculateCenterSpread(IConventionalProbeAssemblyParameters probeAssemblyParameters,
            IReadOnlyList<IAScanLeg> legs)
        {
            return probeAssemblyParameters != null && IsCrossingDepthValid(probeAssemblyParameters.CrossingDepth) &&
                AreLegsValid(legs);
        }

        private static bool IsCrossingDepthValid(IObservableValue<double> crossingDepth)
        {
            if (crossingDepth == null)
                return false;

            return IsCrossingDepthValid(crossingDepth.Value);
        }

        private static bool IsCrossingDepthValid(double crossingDepthInMeter)
        {
            return crossingDepthInMeter.IsGreaterThan(0);
        }

        /// <summary>
        /// The &amp;&amp; chain short-circuits: IsProbePositioningValid must pass before Skew and
        /// ScanOffset are dereferenced in the next conditions.
        /// </summary>
        private static bool CanCalculateContourSpread(IConventionalProbeAssemblyParameters probeAssemblyParameters,
            IProbePositioning probePositioning, ISpecimen specimen, WaveType waveType, IConventionalTransducerBuilder transducerBuilder)
        {
            return IsProbeAssemblyValid(probeAssemblyParameters, transducerBuilder) && IsSpecimenValid(specimen, waveType) &&
                   IsProbePositioningValid(probePositioning) && IsScanOrientationAndSkewValid(specimen, probePositioning.Skew) &&
                   IsScanOffsetValid(specimen, probePositioning.ScanOffset.Value);
        }

        private static bool IsProbeAssemblyValid(IConventionalProbeAssemblyParameters assemblyParameters,
            IConventionalTransducerBuilder transducerBuilder)
        {
            return assemblyParameters != null && IsProbeValid(assemblyParameters.PulserProbe, transducerBuilder) &&
                   IsProbeValid(assemblyParameters.ReceiverProbe, transducerBuilder);
        }

        private static bool IsProbeValid(IConventionalProbe probe, IConventionalTransducerBuilder transducerBuilder)
        {
            if (probe == null)
            {
                return false;
            }

            return IsTransducerValid(probe.Pulser, transducerBuilder) && IsWedgeValid(probe.Wedge);
        }

        /// <summary>
        /// Rejects zero frequency and zero element width, the two values that form the denominator
        /// of the spread-angle quotient.
        /// </summary>
        private static bool IsTransducerValid(IConventionalTransducer transducer, IConventionalTransducerBuilder transducerBuilder)
        {
            if (transducer == null || !transducerBuilder.IsValid(transducer))
            {
                return false;
            }

            double elementWidthInMeter = GetElementWidthInMeter(transducer);

            return !0d.AreApproximatelyEqual(transducer.InspectionFrequency) &&
                !0d.AreApproximatelyEqual(elementWidthInMeter);
        }

        /// <summary>
        /// Zero wedge velocity would divide by zero in the in-wedge Snell relation; a zero angle
        /// would give a zero-sine beam path.
        /// </summary>
        private static bool IsWedgeValid(IWedge wedge)
        {
            return wedge != null && !0d.AreApproximatelyEqual(wedge.Velocity) &&
                   !0d.AreApproximatelyEqual(wedge.Angle);
        }

        private static IPart GetSpecimenPart(ISpecimen specimen)
        {
            return specimen.GetPart();
        }

        private static bool IsSpecimenValid(ISpecimen specimen, WaveType waveType)
        {
            var part = GetSpecimenPart(specimen);
            return IsPartValid(part, waveType);
        }

        private static bool IsPartValid(IPart part, WaveType waveType)
        {
            return part != null && IsWaveTypeValid(waveType, part.MaterialClass);
        }

        /// <summary>
        /// Shear waves are allowed only when the material class reports a shear velocity, because
        /// ChooseVelocity reads ShearWaveVelocity for any non-longitudinal type.
        /// </summary>
        private static bool IsWaveTypeValid(WaveType waveType, IMaterialClass materialClass)
        {
            return waveType == WaveType.Longitudinal ||
                (waveType == WaveType.Shear && materialClass.HasShearVelocity.Value);
        }

        private static bool IsProbePositioningValid(IProbePositioning probePositioning)
        {
            return probePositioning != null;
        }

        /// <summary>
        /// A flat plate accepts any skew. CurvedPlate is handled like Pipe through specimen.Pipe.
        /// Unknown part types disable the contour.
        /// </summary>
        private static bool IsScanOrientationAndSkewValid(ISpecimen specimen, IObservableValue<double> assemblySkew)
        {
            switch (specimen.PartType.Value)
            {
                case PartType.Plate:
                    return true;
                case PartType.CurvedPlate:
                case PartType.Pipe:
                    return IsScanOrientationAndSkewValid(specimen.Pipe, assemblySkew);
                case PartType.Bar:
                    return IsScanOrientationAndSkewValid(specimen.Bar, assemblySkew);
                default:
                    return false;
            }
        }

        /// <summary>
        /// Curved parts (curved plate, pipe, bar) need a zero scan offset. A flat plate accepts any
        /// offset.
        /// </summary>
        private static bool IsScanOffsetValid(ISpecimen specimen, double scanOffset)
        {
            switch (specimen.PartType.Value)
            {
                case PartType.Plate:
                    return true;
                case PartType.CurvedPlate:
                case PartType.Pipe:
                    return scanOffset.AreApproximatelyEqual(0);
                case PartType.Bar:
                    return scanOffset.AreApproximatelyEqual(0);
                default:
                    return false;
            }
        }

        private static bool IsScanOrientationAndSkewValid(IPipe pipe, IObservableValue<double> assemblySkew)
        {
            return IsScanOrientationValid(pipe.ScanOrientation, assemblySkew);
        }

        private static bool IsScanOrientationAndSkewValid(IBar bar, IObservableValue<double> assemblySkew)
        {
            return IsScanOrientationValid(bar.ScanOrientation, assemblySkew);
        }

        /// <summary>
        /// Axial scan orientation accepts any skew; every other orientation needs one of
        /// SupportedAxialSkewAngles.
        /// </summary>
        private static bool IsScanOrientationValid(IObservableValue<ScanOrientation> scanOrientation, IObservableValue<double> assemblySkew)
        {
            if (scanOrientation.Value == ScanOrientation.Axial)
            {
                return true;
            }

            return IsAxialSkewValid(assemblySkew.Value);
        }

        /// <summary>
        /// Matching is approximate, so for example 90.0000001 passes while 180 and 0 fail.
        /// </summary>
        private static bool IsAxialSkewValid(double skewAngleInDegree)
        {
            foreach (double axialSkewAngle in SupportedAxialSkewAngles)
            {
                if (skewAngleInDegree.AreApproximatelyEqual(axialSkewAngle))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// An empty list fails. Only the first leg is ever checked or used.
        /// </summary>
        private static bool AreLegsValid(IReadOnlyList<IAScanLeg> legs)
        {
            return legs.Count < 1 ? false : IsFirstLegValid(legs[0]);
        }

        /// <summary>
        /// Rejects a leg starting at index 0, a leg whose index and scan changes sum to zero, and a
        /// leg whose depth does not increase. Example: index 0.01→0.04 with depth 0→0.02 passes.
        /// </summary>
        private static bool IsFirstLegValid(IAScanLeg leg)
        {
            VolumePosition start = leg.Start;
            VolumePosition end = leg.End;

            if (start.Index.AreApproximatelyEqual(0))
            {
                return false;
            }

            double indexDifference = end.Index - start.Index;
            double scanDifference = end.Scan - start.Scan;

            if ((indexDifference + scanDifference).AreApproximatelyEqual(0))
            {
                return false;
            }

            return ((double)(end.Depth - start.Depth)).IsGreaterThan(0);
        }

        private static double ChooseGeometryConstant(IConventionalTransducer probeTransducer)
        {
            return IsCircular(probeTransducer) ? CircularGeometryConstant : RectangularGeometryConstant;
        }

        private static bool IsCircular(IConventionalTransducer probeTransducer)
        {
            return probeTransducer.RoundElement != null;
        }

        /// <summary>
        /// The spread width is the diameter for a round element and the Length side for a
        /// rectangular one.
        /// </summary>
        private static double GetElementWidthInMeter(IConventionalTransducer probeTransducer)
        {
            return IsCircular(probeTransducer) ? probeTransducer.RoundElement.Diameter : probeTransducer.RectangularElement.Length;
        }

        /// <summary>
        /// Crossing depth may be stored in any unit; the geometry here is in meters.
        /// </summary>
        private static double GetMeter(IObservableValue<double> distance)
        {
            return UnitUtils.Convert(distance.Value, distance.Unit, UnitType.Meter);
        }

        private static double ChooseVelocity(IMaterialClass material, WaveType probeBeamType)
        {
            return probeBeamType == WaveType.Longitudinal ? 
                material.LongitudinalVelocity.Value : material.ShearWaveVelocity.Value;
        }

        /// <summary>
        /// The beam half-spread is θ = asin(K·v/(f·D)). A quotient beyond ±1 has no real angle, and
        /// the method then reports failure with an angle of 0.
        /// </summary>
        private static bool TryCalculateBeamSpreadAngle(double elementGeometryConstant, double elementWidthInMeter, 
            double probeFrequencyInHertz, double velocityInMeterPerSecond, out double angleInDegree)
        {
            double quotient = elementGeometryConstant * velocityInMeterPerSecond / (probeFrequencyInHertz * elementWidthInMeter);

            if (Math.Abs(quotient) > 1)
            {
                angleInDegree = 0;

                return false;
            }

            double angleInRadians = Math.Asin(quotient);
            angleInDegree = angleInRadians.ConvertRadiansToDegrees();

            return true;
        }

        /// <summary>
        /// Maps volume coordinates to geometry axes: X = Scan, Y = Index, Z = Depth.
        /// </summary>
        private static Point ToPoint(VolumePosition position)
        {
            return new Point(position.Scan, position.Index, position.Depth);
        }

        #region CalculateCenterSegments

        /// <summary>
        /// The pulser centre runs from the leg start, where the beam enters the specimen, to the
        /// interpolated crossing point.
        /// </summary>
        private static void CalculateCenterSegments(Point firstLegStart, Point firstLegEnd,
            double crossingDepthPercentage, out LineSegment pulserCenterSegment)
        {
            Point middlePoint = CalculateMiddlePoint(firstLegStart, firstLegEnd, crossingDepthPercentage);
            pulserCenterSegment = new LineSegment(firstLegStart, middlePoint);

            Log("Pulser side center", pulserCenterSegment);
        }

        /// <summary>
        /// Linear interpolation between the leg ends. Example: 50 % between (0, 0.01, 0) and (0,
        /// 0.05, 0.04) gives (0, 0.03, 0.02).
        /// </summary>
        private static Point CalculateMiddlePoint(Point start, Point end, double crossingDepthPercentage)
        {
            double percentage = crossingDepthPercentage / 100;
            double x = CalculateScaledEnd(end.X, start.X, percentage);
            double y = CalculateScaledEnd(end.Y, start.Y, percentage);
            double z = CalculateScaledEnd(end.Z, start.Z, percentage);
            return new Point(x, y, z);
        }

        private static double CalculateScaledEnd(double end, double start, double percentage)
        {
            double variation = end - start;
            return start + percentage * variation;
        }

        #endregion

        #region CreateBeamSpread

        /// <summary>
        /// The receiver contour is built only when the pulser contour exists, because it is a
        /// transformed copy of it.
        /// </summary>
        private static void CreateBeamSpread(IProbePositioning probePositioning, ISpecimenRaytracer specimenRaytracer,
            LineSegment pulserCenterSegment, RefractionPoint negativeSpreadRefractionPoint, RefractionPoint positiveSpreadRefractionPoint, 
            LegSpread pulserSpread, LegSpread receiverSpread)
        {
            CreatePulserLegSpread(probePositioning, specimenRaytracer, pulserCenterSegment, negativeSpreadRefractionPoint, 
                positiveSpreadRefractionPoint, pulserSpread);

            if (pulserSpread.Contour == null)
                return;

            CreateMirroredSpread(pulserSpread, receiverSpread);
        }

        /// <summary>
        /// Both edge segments end at the Y of the centre segment's second point, the crossing
        /// point. Nothing is written to destination when the raytraced contour cannot be closed.
        /// </summary>
        private static void CreatePulserLegSpread(IProbePositioning probePositioning, ISpecimenRaytracer specimenRaytracer, LineSegment centerSegment, 
            RefractionPoint negativeSpreadRefractionPoint, RefractionPoint positiveSpreadRefractionPoint, LegSpread destination)
        {
            Log("Pulser center", centerSegment);

            double yEndInMeter = centerSegment.SecondPoint.Y;
            var negativeSegment = CreateSegment(negativeSpreadRefractionPoint, yEndInMeter, "Pulser negative");
            var positiveSegment = CreateSegment(positiveSpreadRefractionPoint, yEndInMeter, "Pulser positive");

            IList<ISegment> segments = CreateClosedListOfSegments(probePositioning, specimenRaytracer, negativeSegment, positiveSegment, "Pulser spread");

            if (segments == null)
            {
                return;
            }

            var spreadContour = new Contour(segments, Normal);

            destination.SetContour(negativeSegment, positiveSegment, spreadContour);
        }

        /// <summary>
        /// Starts at the ray's surface entry point and runs along its refracted angle until it
        /// reaches the target Y.
        /// </summary>
        private static LineSegment CreateSegment(RefractionPoint startingPoint, double targetYEndInMeter, string name)
        {
            Point startPoint = startingPoint.EntryPointInMeter;
            Point endPoint = CalculateEndPoint(startPoint, startingPoint.RefractedAngleInDegree, targetYEndInMeter);
            var segment = new LineSegment(startPoint, endPoint);
            Log(name, segment);
            return segment;
        }

        /// <summary>
        /// The depth reached is |ΔY|·cos/sin = |ΔY|/tan(angle), with the angle measured from the
        /// depth axis. Example: ΔY = 0.02 m at 46.61° gives 0.02/1.0578 ≈ 0.0189 m.
        /// </summary>
        private static Point CalculateEndPoint(Point start, double angleInDegree, double targetYEndInMeter)
        {
            // A 0° edge ray runs along the surface, so it keeps the start depth and only moves to
            // the target Y.
            if (angleInDegree.AreApproximatelyEqual(0))
            {
                return new Point(start.X, targetYEndInMeter, start.Z);
            }

            double angleInRadians = angleInDegree.ConvertDegreesToRadians();
            double sine = Math.Sin(angleInRadians);
            double cosine = Math.Cos(angleInRadians);
            double distance = Math.Abs(start.Y - targetYEndInMeter) / sine * cosine;

            // The computed distance is used directly as Z, not added to start.Z.
            return new Point(start.X, targetYEndInMeter, distance);
        }

        /// <summary>
        /// Builds the closed outline from the two edge segments. Each one is run through the
        /// specimen raytracer at the assembly skew and its angle from the depth axis. The raytracer
        /// result count picks the outcome: none gives null, and several cut the segment at the
        /// first result's end. For the first segment, exactly one result returns the four-sided
        /// outline at once, without tracing the second.
        /// </summary>
        private static IList<ISegment> CreateClosedListOfSegments(IProbePositioning probePositioning, ISpecimenRaytracer specimenRaytracer, 
            ISegment first, ISegment second, string name)
        {
            // Angle between the segment and the vertical (X kept, Y = 0, Z = 1). Past ±90° the ray
            // points away from the specimen interior, and no contour is built.
            Vector firstVector = first.SecondPoint - first.FirstPoint;
            Angle firstAngle = firstVector.AngleBetween(new Vector(firstVector.X, 0, 1));
            if (firstAngle.Degrees.IsGreaterThan(90) || firstAngle.Degrees.IsSmallerThan(-90))
            {
                return null;
            }
            IReadOnlyList<LineSegment> firstIntersections = specimenRaytracer.CalculateBeamLegs(first.FirstPoint, probePositioning.Skew.Value.ConvertDegreesToRadians(), firstAngle.Radians, first.Length, 1);
            if (firstIntersections.Count == 1)
            {
                return CreateClosedListOfSegments(first, second, name);
            }
            else
            {
                double pointX = first.FirstPoint.X;
                if(firstIntersections.Count == 0)
                {
                    return null;
                }

                // Keeps the start and X of the segment but ends it where the raytracer's first leg
                // ends, so the outline stops at the specimen boundary.
                first = new LineSegment(first.FirstPoint, new Point(pointX, firstIntersections.First().SecondPoint.Y, firstIntersections.First().SecondPoint.Z));
            }

            Vector secondVector = second.SecondPoint - second.FirstPoint;
            Angle secondAngle = secondVector.AngleBetween(new Vector(secondVector.X, 0, 1));
            // A second segment at 90° or more is not raytraced; it is wrapped as a single result
            // and goes straight to the five-sided outline.
            var secondIntersections = secondAngle.Degrees < 90 ? specimenRaytracer.CalculateBeamLegs(second.FirstPoint, probePositioning.Skew.Value.ConvertDegreesToRadians(), secondAngle.Radians, second.Length, 1) : new List<LineSegment>() { (LineSegment)second };
            if (secondIntersections.Count == 1)
            {
                // With one result for the second segment, the outline closes through a corner
                // point instead of a direct line between the segment ends.
                return CreateClosedListOfSegmentsSingleIntersection(first, second, name);
            }
            else
            {
                double pointX = first.FirstPoint.X;
                if (secondIntersections.Count == 0)
                {
                    return null;
                }

                second = new LineSegment(second.FirstPoint, new Point(pointX, secondIntersections.First().SecondPoint.Y, secondIntersections.First().SecondPoint.Z));
            }
            return CreateClosedListOfSegments(first, second, name);
        }
        
        /// <summary>
        /// Four sides traversed as one loop: first's start → first's end → second's end → second's
        /// start → back to first's start. The last side runs between the two surface entry points.
        /// </summary>
        private static IList<ISegment> CreateClosedListOfSegments(ISegment first, ISegment second, string name)
        {
            var invertedSecond = second.Inverse();
            var a = new LineSegment(first.SecondPoint, invertedSecond.FirstPoint);
            var b = new LineSegment(invertedSecond.SecondPoint, first.FirstPoint);

            var result = new List<ISegment>() { first, a, invertedSecond, b };

            Log(name, result);

            return result;
        }

        /// <summary>
        /// Five sides: the corner point sits at first's end X and Z and second's end Y. The far
        /// side becomes one leg along Y followed by one toward second's end, then second reversed,
        /// then back along the surface.
        /// </summary>
        private static IList<ISegment> CreateClosedListOfSegmentsSingleIntersection(ISegment first, ISegment second, string name)
        {
            var invertedSecond = second.Inverse();
            var a = new LineSegment(invertedSecond.SecondPoint, first.FirstPoint);

            var travesa = new Point(first.SecondPoint.X, invertedSecond.FirstPoint.Y, first.SecondPoint.Z);
            var travesaFirst = new LineSegment(first.SecondPoint, travesa);
            var travesaSecond = new LineSegment(travesa, invertedSecond.FirstPoint);

            var result = new List<ISegment>() { first, travesaFirst, travesaSecond, invertedSecond, a };

            Log(name, result);

            return result;
        }

        /// <summary>
        /// Turns the pulser contour 180° about the vertical line through the crossing point:
        /// translate there, rotate about Z, translate back. X and Y reflect through that point and
        /// depth is kept. Example: crossing Y = 0.03 moves a point at Y = 0.01 to Y = 0.05.
        /// </summary>
        private static IList<ISegment> CreateClosedMirroredListOfSegments(ILegSpread legspread, string name)
        {
            IContour contour = legspread.Contour;

            var centerSpreadSegment = legspread.CenterSpread;

            var translationPoint = centerSpreadSegment.SecondPoint;

            var result = contour.LineSegments
                .Select(segment => TranslateSegment(segment, -translationPoint.X, -translationPoint.Y, -translationPoint.Z)).ToList()
                .Select(segment => RotateZ(segment, 180)).ToList()
                .Select(segment => TranslateSegment(segment, translationPoint.X, translationPoint.Y, translationPoint.Z)).ToList();

            Log(name, result);

            return result;
        }

        /// <summary>
        /// The receiver edge segments are mirrored singly with CreateZMirroredSegment, while the
        /// contour is rotated as a whole about the crossing point.
        /// </summary>
        private static void CreateMirroredSpread(ILegSpread legSpread, LegSpread destination)
        {
            LineSegment newNegativeSegment = CreateZMirroredSegment(legSpread.NegativeSpread, "Receiver negative");
            LineSegment newPositiveSegment = CreateZMirroredSegment(legSpread.PositiveSpread, "Receiver positive");

            IList<ISegment> newSegmentsList = CreateClosedMirroredListOfSegments(legSpread, "Receiver spread");

            var newContour = new Contour(newSegmentsList, Normal);
            destination.SetContour(newNegativeSegment, newPositiveSegment, newContour);
        }

        /// <summary>
        /// A 180° turn about the segment's own X–Z direction, taken through its second point, keeps
        /// X and Z offsets and negates the Y offset, which mirrors across the plane Y =
        /// second-point Y. Inverse then reverses it so it starts at that point. Example:
        /// (0,0,0)→(0,0.03,0.02) becomes (0,0.03,0.02)→(0,0.06,0).
        /// </summary>
        internal static LineSegment CreateZMirroredSegment(ISegment segment, string name)
        {
            Point center = segment.SecondPoint;
            ISegment segmentInOrigin = TranslateSegment(segment, -center.X, -center.Y, -center.Z);

            Angle flipAngle = Angle.FromDegrees(180);
            var axis = new Vector(segment.FirstPoint.X - segment.SecondPoint.X, 0, segment.FirstPoint.Z - segment.SecondPoint.Z);
            TransformationMatrix flipMatrix = TransformationMatrix.CreateRotationAroundArbitraryAxis(flipAngle, axis);
            LineSegment newSegment = TranslateSegment(segmentInOrigin.Transform(flipMatrix), center.X, center.Y, center.Z).Inverse() as LineSegment;
            Log(name, newSegment);
            return newSegment;
        }
        #endregion

        #region CalculateSpreadEntryPoints

        /// <summary>
        /// Path length from element to entry point. Example: 10 µs delay at 2330 m/s gives 0.0233
        /// m.
        /// </summary>
        private static double CalculateWedgeBeamLength(IConventionalWedge conventionalWedge)
        {
            double wedgeDelayInSeconds = conventionalWedge.Delay;
            double wedgeVelocityInMeterPerSecond = conventionalWedge.Velocity;

            return wedgeDelayInSeconds * wedgeVelocityInMeterPerSecond;
        }

        private static double GetSpecimenVelocity(ISpecimen specimen, WaveType probeBeamType)
        {
            IPart specimenPart = GetSpecimenPart(specimen);
            return ChooseVelocity(specimenPart.MaterialClass, probeBeamType);
        }

        /// <summary>
        /// Walks back from the entry point along the in-wedge angle, measured from the depth axis.
        /// Example: 0.0233 m at 19.93° moves 0.00794 m back in Y and 0.0219 m up in Z.
        /// </summary>
        private static Point CalculateElementPoint(double wedgeAngleInDegree, double wedgeDistanceInMeter, Point legEntryPoint)
        {
            Log("Entry point", legEntryPoint);

            double wedgeAngleInRadian = wedgeAngleInDegree.ConvertDegreesToRadians();
            double zOffset = wedgeDistanceInMeter * Math.Cos(wedgeAngleInRadian);
            double yOffset = wedgeDistanceInMeter * Math.Sin(wedgeAngleInRadian);

            var elementPoint = new Point(legEntryPoint.X, legEntryPoint.Y - yOffset, legEntryPoint.Z - zOffset);

            Log("Element point", elementPoint);

            return elementPoint;
        }

        /// <summary>
        /// The returned point is where the rotated ray meets the surface. The angle is the
        /// refraction of the central in-wedge angle plus this edge's offset.
        /// </summary>
        private static bool TryCalculateSpreadRefractionPoint(IConventionalWedge conventionalWedge, ISegment inWedgeSegment, 
            double beamAngleInWedgeInDegree, double angleSpreadInWedgeInDegree, ISpecimen specimen, WaveType waveType, 
            out RefractionPoint refractedPoint)
        {
            // Rotation is about X through the element point. The sign is flipped, so the negative
            // edge, passed a negative offset, rotates by a positive angle.
            var spreadSegmentInWedge = RotateXSegment(inWedgeSegment, -angleSpreadInWedgeInDegree) as LineSegment;

            if (!TryCalculateSpecimenIntersection(inWedgeSegment.SecondPoint, spreadSegmentInWedge, specimen,
                out Point entryPoint))
            {
                refractedPoint = null;
                return false;
            }

            // Example: a central wedge angle of 19.93° with a ±3.31° spread gives 16.62° and
            // 23.24° for the two edges.
            double wedgeAngleInDegree = beamAngleInWedgeInDegree + angleSpreadInWedgeInDegree;
            double refractedAngle = CalculateSpecimenRefractedAngle(conventionalWedge, wedgeAngleInDegree, specimen, waveType);

            refractedPoint = new RefractionPoint()
            {
                EntryPointInMeter = entryPoint,
                RefractedAngleInDegree = refractedAngle
            };

            return true;
        }

        private static double CalculateSpecimenRefractedAngle(IWedge conventionalWedge, double wedgeAngleInDegree,
            ISpecimen specimen, WaveType waveType)
        {
            double wedgeVelocityInMeterPerSecond = conventionalWedge.Velocity;
            double specimenVelocityInMeterPerSecond = GetSpecimenVelocity(specimen, waveType);

            return CalculateSpecimenRefractedAngle(wedgeVelocityInMeterPerSecond, specimenVelocityInMeterPerSecond, wedgeAngleInDegree);
        }

        /// <summary>
        /// Snell's law from wedge to specimen: sin θs = vs·sin θw / vw. Example: 2330 → 5920 m/s at
        /// 16.62° gives ≈ 0.7267 and 46.61°. At 23.24° the quotient is ≈ 1.0026, so 0 is returned.
        /// </summary>
        private static double CalculateSpecimenRefractedAngle(double wedgeVelocityInMeterPerSecond, double specimenVelocityInMeterPerSecond, 
            double wedgeAngleInDegree)
        {
            double sine = Math.Sin(wedgeAngleInDegree.ConvertDegreesToRadians());
            double quotient = specimenVelocityInMeterPerSecond * sine / wedgeVelocityInMeterPerSecond;

            if (quotient.IsGreaterThan(1))
            {
                return 0;
            }

            double angle = Math.Asin(quotient);

            return angle.ConvertRadiansToDegrees();
        }

        /// <summary>
        /// Inverse Snell relation: sin θw = vw·sin θs / vs. Example: 2330 and 5920 m/s at 60° give
        /// ≈ 0.3409 and 19.93°.
        /// </summary>
        private static double CalculateBeamAngleInWedge(double wedgeVelocityInMeterPerSecond, double specimenVelocityInMeterPerSecond, double specimenAngleInDegree)
        {
            double sine = Math.Sin(specimenAngleInDegree.ConvertDegreesToRadians());
            return Math.Asin(wedgeVelocityInMeterPerSecond * sine / specimenVelocityInMeterPerSecond).ConvertRadiansToDegrees();
        }

        /// <summary>
        /// The ray is scaled tenfold about its element point before testing, so a ray ending at or
        /// short of the surface can still cross it. Only the X of entryPoint is used to place the
        /// surface.
        /// </summary>
        private static bool TryCalculateSpecimenIntersection(Point entryPoint, ISegment segment, ISpecimen specimen,
            out Point intersection)
        {
            ISegment extendedSegment = ScaleSegment(segment, WedgeSpreadSegmentScale);

            switch (specimen.PartType.Value)
            {
                case PartType.Plate:
                    return TryCalculatePlateIntersection(entryPoint, extendedSegment, out intersection);
                case PartType.CurvedPlate:
                case PartType.Pipe:
                    return TryCalculatePipeIntersection(entryPoint, extendedSegment, specimen.Pipe, out intersection);
                case PartType.Bar:
                    return TryCalculateBarIntersection(entryPoint, extendedSegment, specimen.Bar, out intersection);
                default:
                    // Reachable only after CanCalculateContourSpread passes, which already rejects
                    // part types other than these three.
                    throw new NotSupportedException();
            }
        }

        /// <summary>
        /// The plate surface is modelled as the line Z = 0 at the given X, spanning the ray's own Y
        /// range.
        /// </summary>
        private static bool TryCalculatePlateIntersection(Point entryPoint, ISegment segment, out Point intersection)
        {
            ISegment surfaceSegment = CreatePlateSurfaceSegment(entryPoint.X, segment.FirstPoint.Y, segment.SecondPoint.Y);
            return TryCalculateIntersection(segment, surfaceSegment, out intersection);
        }

        private static ISegment CreatePlateSurfaceSegment(double x, double minY, double maxY)
        {
            var firstPoint = new Point(x, minY, 0);
            var secondPoint = new Point(x, maxY, 0);
            return new LineSegment(firstPoint, secondPoint);
        }

        private static bool TryCalculatePipeIntersection(Point entryPoint, ISegment segment, IPipe pipe, out Point intersection)
        {
            return TryCalculateCylindricalPartIntersection(entryPoint, segment, pipe, pipe.ScanOrientation, out intersection);
        }

        private static bool TryCalculateBarIntersection(Point entryPoint, ISegment segment, IBar bar, out Point intersection)
        {
            return TryCalculateCylindricalPartIntersection(entryPoint, segment, bar, bar.ScanOrientation, out intersection);
        }

        /// <summary>
        /// Non-axial scan orientation uses the round cross-section of the part; axial orientation
        /// is treated as flat, like a plate.
        /// </summary>
        private static bool TryCalculateCylindricalPartIntersection(Point entryPoint, ISegment segment, IPart cylindricalPart,
            IObservableValue<ScanOrientation> scanOrientation, out Point intersection)
        {
            return scanOrientation.Value != ScanOrientation.Axial ? 
                TryCalculateAxialRoundIntersection(entryPoint, segment, cylindricalPart, out intersection) : 
                TryCalculatePlateIntersection(entryPoint, segment, out intersection);
        }

        private static bool TryCalculateAxialRoundIntersection(Point entryPoint, ISegment segment, IPart cylindricalPart, out Point intersection)
        {
            ISegment surfaceSegment = GetRoundSurfaceSegmentFromCylindricalPart(entryPoint.X, cylindricalPart);

            if (surfaceSegment != null)
                return TryCalculateIntersection(segment, surfaceSegment, out intersection);

            intersection = new Point();

            return false;
        }

        /// <summary>
        /// Only the first flat surface of the part shape is used.
        /// </summary>
        private static ISegment GetRoundSurfaceSegmentFromCylindricalPart(double x, IPart cylindricalPart)
        {
            var flatSurface = cylindricalPart.Shape.Value.FlatSurfaces[0];

            return GetRoundSegmentFromRoundFlatSurface(x, flatSurface);
        }

        /// <summary>
        /// A disk uses its own round outline and a ring uses its outer (first) surface; any other
        /// surface type yields null, which makes the intersection fail.
        /// </summary>
        private static ISegment GetRoundSegmentFromRoundFlatSurface(double x, FlatSurface flatSurface)
        {
            var disk = flatSurface as Disk;

            if(disk != null)
            {
                return GetRoundSegmentFromRoundSurface(x, disk);
            }

            var ring = flatSurface as Ring;

            return ring == null ? null : GetRoundSegmentFromRing(x, ring);
        }

        private static ISegment GetRoundSegmentFromRing(double x, ComplexFlatSurface ring)
        {
            var outerSurface = ring.FirstSurface;

            return GetRoundSegmentFromRoundSurface(x, outerSurface);
        }

        /// <summary>
        /// Takes the first arc of the surface contour and shifts it in X so its centroid lies at
        /// the given X, in the plane of the ray.
        /// </summary>
        private static ISegment GetRoundSegmentFromRoundSurface(double x, ISurface roundSurface)
        {
            ArcSegment surface = roundSurface.GetContour().ArcSegments.ToList()[0];
            double originalX = surface.Centroid.X;
            double offsetX = x - originalX;
            return TranslateSegment(surface, offsetX, 0, 0);
        }

        /// <summary>
        /// Zero or several crossing points both count as failure, with a default point as output.
        /// </summary>
        private static bool TryCalculateIntersection(ISegment segment, ISegment surfaceSegment, out Point intersection)
        {
            Intersection intersectionResult = segment.CalculateIntersection(surfaceSegment);

            if (intersectionResult.IntersectionPoints.Count != 1)
            {
                intersection = new Point();
                return false;
            }

            intersection = intersectionResult.IntersectionPoints[0];

            return true;
        }

        private static ISegment RotateXSegment(ISegment segment, double angleInDegree)
        {
            return ApplyOriginTransform(segment, originSegment => RotateX(originSegment, angleInDegree));
        }

        private static ISegment RotateX(ISegment segment, double angleInDegree)
        {
            TransformationMatrix transformationMatrix = TransformationMatrix.CreateRotationAroundXAxis(Angle.FromDegrees(angleInDegree));
            return segment.Transform(transformationMatrix);
        }

        /// <summary>
        /// A 180° turn about Z maps (x, y, z) to (−x, −y, z), used with translations for point
        /// mirroring in the X–Y plane.
        /// </summary>
        private static ISegment RotateZ(ISegment segment, double angleInDegrees)
        {
            TransformationMatrix transformationMatrix = TransformationMatrix.CreateRotationAroundZAxis(Angle.FromDegrees(angleInDegrees));
            return segment.Transform(transformationMatrix);
        }

        /// <summary>
        /// Scales about the first point, so the start stays fixed and the end moves scale times
        /// farther out along the same direction.
        /// </summary>
        private static ISegment ScaleSegment(ISegment segment, double scale)
        {
            return ApplyOriginTransform(segment, originSegment => Scale(originSegment, scale));
        }

        private static ISegment Scale(ISegment segment, double scale)
        {
            TransformationMatrix transformationMatrix = TransformationMatrix.CreateScale(new Vector(scale, scale, scale));
            return segment.Transform(transformationMatrix);
        }

        /// <summary>
        /// Moves the segment so its first point is at the origin, applies the transform, and moves
        /// it back. Rotation and scaling therefore pivot on the first point instead of the global
        /// origin.
        /// </summary>
        private static ISegment ApplyOriginTransform(ISegment segment, Func<ISegment, ISegment> transformationAction)
        {
            Point origin = segment.FirstPoint;
            ISegment segmentInOrigin = TranslateSegment(segment, -origin.X, -origin.Y, -origin.Z);
            return TranslateSegment(transformationAction(segmentInOrigin), origin.X, origin.Y, origin.Z);
        }

        private static ISegment TranslateSegment(ISegment segment, double offsetX, double offsetY, double offsetZ)
        {
            TransformationMatrix transform = TransformationMatrix.CreateTranslation(new Vector(offsetX, offsetY, offsetZ));
            return segment.Transform(transform);
        }
        #endregion

        #region Log
        private static void LogBegin()
        {
        }

        private static void Log(string name, Point point)
        {
        }

        private static void Log(string name, LineSegment segment)
        {
        }

        private static void Log(string name, IEnumerable<ISegment> segments)
        {
        }
        #endregion
    }
}
