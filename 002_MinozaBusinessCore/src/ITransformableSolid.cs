using BaseUtil.Net.Unit;
using BaseUtil.Net.Value;
using FoundationCLI.Geometry3D;
using Minoza.BusinessCore.Mechanical;
using Minoza.BusinessCore.Specimen;
using Minoza.Model.UltrasoundTechnology;


namespace Minoza.BusinessCore
{
    /// <summary>
    /// Represent a solid (box, half space...) that can be transformed (rotate, translate).
    /// </summary>
    public interface ITransformableSolid
    {
        IObservableValue<ISolid> Solid { get; }

        IObservableValue<TransformationMatrix> Transform { get; }

        /// <summary>
        /// Update the transformation in one call.
        /// </summary>
        void SetTransformation(TransformationMatrix transformationMatrix);

        /// <summary>
        /// Update the transformation in one call.
        /// </summary>
        void SetTransformation(double rotationAngleInDegrees, double offsetXInMillimeter, double offsetYInMillimeter, double offsetZInMillimeter);

        void UpdateGeometry(ISpecimen specimen, IProbePositioning probePositioning);
    }
}
