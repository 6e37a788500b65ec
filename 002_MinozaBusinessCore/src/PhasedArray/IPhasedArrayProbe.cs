/*
 * A complete phased-array probe: pulser and receiver transducers, a wedge, a type and an
 * orientation. Flags describe the element arrangement, the probe family and whether the wedge is a
 * contact wedge.
 */
using Minoza.Model.Probe;
using System;

namespace Minoza.BusinessCore.PhasedArray
{
    public interface IPhasedArrayProbe : IProbe, IEquatable<IPhasedArrayProbe>
    {
        IPhasedArrayTransducer Pulser { get; }
        IPhasedArrayWedge Wedge { get; }
        ProbeType ProbeType { get; }
        TransducerOrientation Orientation { get; }
        IPhasedArrayTransducer Receiver { get; }
        bool AreElementsNonContiguous { get; }
        bool AreElementsAlongSecondaryAxis { get; }

        bool IsProbeDlcOdd { get; }
        bool IsProbeDlc { get; }
        bool IsProbeDmaSm { get; }
        bool IsProbeDma { get; }
        bool IsSingleOrDualMatrixProbe { get; }
        bool IsContactWedge { get; }
    }
}
