/*
 * Stores a 3D segment as two Point3d objects that it owns and exposes through read-only
 * interfaces. Transform moves both ends in place with the same matrix, so anyone holding Point1 or
 * Point2 sees the new coordinates.
 */
using FoundationCLI.Geometry3D;

namespace Minoza.Model.Geometry
{
    public class LineSegment3d : IReadonlyLineSegment3d
    {
        private readonly Point3d _point1;
        private readonly Point3d _point2;

        public IReadonlyPoint3d Point1 => _point1;
        public IReadonlyPoint3d Point2 => _point2;

        public LineSegment3d(double x1, double y1, double z1, double x2, double y2, double z2)
        {
            _point1 = new Point3d(x1, y1, z1);
            _point2 = new Point3d(x2, y2, z2);
        }

        public void Transform(TransformationMatrix matrix)
        {
            _point1.Transform(matrix);
            _point2.Transform(matrix);
        }
    }
}
