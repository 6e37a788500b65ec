/*
 * Describes a probe by type, integrated wedge flag, pulser and receiver transducers, single and
 * dual wedges, and orientation, with value equality over all seven members.
 */
using System;
using BusinessSetupHistory.V1_0R19.Setup.Enums;

namespace BusinessSetupHistory.V1_0R19.Setup.PhasedArray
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
            if( other == null ) return false;
            if( ReferenceEquals(this, other) ) return true;
            return this.ProbeType == other.ProbeType
                && this.IsIntegratedWedge == other.IsIntegratedWedge
                && Equals(this.Pulser, other.Pulser)
                && Equals(this.Receiver, other.Receiver)
                && Equals(this.Wedge, other.Wedge)
                && Equals(this.DualWedge, other.DualWedge)
                && this.Orientation == other.Orientation;
        }

        public override bool Equals(object obj)
        {
            var element = obj as PhasedArrayProbeSetup;
            return element != null && Equals(element);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
