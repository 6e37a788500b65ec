/*
 * Describes a phased array probe by its type, whether its wedge is integrated, its pulser and
 * receiver transducers, a wedge, a dual wedge and an orientation. Equals compares the two enums
 * and the flag directly and each nested setup by its own Equals, so two nulls in the same slot
 * count as equal and a single null does not.
 */
using BusinessSetupHistory.V1_0R14.Setup.Enums;
using System;

namespace BusinessSetupHistory.V1_0R14.Setup.PhasedArray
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
            if (other == null)
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return ProbeType == other.ProbeType &&
                IsIntegratedWedge == other.IsIntegratedWedge &&
                Equals(Pulser, other.Pulser) &&
                Equals(Receiver, other.Receiver) &&
                Equals(Wedge, other.Wedge) &&
                Equals(DualWedge, other.DualWedge) &&
                Orientation == other.Orientation;
        }

        public override bool Equals(object obj) => obj is PhasedArrayProbeSetup otherSetup && Equals(otherSetup);
        public override int GetHashCode() => base.GetHashCode();
    }
}
