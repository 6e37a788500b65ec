/*
 * Groups a phased-array probe's type, orientation, pulser and receiver transducers and single or
 * dual wedge, and compares two probes by value.
 */
using System;
using BusinessSetupHistory.V1_0R16.Setup.Enums;

namespace BusinessSetupHistory.V1_0R16.Setup.PhasedArray {
    public class PhasedArrayProbeSetup : IEquatable<PhasedArrayProbeSetup> {
        public PhasedArrayProbeType ProbeType;
        public bool IsIntegratedWedge;
        public PhasedArrayTransducerSetup Pulser;
        public PhasedArrayTransducerSetup Receiver;
        public PhasedArrayWedgeSetup Wedge;
        public PhasedArrayDualWedgeSetup DualWedge;
        public ProbeOrientation Orientation;

        public bool Equals(PhasedArrayProbeSetup other) {
            if (other is null) {
                return false;
            }

            if (ReferenceEquals(this, other)) {
                return true;
            }

            // Wedge and DualWedge are both compared whatever IsIntegratedWedge holds. Each
            // reference member goes through the static object.Equals, so null on both sides
            // matches and null on one side fails.
            return ProbeType == other.ProbeType && IsIntegratedWedge == other.IsIntegratedWedge &&
                   Equals(Pulser, other.Pulser) &&
                   Equals(Receiver, other.Receiver) && Equals(Wedge, other.Wedge) &&
                   Equals(DualWedge, other.DualWedge) &&
                   Orientation == other.Orientation;
        }

        public override bool Equals(object obj) {
            return obj is PhasedArrayProbeSetup otherSetup && Equals(otherSetup);
        }

        public override int GetHashCode() {
            return base.GetHashCode();
        }
    }
}
