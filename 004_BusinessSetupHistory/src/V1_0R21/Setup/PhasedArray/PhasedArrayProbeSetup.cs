/*
 * Describes a phased-array probe by its type, integrated-wedge flag, pulser and receiver
 * transducers, single or dual wedge, and orientation, and compares two probes by value.
 */
using System;
using BusinessSetupHistory.V1_0R21.Setup.Enums;

namespace BusinessSetupHistory.V1_0R21.Setup.PhasedArray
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

        #region IEquatable<PhasedArrayProbeSetup> implementation
        public bool Equals(PhasedArrayProbeSetup other)
        {
            if (other == null) 
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // Enum and bool fields are compared before the nested setups. Each nested setup goes
            // through static object.Equals: two nulls match, a null against a set value does not,
            // and set values defer to their own Equals, such as the transducer's tolerance-based
            // checks.
            return ProbeType == other.ProbeType &&
                    IsIntegratedWedge == other.IsIntegratedWedge &&
                    Equals(Pulser, other.Pulser) &&
                    Equals(Receiver, other.Receiver) &&
                    Equals(Wedge, other.Wedge) &&
                    Equals(DualWedge, other.DualWedge) &&
                    this.Orientation == other.Orientation;
        }
        #endregion

        #region Overrides of object
        public override bool Equals(object obj)
        {
            var otherAsPhasedArrayProbeSetup = obj as PhasedArrayProbeSetup;
            return otherAsPhasedArrayProbeSetup != null && this.Equals(otherAsPhasedArrayProbeSetup);
        }
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        #endregion
    }
}
