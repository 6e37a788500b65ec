/*
 * Builder that holds each offset axis as a bounded value. Initialize takes any
 * IPhasedArrayWedgeOffset, and BuildResult returns the concrete PhasedArrayWedgeOffset.
 */
using BaseUtil.Net.Value;

namespace Minoza.BusinessCore.PhasedArray
{
    public interface IPhasedArrayWedgeOffsetBuilder
    {
        IBoundedValue<double> Primary { get; }

        IBoundedValue<double> Secondary { get; }

        IBoundedValue<double> Tertiary { get; }

        void Reset();

        void Initialize(IPhasedArrayWedgeOffset offset);
        PhasedArrayWedgeOffset BuildResult();
    }
}
