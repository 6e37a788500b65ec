/*
 * Traces, for each beam context, a ray that reflects back and forth inside a curved wall of given
 * outer radius and thickness, one leg per skip. It finds where each leg crosses a given segment.
 * Each crossing is mapped onto that context's beam line from the positioning provider, using its
 * travelled distance minus the water path. For every context after ID 0, ComputeInterContext also
 * samples lines joining this context's leg to the previous context's leg and interpolates between
 * the two beams' mapped points. Results are sorted by Z per skip and returned as 2D points, one
 * list per skip. Context IDs index the arrays, so the leg for ID-1 must be stored before ID is
 * processed.
 */
using BaseUtil.Net.Math;
using BaseUtil.Net.Utilities;
using BaseUtil.Net.Value.Presentation;
using FoundationCLI.Geometry3D;
using Minoza.Model.UltrasoundTechnology;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Minoza.Model.Layout
{
    class OverlayCod
    {
        /// <summary>
        /// Returns an array of skipsQty lists. Index i holds the points found on leg i, with odd
        /// skips sorted by ascending Z and even skips by descending Z.
        /// </summary>
        public List<TwoDimensionalPoint>[] GetOverlayCod(IContextCollection contexts, int skipsQty, double radius, double thickness, IBeamFormationPositioningProvider beamFormationPosition, ISegment segment)
        {
            List<Point>[] pointsWith3DY = new List<Point>[skipsQty];
            List<TwoDimensionalPoint>[] cod = new List<TwoDimensionalPoint>[skipsQty];
            // Legs are stored as [context ID][skip]. Each context adds one leg per traced skip, so
            // a list holds at most one leg.
            List<LineSegment>[][] contextLinesSegment = new List<LineSegment>[contexts.Count()][];
            for (int i = 0; i < contexts.Count(); i++)
            {
                contextLinesSegment[i] = new List<LineSegment>[skipsQty];
                for (int j = 0; j < skipsQty; j++)
                {
                    contextLinesSegment[i][j] = new List<LineSegment>();
                }
            }
            for (int i = 0; i < skipsQty; i++)
            {
                pointsWith3DY[i] = new List<Point>();
                cod[i] = new List<TwoDimensionalPoint>();
            }

            foreach (var context in contexts)
            {
                // The angle is converted from degrees to radians. A skew of about 270 negates it,
                // so the ray is rotated the other way and the reflection rule below flips too.
                double refrectedAngleR = context.BeamPositioning.RefractedAngle.Value * Math.PI / 180;
                bool isNegative = Comparison.AreApproximatelyEqual(context.BeamPositioning.SkewRelativeToMechanical.Value, 270d);
                if (isNegative)
                {
                    refrectedAngleR = -refrectedAngleR;
                }
                // The index offset is treated as an arc length on the outer circle centred at (0,
                // radius). Example: offset 0 gives origin (0, 0) and an inward direction of (0,
                // 1).
                double offsetInR = context.BeamPositioning.IndexOffset.Value / radius;
                var beamSScan = beamFormationPosition.GetContextPositions((int)context.ID).First();
                var origin = new Point(radius * Math.Sin(offsetInR), radius - (radius * Math.Cos(offsetInR)), 0);
                var originDirection = new Vector(-origin.X / radius, (radius - origin.Y) / radius, 0);
                List<Vector> directions = new List<Vector>();
                // The unit vector toward the centre is rotated by the refracted angle to give the
                // first leg's direction.
                directions.Add(new Vector(originDirection.X * Math.Cos(refrectedAngleR) + originDirection.Y * Math.Sin(refrectedAngleR),
                                         originDirection.X * (-Math.Sin(refrectedAngleR)) + originDirection.Y * Math.Cos(refrectedAngleR),
                                         0));
                List<Point> points = new List<Point>();
                points.Add(new Point(origin.X, origin.Y, 0));
                // The same leg length is used for every skip, since each leg runs between the
                // outer and inner circles at the same incidence.
                double skipDistance = ComputeFirstRayLength(refrectedAngleR, thickness, radius);
                for (int i = 0; i < skipsQty; i++)
                {
                    // Tracing stops once a point coordinate becomes NaN, leaving the later skips
                    // with no legs.
                    if (double.IsNaN(points[i].X))
                    {
                        break;
                    }
                    points.Add(new Point(points[i].X + skipDistance * directions[i].X,
                                         points[i].Y + skipDistance * directions[i].Y,
                                         0));
                    // The normal at the new point is taken toward the circle centre. The leg
                    // direction is then rotated by pi minus twice the incidence angle (negated for
                    // negative skew) to get the next direction.
                    var centerDirection = new Vector(0 - points[i + 1].X, radius - points[i + 1].Y, 0);
                    centerDirection.Normalize();
                    var incidentAngle = centerDirection.AngleBetween(directions[i]);
                    double refelectedAngle = (isNegative) ? 2 * incidentAngle.Radians - Math.PI : Math.PI - 2 * incidentAngle.Radians;
                    directions.Add(new Vector(Math.Cos(-refelectedAngle) * directions[i].X - Math.Sin(-refelectedAngle) * directions[i].Y,
                                              Math.Sin(-refelectedAngle) * directions[i].X + Math.Cos(-refelectedAngle) * directions[i].Y,
                                              0));
                    // The leg is stored as a 3D segment with X = 0 and (Y, Z) taken from the ray's
                    // 2D (x, y), which is the frame the segment's intersection points are read in.
                    contextLinesSegment[(int)context.ID][i].Add(new LineSegment(new Point(0, points[i].X, points[i].Y), new Point(0, points[i + 1].X, points[i + 1].Y)));
                    foreach (var item in segment.CalculateIntersection(contextLinesSegment[(int)context.ID][i].FirstOrDefault()).IntersectionPoints)
                    {
                        // Travelled distance = skip length times i, plus the distance along this
                        // leg, minus the water path (A-scan window start divided by the cosine of
                        // the angle). Example: 20 * 1 + 5 - 2 = 23.
                        var distanceToWaterPath = CalculateDistance(item.Y, item.Z, points[i].X, points[i].Y);
                        var waterPath = context.AscanWindowReader.Start.Value / Math.Cos(refrectedAngleR);
                        var distance = skipDistance * i + distanceToWaterPath - waterPath;
                        // The point is projected along the beam line's unit direction by that
                        // distance and kept only when it falls short of the beam's length.
                        var beamLength = CalculateDistance(beamSScan.End.X, beamSScan.End.Y, beamSScan.Start.X, beamSScan.Start.Y);
                        var directionX = (beamSScan.End.X - beamSScan.Start.X) / beamLength;
                        var directionY = (beamSScan.End.Y - beamSScan.Start.Y) / beamLength;
                        var projectX = beamSScan.Start.X + directionX * distance;
                        var projectY = beamSScan.Start.Y + directionY * distance;
                        if (distance < beamLength)
                        {
                            pointsWith3DY[i].Add(new Point(projectX, projectY, item.Z));
                        }
                    }
                    // Context ID 0 has no predecessor to interpolate against.
                    if (context.ID != 0)
                    {
                        ComputeInterContext(beamFormationPosition, context, contextLinesSegment, i, segment, contexts, thickness, radius, refrectedAngleR, skipDistance, beamSScan, pointsWith3DY);
                    }
                }
            }
            for (int i = 0; i < skipsQty; i++)
            {
                // i % 2 is nonzero for odd skips, so adjacent skips are ordered in opposite Z
                // directions.
                var needReverseOrder = !Comparison.AreApproximatelyEqual(i % 2, 0);
                pointsWith3DY[i] = needReverseOrder ? pointsWith3DY[i].OrderBy(p => p.Z).ToList() : pointsWith3DY[i].OrderByDescending(p => p.Z).ToList();
                foreach (var p in pointsWith3DY[i])
                {
                    cod[i].Add(new TwoDimensionalPoint(p.X, p.Y));
                }
            }
            return cod;
        }

        private void ComputeInterContext(IBeamFormationPositioningProvider beamFormationPosition,
                                         IContext context,
                                         List<LineSegment>[][] contextLineSegment,
                                         int k,
                                         ISegment segment,
                                         IContextCollection contexts,
                                         double thickness,
                                         double radius,
                                         double angleInRad,
                                         double skipDistance,
                                         TwoDimensionalSegment startBeamSScan,
                                         List<Point>[] pointsWith3DY)
        {
            // The beam line and leg k of the previous context (ID - 1) are paired with the current
            // context's ones.
            var beamSScan = beamFormationPosition.GetContextPositions((int)context.ID - 1).First();
            var lineS1 = contextLineSegment[(int)context.ID - 1][k].FirstOrDefault();
            var lineS2 = contextLineSegment[(int)context.ID][k].FirstOrDefault();
            // Ratios 0, 0.2, 0.4, 0.6 and 0.8 pick matching points on both legs. The legs' far
            // ends (ratio 1) are not sampled.
            for (double d = 0; d < 5; d++)
            {
                double ratio = d / 5;

                double l1Y = (1 - ratio) * lineS1.FirstPoint.Y + ratio * lineS1.SecondPoint.Y;
                double l1Z = (1 - ratio) * lineS1.FirstPoint.Z + ratio * lineS1.SecondPoint.Z;
                double l2Y = (1 - ratio) * lineS2.FirstPoint.Y + ratio * lineS2.SecondPoint.Y;
                double l2Z = (1 - ratio) * lineS2.FirstPoint.Z + ratio * lineS2.SecondPoint.Z;

                var distance = CalculateDistance(l2Y, l2Z, l1Y, l1Z);

                LineSegment LineS = new LineSegment(new Point(0, l1Y, l1Z), new Point(0, l2Y, l2Z));
                foreach (var item in segment.CalculateIntersection(LineS).IntersectionPoints)
                {
                    // The result is the fraction along the joining line where the crossing lies.
                    // It blends the projections onto the previous beam and the current beam.
                    var distanceInLS = CalculateDistance(item.Y, item.Z, l1Y, l1Z) / distance;
                    // Both beams use the current context's A-scan start and angle for the water
                    // path.
                    var waterPath = context.AscanWindowReader.Start.Value / Math.Cos(angleInRad);
                    var distanceToWaterPath1 = CalculateDistance(l1Y, l1Z, lineS1.FirstPoint.Y, lineS1.FirstPoint.Z);
                    var distanceToWaterPath2 = CalculateDistance(l2Y, l2Z, lineS2.FirstPoint.Y, lineS2.FirstPoint.Z);
                    // The previous context's skip length is recomputed from its unsigned angle.
                    // ComputeFirstRayLength uses only the cosine, so the skew sign does not change
                    // the result.
                    var skipDistance1 = ComputeFirstRayLength(contexts[(int)(context.ID) - 1].BeamPositioning.RefractedAngle.Value * Math.PI / 180, thickness, radius);
                    var computedDistance2 = skipDistance * k + distanceToWaterPath2 - waterPath;
                    var computedDistance1 = skipDistance1 * k + distanceToWaterPath1 - waterPath;

                    var lengthInLs = CalculateDistance(beamSScan.End.X, beamSScan.End.Y, beamSScan.Start.X, beamSScan.Start.Y);
                    var lengthInCS = CalculateDistance(startBeamSScan.End.X, startBeamSScan.End.Y, startBeamSScan.Start.X, startBeamSScan.Start.Y);
                    var directionYInLS = (beamSScan.End.Y - beamSScan.Start.Y) / lengthInLs;
                    var directionXInLS = (beamSScan.End.X - beamSScan.Start.X) / lengthInLs;
                    var directionYInCS = (startBeamSScan.End.Y - startBeamSScan.Start.Y) / lengthInCS;
                    var directionXInCS = (startBeamSScan.End.X - startBeamSScan.Start.X) / lengthInCS;
                    var projectInLS = beamSScan.Start.X + directionXInLS * computedDistance1;
                    var projectInCS = startBeamSScan.Start.X + directionXInCS * computedDistance2;
                    var projectInLSY = beamSScan.Start.Y + directionYInLS * computedDistance1;
                    var projectInCSY = startBeamSScan.Start.Y + directionYInCS * computedDistance2;

                    // Only the current beam's length bounds the kept points.
                    if (computedDistance2 < lengthInCS) 
                    {
                        pointsWith3DY[k].Add(new Point(projectInLS + (projectInCS - projectInLS) * distanceInLS, projectInLSY + (projectInCSY - projectInLSY) * distanceInLS, item.Z));
                    }
                }
            }
        }

        /// <summary>
        /// Plain 2D Euclidean distance. The argument order does not change the result.
        /// </summary>
        private double CalculateDistance(double lastX, double lastY, double firstX, double firstY)
        {
            return Math.Sqrt(Math.Pow(lastX - firstX, 2) + Math.Pow(lastY - firstY, 2));
        }

        /// <summary>
        /// Solves x^2 + a x + b = 0, which is the law of cosines for the distance from an
        /// outer-surface point to the inner circle of radius (radius - thickness). The smaller root
        /// is returned. Example: angle 0, radius 100, thickness 10 gives roots 10 and 190, so the
        /// result is 10. When a^2 is not strictly greater than 4b, the chord back to the outer
        /// circle, 2 * radius * cos(angle), is used instead.
        /// </summary>
        private double ComputeFirstRayLength(double angleR, double thickness, double radius)
        {
            double a = -2 * radius * Math.Cos(angleR);
            double aPowered2 = a * a;
            double b = 2 * radius * thickness - thickness * thickness;
            double delta = aPowered2 - 4 * b;
            var approximaltelyEqualZero = aPowered2 > 4 * b;
            var x12 = -1 * (a + Math.Sqrt(delta)) / 2;
            var xM = -1 * (a - Math.Sqrt(delta)) / 2;
            var min = Math.Min(x12, xM);
            if (!approximaltelyEqualZero)
            {
                min = 2 * radius * Math.Cos(angleR);
            }
            return min;
        }
    }
}
