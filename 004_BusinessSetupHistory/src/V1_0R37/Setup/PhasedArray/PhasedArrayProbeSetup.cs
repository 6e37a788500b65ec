/*
 * Combines a phased array probe's type, orientation and integrated-wedge flag with its pulser and
 * receiver transducers and its single and dual wedge setups, and compares two probes field by
 * field.
 */
using BusinessSetupHistory.V1_0R37.Setup.Enums;
using System;

namespace BusinessSetupHistory.V1_0R37.Setup.PhasedArray
{
    /// The PA probe setup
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

            // The four part references go through static object.Equals, so two nulls match, one
            // null fails, and otherwise each part's own Equals decides.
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
            // Returns false for null or other types before reaching the typed overload.
            return other != null && Equals(other);
        }

        // [Optimization] Comphreensive over-ride GetHashCode not required
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
