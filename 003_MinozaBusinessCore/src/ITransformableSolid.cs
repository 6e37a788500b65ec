namespace Minoza.BusinessCore
{
    using BaseUtil.Net.Value;
    using FoundationCLI.Geometry3D;
    using Minoza.BusinessCore.Mechanical;
    using Minoza.BusinessCore.Specimen;

    /// <summary>
    /// Solid placed in the specimen frame through Transform; both overloads of SetTransformation
    /// replace that transform completely.
    /// </summary>
    public interface ITransformableSolid
    {
        /// <summary>
        /// Gets the current contour in group coordinate system 
        /// </summary>
        IObservableValue<ISolid> Solid { get; }

        /// <summary>
        /// Gets the model to specimen surface coordinate system transform
        /// </summary>
        IObservableValue<TransformationMatrix> Transform { get; }

        /// <summary>
        /// set new geometric model transform.
        /// </summary>
        /// <param name="transformationMatrix">transformationMatrix</param>
        void SetTransformation(TransformationMatrix transformationMatrix);

        /// <summary>
        /// set new geometric model transform.
        /// </summary>
        /// <param name="rotationAngleInDegrees">angle to rotate</param>
        /// <param name="offsetXInMillimeter">offset by x in millimeters</param>
        /// <param name="offsetYInMillimeter">offset by y in millimeters</param>
        /// <param name="offsetZInMillimeter">offset by z in millimeters</param>
        void SetTransformation(double rotationAngleInDegrees, double offsetXInMillimeter, double offsetYInMillimeter, double offsetZInMillimeter);

        /// <summary>
        /// Updates geometry according to specimen and probe positioning
        /// </summary>
        /// <param name="specimen">specimen</param>
        /// <param name="probePositioning">probe positioning</param>
        void UpdateGeometry(ISpecimen specimen, IProbePositioning probePositioning);
    }
}
