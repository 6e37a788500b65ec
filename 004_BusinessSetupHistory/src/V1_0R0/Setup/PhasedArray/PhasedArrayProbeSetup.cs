/*
 * Describes a probe by its type, its integrated wedge flag, its pulser and receiver transducers,
 * its wedge or dual wedge, and its orientation. Equality compares the enums and the flag exactly
 * and the nested parts by value.
 */
using System;
using BusinessSetupHistory.V1_0R0.Setup.Enums;

namespace BusinessSetupHistory.V1_0R0.Setup.PhasedArray
{
    public class PhasedArrayProbeSetup : IEquatable<PhasedArrayProbeSetup>
    {
        public PhasedArrayProbeType ProbeType;

        public bool IsIntegratedWedge;

        public PhasedArrayTransducerSetup Pulser;

        public PhasedArrayTransducerSetup Receiver;

        public PhasedArrayWedgeSetup Wedge;

        public PhasedArrayDualWedgeSetup DualWedge;

        public ProbeOrientation Orientation;

        public bool Equals(PhasedArrayProbeSetup other)
        {
            if (other is null) { return false; }
            if (ReferenceEquals(this, other)) { return true; }
            // Pulser, Receiver, Wedge and DualWedge go through the static object.Equals, so each
            // part may be null on both sides and still match. A probe that has only a Wedge and
            // one that has only a DualWedge therefore differ.
            return ProbeType == other.ProbeType &&
                IsIntegratedWedge == other.IsIntegratedWedge &&
                Equals(Pulser, other.Pulser) &&
                Equals(Receiver, other.Receiver) &&
                Equals(Wedge, other.Wedge) &&
                Equals(DualWedge, other.DualWedge) &&
                Orientation == other.Orientation;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as PhasedArrayProbeSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
