/*
 * Describes a phased-array probe: its type, whether the wedge is integrated, its pulser and
 * receiver transducers, a single or dual wedge, and its orientation. Equality requires every part
 * to match, with nested setups compared through their own Equals.
 */
using System;
using BusinessSetupHistory.V1_0R49.Setup.Enums;

namespace BusinessSetupHistory.V1_0R49.Setup.PhasedArray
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

        #region Equality Members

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

            // Each nested setup goes through static object.Equals, so a Receiver, Wedge or
            // DualWedge left null on both probes still matches. The enums compare with ==.
            return ProbeType == other.ProbeType && IsIntegratedWedge == other.IsIntegratedWedge && Equals(Pulser, other.Pulser) &&
                Equals(Receiver, other.Receiver) && Equals(Wedge, other.Wedge) && Equals(DualWedge, other.DualWedge) && Orientation == other.Orientation;
        }

        public override bool Equals(object obj)
        {
            PhasedArrayProbeSetup otherPhasedArrayProbeSetup = obj as PhasedArrayProbeSetup;
            return otherPhasedArrayProbeSetup != null && Equals(otherPhasedArrayProbeSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #endregion
    }
}
