/*
 * Converts points in both directions between surface and volumetric coordinates.
 */
using FoundationCLI.Geometry3D;

namespace Minoza.BusinessCore.Specimen
{
    public interface IVolumetricPositionConverter
    {
        Point ConvertToVolumetricPoint(Point surfacePoint);
        Point ConvertToSurfacePoint(Point volumetricPoint);
    }
}
