/*
 * Describes a phased-array probe: its type, integrated-wedge flag, pulser and receiver
 * transducers, single and dual wedge, and orientation. Equals compares the enums and the flag
 * exactly. Each reference member goes through the null-safe static Equals, so a member left null
 * on both sides matches, while a null on only one side does not.
 */
using BusinessSetupHistory.V1_0R4.Setup.Enums;
using System;

namespace BusinessSetupHistory.V1_0R4.Setup.PhasedArray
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

            if (ReferenceEquals(this, other))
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

        /// <summary>
        /// Null or any other type gives false before the typed comparison runs.
        /// </summary>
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
