// Stand-in for the maker's native geometry library FoundationCLI (namespace
// FoundationCLI.Geometry3D): an angle, read in degrees or radians.
using System;

namespace FoundationCLI.Geometry3D
{
    public sealed class Angle
    {
        private Angle(double radians)
        {
            Radians = radians;
        }

        public double Radians { get; }

        public double Degrees => Radians * 180.0 / Math.PI;

        public static Angle FromRadians(double radians)
        {
            return new Angle(radians);
        }

        public static Angle FromDegrees(double degrees)
        {
            return new Angle(degrees * Math.PI / 180.0);
        }

        public override string ToString()
        {
            return $"{Degrees}°";
        }
    }
}
