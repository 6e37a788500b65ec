/*
 * Describes a phased-array probe: its type, an integrated-wedge flag, pulser and receiver
 * transducers, a single wedge, a dual wedge and an orientation. Two probes are equal when all of
 * these match. Nested setups are compared through static Equals, so a null on both sides counts as
 * a match.
 */
using BusinessSetupHistory.V1_0R1.Setup.Enums;
using System;

namespace BusinessSetupHistory.V1_0R1.Setup.PhasedArray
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

            // The enum and bool fields are checked exactly first. Then each nested setup goes
            // through object.Equals, which reaches its type's override. DualWedge is compared even
            // when Wedge is set, so both must agree.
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
            PhasedArrayProbeSetup other = obj as PhasedArrayProbeSetup;
            return other != null && Equals(other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
