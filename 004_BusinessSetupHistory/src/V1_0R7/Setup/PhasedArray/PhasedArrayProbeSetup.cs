/*
 * Describes a phased-array probe: probe type, integrated-wedge flag, pulser and receiver
 * transducers, a wedge, a dual wedge and an orientation. Equals compares the enums and the flag
 * directly and passes the four nested setups to their own Equals methods.
 */
using System;

namespace BusinessSetupHistory.V1_0R7.Setup.PhasedArray
{
    public class PhasedArrayProbeSetup : IEquatable<PhasedArrayProbeSetup>
    {
        public BusinessSetupHistory.V1_0R7.Setup.Enums.PhasedArrayProbeType ProbeType;
        public bool IsIntegratedWedge;
        public PhasedArrayTransducerSetup Pulser;
        public PhasedArrayTransducerSetup Receiver;
        public PhasedArrayWedgeSetup Wedge;
        public PhasedArrayDualWedgeSetup DualWedge;
        public BusinessSetupHistory.V1_0R7.Setup.Enums.ProbeOrientation Orientation;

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

            // The nested setups go through the static object.Equals, so any of them may be null:
            // two nulls match, and one null against a value does not.
            return ProbeType == other.ProbeType && IsIntegratedWedge == other.IsIntegratedWedge && Equals(Pulser, other.Pulser) && Equals(Receiver, other.Receiver) && Equals(Wedge, other.Wedge) && Equals(DualWedge, other.DualWedge) && Orientation == other.Orientation;
        }

        /// <summary>
        /// A null or different-type argument fails the as cast and returns false.
        /// </summary>
        public override bool Equals(object obj)
        {
            PhasedArrayProbeSetup probe;
            probe = obj as PhasedArrayProbeSetup;
            return probe != null && Equals(probe);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

    }
}
