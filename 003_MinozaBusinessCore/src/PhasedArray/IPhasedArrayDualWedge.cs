/*
 * Describes a dual wedge through its identity strings, wedge, roof and squint angles, dimensions,
 * transducer separation and velocity. It also holds an offset and a solid shape with side, top and
 * end contours. Only the configuration type, part type and part diameter are settable.
 */
using System;
using Minoza.Model.Probe;

namespace Minoza.BusinessCore.PhasedArray
{
    public interface IPhasedArrayDualWedge : IEquatable<IPhasedArrayDualWedge>
    {
        string Model { get; }

        string Serie { get; }

        string UserDefinedIdentifier { get; }

        bool Damping { get; }

        double Angle { get; }

        double RoofAngle { get; }

        double SquintAngle { get; }

        double Height { get; }

        double Length { get; }

        double Width { get; }

        double TransducerSeparation { get; }

        double Velocity { get; }

        ProbeConfigurationType ConfigurationType { get; set; }

        WedgePartType WedgePart { get; set; }

        double PartDiameter { get; set; }

        IPhasedArrayWedgeOffset Offset { get; }

        ITransformableSolid Shape { get; }

        ITransformableContour SideContour { get; }

        ITransformableContour TopContour { get; }

        ITransformableContour EndContour { get; }
    }
}
