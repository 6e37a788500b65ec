using FoundationCLI.Geometry3D;

namespace Minoza.BusinessCore.Specimen
{
    /// <summary>
    /// The two conversions are inverses of each other for the same part.
    /// </summary>
    public interface IVolumetricPositionConverter
    {
        /// <summary>
        /// Converts a surface entry point in its volumetric variant
        /// </summary>
        Point ConvertToVolumetricPoint(Point surfacePoint);

        /// <summary>
        /// Converts a volumetric entry point in its surface variant
        /// </summary>
        Point ConvertToSurfacePoint(Point volumetricPoint);
    }
}
