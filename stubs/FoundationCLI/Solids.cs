// Stand-in for the maker's native geometry library FoundationCLI (namespace
// FoundationCLI.Geometry3D): closed volumes given by the surfaces around them, and the box that
// bounds a set of points.
using System;
using System.Collections.Generic;
using System.Linq;

namespace FoundationCLI.Geometry3D
{
    public interface ISolid : ICloneable
    {
        /// <summary>
        /// The outline of the solid.
        /// </summary>
        IContour GetContour();

        IReadOnlyList<TruncatedTorus> TruncatedTori { get; }
        IReadOnlyList<Torus> Tori { get; }
        IReadOnlyList<TruncatedConicalSurface> TruncatedConicalSurfaces { get; }
        IReadOnlyList<ConicalSurface> ConicalSurfaces { get; }
        IReadOnlyList<CylindricalArcSurface> CylindricalArcSurfaces { get; }
        IReadOnlyList<CylindricalSurface> CylindricalSurfaces { get; }
        IReadOnlyList<Rectangle> Rectangles { get; }
        IReadOnlyList<Polygon> Polygons { get; }
        IReadOnlyList<DiskSector> DiskSectors { get; }
        IReadOnlyList<Disk> Disks { get; }
        IReadOnlyList<PrimitiveFlatSurface> PrimitiveFlatSurfaces { get; }
        IReadOnlyList<Ring> Rings { get; }
        IReadOnlyList<ComplexFlatSurface> ComplexFlatSurfaces { get; }
        IReadOnlyList<FlatSurface> FlatSurfaces { get; }
        IReadOnlyList<ISurface> Surfaces { get; }

        ISolid Transform(TransformationMatrix matrix);
    }

    /// <summary>
    /// A solid held as its list of surfaces; each typed list picks the surfaces of that kind.
    /// </summary>
    public abstract class Solid : ISolid
    {
        private readonly List<Surface> _surfaces;

        protected Solid(IEnumerable<Surface> surfaces)
        {
            _surfaces = surfaces.ToList();
        }

        /// <summary>
        /// The outlines of all its surfaces together (unordered, without a plane).
        /// </summary>
        public IContour GetContour()
        {
            return new Contour(_surfaces.SelectMany(surface => surface.GetContour().Segments));
        }

        public object Clone()
        {
            return new CustomSolid(_surfaces);
        }

        public IReadOnlyList<TruncatedTorus> TruncatedTori => Pick<TruncatedTorus>();
        public IReadOnlyList<Torus> Tori => Pick<Torus>();
        public IReadOnlyList<TruncatedConicalSurface> TruncatedConicalSurfaces => Pick<TruncatedConicalSurface>();
        public IReadOnlyList<ConicalSurface> ConicalSurfaces => Pick<ConicalSurface>();
        public IReadOnlyList<CylindricalArcSurface> CylindricalArcSurfaces => Pick<CylindricalArcSurface>();
        public IReadOnlyList<CylindricalSurface> CylindricalSurfaces => Pick<CylindricalSurface>();
        public IReadOnlyList<Rectangle> Rectangles => Pick<Rectangle>();
        public IReadOnlyList<Polygon> Polygons => Pick<Polygon>();
        public IReadOnlyList<DiskSector> DiskSectors => Pick<DiskSector>();
        public IReadOnlyList<Disk> Disks => Pick<Disk>();
        public IReadOnlyList<PrimitiveFlatSurface> PrimitiveFlatSurfaces => Pick<PrimitiveFlatSurface>();
        public IReadOnlyList<Ring> Rings => Pick<Ring>();
        public IReadOnlyList<ComplexFlatSurface> ComplexFlatSurfaces => Pick<ComplexFlatSurface>();
        public IReadOnlyList<FlatSurface> FlatSurfaces => Pick<FlatSurface>();
        public IReadOnlyList<ISurface> Surfaces => _surfaces;

        public ISolid Transform(TransformationMatrix matrix)
        {
            return new CustomSolid(_surfaces.Select(surface => surface.Transform(matrix)));
        }

        private IReadOnlyList<T> Pick<T>()
        {
            return _surfaces.OfType<T>().ToList();
        }
    }

    /// <summary>
    /// A solid made of any surfaces.
    /// </summary>
    public sealed class CustomSolid : Solid
    {
        public CustomSolid(IEnumerable<Surface> surfaces)
            : base(surfaces)
        {
        }
    }

    /// <summary>
    /// A box centred on the centroid, its edges along three axes.
    /// </summary>
    public sealed class RectangularPrism : Solid
    {
        public RectangularPrism(Point centroid, Vector axisX, Vector axisY, Vector axisZ, double lengthX, double lengthY, double lengthZ)
            : base(CreateFaces(centroid, axisX.Normalized * (lengthX / 2), axisY.Normalized * (lengthY / 2), axisZ.Normalized * (lengthZ / 2)))
        {
            Centroid = centroid;
        }

        public Point Centroid { get; }

        /// <summary>
        /// A box along the X, Y and Z axes.
        /// </summary>
        public static RectangularPrism CreateAxisAlignedPrism(Point centroid, double lengthX, double lengthY, double lengthZ)
        {
            return new RectangularPrism(centroid, new Vector(1, 0, 0), new Vector(0, 1, 0), new Vector(0, 0, 1), lengthX, lengthY, lengthZ);
        }

        /// <summary>
        /// Six faces, each wound counter-clockwise seen from outside.
        /// </summary>
        private static IEnumerable<Surface> CreateFaces(Point c, Vector x, Vector y, Vector z)
        {
            yield return Face(c, x, y, z);
            yield return Face(c, -x, z, y);
            yield return Face(c, y, z, x);
            yield return Face(c, -y, x, z);
            yield return Face(c, z, x, y);
            yield return Face(c, -z, y, x);
        }

        /// <summary>
        /// The face at centre + normal, spanned by the two half-edges (normal = first x second).
        /// </summary>
        private static Rectangle Face(Point centroid, Vector normal, Vector first, Vector second)
        {
            Point center = centroid + normal;
            return new Rectangle(new[]
            {
                center - first - second,
                center + first - second,
                center + first + second,
                center - first + second
            });
        }
    }

    /// <summary>
    /// A full cylinder of the given height, centred on the centroid along the axis: its side and
    /// the two end disks.
    /// </summary>
    public sealed class Bar : Solid
    {
        public Bar(Point centroid, double radius, double height, Vector axis)
            : base(new Surface[]
            {
                new CylindricalSurface(centroid, radius, height, axis),
                new Disk(centroid + axis.Normalized * (-height / 2), radius, -axis),
                new Disk(centroid + axis.Normalized * (height / 2), radius, axis)
            })
        {
        }

        public static Bar CreateXOrientedBar(Point centroid, double radius, double height)
        {
            return new Bar(centroid, radius, height, new Vector(1, 0, 0));
        }

        public static Bar CreateYOrientedBar(Point centroid, double radius, double height)
        {
            return new Bar(centroid, radius, height, new Vector(0, 1, 0));
        }
    }

    /// <summary>
    /// A hollow cylinder of the given height, centred on the centroid along the axis: the outer
    /// and inner sides and the two end rings.
    /// </summary>
    public sealed class Pipe : Solid
    {
        public Pipe(Point centroid, double innerRadius, double outerRadius, double height, Vector axis)
            : base(new Surface[]
            {
                new CylindricalSurface(centroid, outerRadius, height, axis),
                new CylindricalSurface(centroid, innerRadius, height, axis),
                new Ring(centroid + axis.Normalized * (-height / 2), innerRadius, outerRadius, -axis),
                new Ring(centroid + axis.Normalized * (height / 2), innerRadius, outerRadius, axis)
            })
        {
        }

        public static Pipe CreateXOrientedPipe(Point centroid, double innerRadius, double outerRadius, double height)
        {
            return new Pipe(centroid, innerRadius, outerRadius, height, new Vector(1, 0, 0));
        }

        public static Pipe CreateYOrientedPipe(Point centroid, double innerRadius, double outerRadius, double height)
        {
            return new Pipe(centroid, innerRadius, outerRadius, height, new Vector(0, 1, 0));
        }
    }

    /// <summary>
    /// The smallest axis-aligned box around the points added; an empty box is the origin.
    /// </summary>
    public sealed class BoundingBox
    {
        private bool _isEmpty = true;

        public Point Minimum { get; private set; } = new Point();
        public Point Maximum { get; private set; } = new Point();

        public void Add(Point point)
        {
            if (_isEmpty)
            {
                Minimum = point;
                Maximum = point;
                _isEmpty = false;
                return;
            }
            Minimum = new Point(Math.Min(Minimum.X, point.X), Math.Min(Minimum.Y, point.Y), Math.Min(Minimum.Z, point.Z));
            Maximum = new Point(Math.Max(Maximum.X, point.X), Math.Max(Maximum.Y, point.Y), Math.Max(Maximum.Z, point.Z));
        }
    }
}
