/*
 * Describes an assembled phased-array probe: pulser and receiver transducers, a wedge or dual
 * wedge, orientation, type, configuration type and element-layout flags. UpdateGeometry takes a
 * specimen and a probe positioning. Probes compare for equality with other probes.
 */
using System;
using Minoza.BusinessCore.Mechanical;
using Minoza.BusinessCore.Specimen;
using Minoza.Model.Probe;

namespace Minoza.BusinessCore.PhasedArray
{
    public interface IPhasedArrayProbe : IEquatable<IPhasedArrayProbe>
    {
        ProbeType ProbeType { get; }

        bool IsIntegratedWedge { get; }

        TransducerOrientation Orientation { get; }

        IPhasedArrayTransducer Pulser { get; }

        IPhasedArrayTransducer Receiver { get; }

        IPhasedArrayWedge Wedge { get; }

        IPhasedArrayDualWedge DualWedge { get; }

        ITransformableSolid Shape { get; }

        ProbeConfigurationType ProbeConfigurationType { get; }

        bool AreElementsNonContiguous { get; }

        bool AreElementsAlongSecondaryAxis { get; }

		bool IsProbeDlcOdd { get; }

		bool IsProbeDmaSm { get; }

		bool IsProbeDma { get; }

		void UpdateGeometry(ISpecimen specimen, IProbePositioning probePositioning);
    }
}
