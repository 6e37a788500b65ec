/*
 * Turns beam positionings into Beam objects whose legs are line segments traced through the
 * specimen. Each beam gets an entry point from its universe scan and index offsets and the
 * specimen shape. Its total leg length is converted from time to metres, and the specimen computes
 * the legs from entry point, skew and refracted angle. On pipes, curved plates and bars, the
 * offset that runs around the circumference is wrapped onto the outer circle, with depth measured
 * down from the top.
 */
using FoundationCLI.Geometry3D;
using BaseUtil.Net.Math;
using BaseUtil.Net.Unit;
using Minoza.BusinessCore.Specimen;
using ISpecimen = Minoza.BusinessCore.Specimen.ISpecimen;
using Minoza.Model.Specimen;
using System;
using System.Collections.Generic;
using System.Linq;
using UltrasoundFoundation;

namespace Minoza.BusinessCore.FocalLaws
{
    internal static class BeamLegsGenerator
    {
        public static IReadOnlyList<Beam> GenerateBeamFormation(IEnumerable<IBeamPositioning> beamPositionings, Specimen.Specimen specimen,
            double legsLengthInSeconds, double velocityInMeterPerSecond, uint minimumLegCount)
        {
            // ToList evaluates eagerly, giving one beam per positioning in input order.
            return beamPositionings.Select((positioning) => GenerateBeam(positioning, specimen, legsLengthInSeconds, velocityInMeterPerSecond,
                minimumLegCount)).ToList();
        }

        public static Beam GenerateBeam(IBeamPositioning beamPositioning, Specimen.Specimen specimen, double totalLegsLengthInSeconds,
            double velocityInMeterPerSecond, uint minimumLegCount)
        {
            IReadOnlyList<LineSegment> legs = GenerateLegs(beamPositioning, specimen, totalLegsLengthInSeconds, velocityInMeterPerSecond,
                minimumLegCount);
            // The refracted angle is negated for transducer skews of 180 or more. For example,
            // skew 180 with angle 45 gives -45, and skew 90 keeps 45. The stored skew is the one
            // relative to mechanical.
            return new Beam(beamPositioning.SkewRelativeToTransducer >= 180 ? -beamPositioning.RefractedAngle : beamPositioning.RefractedAngle, beamPositioning.SkewRelativeToMechanical, legs);
        }

        private static IReadOnlyList<LineSegment> GenerateLegs(IBeamPositioning beamPositioning, Specimen.Specimen specimen,
            double totalLegsLengthInSeconds, double velocityInMeterPerSecond, uint minimumLegCount)
        {
            double beamRefractedAngleInRadian = AngleConversion.ConvertDegreesToRadians(beamPositioning.RefractedAngle);

            Point entryPoint = GetEntryPoint(beamPositioning, specimen);

            // The arguments ask for a full-path time converted to a half-path distance at the
            // given velocity and refracted angle.
            double totalLegsLengthInMeter = ConversionUtils.Convert(totalLegsLengthInSeconds, UnitType.Second,
                PathCorrectionType.Full, AngleCorrectionType.None, UnitType.Meter, PathCorrectionType.Half, AngleCorrectionType.None,
                velocityInMeterPerSecond, UnitType.MeterPerSecond, beamPositioning.RefractedAngle, UnitType.Degree);

            double beamSkewAngleInRadian = AngleConversion.ConvertDegreesToRadians(beamPositioning.SkewRelativeToMechanical);

            IReadOnlyList<LineSegment> legs = specimen.CalculateBeamLegs(entryPoint, beamSkewAngleInRadian, beamRefractedAngleInRadian,
                totalLegsLengthInMeter, minimumLegCount);

            return legs;
        }

        /// <summary>
        /// Pipes and curved plates flagged as plate-for-pipe use the flat mapping. Other curved
        /// parts use the pipe outer radius, and bars use the bar radius. Radii are converted to
        /// metres, so the offsets are treated as metres. Any other part type throws.
        /// </summary>
        public static Point GetEntryPoint(IBeamPositioning beamPositioning, ISpecimen specimen)
        {
            PartType partType = specimen.PartType.Value;

            switch (partType)
            {
                case PartType.Plate:
                    {
                        return GetEntryPointForStraightSurface(beamPositioning);
                    }
                case PartType.Pipe:
                case PartType.CurvedPlate:
                {
                        if (specimen.IsPlateForPipe)
                        {
                            return GetEntryPointForStraightSurface(beamPositioning);
                        }
                        double radius = UnitUtils.Convert(specimen.Pipe.OuterRadius.Value,
                                                            specimen.Pipe.OuterRadius.Unit,
                                                            UnitType.Meter);
                        return GetEntryPointForCurvedSurface(beamPositioning, radius, specimen.Pipe.ScanOrientation.Value, specimen);
                    }
                case PartType.Bar:
                {
                        double radius = UnitUtils.Convert(specimen.Bar.Radius.Value,
                                                            specimen.Bar.Radius.Unit,
                                                            UnitType.Meter);
                        return GetEntryPointForCurvedSurface(beamPositioning, radius, specimen.Bar.ScanOrientation.Value, specimen);
                    }
                default:
                    throw new NotSupportedException("Surface type not supported");
            }
        }

        /// <summary>
        /// A flat surface puts the entry point on the z = 0 plane.
        /// </summary>
        private static Point GetEntryPointForStraightSurface(IBeamPositioning beamPositioning)
        {
            double x = beamPositioning.ScanOffsetRelativeToUniverse;
            double y = beamPositioning.IndexOffsetRelativeToUniverse;

            return new Point(x, y, 0);
        }

        /// <summary>
        /// The angle starts at π/2, the top of the circle, and decreases by 2π per perimeter
        /// travelled. Example with radius 0.1 m and perimeter about 0.628 m: distance 0 gives Θ =
        /// π/2, point (0, 0.1) and depth 0. Distance 0.157 gives Θ = 0, point (0.1, 0) and depth
        /// 0.1.
        /// </summary>
        private static Point GetEntryPointForCurvedSurface(IBeamPositioning beamPositioning, double radius,
                                                        ScanOrientation orientation, ISpecimen specimen)
        {
            double x = beamPositioning.ScanOffsetRelativeToUniverse;
            double y = beamPositioning.IndexOffsetRelativeToUniverse;
            double perimeter = 2 * Math.PI * radius;
            double Θ;
            if (orientation == ScanOrientation.Circumferential)
            {
                // The scan origin is added so the distance is measured from the origin the
                // specimen defines.
                double origin = specimen.GetOriginScanOffsetInMeter();
                var distanceXFromCenterOfPipe = x + origin;
                Θ = Math.PI / 2 - 2 * Math.PI * distanceXFromCenterOfPipe / perimeter;

                Tuple<double, double> coordsFromCenterOfPipe =
                    PolarToCartesian(radius, Θ);
                // Depth is the radius minus the vertical coordinate, so the surface point at the
                // top has z = 0.
                return new Point(coordsFromCenterOfPipe.Item1, y, radius - coordsFromCenterOfPipe.Item2);
            }
            else if (orientation == ScanOrientation.Axial)
            {
                double originY = specimen.GetOriginIndexOffsetInMeter();
                // For axial scanning the index axis runs around the circumference, so
                // the index origin shifts y before wrapping.
                y += originY;
                Θ = Math.PI / 2 - 2 * Math.PI * y / perimeter;
                Tuple<double, double> coordsFromCenterOfPipe = PolarToCartesian(radius, Θ);
                // Here the circle lies in the y–z plane and scan stays as x.
                return new Point(x, coordsFromCenterOfPipe.Item1, radius - coordsFromCenterOfPipe.Item2);
            }
            else
            {
                throw new NotSupportedException($"Scan orientation ${orientation} not supported");
            }
        }

        /// <summary>
        /// Returns (r·cosΘ, r·sinΘ).
        /// </summary>
        static Tuple<double, double> PolarToCartesian(double r, double Θ)
        {
            double x = r * Math.Cos(Θ);
            double y = r * Math.Sin(Θ);
            return new Tuple<double, double>(x, y);
        }
    }
}
