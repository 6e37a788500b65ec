/*
 * Bounded, editable primary, secondary and tertiary offsets. Initialize loads them, and
 * BuildResult turns them into a PhasedArrayWedgeOffset.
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
