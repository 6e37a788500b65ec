/*
 * Wedge offsets along the primary, secondary and tertiary directions, with equality comparison.
 */
using System;

namespace Minoza.BusinessCore.PhasedArray
{
    public interface IPhasedArrayWedgeOffset : IEquatable<IPhasedArrayWedgeOffset>
    {
        double Primary { get; }
        double Secondary { get; }
        double Tertiary { get; }
    }
}
