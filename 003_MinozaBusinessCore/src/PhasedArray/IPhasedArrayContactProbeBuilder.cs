/*
 * Extends the base probe builder with transducer and wedge sub-builders, plus an overload that
 * starts from a transducer alone.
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
