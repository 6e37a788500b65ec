// Stand-in for the maker's native geometry library FoundationCLI (namespace
// FoundationCLI.Geometry3D): the surfaces solids are made of - flat ones (polygons, disks, their
// unions and differences) and curved ones (cylinders, cones, tori and parts of them).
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
        public virtual IContour GetContour()
        {
            throw new NotSupportedException("computed by issue 21");
        }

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
    }

    public abstract class FlatSurface : Surface
    {
    }

    public abstract class PrimitiveFlatSurface : FlatSurface
    {
        /// <summary>
        /// The closed outline through the corners, oriented by Newell's normal.
        /// </summary>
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

    public sealed class Polygon : PrimitiveFlatSurface
    {
        public Polygon(IEnumerable<Point> corners)
        {
            Corners = corners.ToList();
        }

        public IReadOnlyList<Point> Corners { get; }

        public override IContour GetContour()
        {
            return CornerContour(Corners);
        }

        public override Surface Transform(TransformationMatrix matrix)
        {
            return new Polygon(Corners.Select(corner => corner.Transform(matrix)));
        }
    }

    public sealed class Rectangle : PrimitiveFlatSurface
    {
        public Rectangle(IEnumerable<Point> corners)
        {
            Corners = corners.ToList();
        }

        public IReadOnlyList<Point> Corners { get; }

        public override IContour GetContour()
        {
            return CornerContour(Corners);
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

        /// <summary>
        /// One full-circle arc.
        /// </summary>
        public override IContour GetContour()
        {
            var circle = new ArcSegment(Centroid, Radius, Normal, Normal.AnyOrthogonal(), Angle.FromDegrees(0), Angle.FromDegrees(360));
            return new Contour(new ISegment[] { circle }, Normal);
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

        public override Surface Transform(TransformationMatrix matrix)
        {
            Vector axis = Axis.Transform(matrix);
            return new ConicalSurface(Apex.Transform(matrix), Radius * RadialScale(Axis, matrix), Height * axis.Length, axis);
        }
    }

    /// <summary>
    /// A cone's side between two circles of the given radii, the given height apart along the axis
    /// (pointing from the apex), optionally limited to the angles measured from the radial
    /// direction around the axis.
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

        public override Surface Transform(TransformationMatrix matrix)
        {
            double scale = RadialScale(Axis, matrix);
            return new Torus(Centroid.Transform(matrix), MajorRadius * scale, MinorRadius * scale, Axis.Transform(matrix));
        }
    }

    /// <summary>
    /// A part of a torus: between two angles around the axis (from the radial direction) and two
    /// angles around the tube.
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

        public override Surface Transform(TransformationMatrix matrix)
        {
            double scale = RadialScale(Axis, matrix);
            return new TruncatedTorus(Centroid.Transform(matrix), MajorRadius * scale, MinorRadius * scale, TurningNormal(Axis, matrix),
                RadialDirection.Transform(matrix), FirstAngle, LastAngle, FirstTubeAngle, LastTubeAngle);
        }
    }
}
