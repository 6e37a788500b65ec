/*
 * Describes a probe by type, integrated-wedge flag, pulser and receiver transducers, wedge, dual
 * wedge and orientation. Probes are compared with the enums and the flag exact and each nested
 * setup through object.Equals. That call treats two nulls as equal and otherwise calls the nested
 * type's own Equals.
 */
using BusinessSetupHistory.V1_0R35.Setup.Enums;
using System;

namespace BusinessSetupHistory.V1_0R35.Setup.PhasedArray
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
            if (ReferenceEquals(null, other))
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Wedge and DualWedge are always both compared. Two probes that match everywhere else
            // still differ if one has a DualWedge and the other has null.
            return
                ProbeType == other.ProbeType
                && IsIntegratedWedge == other.IsIntegratedWedge
                && Equals(Pulser, other.Pulser)
                && Equals(Receiver, other.Receiver)
                && Equals(Wedge, other.Wedge)
                && Equals(DualWedge, other.DualWedge)
                && Orientation == other.Orientation;
        }

        public override bool Equals(object obj)
        {
            return obj is PhasedArrayProbeSetup setup && Equals(setup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
