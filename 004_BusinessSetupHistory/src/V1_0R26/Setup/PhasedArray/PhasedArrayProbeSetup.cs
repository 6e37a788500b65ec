/*
 * Describes a phased-array probe as its type, an integrated-wedge flag, pulser and receiver
 * transducers, a single or dual wedge, and an orientation, and compares probes by value. The enums
 * and the flag must match exactly. Each nested part goes through the static object.Equals, so a
 * null part matches only a null part, and two present parts defer to their own typed Equals.
 */
using System;

using BusinessSetupHistory.V1_0R26.Setup.Enums;

namespace BusinessSetupHistory.V1_0R26.Setup.PhasedArray
{
    public class PhasedArrayProbeSetup : IEquatable<PhasedArrayProbeSetup>
    {
        #region Public properties
        public PhasedArrayProbeType ProbeType;
        public bool IsIntegratedWedge;
        public PhasedArrayTransducerSetup Pulser;
        public PhasedArrayTransducerSetup Receiver;
        public PhasedArrayWedgeSetup Wedge;
        public PhasedArrayDualWedgeSetup DualWedge;
        public ProbeOrientation Orientation;

        #endregion

        #region Equality members
        public bool Equals(PhasedArrayProbeSetup other)
        {
            if (other is null)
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

        public override bool Equals(object obj)
        {
            // A null argument or an object of another type becomes null under as, which yields
            // false.
            PhasedArrayProbeSetup setup = obj as PhasedArrayProbeSetup;
            return (!ReferenceEquals(setup, null) && this.Equals(setup));
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        #endregion
    }
}
