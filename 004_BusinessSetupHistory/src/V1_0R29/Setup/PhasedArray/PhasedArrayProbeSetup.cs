/*
 * Groups a phased-array probe's type, integrated-wedge flag and orientation with its pulser and
 * receiver transducers and its single and dual wedges, and compares two probes by value. The four
 * nested members go through static object.Equals. It matches two nulls, rejects one null, and
 * otherwise calls each type's own Equals override. As a result, a probe with only a wedge and one
 * with only a dual wedge are unequal.
 */
using System;
using BusinessSetupHistory.V1_0R29.Setup.Enums;

namespace BusinessSetupHistory.V1_0R29.Setup.PhasedArray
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
            var otherCompare = obj as PhasedArrayProbeSetup;
            return otherCompare != null && Equals(otherCompare);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
