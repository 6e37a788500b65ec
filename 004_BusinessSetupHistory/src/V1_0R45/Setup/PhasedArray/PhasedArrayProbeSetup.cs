/*
 * Describes a phased-array probe: its type, an integrated-wedge flag, pulser and receiver
 * transducers, a single or dual wedge, and an orientation. Equality compares the enums and the
 * flag directly and the four nested setups by value.
 */
using BusinessSetupHistory.V1_0R45.Setup.Enums;

namespace BusinessSetupHistory.V1_0R45.Setup.PhasedArray
{
    public class PhasedArrayProbeSetup : System.IEquatable<PhasedArrayProbeSetup>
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
            // Pulser, Receiver, Wedge and DualWedge use static object.Equals, so a slot that is
            // null on both sides matches and one that is null on only one side fails.
            return this.ProbeType == other.ProbeType
                   && this.IsIntegratedWedge == other.IsIntegratedWedge
                   && Equals(this.Pulser, other.Pulser)
                   && Equals(this.Receiver, other.Receiver)
                   && Equals(this.Wedge, other.Wedge)
                   && Equals(this.DualWedge, other.DualWedge)
                   && this.Orientation == other.Orientation;
        }

        public override bool Equals(object obj)
        {
            return obj is PhasedArrayProbeSetup setup && Equals(setup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
