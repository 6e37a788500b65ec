/*
 * Prepares surface segments for angle work. Line segments are oriented so that Z does not decrease
 * from the first point to the second, then every segment is transformed. Two helpers give the
 * angle between two lines, or between an arc's tangent and a line.
 */
using System.Collections.Generic;
using System.Linq;
using FoundationCLI.Geometry3D;

namespace Minoza.Model.Tool
{
    internal static class SegmentsUtils
    {
        public static IReadOnlyList<ISegment> GetCorrectedSegments(IEnumerable<ISegment> segments, TransformationMatrix transform)
        {
            IEnumerable<ISegment> correctedSegments = segments
                .Select(seg =>
                {
                    // Only line segments are reoriented; arcs and other segment kinds pass through
                    // unchanged.
                    if (seg is LineSegment line)
                    {
                        // to get the correct surface skew angle, the line should go downwards from the wedge header
                        if (line.FirstPoint.Z > line.SecondPoint.Z)
                        {
                            // For example, endpoints with Z of 5 then 2 are swapped so the segment
                            // runs from 2 to 5. Equal Z values are left as they are.
                            seg = seg.Inverse();
                        }
                    }

                    return seg;
                })
                .Select(seg => seg.Transform(transform));

            // ToList runs the lazy query once, so the inversion and the transform are not repeated
            // on later enumerations.
            return correctedSegments.ToList();
        }

        public static Angle AngleBetweenSegments(LineSegment segment1, LineSegment segment2)
        {
            if (segment1 is null || segment2 is null)
            {
                // A missing segment yields a zero angle instead of throwing.
                return Angle.FromRadians(0);
            }

            return GetVector(segment1).AngleBetween(GetVector(segment2));
        }

        public static Angle AngleBetweenSegments(ArcSegment segment1, LineSegment segment2, Point intersectionPoint)
        {
            if (segment1 is null || segment2 is null)
            {
                return Angle.FromRadians(0);
            }

            // The arc's direction at the intersection point is its tangent there, compared with
            // the line's first-to-second vector.
            return segment1.GetTangent(intersectionPoint).AngleBetween(GetVector(segment2));
        }

        private static Vector GetVector(ISegment segment)
        {
            return segment.SecondPoint - segment.FirstPoint;
        }
    }
}
