// Stand-in for the maker's native geometry library FoundationCLI (namespace
// FoundationCLI.Geometry3D): straight and circular segments, infinite lines, planes and the
// points where they meet (line with line, line with arc, arc with arc).
using System;
using System.Collections.Generic;
using System.Linq;

namespace FoundationCLI.Geometry3D
{
    /// <summary>
    /// A piece of a contour, run from its first point to its second.
    /// </summary>
    public interface ISegment : ICloneable
    {
        Point FirstPoint { get; }
        Point SecondPoint { get; }
        double Length { get; }

        /// <summary>
        /// The same piece run the other way.
        /// </summary>
        ISegment Inverse();

        ISegment Transform(TransformationMatrix matrix);

        Intersection CalculateIntersection(ISegment other);
    }

    /// <summary>
    /// The points two shapes have in common.
    /// </summary>
    public sealed class Intersection
    {
        internal Intersection(IEnumerable<Point> points)
        {
            IntersectionPoints = points.ToList();
        }

        public IReadOnlyList<Point> IntersectionPoints { get; }
    }

    public sealed class LineSegment : ISegment, IDisposable
    {
        public LineSegment(Point firstPoint, Point secondPoint)
        {
            FirstPoint = firstPoint;
            SecondPoint = secondPoint;
        }

        public Point FirstPoint { get; }
        public Point SecondPoint { get; }
        public double Length => FirstPoint.CalculateDistance(SecondPoint);

        public object Clone()
        {
            return new LineSegment(FirstPoint, SecondPoint);
        }

        public ISegment Inverse()
        {
            return new LineSegment(SecondPoint, FirstPoint);
        }

        public ISegment Transform(TransformationMatrix matrix)
        {
            return new LineSegment(FirstPoint.Transform(matrix), SecondPoint.Transform(matrix));
        }

        /// <summary>
        /// The crossing point of two straight segments, or the points where this one crosses an
        /// arc. Segments that overlap along a stretch give no point.
        /// </summary>
        public Intersection CalculateIntersection(ISegment other)
        {
            if (other is ArcSegment arc)
            {
                return arc.CalculateIntersection(this);
            }

            // Closest points of the two supporting lines: P = A + s u, Q = C + t v.
            Vector u = SecondPoint - FirstPoint;
            Vector v = other.SecondPoint - other.FirstPoint;
            Vector w = FirstPoint - other.FirstPoint;
            double a = u.DotProductWith(u);
            double b = u.DotProductWith(v);
            double c = v.DotProductWith(v);
            double d = u.DotProductWith(w);
            double e = v.DotProductWith(w);
            double denominator = a * c - b * b;
            if (denominator <= Point.Tolerance * Point.Tolerance * a * c)
            {
                return new Intersection(Enumerable.Empty<Point>());
            }
            double s = (b * e - c * d) / denominator;
            double t = (a * e - b * d) / denominator;
            Point p = FirstPoint + u * s;
            Point q = other.FirstPoint + v * t;
            bool meet = p.IsApproximatelyEqualTo(q)
                && IsWithin(s, Math.Sqrt(a)) && IsWithin(t, Math.Sqrt(c));
            return new Intersection(meet ? new[] { p } : Enumerable.Empty<Point>());
        }

        /// <summary>
        /// Whether the parameter (0 at the first point, 1 at the second) lies on a segment of the
        /// given length, with the point tolerance at both ends.
        /// </summary>
        internal static bool IsWithin(double parameter, double length)
        {
            double margin = Point.Tolerance / length;
            return parameter >= -margin && parameter <= 1 + margin;
        }

        public override string ToString()
        {
            return $"{FirstPoint} -> {SecondPoint}";
        }

        public void Dispose()
        {
        }
    }

    /// <summary>
    /// A circular arc: the points centre + radius (cos a x + sin a y) for a from the start angle
    /// to the end angle, where x is the radial orientation and y = normal x x.
    /// </summary>
    public sealed class ArcSegment : ISegment
    {
        /// <param name="startPoint">The centre of the arc.</param>
        /// <param name="radius">The radius.</param>
        /// <param name="normalVector">The axis the arc turns around (right-handed).</param>
        /// <param name="xAxis">The direction of angle 0 (projected onto the arc's plane).</param>
        /// <param name="startAngle">The angle of the first point.</param>
        /// <param name="endAngle">The angle of the second point, reached turning around the normal
        /// from the first (as a DXF arc runs): an end angle under the start one is a turn further.</param>
        public ArcSegment(Point startPoint, double radius, Vector normalVector, Vector xAxis, Angle startAngle, Angle endAngle)
        {
            Centroid = startPoint;
            Radius = radius;
            PlaneNormal = normalVector.Normalized;
            RadialOrientation = (xAxis - PlaneNormal * PlaneNormal.DotProductWith(xAxis)).Normalized;
            FirstAngle = startAngle;
            LastAngle = endAngle.Radians < startAngle.Radians ? Angle.FromRadians(endAngle.Radians + 2 * Math.PI) : endAngle;
        }

        /// <summary>
        /// The arc from the direction of <paramref name="firstPoint"/> to that of
        /// <paramref name="secondPoint"/>, turning around the normal.
        /// </summary>
        public ArcSegment(Point centroid, double radius, Vector normal, Vector orientation, Point firstPoint, Point secondPoint)
            : this(centroid, radius, normal, orientation, Angle.FromRadians(0), Angle.FromRadians(0))
        {
            double first = AngleOf(firstPoint);
            double last = AngleOf(secondPoint);
            if (last <= first)
            {
                last += 2 * Math.PI;
            }
            FirstAngle = Angle.FromRadians(first);
            LastAngle = Angle.FromRadians(last);
        }

        public Point Centroid { get; }
        public double Radius { get; }
        public Vector PlaneNormal { get; }
        public Vector RadialOrientation { get; }
        public Angle FirstAngle { get; }
        public Angle LastAngle { get; }

        public Point FirstPoint => PointAt(FirstAngle.Radians);
        public Point SecondPoint => PointAt(LastAngle.Radians);
        public double Length => Radius * Math.Abs(LastAngle.Radians - FirstAngle.Radians);

        public object Clone()
        {
            return new ArcSegment(Centroid, Radius, PlaneNormal, RadialOrientation, FirstAngle, LastAngle);
        }

        /// <summary>
        /// Turning around the opposite normal runs the arc backwards: angle a becomes -a.
        /// </summary>
        public ISegment Inverse()
        {
            return new ArcSegment(Centroid, Radius, -PlaneNormal, RadialOrientation,
                Angle.FromRadians(-LastAngle.Radians), Angle.FromRadians(-FirstAngle.Radians));
        }

        public ISegment Transform(TransformationMatrix matrix)
        {
            Vector orientation = RadialOrientation.Transform(matrix);
            // A mirror reverses the turning sense, so the normal is flipped to keep the same points.
            Vector normal = PlaneNormal.Transform(matrix) * Math.Sign(matrix.Determinant);
            return new ArcSegment(Centroid.Transform(matrix), Radius * orientation.Length, normal, orientation, FirstAngle, LastAngle);
        }

        /// <summary>
        /// The points where a straight segment crosses this arc.
        /// </summary>
        public Intersection CalculateIntersection(ISegment other)
        {
            if (other is ArcSegment arc)
            {
                return CalculateIntersection(arc);
            }

            var line = (LineSegment)other;
            Point a = line.FirstPoint;
            Vector d = line.SecondPoint - a;
            double length = d.Length;
            var candidates = new List<double>();
            double across = d.DotProductWith(PlaneNormal);
            double height = (a - Centroid).DotProductWith(PlaneNormal);
            if (Math.Abs(across) > Point.Tolerance * length)
            {
                // The segment crosses the arc's plane at one point.
                candidates.Add(-height / across);
            }
            else if (Math.Abs(height) <= Point.Tolerance)
            {
                // In the plane: |a + t d - c|^2 = r^2.
                Vector w = a - Centroid;
                double qa = d.DotProductWith(d);
                double qb = 2 * d.DotProductWith(w);
                double qc = w.DotProductWith(w) - Radius * Radius;
                double discriminant = qb * qb - 4 * qa * qc;
                if (discriminant >= 0)
                {
                    double root = Math.Sqrt(discriminant);
                    candidates.Add((-qb - root) / (2 * qa));
                    if (root > 0)
                    {
                        candidates.Add((-qb + root) / (2 * qa));
                    }
                }
            }

            var points = candidates
                .Where(t => LineSegment.IsWithin(t, length))
                .Select(t => a + d * t)
                .Where(p => Math.Abs(p.CalculateDistance(Centroid) - Radius) <= Point.Tolerance * Math.Max(1, Radius) && IsOnArc(p));
            return new Intersection(points);
        }

        /// <summary>
        /// The points two arcs have in common: where this circle crosses the other's plane (or,
        /// in one plane, where the two circles cross), kept when they lie on both arcs.
        /// </summary>
        private Intersection CalculateIntersection(ArcSegment other)
        {
            var candidates = new List<Point>();
            Vector x = RadialOrientation;
            Vector y = PlaneNormal.CrossProductWith(x);
            if (PlaneNormal.CrossProductWith(other.PlaneNormal).Length <= Point.Tolerance)
            {
                Vector between = other.Centroid - Centroid;
                double distance = between.Length;
                // Parallel planes apart, or concentric circles, have no single crossing points.
                if (Math.Abs(between.DotProductWith(PlaneNormal)) > Point.Tolerance || distance <= Point.Tolerance)
                {
                    return new Intersection(Enumerable.Empty<Point>());
                }
                // The chord of the two circles is at a from this centre, half as long as 2 h.
                double along = (distance * distance + Radius * Radius - other.Radius * other.Radius) / (2 * distance);
                double squaredHalfChord = Radius * Radius - along * along;
                if (squaredHalfChord < -Point.Tolerance * Math.Max(1, Radius * Radius))
                {
                    return new Intersection(Enumerable.Empty<Point>());
                }
                double halfChord = Math.Sqrt(Math.Max(0, squaredHalfChord));
                Vector toOther = between * (1 / distance);
                Vector across = PlaneNormal.CrossProductWith(toOther);
                candidates.Add(Centroid + toOther * along + across * halfChord);
                candidates.Add(Centroid + toOther * along - across * halfChord);
            }
            else
            {
                // The height of c + R (cos a x + sin a y) above the other plane is
                // A cos a + B sin a + D; it is zero where cos(a - phase) = -D / sqrt(A^2 + B^2).
                double heightA = Radius * x.DotProductWith(other.PlaneNormal);
                double heightB = Radius * y.DotProductWith(other.PlaneNormal);
                double heightD = (Centroid - other.Centroid).DotProductWith(other.PlaneNormal);
                double amplitude = Math.Sqrt(heightA * heightA + heightB * heightB);
                double ratio = -heightD / amplitude;
                if (amplitude <= Point.Tolerance || Math.Abs(ratio) > 1 + Point.Tolerance)
                {
                    return new Intersection(Enumerable.Empty<Point>());
                }
                double phase = Math.Atan2(heightB, heightA);
                double spread = Math.Acos(Math.Max(-1, Math.Min(1, ratio)));
                candidates.Add(PointAt(phase + spread));
                candidates.Add(PointAt(phase - spread));
            }

            var points = new List<Point>();
            foreach (Point candidate in candidates)
            {
                bool onOtherCircle = Math.Abs(candidate.CalculateDistance(other.Centroid) - other.Radius) <= Point.Tolerance * Math.Max(1, other.Radius);
                if (onOtherCircle && IsOnArc(candidate) && other.IsOnArc(candidate) && !points.Any(point => point.IsApproximatelyEqualTo(candidate)))
                {
                    points.Add(candidate);
                }
            }
            return new Intersection(points);
        }

        /// <summary>
        /// The unit direction in which the arc runs (from its first point to its second) as it
        /// passes the direction of <paramref name="point"/> from the centre.
        /// </summary>
        public Vector GetTangent(Point point)
        {
            double angle = AngleOf(point);
            Vector y = PlaneNormal.CrossProductWith(RadialOrientation);
            Vector tangent = RadialOrientation * -Math.Sin(angle) + y * Math.Cos(angle);
            return LastAngle.Radians < FirstAngle.Radians ? -tangent : tangent;
        }

        internal Point PointAt(double angleInRadians)
        {
            Vector y = PlaneNormal.CrossProductWith(RadialOrientation);
            return Centroid + (RadialOrientation * Math.Cos(angleInRadians) + y * Math.Sin(angleInRadians)) * Radius;
        }

        /// <summary>
        /// The angle of a point's direction from the centre, in [0, 2 pi).
        /// </summary>
        internal double AngleOf(Point point)
        {
            Vector radial = point - Centroid;
            Vector y = PlaneNormal.CrossProductWith(RadialOrientation);
            double angle = Math.Atan2(radial.DotProductWith(y), radial.DotProductWith(RadialOrientation));
            return angle < 0 ? angle + 2 * Math.PI : angle;
        }

        private bool IsOnArc(Point point)
        {
            return AngleRange.Contains(AngleOf(point), FirstAngle.Radians, LastAngle.Radians, Point.Tolerance / Math.Max(Radius, Point.Tolerance));
        }
    }

    /// <summary>
    /// Angles swept from a first to a last one, in either order.
    /// </summary>
    internal static class AngleRange
    {
        /// <summary>
        /// Whether the angle (any turn) lies between the two, within the margin; a sweep of a
        /// full turn contains every angle.
        /// </summary>
        internal static bool Contains(double angle, double first, double last, double margin)
        {
            double start = Math.Min(first, last);
            double sweep = Math.Abs(last - first);
            double offset = angle - start;
            offset -= 2 * Math.PI * Math.Floor(offset / (2 * Math.PI));
            return sweep >= 2 * Math.PI - margin || offset <= sweep + margin || offset >= 2 * Math.PI - margin;
        }
    }

    /// <summary>
    /// An infinite straight line.
    /// </summary>
    public sealed class Line
    {
        public Line(Point point, Vector direction)
        {
            Point = point;
            Direction = direction.Normalized;
        }

        /// <summary>
        /// The line through two points.
        /// </summary>
        public Line(Point firstPoint, Point secondPoint)
            : this(firstPoint, secondPoint - firstPoint)
        {
        }

        public Point Point { get; }
        public Vector Direction { get; }
    }

    /// <summary>
    /// An infinite plane, given by its normal and one of its points.
    /// </summary>
    public sealed class Plane
    {
        public Plane(Vector normal, Point point)
        {
            Normal = normal.Normalized;
            Point = point;
        }

        public Vector Normal { get; }
        public Point Point { get; }

        public bool Contains(Point point)
        {
            return Math.Abs((point - Point).DotProductWith(Normal)) <= Point.Tolerance;
        }

        /// <summary>
        /// The point where the line crosses the plane; none when the line is parallel to it.
        /// </summary>
        public Intersection CalculateIntersection(Line line)
        {
            double across = line.Direction.DotProductWith(Normal);
            if (Math.Abs(across) <= Point.Tolerance)
            {
                return new Intersection(Enumerable.Empty<Point>());
            }
            double t = (Point - line.Point).DotProductWith(Normal) / across;
            return new Intersection(new[] { line.Point + line.Direction * t });
        }
    }
}
