// Stand-in for the DXF reading library (IxMilia.Dxf, not served by the package registry here): the
// point, vector, drawing units and bounding box values of a drawing.
using System;

namespace IxMilia.Dxf
{
    public struct DxfPoint : IEquatable<DxfPoint>
    {
        public DxfPoint(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public double X { get; }
        public double Y { get; }
        public double Z { get; }

        public bool Equals(DxfPoint other)
        {
            return X == other.X && Y == other.Y && Z == other.Z;
        }

        public override bool Equals(object obj)
        {
            return obj is DxfPoint other && Equals(other);
        }

        public override int GetHashCode()
        {
            return X.GetHashCode() ^ (Y.GetHashCode() * 397) ^ (Z.GetHashCode() * 7919);
        }

        public override string ToString()
        {
            return $"({X}, {Y}, {Z})";
        }
    }

    public struct DxfVector
    {
        public DxfVector(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public double X { get; }
        public double Y { get; }
        public double Z { get; }

        public double Length => Math.Sqrt(X * X + Y * Y + Z * Z);
    }

    /// <summary>
    /// The drawing units of the header variable $INSUNITS (group code 70); other codes keep their
    /// number.
    /// </summary>
    public enum DxfUnits
    {
        Unitless = 0,
        Inches = 1
    }

    public class DxfHeader
    {
        public DxfUnits DefaultDrawingUnits { get; set; }
    }

    /// <summary>
    /// The smallest box, parallel to the axes, holding the given points.
    /// </summary>
    public class DxfBoundingBox
    {
        public DxfBoundingBox(DxfPoint minimumPoint, DxfPoint maximumPoint)
        {
            MinimumPoint = minimumPoint;
            MaximumPoint = maximumPoint;
        }

        public DxfPoint MinimumPoint { get; }
        public DxfPoint MaximumPoint { get; }

        public DxfVector Size => new DxfVector(MaximumPoint.X - MinimumPoint.X, MaximumPoint.Y - MinimumPoint.Y, MaximumPoint.Z - MinimumPoint.Z);
    }
}
