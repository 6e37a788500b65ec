using FoundationCLI.Geometry3D;

namespace Minoza.BusinessCore.Specimen
{
    /// <summary>
    /// Converter of flat parts, where a surface point and its volumetric point are the same.
    /// </summary>
    internal sealed class VolumetricPositionConverter : IVolumetricPositionConverter
    {
        public Point ConvertToVolumetricPoint(Point surfacePoint)
        {
            return new Point(surfacePoint.X, surfacePoint.Y, surfacePoint.Z);
        }

        public Point ConvertToSurfacePoint(Point volumetricPoint)
        {
            return new Point(volumetricPoint.X, volumetricPoint.Y, volumetricPoint.Z);
        }
    }
}
