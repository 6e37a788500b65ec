/*
 * Read-only geometry of one element axis: casing, element length, gap and pitch, element count,
 * reference point and wiring direction. It is comparable through IEquatable.
 */
using Minoza.Model.Probe;
using System;

namespace Minoza.BusinessCore.PhasedArray
{
    public interface IPhasedArrayAxisLayout : IEquatable<IPhasedArrayAxisLayout>
    {
        PhasedArrayAxisLayoutType Type { get; }
        double CasingLength { get; }
        double ElementGap { get; }
        double ElementLength { get; }
        int ElementQuantity { get; }
        double ElementPitch { get; }
        double ReferencePoint { get; }
        WiringDirection WiringDirection { get; }
    }
}
