/*
 * Describes a probe: its type, an integrated-wedge flag, pulser and receiver transducers, single
 * and dual wedge, and orientation. Equality covers all of these fields.
 */
using System;
using BusinessSetupHistory.V1_0R33.Setup.Enums;

namespace BusinessSetupHistory.V1_0R33.Setup.PhasedArray {
  public class PhasedArrayProbeSetup : IEquatable<PhasedArrayProbeSetup> {
    public PhasedArrayProbeType ProbeType;
    public bool IsIntegratedWedge;

    public PhasedArrayTransducerSetup Pulser;
    public PhasedArrayTransducerSetup Receiver;

    public PhasedArrayWedgeSetup Wedge;
    public PhasedArrayDualWedgeSetup DualWedge;

    public ProbeOrientation Orientation;

    public bool Equals(PhasedArrayProbeSetup other) {
      if (other == null) {
        return false;
      }

      if (ReferenceEquals(this, other)) {
        return true;
      }

      // The enums are compared with ==. Each nested setup is compared through object.Equals, so a
      // null there matches only null. Both Wedge and DualWedge take part even if only one of them
      // is set.
      return ProbeType == other.ProbeType &&
             IsIntegratedWedge == other.IsIntegratedWedge &&
             Equals(Pulser, other.Pulser) &&
             Equals(Receiver, other.Receiver) &&
             Equals(Wedge, other.Wedge) &&
             Equals(DualWedge, other.DualWedge) &&
             Orientation == other.Orientation;
    }

    public override bool Equals(object obj) {
      var otherProbeSetup = obj as PhasedArrayProbeSetup;
      return otherProbeSetup != null && Equals(otherProbeSetup);
    }

    public override int GetHashCode() {
      return base.GetHashCode();
    }
  }
}
