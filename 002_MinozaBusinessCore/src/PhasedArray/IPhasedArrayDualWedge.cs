/*
 * A dual wedge adds damping, roof and squint angles, transducer separation and a settable
 * configuration type.
 */
using Minoza.Model.Probe;
using System;

namespace Minoza.BusinessCore.PhasedArray
{
    public interface IPhasedArrayDualWedge : IPhasedArrayWedge, IEquatable<IPhasedArrayDualWedge>
    {
        bool Damping { get; }
        double RoofAngle { get; }
        double SquintAngle { get; }
        double TransducerSeparation { get; }
        ProbeConfigurationType ConfigurationType { get; set; }
    }
}
