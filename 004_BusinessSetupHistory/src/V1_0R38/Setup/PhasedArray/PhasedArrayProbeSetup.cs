/*
 * Holds a phased-array probe: its type, an integrated-wedge flag, a pulser and a receiver
 * transducer, a single wedge, a dual wedge and an orientation. Equality compares the enums and the
 * flag exactly and each nested part through static Object.Equals. There two nulls are equal, one
 * null is not, and otherwise the part's own Equals decides.
 */
using System;
using BusinessSetupHistory.V1_0R38.Setup.Enums;

namespace BusinessSetupHistory.V1_0R38.Setup.PhasedArray
{
    public class PhasedArrayProbeSetup : IEquatable<PhasedArrayProbeSetup>
    {
        public PhasedArrayProbeType ProbeType;
        public Boolean IsIntegratedWedge;
        public PhasedArrayTransducerSetup Pulser;
        public PhasedArrayTransducerSetup Receiver;
        public PhasedArrayWedgeSetup Wedge;
        public PhasedArrayDualWedgeSetup DualWedge;
        public ProbeOrientation Orientation;

        public Boolean Equals(PhasedArrayProbeSetup other)
        {
            if (other == null)
                return false;
            if (ReferenceEquals(this, other))
                return true;

            return ProbeType == other.ProbeType &&
                    IsIntegratedWedge == other.IsIntegratedWedge &&
                    Equals(Pulser, other.Pulser) &&
                    Equals(Receiver, other.Receiver) &&
                    Equals(Wedge, other.Wedge) &&
                    Equals(DualWedge, other.DualWedge) &&
                    Orientation == other.Orientation;
        }

        public override Boolean Equals(Object obj)
        {
            var other = obj as PhasedArrayProbeSetup;
            return other != null && Equals(other);
        }

        public override Int32 GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
