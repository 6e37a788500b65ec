/*
 * Builder for contact probes that combines a transducer builder with a wedge builder and can start
 * from a bare transducer.
 */
namespace Minoza.BusinessCore.PhasedArray
{
    public interface IPhasedArrayContactProbeBuilder : IPhasedArrayBaseProbeBuilder
    {
        IPhasedArrayTransducerBuilder TransducerBuilder { get; }
        IPhasedArrayWedgeBuilder WedgeBuilder { get; }
        void Initialize(IPhasedArrayTransducer transducer);
    }
}
