using BaseUtil.Net.Unit;
using BaseUtil.Net.Value;
using FoundationCLI.Geometry3D;
using Minoza.BusinessCore.Mechanical;
using Minoza.BusinessCore.Specimen;

namespace Minoza.BusinessCore
{
    /// <summary>
    /// Represent a contour (line, rectangle contour ...) that can be transformed (rotate, translate).
    /// </summary>
    public interface ITransformableContour
    {
        IObservableValue<IContour> Contour { get; }

        IObservableValue<TransformationMatrix> Transform { get; }

        void UpdateGeometry(ISpecimen specimen, IProbePositioning probePositioning);
    }
}
