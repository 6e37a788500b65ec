/*
 * Adds damping, roof and squint angles and transducer separation to the common wedge builder. It
 * initializes from a dual wedge and builds a PhasedArrayDualWedge.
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
