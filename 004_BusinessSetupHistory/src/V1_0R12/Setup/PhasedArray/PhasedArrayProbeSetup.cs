/*
 * Describes a phased-array probe: its type and orientation, whether the wedge is integrated, the
 * pulser and receiver transducers, and a wedge and a dual wedge. Equality compares ProbeType and
 * Orientation with ==, and each nested setup through static object.Equals, where two nulls match
 * and a one-sided null does not.
 */
using System;
using BusinessSetupHistory.V1_0R12.Setup.Enums;
using SetupHistoryConverter;

namespace BusinessSetupHistory.V1_0R12.Setup.PhasedArray
{
    [Setup("BusinessSetupHistory", "CND.PA.PROBE", "PhasedArray")]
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

            // Wedge and DualWedge are both always compared, so one left unset must be null on both
            // sides for two probes to be equal.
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
            var otherSetup = obj as PhasedArrayProbeSetup;
            return otherSetup != null && Equals(otherSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
