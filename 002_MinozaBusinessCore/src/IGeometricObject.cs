using Minoza.BusinessCore.Mechanical;
using Minoza.BusinessCore.Specimen;

namespace Minoza.BusinessCore
{
    /// <summary>
    /// Interface for Business object using geometry concept.
    /// </summary>
    public interface IGeometricObject
    {
        /// <summary>
        /// Contours parallel to XZ plane side.
        /// </summary>
        ITransformableContour SideContour { get; }

        /// <summary>
        /// Contours parallel to XY plane top.
        /// </summary>
        ITransformableContour TopContour { get; }

        /// <summary>
        /// End contour of the object.
        /// </summary>
        ITransformableContour EndContour { get; }

        /// <summary>
        /// Complete shape of the object.
        /// </summary>
        ITransformableSolid Shape { get; }

        /// <summary>
        /// Recompute the up to date geometry and specimen interaction.
        /// </summary>
        /// <param name="specimen">New specimen to update from</param>
        /// <param name="probePositioning">Wedge positioning on the scanner and the correct reference</param>
        void UpdateGeometry(ISpecimen specimen, IProbePositioning probePositioning);
    }
}
