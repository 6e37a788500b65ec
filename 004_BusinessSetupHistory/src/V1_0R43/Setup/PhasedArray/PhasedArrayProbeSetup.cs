using System;

namespace BusinessSetupHistory.V1_0R43.Setup.PhasedArray
{
    /// <summary>
    /// A probe carries both a single-wedge and a dual-wedge field, and both take part in equality.
    /// </summary>
    public class PhasedArrayProbeSetup : IEquatable<PhasedArrayProbeSetup>
    {
        public Enums.PhasedArrayProbeType ProbeType;
        public bool IsIntegratedWedge;

        public PhasedArrayTransducerSetup Pulser;
        public PhasedArrayTransducerSetup Receiver;
        public PhasedArrayWedgeSetup Wedge;
        public PhasedArrayDualWedgeSetup DualWedge;
        public Enums.ProbeOrientation Orientation;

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

            // Pulser, Receiver, Wedge and DualWedge are compared through object.Equals, so any of
            // them may be null. Nulls on both sides match.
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
            var probeSetup = obj as PhasedArrayProbeSetup;
            return probeSetup != null && Equals(probeSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
