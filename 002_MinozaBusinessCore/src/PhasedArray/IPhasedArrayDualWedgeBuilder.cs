/*
 * Adds editable dual-wedge fields to the common wedge builder. Initialize loads an existing dual
 * wedge, and BuildResult yields a PhasedArrayDualWedge.
 */
using BaseUtil.Net.Value;

namespace Minoza.BusinessCore.PhasedArray
{
    public interface IPhasedArrayDualWedgeBuilder : IPhasedArrayWedgeBuilderBase
    {
        IObservableValue<bool> Damping { get; }
        IBoundedValue<double> RoofAngle { get; }
        IBoundedValue<double> SquintAngle { get; }
        IBoundedValue<double> TransducerSeparation { get; }

        void Initialize(IPhasedArrayDualWedge wedge);
        PhasedArrayDualWedge BuildResult();
    }
}
