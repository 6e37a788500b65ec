/*
 * Builds a dual probe from pulser and receiver transducer builders and a dual wedge builder. It
 * can start from a whole probe or from its three parts.
 */
namespace Minoza.BusinessCore.PhasedArray
{
    public interface IPhasedArrayDualProbeBuilder
    {
        IPhasedArrayTransducerBuilder PulserBuilder { get; }

        IPhasedArrayTransducerBuilder ReceiverBuilder { get; }

        IPhasedArrayDualWedgeBuilder DualWedgeBuilder { get; }

        void Reset();

        void Initialize(IPhasedArrayProbe probe);

        void Initialize(IPhasedArrayTransducer pulser, IPhasedArrayTransducer receiver, IPhasedArrayDualWedge wedge);

        PhasedArrayProbe BuildResult();
    }
}
