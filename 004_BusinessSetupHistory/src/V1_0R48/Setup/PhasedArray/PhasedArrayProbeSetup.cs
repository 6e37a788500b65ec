/*
 * Describes a probe by its type, an integrated-wedge flag, pulser and receiver transducers, a
 * wedge, a dual wedge and an orientation. Two probes are compared through each part's own
 * equality.
 */
using System;
using BusinessSetupHistory.V1_0R48.Setup.Enums;

namespace BusinessSetupHistory.V1_0R48.Setup.PhasedArray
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

            // Every reference part goes through static object.Equals, so two nulls match and a
            // single null does not; Wedge and DualWedge are both compared whatever
            // IsIntegratedWedge or ProbeType hold.
            return ProbeType == other.ProbeType &&
                   IsIntegratedWedge == other.IsIntegratedWedge &&
                   Equals(Pulser, other.Pulser) &&
                   Equals(Receiver, other.Receiver) &&
                   Equals(Wedge, other.Wedge) &&
                   Equals(DualWedge, other.DualWedge) &&
                   Orientation == other.Orientation;
        }

        public override bool Equals(Object obj)
        {
            var other = obj as PhasedArrayProbeSetup;
            return other != null && Equals(other);
        }
        
        // this method is here to avoid a compiler warning even though we don't use that GetHashCode anywhere
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
