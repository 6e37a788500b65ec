// Stand-in for the part of WPF's PresentationCore that the model's polyline cursors declare,
// which Mono lacks. The projects compile against the framework's own reference assembly; this
// one only answers at run time beside the program, so layouts holding those cursors load.
using System.Reflection;

[assembly: AssemblyVersion("4.0.0.0")]

namespace System.Windows.Media.Media3D
{
    /// <summary>
    /// A displacement in 3-D space.
    /// </summary>
    public struct Vector3D
    {
        public Vector3D(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public double X { get; set; }

        public double Y { get; set; }

        public double Z { get; set; }
    }
}
