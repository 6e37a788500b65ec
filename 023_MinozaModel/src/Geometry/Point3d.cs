/*
 * A 3D point whose coordinates change only through Transform, which sends them through a
 * FoundationCLI point and copies the transformed values back.
 */
using FoundationCLI.Geometry3D;

namespace Minoza.Model.Geometry
{
    public class Point3d : IReadonlyPoint3d
    {
        public double X { get; private set; }
        public double Y { get; private set; }
        public double Z { get; private set; }
        public Point3d(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public void Transform(TransformationMatrix matrix)
        {
            // A null matrix leaves the point unchanged instead of throwing.
            if (matrix is null)
            {
                return;
            }

            // Both temporary foundation points are disposed when the method ends.
            using var point = new FoundationCLI.Geometry3D.Point(X, Y, Z);
            using var foundationPoint = point.Transform(matrix);
            X = foundationPoint.X;
            Y = foundationPoint.Y;
            Z = foundationPoint.Z;
        }
    }
}
