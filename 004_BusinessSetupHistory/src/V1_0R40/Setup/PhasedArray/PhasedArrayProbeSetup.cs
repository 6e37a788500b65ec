/*
 * Describes a phased-array probe by its type, an integrated-wedge flag, pulser and receiver
 * transducers, a single wedge, a dual wedge and an orientation. Equals compares the enum and flag
 * fields directly and goes into the transducer and wedge setups.
 */
using System;
using BusinessSetupHistory.V1_0R40.Setup.Enums;

namespace BusinessSetupHistory.V1_0R40.Setup.PhasedArray
{
    public class PhasedArrayProbeSetup: IEquatable<PhasedArrayProbeSetup>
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

            // The nested setups go through the static object.Equals, so each may be null: two
            // nulls match, one null does not, and two non-null values use their own Equals(object)
            // overrides.
            return ProbeType == other.ProbeType
                   && IsIntegratedWedge == other.IsIntegratedWedge
                   && Equals(Pulser, other.Pulser)
                   && Equals(Receiver, other.Receiver)
                   && Equals(Wedge, other.Wedge)
                   && Equals(DualWedge, other.DualWedge)
                   && Orientation == other.Orientation;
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
