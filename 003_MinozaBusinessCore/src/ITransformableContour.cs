namespace Minoza.BusinessCore
{
    using BaseUtil.Net.Value;
    using FoundationCLI.Geometry3D;
    using Minoza.BusinessCore.Mechanical;
    using Minoza.BusinessCore.Specimen;

    /// <summary>
    /// Contour whose coordinates depend on specimen and probe position, so UpdateGeometry must be
    /// called again whenever either one changes.
    /// </summary>
    public interface ITransformableContour
    {
        /// <summary>
        /// Gets the current contour in group coordinate system
        /// </summary>
        IObservableValue<IContour> Contour { get; }

        /// <summary>
        /// Gets the model to specimen surface coordinate system transform
        /// </summary>
        IObservableValue<TransformationMatrix> Transform { get; }

        /// <summary>
        /// Updates geometry accoring to specimen and probe positioning
        /// </summary>
        /// <param name="specimen">specimen</param>
        /// <param name="probePositioning">probe positioning</param>
        void UpdateGeometry(ISpecimen specimen, IProbePositioning probePositioning);
    }
}
