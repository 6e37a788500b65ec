/*
 * Holds a phased-array probe: its type, integrated-wedge flag, pulser and receiver transducers,
 * single and dual wedge, and orientation, compared with nested equality on each part.
 */
using System;
using BusinessSetupHistory.V1_0R20.Setup.Enums;

namespace BusinessSetupHistory.V1_0R20.Setup.PhasedArray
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

            // Each nested part is compared through static object.Equals. So a probe with a Wedge
            // and no DualWedge equals another only if that one also has a matching Wedge and a
            // null DualWedge.
            return ProbeType == other.ProbeType && IsIntegratedWedge == other.IsIntegratedWedge && Equals(Pulser, other.Pulser) &&
                   Equals(Receiver, other.Receiver) && Equals(Wedge, other.Wedge) &&
                   Equals(DualWedge, other.DualWedge) && Orientation == other.Orientation;
        }

        public override bool Equals(object obj)
        {
            // The null and same-reference checks run here, before the type test.
            if (ReferenceEquals(null, obj))
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            return obj is PhasedArrayProbeSetup other && Equals(other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
