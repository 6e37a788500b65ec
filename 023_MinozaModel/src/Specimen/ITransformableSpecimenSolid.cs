using FoundationCLI.Geometry3D;
using Minoza.Model.Layout;

namespace Minoza.Model.Specimen
{
    /// <summary>
    /// Represents solid geometries (defined  by a region and a normal) that may be transformed.
    /// </summary>
    public interface ITransformableSpecimenSolid : ITransformableSolid
    {
        #region Methods

        /// <summary>
        /// Update regions, border width and probe matrix.
        /// </summary>
        /// <param name="perspective">View perspective.</param>
        void UpdateSolid(Perspective perspective);

        #endregion
    }
}
