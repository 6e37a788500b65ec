/*
 * Groups the parts of a phased array probe: its type, integrated wedge flag, pulser and receiver
 * transducers, single or dual wedge, and orientation. Two probes are equal when the type, flag and
 * orientation match exactly and each nested setup is equal or null on both sides. The static
 * Equals treats two nulls as equal and otherwise calls the nested type's Equals.
 */
using System;
using BusinessSetupHistory.V1_0R41.Setup.Enums;


namespace BusinessSetupHistory.V1_0R41.Setup.PhasedArray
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

            if (this == other)
            {
                return true;
            }

            return ProbeType == other.ProbeType
                   && IsIntegratedWedge == other.IsIntegratedWedge
                   && Equals(Pulser, other.Pulser)
                   && Equals(Receiver, other.Receiver)
                   && Equals(Wedge, other.Wedge)
                   && Equals(DualWedge, other.DualWedge)
                   && Orientation == other.Orientation;
        }

        public override bool Equals(object obj)
        {
            var other = obj as PhasedArrayProbeSetup;
            return other != null && Equals(other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
