// Stand-in for the maker's native geometry library FoundationCLI (namespace
// FoundationCLI.Geometry3D): the surfaces solids are made of - flat ones (polygons, disks, their
// intersections and differences) and curved ones (cylinders, cones, tori and parts of them) -
// with their outlines and, for the volumetry ray tracer, where a ray meets them.
using System;
using System.Collections.Generic;
using System.Linq;

namespace FoundationCLI.Geometry3D
{
    public interface ISurface
    {
        /// <summary>
        /// The outline of the surface.
        /// </summary>
        IContour GetContour();
    }

    public abstract class Surface : ISurface, IDisposable
    {
        /// <summary>
        /// Angles closer than this (in radians) count as equal.
        /// </summary>
        private const double AngleMargin = 1e-9;

        public abstract IContour GetContour();

        /// <summary>
        /// The distances along the ray (a unit direction) at which it meets the surface, those
        /// behind the origin negative.
        /// </summary>
        internal abstract IEnumerable<double> IntersectRay(Point origin, Vector direction);

        /// <summary>
        /// Whether the foot of the point on the surface lies within the surface's bounds; if so,
        /// the distance to it and the unit normal there (on either side).
        /// </summary>
        internal abstract bool TryProject(Point point, out double distance, out Vector normal);

        /// <summary>
        /// A new surface: this one moved by the matrix.
        /// </summary>
        public abstract Surface Transform(TransformationMatrix matrix);

        public void Dispose()
        {
        }

        /// <summary>
        /// The length a matrix gives to a unit vector orthogonal to the axis: how it scales radii
        /// around that axis.
        /// </summary>
        internal static double RadialScale(Vector axis, TransformationMatrix matrix)
        {
            return axis.AnyOrthogonal().Transform(matrix).Length;
        }

        /// <summary>
        /// A normal moved by the matrix; a mirror flips it so that angles measured around it still
        /// give the same points.
        /// </summary>
        internal static Vector TurningNormal(Vector normal, TransformationMatrix matrix)
        {
            return normal.Transform(matrix) * Math.Sign(matrix.Determinant);
        }

        /// <summary>
        /// The angle of the vector around the axis, from the reference direction (projected onto
        /// the plane orthogonal to the axis), in [0, 2 pi).
        /// </summary>
        internal static double AngleAround(Vector axis, Vector reference, Vector vector)
        {
            Vector x = (reference - axis * axis.DotProductWith(reference)).Normalized;
            Vector y = axis.CrossProductWith(x);
            double angle = Math.Atan2(vector.DotProductWith(y), vector.DotProductWith(x));
            return angle < 0 ? angle + 2 * Math.PI : angle;
        }

        internal static bool IsAngleWithin(Vector axis, Vector reference, Vector vector, Angle first, Angle last)
        {
            return AngleRange.Contains(AngleAround(axis, reference, vector), first.Radians, last.Radians, AngleMargin);
        }

        /// <summary>
        /// The real roots of a t^2 + b t + c, a linear equation when a vanishes.
        /// </summary>
        internal static IEnumerable<double> SolveQuadratic(double a, double b, double c)
        {
            if (Math.Abs(a) <= 1e-15 * (Math.Abs(b) + Math.Abs(c)))
            {
                return Math.Abs(b) > 0 ? new[] { -c / b } : new double[0];
            }
            double discriminant = b * b - 4 * a * c;
            if (discriminant < 0)
            {
                return new double[0];
            }
            // The root with the larger magnitude first, the other from the product of the roots,
            // which avoids cancellation.
            double q = -0.5 * (b + Math.Sign(b == 0 ? 1 : b) * Math.Sqrt(discriminant));
            double first = q / a;
            double second = q != 0 ? c / q : first;
            return first <= second ? new[] { first, second } : new[] { second, first };
        }

        /// <summary>
        /// A full circle around the axis.
        /// </summary>
        internal static ArcSegment Circle(Point centroid, double radius, Vector axis)
        {
            return new ArcSegment(centroid, radius, axis, axis.AnyOrthogonal(), Angle.FromDegrees(0), Angle.FromDegrees(360));
        }

        /// <summary>
        /// Where a ray meets the infinite cylinder of the radius around the axis line through the
        /// centroid.
        /// </summary>
        internal static IEnumerable<double> CylinderRoots(Point centroid, Vector axis, double radius, Point origin, Vector direction)
        {
            Vector m = origin - centroid;
            Vector mAcross = m - axis * m.DotProductWith(axis);
            Vector dAcross = direction - axis * direction.DotProductWith(axis);
            return SolveQuadratic(dAcross.DotProductWith(dAcross), 2 * dAcross.DotProductWith(mAcross), mAcross.DotProductWith(mAcross) - radius * radius);
        }

        /// <summary>
        /// The foot of a point on the cylinder: false when it lies beyond half the length from the
        /// centroid, or on the axis; the radial vector gives its angle.
        /// </summary>
        internal static bool ProjectOnCylinder(Point centroid, Vector axis, double radius, double length, Point point,
            out double distance, out Vector normal, out Vector radial)
        {
            Vector m = point - centroid;
            double along = m.DotProductWith(axis);
            radial = m - axis * along;
            double radialLength = radial.Length;
            distance = Math.Abs(radialLength - radius);
            normal = radialLength > Point.Tolerance ? radial * (1 / radialLength) : axis.AnyOrthogonal();
            return radialLength > Point.Tolerance && Math.Abs(along) <= length / 2 + Point.Tolerance;
        }

        /// <summary>
        /// Where a ray meets the double cone around the line through the apex along the unit
        /// direction, whose radius grows by the slope per unit of distance along it.
        /// </summary>
        internal static IEnumerable<double> ConeRoots(Point apex, Vector along, double slope, Point origin, Vector direction)
        {
            Vector m = origin - apex;
            double mAlong = m.DotProductWith(along);
            double dAlong = direction.DotProductWith(along);
            Vector mAcross = m - along * mAlong;
            Vector dAcross = direction - along * dAlong;
            double slope2 = slope * slope;
            return SolveQuadratic(dAcross.DotProductWith(dAcross) - slope2 * dAlong * dAlong,
                2 * (dAcross.DotProductWith(mAcross) - slope2 * dAlong * mAlong),
                mAcross.DotProductWith(mAcross) - slope2 * mAlong * mAlong);
        }

        /// <summary>
        /// The foot of a point on the cone's side between the distances (along the direction from
        /// the apex) given: false when it falls outside them; the radial vector gives its angle.
        /// </summary>
        internal static bool ProjectOnCone(Point apex, Vector along, double slope, double nearest, double farthest, Point point,
            out double distance, out Vector normal, out Vector radial)
        {
            Vector m = point - apex;
            double s = m.DotProductWith(along);
            radial = m - along * s;
            double rho = radial.Length;
            Vector outward = rho > Point.Tolerance ? radial * (1 / rho) : along.AnyOrthogonal();
            // In the half plane of the axis and the point, the side is the line rho = slope s.
            double norm = Math.Sqrt(1 + slope * slope);
            distance = Math.Abs(rho - slope * s) / norm;
            normal = (outward - along * slope) * (1 / norm);
            double foot = (s + slope * rho) / (1 + slope * slope);
            return foot >= nearest - Point.Tolerance && foot <= farthest + Point.Tolerance;
        }

        /// <summary>
        /// Where a ray meets the torus: the sign changes of its implicit equation, searched inside
        /// the sphere that holds the torus and refined by bisection.
        /// </summary>
        internal static IEnumerable<double> TorusRoots(Point centroid, Vector axis, double majorRadius, double minorRadius, Point origin, Vector direction)
        {
            Vector m = origin - centroid;
            List<double> sphere = SolveQuadratic(1, 2 * direction.DotProductWith(m), m.DotProductWith(m) - Math.Pow(majorRadius + minorRadius, 2)).ToList();
            if (sphere.Count < 2)
            {
                yield break;
            }

            double Equation(double t)
            {
                Vector q = m + direction * t;
                double height = q.DotProductWith(axis);
                double squared = q.DotProductWith(q);
                double sum = squared + majorRadius * majorRadius - minorRadius * minorRadius;
                return sum * sum - 4 * majorRadius * majorRadius * (squared - height * height);
            }

            const int steps = 512;
            double step = (sphere[1] - sphere[0]) / steps;
            double previousT = sphere[0];
            double previous = Equation(previousT);
            for (int i = 1; i <= steps; i++)
            {
                double t = sphere[0] + i * step;
                double value = Equation(t);
                if (previous == 0)
                {
                    yield return previousT;
                }
                else if (Math.Sign(previous) != Math.Sign(value) && value != 0)
                {
                    double low = previousT;
                    double high = t;
                    for (int iteration = 0; iteration < 100 && high - low > Point.Tolerance * 1e-3; iteration++)
                    {
                        double middle = 0.5 * (low + high);
                        if (Math.Sign(Equation(middle)) == Math.Sign(previous))
                        {
                            low = middle;
                        }
                        else
                        {
                            high = middle;
                        }
                    }
                    yield return 0.5 * (low + high);
                }
                previousT = t;
                previous = value;
            }
        }

        /// <summary>
        /// The foot of a point on the torus, from the nearest point of its centre circle; the
        /// radial vector gives its angle around the axis, the tube vector its angle around the
        /// tube.
        /// </summary>
        internal static void ProjectOnTorus(Point centroid, Vector axis, double majorRadius, double minorRadius, Point point,
            out double distance, out Vector normal, out Vector radial, out Vector tube)
        {
            Vector q = point - centroid;
            radial = q - axis * q.DotProductWith(axis);
            double rho = radial.Length;
            Vector outward = rho > Point.Tolerance ? radial * (1 / rho) : axis.AnyOrthogonal();
            tube = point - (centroid + outward * majorRadius);
            double tubeLength = tube.Length;
            distance = Math.Abs(tubeLength - minorRadius);
            normal = tubeLength > Point.Tolerance ? tube * (1 / tubeLength) : outward;
        }
    }

    public abstract class FlatSurface : Surface
    {
        /// <summary>
        /// The unit normal of the surface's plane.
        /// </summary>
        internal abstract Vector PlaneNormal { get; }

        /// <summary>
        /// One point of the surface's plane.
        /// </summary>
        internal abstract Point PlanePoint { get; }

        /// <summary>
        /// Whether a point of the plane lies on the surface, its outline included.
        /// </summary>
        internal abstract bool ContainsInPlane(Point point);

        internal override IEnumerable<double> IntersectRay(Point origin, Vector direction)
        {
            double across = direction.DotProductWith(PlaneNormal);
            if (Math.Abs(across) <= Point.Tolerance)
            {
                yield break;
            }
            double t = (PlanePoint - origin).DotProductWith(PlaneNormal) / across;
            if (ContainsInPlane(origin + direction * t))
            {
                yield return t;
            }
        }

        internal override bool TryProject(Point point, out double distance, out Vector normal)
        {
            double height = (point - PlanePoint).DotProductWith(PlaneNormal);
            distance = Math.Abs(height);
            normal = PlaneNormal;
            return ContainsInPlane(point - PlaneNormal * height);
        }
    }

    public abstract class PrimitiveFlatSurface : FlatSurface
    {
        /// <summary>
        /// The closed outline through the corners, oriented by Newell's normal.
        /// </summary>
        /// <summary>
        /// The unit normal of the corners' plane, by Newell's sum.
        /// </summary>
        internal static Vector CornerNormal(IReadOnlyList<Point> corners)
        {
            var normal = new Vector();
            for (int i = 0; i < corners.Count; i++)
            {
                normal += (corners[i] - new Point()).CrossProductWith(corners[(i + 1) % corners.Count] - new Point());
            }
            return normal.Normalized;
        }

        /// <summary>
        /// Whether a point of the plane lies inside the outline through the corners (even-odd
        /// crossings in the plane), or on it.
        /// </summary>
        internal static bool IsInsideCorners(IReadOnlyList<Point> corners, Vector normal, Point point)
        {
            Vector u = normal.AnyOrthogonal();
            Vector v = normal.CrossProductWith(u);
            double px = (point - corners[0]).DotProductWith(u);
            double py = (point - corners[0]).DotProductWith(v);
            bool inside = false;
            for (int i = 0; i < corners.Count; i++)
            {
                Point a = corners[i];
                Point b = corners[(i + 1) % corners.Count];
                if (new LineSegment(a, b).Length > 0 && DistanceToEdge(a, b, point) <= Point.Tolerance)
                {
                    return true;
                }
                double ax = (a - corners[0]).DotProductWith(u);
                double ay = (a - corners[0]).DotProductWith(v);
                double bx = (b - corners[0]).DotProductWith(u);
                double by = (b - corners[0]).DotProductWith(v);
                if ((ay > py) != (by > py) && px < ax + (py - ay) * (bx - ax) / (by - ay))
                {
                    inside = !inside;
                }
            }
            return inside;
        }

        private static double DistanceToEdge(Point a, Point b, Point point)
        {
            Vector edge = b - a;
            double ratio = Math.Max(0, Math.Min(1, (point - a).DotProductWith(edge) / edge.DotProductWith(edge)));
            return point.CalculateDistance(a + edge * ratio);
        }

        internal static IContour CornerContour(IReadOnlyList<Point> corners)
        {
            var normal = new Vector();
            var segments = new List<ISegment>();
            for (int i = 0; i < corners.Count; i++)
            {
                Point a = corners[i];
                Point b = corners[(i + 1) % corners.Count];
                normal += (a - new Point()).CrossProductWith(b - new Point());
                segments.Add(new LineSegment(a, b));
            }
            return new Contour(segments, normal);
        }
    }

    /// <summary>A flat surface bounded by its corners, in order.</summary>
    public abstract class CornerFlatSurface : PrimitiveFlatSurface
    {
        protected CornerFlatSurface(IEnumerable<Point> corners)
        {
            Corners = corners.ToList();
        }

        public IReadOnlyList<Point> Corners { get; }

        internal override Vector PlaneNormal => CornerNormal(Corners);
        internal override Point PlanePoint => Corners[0];

        internal override bool ContainsInPlane(Point point)
        {
            return IsInsideCorners(Corners, PlaneNormal, point);
        }

        public override IContour GetContour()
        {
            return CornerContour(Corners);
        }
    }

    public sealed class Polygon : CornerFlatSurface
    {
        public Polygon(IEnumerable<Point> corners) : base(corners)
        {
        }

        public override Surface Transform(TransformationMatrix matrix)
        {
            return new Polygon(Corners.Select(corner => corner.Transform(matrix)));
        }
    }

    public sealed class Rectangle : CornerFlatSurface
    {
        public Rectangle(IEnumerable<Point> corners) : base(corners)
        {
        }

        public override Surface Transform(TransformationMatrix matrix)
        {
            return new Rectangle(Corners.Select(corner => corner.Transform(matrix)));
        }
    }

    public sealed class Disk : PrimitiveFlatSurface
    {
        public Disk(Point centroid, double radius, Vector normal)
        {
            Centroid = centroid;
            Radius = radius;
            Normal = normal.Normalized;
        }

        public Point Centroid { get; }
        public double Radius { get; }
        public Vector Normal { get; }

        internal override Vector PlaneNormal => Normal;
        internal override Point PlanePoint => Centroid;

        internal override bool ContainsInPlane(Point point)
        {
            return point.CalculateDistance(Centroid) <= Radius + Point.Tolerance;
        }

        /// <summary>
        /// One full-circle arc.
        /// </summary>
        public override IContour GetContour()
        {
            return new Contour(new ISegment[] { Circle(Centroid, Radius, Normal) }, Normal);
        }

        public override Surface Transform(TransformationMatrix matrix)
        {
            return new Disk(Centroid.Transform(matrix), Radius * RadialScale(Normal, matrix), Normal.Transform(matrix));
        }
    }

    /// <summary>
    /// The part of a disk between two angles measured from the radial direction around the normal.
    /// </summary>
    public sealed class DiskSector : PrimitiveFlatSurface
    {
        public DiskSector(Point centroid, double radius, Vector normal, Vector radialDirection, Angle firstAngle, Angle lastAngle)
        {
            Centroid = centroid;
            Radius = radius;
            Normal = normal.Normalized;
            RadialDirection = radialDirection;
            FirstAngle = firstAngle;
            LastAngle = lastAngle;
        }

        public Point Centroid { get; }
        public double Radius { get; }
        public Vector Normal { get; }
        public Vector RadialDirection { get; }
        public Angle FirstAngle { get; }
        public Angle LastAngle { get; }

        internal override Vector PlaneNormal => Normal;
        internal override Point PlanePoint => Centroid;

        internal override bool ContainsInPlane(Point point)
        {
            double distance = point.CalculateDistance(Centroid);
            return distance <= Point.Tolerance
                || (distance <= Radius + Point.Tolerance && IsAngleWithin(Normal, RadialDirection, point - Centroid, FirstAngle, LastAngle));
        }

        /// <summary>
        /// From the centre out to the first angle, along the arc, and back to the centre.
        /// </summary>
        public override IContour GetContour()
        {
            var arc = new ArcSegment(Centroid, Radius, Normal, RadialDirection, FirstAngle, LastAngle);
            return new Contour(new ISegment[]
            {
                new LineSegment(Centroid, arc.FirstPoint),
                arc,
                new LineSegment(arc.SecondPoint, Centroid)
            }, Normal);
        }

        public override Surface Transform(TransformationMatrix matrix)
        {
            return new DiskSector(Centroid.Transform(matrix), Radius * RadialScale(Normal, matrix), TurningNormal(Normal, matrix),
                RadialDirection.Transform(matrix), FirstAngle, LastAngle);
        }
    }

    /// <summary>
    /// A flat surface made from two others: the first minus the second, or their common part.
    /// </summary>
    public class ComplexFlatSurface : FlatSurface
    {
        private readonly bool _isDifference;

        private protected ComplexFlatSurface(FlatSurface firstSurface, FlatSurface secondSurface, bool isDifference)
        {
            FirstSurface = firstSurface;
            SecondSurface = secondSurface;
            _isDifference = isDifference;
        }

        public FlatSurface FirstSurface { get; }
        public FlatSurface SecondSurface { get; }

        internal override Vector PlaneNormal => FirstSurface.PlaneNormal;
        internal override Point PlanePoint => FirstSurface.PlanePoint;

        internal override bool ContainsInPlane(Point point)
        {
            return FirstSurface.ContainsInPlane(point) && SecondSurface.ContainsInPlane(point) != _isDifference;
        }

        /// <summary>
        /// The pieces of each outline that bound the result: for a difference, the first outline
        /// outside the second surface and the second outline inside the first; for an
        /// intersection, each outline inside the other surface.
        /// </summary>
        public override IContour GetContour()
        {
            IReadOnlyList<ISegment> first = FirstSurface.GetContour().Segments;
            IReadOnlyList<ISegment> second = SecondSurface.GetContour().Segments;
            List<ISegment> segments = Clip(first, second, SecondSurface, !_isDifference).ToList();
            // A stretch both outlines share is kept once.
            segments.AddRange(Clip(second, first, FirstSurface, true).Where(piece => !segments.Any(kept => IsSameStretch(kept, piece))).ToList());
            return new Contour(segments, PlaneNormal);
        }

        private static bool IsSameStretch(ISegment a, ISegment b)
        {
            bool sameEnds = (a.FirstPoint.IsApproximatelyEqualTo(b.FirstPoint) && a.SecondPoint.IsApproximatelyEqualTo(b.SecondPoint))
                || (a.FirstPoint.IsApproximatelyEqualTo(b.SecondPoint) && a.SecondPoint.IsApproximatelyEqualTo(b.FirstPoint));
            return sameEnds && a.GetType() == b.GetType() && Math.Abs(a.Length - b.Length) <= Point.Tolerance * Math.Max(1, a.Length)
                && Middle(a).IsApproximatelyEqualTo(Middle(b));
        }

        /// <summary>
        /// The segments cut where the other outline crosses them, keeping the pieces whose middle
        /// is inside the surface (or outside it).
        /// </summary>
        private static IEnumerable<ISegment> Clip(IEnumerable<ISegment> segments, IReadOnlyList<ISegment> cutters, FlatSurface surface, bool keepInside)
        {
            foreach (ISegment segment in segments)
            {
                List<Point> cuts = cutters.SelectMany(cutter => segment.CalculateIntersection(cutter).IntersectionPoints).ToList();
                foreach (ISegment piece in Split(segment, cuts))
                {
                    if (surface.ContainsInPlane(Middle(piece)) == keepInside)
                    {
                        yield return piece;
                    }
                }
            }
        }

        private static IEnumerable<ISegment> Split(ISegment segment, IEnumerable<Point> cuts)
        {
            if (segment is ArcSegment arc)
            {
                // Each cut as a fraction of the sweep from the first angle to the last.
                double first = arc.FirstAngle.Radians;
                double sweep = arc.LastAngle.Radians - first;
                double start = Math.Min(first, arc.LastAngle.Radians);
                var fractions = cuts.Select(cut =>
                {
                    double offset = arc.AngleOf(cut) - start;
                    offset -= 2 * Math.PI * Math.Floor(offset / (2 * Math.PI));
                    return (start + offset - first) / sweep;
                });
                return Pieces(fractions).Select(piece => (ISegment)new ArcSegment(arc.Centroid, arc.Radius, arc.PlaneNormal, arc.RadialOrientation,
                    Angle.FromRadians(first + piece.Item1 * sweep), Angle.FromRadians(first + piece.Item2 * sweep)));
            }

            Vector along = segment.SecondPoint - segment.FirstPoint;
            var lineFractions = cuts.Select(cut => (cut - segment.FirstPoint).DotProductWith(along) / along.DotProductWith(along));
            return Pieces(lineFractions).Select(piece => (ISegment)new LineSegment(segment.FirstPoint + along * piece.Item1, segment.FirstPoint + along * piece.Item2));
        }

        /// <summary>
        /// The intervals of [0, 1] between the cuts, without the empty ones.
        /// </summary>
        private static IEnumerable<Tuple<double, double>> Pieces(IEnumerable<double> fractions)
        {
            List<double> bounds = fractions.Where(f => f > 1e-9 && f < 1 - 1e-9).OrderBy(f => f).ToList();
            bounds.Insert(0, 0);
            bounds.Add(1);
            for (int i = 0; i + 1 < bounds.Count; i++)
            {
                if (bounds[i + 1] - bounds[i] > 1e-9)
                {
                    yield return Tuple.Create(bounds[i], bounds[i + 1]);
                }
            }
        }

        private static Point Middle(ISegment segment)
        {
            if (segment is ArcSegment arc)
            {
                return arc.PointAt(0.5 * (arc.FirstAngle.Radians + arc.LastAngle.Radians));
            }
            return segment.FirstPoint + (segment.SecondPoint - segment.FirstPoint) * 0.5;
        }

        /// <summary>
        /// The points of the first surface that are not in the second.
        /// </summary>
        public static ComplexFlatSurface CreateDifferenceOfFlatSurfaces(FlatSurface firstSurface, FlatSurface secondSurface)
        {
            return new ComplexFlatSurface(firstSurface, secondSurface, true);
        }

        /// <summary>
        /// The points that are in both surfaces.
        /// </summary>
        public static ComplexFlatSurface CreateIntersectionOfFlatSurfaces(FlatSurface firstSurface, FlatSurface secondSurface)
        {
            return new ComplexFlatSurface(firstSurface, secondSurface, false);
        }

        public override Surface Transform(TransformationMatrix matrix)
        {
            return new ComplexFlatSurface((FlatSurface)FirstSurface.Transform(matrix), (FlatSurface)SecondSurface.Transform(matrix), _isDifference);
        }
    }

    /// <summary>
    /// An annulus: the outer disk minus the inner one.
    /// </summary>
    public sealed class Ring : ComplexFlatSurface
    {
        public Ring(Point centroid, double innerRadius, double outerRadius, Vector normal)
            : base(new Disk(centroid, outerRadius, normal), new Disk(centroid, innerRadius, normal), true)
        {
        }

        public override Surface Transform(TransformationMatrix matrix)
        {
            var outer = (Disk)FirstSurface.Transform(matrix);
            var inner = (Disk)SecondSurface.Transform(matrix);
            return new Ring(outer.Centroid, inner.Radius, outer.Radius, outer.Normal);
        }
    }

    /// <summary>
    /// A cylinder's side of the given length, centred on the centroid along the axis.
    /// </summary>
    public sealed class CylindricalSurface : Surface
    {
        public CylindricalSurface(Point centroid, double radius, double length, Vector axis)
        {
            Centroid = centroid;
            Radius = radius;
            Length = length;
            Axis = axis.Normalized;
        }

        public Point Centroid { get; }
        public double Radius { get; }
        public double Length { get; }
        public Vector Axis { get; }

        /// <summary>
        /// The circles at both ends.
        /// </summary>
        public override IContour GetContour()
        {
            return new Contour(new ISegment[]
            {
                Circle(Centroid + Axis * (-Length / 2), Radius, Axis),
                Circle(Centroid + Axis * (Length / 2), Radius, Axis)
            });
        }

        internal override IEnumerable<double> IntersectRay(Point origin, Vector direction)
        {
            return CylinderRoots(Centroid, Axis, Radius, origin, direction)
                .Where(t => TryProject(origin + direction * t, out _, out _));
        }

        internal override bool TryProject(Point point, out double distance, out Vector normal)
        {
            return ProjectOnCylinder(Centroid, Axis, Radius, Length, point, out distance, out normal, out _);
        }

        public override Surface Transform(TransformationMatrix matrix)
        {
            Vector axis = Axis.Transform(matrix);
            return new CylindricalSurface(Centroid.Transform(matrix), Radius * RadialScale(Axis, matrix), Length * axis.Length, axis);
        }
    }

    /// <summary>
    /// The part of a cylinder's side between two angles measured from the radial direction around
    /// the axis.
    /// </summary>
    public sealed class CylindricalArcSurface : Surface
    {
        public CylindricalArcSurface(Point centroid, double radius, double length, Vector axis, Vector radialDirection, Angle firstAngle, Angle lastAngle)
        {
            Centroid = centroid;
            Radius = radius;
            Length = length;
            Axis = axis.Normalized;
            RadialDirection = radialDirection;
            FirstAngle = firstAngle;
            LastAngle = lastAngle;
        }

        public Point Centroid { get; }
        public double Radius { get; }
        public double Length { get; }
        public Vector Axis { get; }
        public Vector RadialDirection { get; }
        public Angle FirstAngle { get; }
        public Angle LastAngle { get; }

        /// <summary>
        /// The arc at the lower end, the straight edge at the last angle, the arc at the upper
        /// end backwards and the straight edge at the first angle.
        /// </summary>
        public override IContour GetContour()
        {
            var lower = new ArcSegment(Centroid + Axis * (-Length / 2), Radius, Axis, RadialDirection, FirstAngle, LastAngle);
            var upper = new ArcSegment(Centroid + Axis * (Length / 2), Radius, Axis, RadialDirection, FirstAngle, LastAngle);
            return new Contour(new ISegment[]
            {
                lower,
                new LineSegment(lower.SecondPoint, upper.SecondPoint),
                upper.Inverse(),
                new LineSegment(upper.FirstPoint, lower.FirstPoint)
            });
        }

        internal override IEnumerable<double> IntersectRay(Point origin, Vector direction)
        {
            return CylinderRoots(Centroid, Axis, Radius, origin, direction)
                .Where(t => TryProject(origin + direction * t, out _, out _));
        }

        internal override bool TryProject(Point point, out double distance, out Vector normal)
        {
            return ProjectOnCylinder(Centroid, Axis, Radius, Length, point, out distance, out normal, out Vector radial)
                && IsAngleWithin(Axis, RadialDirection, radial, FirstAngle, LastAngle);
        }

        public override Surface Transform(TransformationMatrix matrix)
        {
            Vector axis = TurningNormal(Axis, matrix);
            return new CylindricalArcSurface(Centroid.Transform(matrix), Radius * RadialScale(Axis, matrix), Length * axis.Length, axis,
                RadialDirection.Transform(matrix), FirstAngle, LastAngle);
        }
    }

    /// <summary>
    /// A cone's side from its apex to the base of the given radius, at the given height along the
    /// axis.
    /// </summary>
    public sealed class ConicalSurface : Surface
    {
        public ConicalSurface(Point apex, double radius, double height, Vector axis)
        {
            Apex = apex;
            Radius = radius;
            Height = height;
            Axis = axis.Normalized;
        }

        public Point Apex { get; }
        public double Radius { get; }
        public double Height { get; }
        public Vector Axis { get; }

        private double Slope => Radius / Height;

        /// <summary>
        /// The base circle, joined to the apex by a straight edge there and back.
        /// </summary>
        public override IContour GetContour()
        {
            ArcSegment circle = Circle(Apex + Axis * Height, Radius, Axis);
            return new Contour(new ISegment[]
            {
                new LineSegment(Apex, circle.FirstPoint),
                circle,
                new LineSegment(circle.SecondPoint, Apex)
            });
        }

        internal override IEnumerable<double> IntersectRay(Point origin, Vector direction)
        {
            return ConeRoots(Apex, Axis, Slope, origin, direction)
                .Where(t => IsOnSide(origin + direction * t));
        }

        internal override bool TryProject(Point point, out double distance, out Vector normal)
        {
            return ProjectOnCone(Apex, Axis, Slope, 0, Height, point, out distance, out normal, out _);
        }

        private bool IsOnSide(Point point)
        {
            double along = (point - Apex).DotProductWith(Axis);
            return along >= -Point.Tolerance && along <= Height + Point.Tolerance;
        }

        public override Surface Transform(TransformationMatrix matrix)
        {
            Vector axis = Axis.Transform(matrix);
            return new ConicalSurface(Apex.Transform(matrix), Radius * RadialScale(Axis, matrix), Height * axis.Length, axis);
        }
    }

    /// <summary>
    /// A cone's side between two circles of the given radii, the given height apart along the
    /// axis, optionally limited to the angles measured from the radial direction around the axis.
    /// The axis points from the circles towards the apex (the weld generator passes the apex
    /// minus a point of the axis beyond the circles), so the circle of radius r lies
    /// r height / (large - small) from the apex against the axis.
    /// </summary>
    public sealed class TruncatedConicalSurface : Surface
    {
        public TruncatedConicalSurface(Point apex, double largeRadius, double smallRadius, double height, Vector axis)
            : this(apex, largeRadius, smallRadius, height, axis, axis.AnyOrthogonal(), Angle.FromDegrees(0), Angle.FromDegrees(360))
        {
        }

        public TruncatedConicalSurface(Point apex, double largeRadius, double smallRadius, double height, Vector axis,
            Vector radialDirection, Angle firstAngle, Angle lastAngle)
        {
            Apex = apex;
            LargeRadius = largeRadius;
            SmallRadius = smallRadius;
            Height = height;
            Axis = axis.Normalized;
            RadialDirection = radialDirection;
            FirstAngle = firstAngle;
            LastAngle = lastAngle;
        }

        public Point Apex { get; }
        public double LargeRadius { get; }
        public double SmallRadius { get; }
        public double Height { get; }
        public Vector Axis { get; }
        public Vector RadialDirection { get; }
        public Angle FirstAngle { get; }
        public Angle LastAngle { get; }

        private double Slope => (LargeRadius - SmallRadius) / Height;

        /// <summary>
        /// The arcs of the large and the small circle, joined by straight edges at the first and
        /// last angles.
        /// </summary>
        public override IContour GetContour()
        {
            var large = new ArcSegment(Apex - Axis * (LargeRadius / Slope), LargeRadius, Axis, RadialDirection, FirstAngle, LastAngle);
            var small = new ArcSegment(Apex - Axis * (SmallRadius / Slope), SmallRadius, Axis, RadialDirection, FirstAngle, LastAngle);
            return new Contour(new ISegment[]
            {
                large,
                new LineSegment(large.SecondPoint, small.SecondPoint),
                small.Inverse(),
                new LineSegment(small.FirstPoint, large.FirstPoint)
            });
        }

        internal override IEnumerable<double> IntersectRay(Point origin, Vector direction)
        {
            return ConeRoots(Apex, -Axis, Slope, origin, direction)
                .Where(t => IsOnSide(origin + direction * t));
        }

        internal override bool TryProject(Point point, out double distance, out Vector normal)
        {
            return ProjectOnCone(Apex, -Axis, Slope, SmallRadius / Slope, LargeRadius / Slope, point, out distance, out normal, out Vector radial)
                && IsAngleWithin(Axis, RadialDirection, radial, FirstAngle, LastAngle);
        }

        private bool IsOnSide(Point point)
        {
            Vector fromApex = point - Apex;
            double along = -fromApex.DotProductWith(Axis);
            return along >= SmallRadius / Slope - Point.Tolerance && along <= LargeRadius / Slope + Point.Tolerance
                && IsAngleWithin(Axis, RadialDirection, fromApex, FirstAngle, LastAngle);
        }

        public override Surface Transform(TransformationMatrix matrix)
        {
            Vector axis = TurningNormal(Axis, matrix);
            double radialScale = RadialScale(Axis, matrix);
            return new TruncatedConicalSurface(Apex.Transform(matrix), LargeRadius * radialScale, SmallRadius * radialScale, Height * axis.Length, axis,
                RadialDirection.Transform(matrix), FirstAngle, LastAngle);
        }
    }

    /// <summary>
    /// A torus: a tube of the minor radius around a circle of the major radius.
    /// </summary>
    public sealed class Torus : Surface
    {
        public Torus(Point centroid, double majorRadius, double minorRadius, Vector axis)
        {
            Centroid = centroid;
            MajorRadius = majorRadius;
            MinorRadius = minorRadius;
            Axis = axis.Normalized;
        }

        public Point Centroid { get; }
        public double MajorRadius { get; }
        public double MinorRadius { get; }
        public Vector Axis { get; }

        /// <summary>
        /// The outer and inner equators and the top and bottom circles.
        /// </summary>
        public override IContour GetContour()
        {
            var circles = new List<ISegment>
            {
                Circle(Centroid, MajorRadius + MinorRadius, Axis),
                Circle(Centroid + Axis * MinorRadius, MajorRadius, Axis),
                Circle(Centroid - Axis * MinorRadius, MajorRadius, Axis)
            };
            if (MajorRadius > MinorRadius)
            {
                circles.Add(Circle(Centroid, MajorRadius - MinorRadius, Axis));
            }
            return new Contour(circles);
        }

        internal override IEnumerable<double> IntersectRay(Point origin, Vector direction)
        {
            return TorusRoots(Centroid, Axis, MajorRadius, MinorRadius, origin, direction);
        }

        internal override bool TryProject(Point point, out double distance, out Vector normal)
        {
            ProjectOnTorus(Centroid, Axis, MajorRadius, MinorRadius, point, out distance, out normal, out _, out _);
            return true;
        }

        public override Surface Transform(TransformationMatrix matrix)
        {
            double scale = RadialScale(Axis, matrix);
            return new Torus(Centroid.Transform(matrix), MajorRadius * scale, MinorRadius * scale, Axis.Transform(matrix));
        }
    }

    /// <summary>
    /// A part of a torus: between two angles around the axis (from the radial direction) and two
    /// angles around the tube. A tube angle is the unsigned angle, at the tube's centre, between
    /// the direction towards the axis and the point (as the weld generator measures it), so the
    /// part lies on both sides of the torus' middle plane.
    /// </summary>
    public sealed class TruncatedTorus : Surface
    {
        public TruncatedTorus(Point centroid, double majorRadius, double minorRadius, Vector axis, Vector radialDirection,
            Angle firstAngle, Angle lastAngle, Angle firstTubeAngle, Angle lastTubeAngle)
        {
            Centroid = centroid;
            MajorRadius = majorRadius;
            MinorRadius = minorRadius;
            Axis = axis.Normalized;
            RadialDirection = radialDirection;
            FirstAngle = firstAngle;
            LastAngle = lastAngle;
            FirstTubeAngle = firstTubeAngle;
            LastTubeAngle = lastTubeAngle;
        }

        public Point Centroid { get; }
        public double MajorRadius { get; }
        public double MinorRadius { get; }
        public Vector Axis { get; }
        public Vector RadialDirection { get; }
        public Angle FirstAngle { get; }
        public Angle LastAngle { get; }
        public Angle FirstTubeAngle { get; }
        public Angle LastTubeAngle { get; }

        /// <summary>
        /// The arcs around the axis at both tube angles, on both sides of the middle plane, and,
        /// when the part does not go all around, the tube arcs at the first and last angles.
        /// </summary>
        public override IContour GetContour()
        {
            var segments = new List<ISegment>();
            bool isPartial = Math.Abs(LastAngle.Radians - FirstAngle.Radians) < 2 * Math.PI - 1e-9;
            foreach (int side in new[] { 1, -1 })
            {
                foreach (Angle tubeAngle in new[] { FirstTubeAngle, LastTubeAngle })
                {
                    double radius = MajorRadius - MinorRadius * Math.Cos(tubeAngle.Radians);
                    double height = side * MinorRadius * Math.Sin(tubeAngle.Radians);
                    if (radius > Point.Tolerance && (side > 0 || Math.Abs(height) > Point.Tolerance))
                    {
                        segments.Add(new ArcSegment(Centroid + Axis * height, radius, Axis, RadialDirection, FirstAngle, LastAngle));
                    }
                }
                if (!isPartial)
                {
                    continue;
                }
                foreach (Angle angle in new[] { FirstAngle, LastAngle })
                {
                    // The tube's section at that angle, turning from the axis-ward direction
                    // towards the side of the middle plane.
                    Vector outward = new ArcSegment(new Point(), 1, Axis, RadialDirection, angle, angle).FirstPoint - new Point();
                    Vector towardsAxis = -outward;
                    Vector sideways = Axis * side;
                    segments.Add(new ArcSegment(Centroid + outward * MajorRadius, MinorRadius, towardsAxis.CrossProductWith(sideways), towardsAxis,
                        FirstTubeAngle, LastTubeAngle));
                }
            }
            return new Contour(segments);
        }

        internal override IEnumerable<double> IntersectRay(Point origin, Vector direction)
        {
            return TorusRoots(Centroid, Axis, MajorRadius, MinorRadius, origin, direction)
                .Where(t => TryProject(origin + direction * t, out _, out _));
        }

        internal override bool TryProject(Point point, out double distance, out Vector normal)
        {
            ProjectOnTorus(Centroid, Axis, MajorRadius, MinorRadius, point, out distance, out normal, out Vector radial, out Vector tube);
            double towardsAxis = Math.PI - (radial.Length > Point.Tolerance ? radial.AngleBetween(tube).Radians : Math.PI / 2);
            double lowest = Math.Min(FirstTubeAngle.Radians, LastTubeAngle.Radians);
            double highest = Math.Max(FirstTubeAngle.Radians, LastTubeAngle.Radians);
            return towardsAxis >= lowest - 1e-9 && towardsAxis <= highest + 1e-9
                && IsAngleWithin(Axis, RadialDirection, radial, FirstAngle, LastAngle);
        }

        public override Surface Transform(TransformationMatrix matrix)
        {
            double scale = RadialScale(Axis, matrix);
            return new TruncatedTorus(Centroid.Transform(matrix), MajorRadius * scale, MinorRadius * scale, TurningNormal(Axis, matrix),
                RadialDirection.Transform(matrix), FirstAngle, LastAngle, FirstTubeAngle, LastTubeAngle);
        }
    }
}
