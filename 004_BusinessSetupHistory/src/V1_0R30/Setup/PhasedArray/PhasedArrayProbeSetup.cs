/*
 * Groups a phased-array probe's type, integrated-wedge flag, pulser and receiver transducers,
 * single and dual wedges and orientation. Two probes compare by handing each part to its own
 * type's equality.
 */
using System;
using BusinessSetupHistory.V1_0R30.Setup.Enums;

namespace BusinessSetupHistory.V1_0R30.Setup.PhasedArray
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

            // Nested parts go through static object.Equals, so a null part matches only a null
            // part, and otherwise the transducer or wedge type's own Equals decides. Wedge and
            // DualWedge are both compared even when only one is set.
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
            var otherPhasedArrayProbeSetup = obj as PhasedArrayProbeSetup;
            return otherPhasedArrayProbeSetup != null && Equals(otherPhasedArrayProbeSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

    }
}
