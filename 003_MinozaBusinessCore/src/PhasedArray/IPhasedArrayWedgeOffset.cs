/*
 * Wedge offset held as three doubles (primary, secondary, tertiary) that can be compared for
 * equality with other IPhasedArrayWedgeOffset instances.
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
