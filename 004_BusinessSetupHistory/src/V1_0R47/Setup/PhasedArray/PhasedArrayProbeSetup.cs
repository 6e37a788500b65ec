/*
 * Groups what makes up a phased array probe: its type, whether the wedge is integrated, the pulser
 * and receiver transducers, a single and a dual wedge, and the orientation. Two probes are equal
 * only when all of these match.
 */
using System;
using BusinessSetupHistory.V1_0R47.Setup.Enums;

namespace BusinessSetupHistory.V1_0R47.Setup.PhasedArray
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

        #region Equatable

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

            // Wedge and DualWedge are both compared, so two probes match only if their Wedge and
            // their DualWedge both match, with two nulls counting as a match. Each nested setup
            // defers to its own Equals through the null-safe static call.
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
            var other = obj as PhasedArrayProbeSetup;
            return other != null && Equals(other);
        }

        //When overriding Equals(), have to override GetHashCode()
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #endregion
    }
}
