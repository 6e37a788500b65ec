/*
 * Describes a phased-array probe by type, integrated-wedge flag, pulser and receiver transducers,
 * a wedge, a dual wedge and an orientation, and compares two probes field by field.
 */
using System;
using BusinessSetupHistory.V1_0R2.Setup.Enums;

namespace BusinessSetupHistory.V1_0R2.Setup.PhasedArray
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
            if (other is null) return false;
            if (ReferenceEquals(this, other)) return true;

            // The two-argument Equals calls are the static object.Equals: two nulls are equal, one
            // null is not, and otherwise each part's own Equals(object) decides.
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
            return obj is PhasedArrayProbeSetup setup && Equals(setup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
