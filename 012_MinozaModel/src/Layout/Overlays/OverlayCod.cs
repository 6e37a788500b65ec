/*
 * Builds a 2D overlay polyline by following each beam of a set of contexts as it bounces inside a
 * curved part of radius radius and wall thickness thickness, for a given number of skips. Each
 * skip leg is intersected with the given segment, and every hit is mapped onto that context's
 * S-scan beam line by the distance travelled along the beam. For contexts after the first,
 * ComputeInterContext also interpolates rays between the previous context's leg and the current
 * one. The collected points are grouped per skip, sorted by their Z value and then flattened into
 * the returned list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;
using FoundationCLI.Geometry3D;

namespace Minoza.Model.Layout.Overlays
{
    internal class OverlayCod
    {
        /// <summary>
        /// contexts must have IDs from 0 to Count - 1, because the ID is used directly as an index
        /// into contextsLinesSegment and ComputeInterContext reads ID - 1.
        /// </summary>
        public List<TwoDimensionalPoint> GetOverlayCod(UltrasoundTechnology.IContextCollection contexts,int skipsQty, double radius, double thickness, UltrasoundTechnology.IBeamFormationPositioningProvider beamFormationPosition, ISegment segment, double displayUnitFactor)
        {
            var pointsWith3DY = new List<Point>[skipsQty];
            var listPoint = new List<TwoDimensionalPoint>();
            // This is indexed first by context ID and then by skip; each list receives at most one
            // leg, which is the one read through First and FirstOrDefault.
            var contextsLinesSegment = new List<LineSegment>[contexts.Count][];
            for (var i = 0; i < contexts.Count; i++)
            {
                contextsLinesSegment[i] = new List<LineSegment>[skipsQty];
                for (var j = 0; j < skipsQty; j++)
                {
                    contextsLinesSegment[i][j] = new List<LineSegment>();
                }
            }

            for (var j = 0; j < skipsQty; j++)
            {
                pointsWith3DY[j] = new List<Point>();
            }

            var previousBeamSScan = new TwoDimensionalSegment();
            
            foreach (var context in contexts)
            {

                // The refracted angle is given in degrees; 45 becomes pi/4. With a skew of 270 the
                // angle is negated, so the beam turns the other way.
                var angleInRad =(context.BeamPositioning.RefractedAngle*Math.PI)/180;
                var isSkewRelativeTo270 = Comparison.AreApproximatelyEqual(context.BeamPositioning.SkewRelativeToMechanical, 270);

                if (isSkewRelativeTo270)
                {
                    angleInRad = -angleInRad;
                }
                var skipDistance = context.BeamPositioning.IndexOffset * displayUnitFactor;
                var beamSScan = beamFormationPosition.GetContextPositions((int) context.ID).First();
                // The entry point lies on a circle of radius radius centred at (0, radius), at an
                // arc length of skipDistance from the origin. With skipDistance 0 it is (0, 0).
                var s = new Point( radius *Math.Sin(skipDistance/radius), radius - radius * Math.Cos(skipDistance / radius),0);
                // This is the unit vector from the entry point toward the circle centre, that is,
                // the inward normal. At the origin it is (0, 1).
                var v = new Vector(-s.X / radius, (radius - s.Y) / radius,0);
                var vrComputeNewSkipDistance = new List<Vector>();
                // The normal is rotated by the refracted angle to give the direction of the first
                // leg. Entry i of this list is the direction of leg i.
                vrComputeNewSkipDistance.Add(new Vector(v.X * Math.Cos(angleInRad) + v.Y * Math.Sin(angleInRad),
                    v.X * -Math.Sin(angleInRad) + v.Y * Math.Cos(angleInRad),0));
                var listPoints = new List<Point>();
                listPoints.Add(new Point(s.X,s.Y,0));
                // Each leg of the loop uses this one length, the distance from the outer circle to
                // the inner circle at this context's angle.
                var lenOfFirstRay = ComputeFirstRayLength(angleInRad, thickness, radius);
                
                for (var i = 0; i < skipsQty; i++)
                {
                    // Once a point is NaN, for example because of an earlier NaN length, later
                    // skips of this context are skipped.
                    if (double.IsNaN(listPoints[i].X))
                        break;
                    listPoints.Add(new Point(listPoints[i].X+ lenOfFirstRay * vrComputeNewSkipDistance[i].X ,listPoints[i].Y+ lenOfFirstRay * vrComputeNewSkipDistance[i].Y,0));
                    // This is the unit vector from the leg's end point back to the circle centre,
                    // used as the normal at the point where the beam bounces.
                    var a = new Vector(0.0 - listPoints[i + 1].X, radius - listPoints[i+1].Y,0);
                    a = a.Normalized;
                    var angle = a.AngleBetween(vrComputeNewSkipDistance[i]);
                    // The direction is turned by pi minus twice the angle to that normal, which
                    // mirrors the leg about the normal; with a skew of 270 the sign is flipped to
                    // match the negated angle.
                    var angleNewBeam = isSkewRelativeTo270 == false ? Math.PI -  2d* angle.Radians : 2.0 * angle.Radians - Math.PI;
                    vrComputeNewSkipDistance.Add( new Vector(Math.Cos(-angleNewBeam) * vrComputeNewSkipDistance[i].X - Math.Sin(-angleNewBeam) * vrComputeNewSkipDistance[i].Y, Math.Sin(-angleNewBeam) * vrComputeNewSkipDistance[i].X + Math.Cos(-angleNewBeam) * vrComputeNewSkipDistance[i].Y,0));
                    // The leg is stored in the Y-Z plane (X = 0) so that it can be intersected
                    // with the 3D segment.
                    contextsLinesSegment[(int)context.ID][i]
                        .Add(new LineSegment(new Point(0, listPoints[i].X, listPoints[i].Y), new Point(0, listPoints[i+1].X, listPoints[i+1].Y)));
                    foreach (var sa in segment.CalculateIntersection(contextsLinesSegment[(int)context.ID][i].FirstOrDefault()).IntersectionPoints)
                    {
                        var distancePoints = CalculateDistance(sa.Y, sa.Z, listPoints[i].X, listPoints[i].Y); //distance between c-scan and s-can
                        var startOffsetInWaterInPath =context.StartInDisplayUnit / Math.Cos(angleInRad);
                        // The beam distance to the hit is the full legs already travelled, plus
                        // the distance inside the current leg, minus the water path start
                        // projected along the angle. For example, a leg of 10, i = 1, 4 into the
                        // leg and an offset of 2 give 12.
                        var distItra = lenOfFirstRay * i + distancePoints - startOffsetInWaterInPath; // distance intra we have if there is no specimen
                        var distanceOfSscan = CalculateDistance(beamSScan.End.X, beamSScan.End.Y,
                            beamSScan.Start.X, beamSScan.Start.Y);
                        var xn = (beamSScan.End.X - beamSScan.Start.X) / distanceOfSscan;
                        var yn = (beamSScan.End.Y - beamSScan.Start.Y) / distanceOfSscan;
                        // A hit is kept only if it falls within the length of the S-scan beam; it
                        // is then placed at that distance from the beam start along the beam's
                        // unit direction, with the hit's Z kept for sorting.
                        if (distItra < distanceOfSscan)
                        {
                            pointsWith3DY[i].Add(new Point(beamSScan.Start.X + (xn * distItra),
                                beamSScan.Start.Y + (yn * distItra), sa.Z));
                        }
                    }
                    // Context 0 has no earlier context, so rays between contexts start at the
                    // second context.
                    if (context.ID != 0)
                    {
                        ComputeInterContext(context, contextsLinesSegment, i, segment, contexts, thickness, radius,
                            angleInRad,lenOfFirstRay, beamSScan, previousBeamSScan,pointsWith3DY);
                    }
                }
                // This lets ComputeInterContext blend with the beam line of the context just
                // processed.
                previousBeamSScan = beamSScan;
            }
                    
            
            for (var i= 0; i < skipsQty; i++)
            {
                // Skips with an even index are sorted by descending Z and skips with an odd index
                // by ascending Z, so consecutive skips run in opposite directions in the output.
                pointsWith3DY[i] = !Comparison.AreApproximatelyEqual(i % 2d,0d) ? pointsWith3DY[i].OrderBy(p => p.Z).ToList() : pointsWith3DY[i].OrderByDescending(p => p.Z).ToList();
                foreach (var skipPoint in pointsWith3DY[i])
                {
                   listPoint.Add(new TwoDimensionalPoint(skipPoint.X, skipPoint.Y));
                }
            }
            return listPoint;
        }

        /// <summary>
        /// Between the same skip leg of context ID - 1 and context ID, it draws five connecting
        /// lines, at fractions 0, 0.2, 0.4, 0.6 and 0.8 along both legs, and intersects each line
        /// with the segment. Each hit is mapped onto both contexts' S-scan beams and blended
        /// linearly by where it lies on its connecting line. contexts must also implement
        /// IReadOnlyList of IContext, because the previous context is read through that cast.
        /// </summary>
        private static void ComputeInterContext(UltrasoundTechnology.IContext context, IReadOnlyList<List<LineSegment>[]> contextLineSegment, int k, ISegment segment,
            UltrasoundTechnology.IContextCollection contexts, double thickness, double radius, double angleInRad,double skipDistance,TwoDimensionalSegment startBeamSScan, TwoDimensionalSegment previousBeamSScan, IReadOnlyList<List<Point>> pointsWith3DY)
        {

            var lineFirst = contextLineSegment[(int)(context.ID)-1][k].First();
            var firstContextLsFirstPointY = lineFirst.FirstPoint.Y;
            var firstContextLsFirstPointZ = lineFirst.FirstPoint.Z;
            var firstContextLsSecondPointY = lineFirst.SecondPoint.Y;
            var firstContextLsSecondPointZ = lineFirst.SecondPoint.Z;

            var lineSecond = contextLineSegment[(int)(context.ID)][k].First();
            var secondContextLsFirstPointY = lineSecond.FirstPoint.Y;
            var secondContextLsFirstPointZ = lineSecond.FirstPoint.Z;
            var secondContextLsSecondPointY = lineSecond.SecondPoint.Y;
            var secondContextLsSecondPointZ = lineSecond.SecondPoint.Z;
            for (double i = 0; i < 5; i++)
            {
                const int numberOfPointsInterpole = 5;
                var pourcent = i / numberOfPointsInterpole;
                var y1 = (1d - pourcent) * firstContextLsFirstPointY + pourcent * firstContextLsSecondPointY;
                var z1 = (1d - pourcent) * firstContextLsFirstPointZ + pourcent * firstContextLsSecondPointZ;

                var y2 = (1d- pourcent) * secondContextLsFirstPointY+ pourcent * secondContextLsSecondPointY;
                var z2 = (1d - pourcent) * secondContextLsFirstPointZ + pourcent * secondContextLsSecondPointZ;

                var ds = CalculateDistance(y2, z2, y1, z1);
                // When the two interpolated points coincide there is no line to test, and ds would
                // divide by zero in ds1.
                if( !Comparison.AreApproximatelyEqual(0d,ds)){
                    var lineToTest = new LineSegment(new Point(0, y1, z1), new Point(0, y2, z2));
                    foreach (var sa in segment.CalculateIntersection(lineToTest).IntersectionPoints)
                    {
                        var distancePoints = CalculateDistance(sa.Y, sa.Z, y1, z1); //distance between S-scan and the point
                        var d1 = CalculateDistance(y1,z1,firstContextLsFirstPointY,firstContextLsFirstPointZ);
                        var d2 = CalculateDistance(y2, z2, secondContextLsFirstPointY,secondContextLsFirstPointZ);
                        // This runs from 0 at the previous context's leg to 1 at the current one.
                        // A hit 3 along a connecting line of length 12 gives 0.25.
                        var ds1 = distancePoints / ds; //position of the point on its sScan
  
                        // The previous context's leg length is recomputed from its own refracted
                        // angle so that distItra2 measures along that context's path.
                        var computeFirstRayLen = ComputeFirstRayLength(((IReadOnlyList<UltrasoundTechnology.IContext>) contexts)[(int)(context.ID)- 1].BeamPositioning.RefractedAngle*Math.PI / 180, thickness, radius);
                        var startOffsetInWaterInPath = context.StartInDisplayUnit / Math.Cos(angleInRad);
                        var distItra =skipDistance * k + d2 - startOffsetInWaterInPath; // distance intra we have if there is no specimen
                        var distItra2 = computeFirstRayLen * k + d1 - startOffsetInWaterInPath; // distance intra we have if there is no specimen

                        var distanceOfSscan = CalculateDistance(startBeamSScan.End.X, startBeamSScan.End.Y,
                            startBeamSScan.Start.X, startBeamSScan.Start.Y);
                        var distanceOfSscan2 = CalculateDistance(previousBeamSScan.End.X, previousBeamSScan.End.Y,
                            previousBeamSScan.Start.X, previousBeamSScan.Start.Y);
                        var xn = (startBeamSScan.End.X - startBeamSScan.Start.X) / distanceOfSscan;
                        var yn = (startBeamSScan.End.Y - startBeamSScan.Start.Y) / distanceOfSscan;
                        var xn2 = (previousBeamSScan.End.X - previousBeamSScan.Start.X) /
                                  distanceOfSscan2;
                        var yn2 = (previousBeamSScan.End.Y - previousBeamSScan.Start.Y) /
                                  distanceOfSscan2;
                        var firstSScanPositionOfCPoint = startBeamSScan.Start.X + xn * distItra;
                        var SecondSScanPositionOfCPoint = startBeamSScan.Start.Y + yn * distItra;
                            
                        var firstSScanPositionOfCPoint2 = previousBeamSScan.Start.X + xn2 *distItra2;
                        var SecondSScanPositionOfCPoint2 = previousBeamSScan.Start.Y + yn2 *distItra2;

                        if (distItra < distanceOfSscan )
                        {
                            // The point is the previous beam's position plus ds1 times the step to
                            // the current beam's position; only the current beam's length limits
                            // whether it is kept.
                            pointsWith3DY[k].Add(new Point( (firstSScanPositionOfCPoint2 + (firstSScanPositionOfCPoint - firstSScanPositionOfCPoint2)*ds1), (SecondSScanPositionOfCPoint2 +(SecondSScanPositionOfCPoint -SecondSScanPositionOfCPoint2)*ds1), sa.Z));
                        }
                    }
                }
            }
        }

        private static double CalculateDistance(double lastX, double lastY, double firstX, double firstY)
        {
            return Math.Sqrt(Math.Pow((lastX - firstX), 2) + Math.Pow((lastY - firstY), 2));
        }
        
        /// <summary>
        /// Returns the smaller root L of L^2 - 2R cos(angle) L + (2R t - t^2) = 0, where a ray
        /// starting on the circle of radius R, at that angle from the inward normal, reaches radius
        /// R - t. For R = 100, t = 10 and angle 0, the roots are 10 and 190, so the result is 10.
        /// </summary>
        private static double ComputeFirstRayLength(double angleR , double thickness, double radius)
        {
            var B = -1 * 2 * radius * Math.Cos(angleR);
            var BSquare = B * B;
            var c = 2 * radius * thickness - thickness * thickness;
            // The comparison is strict, so a zero discriminant, where the ray just touches the
            // inner circle, also takes the fallback.
            var isRealNumber = BSquare > 4*c;
            var discriminant = BSquare - 4 * c;
            var root1 = -1 * (B + Math.Sqrt(discriminant)) / 2;
            var root2 = -1 * (B - Math.Sqrt(discriminant)) / 2;
            var computeFirstRayLen = Math.Min(root1, root2);
            if (!isRealNumber)
            {
                // When the ray misses the inner circle, the length becomes the chord back to the
                // outer circle, 2R cos(angle); for example, 100 for R = 100 and angle 60 degrees.
                computeFirstRayLen = 2 * radius * Math.Cos(angleR);
            }
            return computeFirstRayLen;
        }
    }
}
