/*
 * Describes a phased-array probe: the probe type, an integrated-wedge flag, pulser and receiver
 * transducers, a single wedge, a dual wedge and an orientation. Equals compares the enums and the
 * flag directly and the nested setups by their own Equals; hashing is left to the base object.
 */
using System;
using BusinessSetupHistory.V1_0R24.Setup.Enums;

namespace BusinessSetupHistory.V1_0R24.Setup.PhasedArray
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

            // The nested comparisons go through the static object.Equals. An unset Wedge or
            // DualWedge on both sides matches, while one set and one null makes the probes
            // unequal.
            return
                ProbeType == other.ProbeType &&
                IsIntegratedWedge == other.IsIntegratedWedge &&
                Equals(Pulser, other.Pulser) &&
                Equals(Receiver, other.Receiver) &&
                Equals(Wedge, other.Wedge) &&
                Equals(DualWedge, other.DualWedge) &&
                Orientation == other.Orientation;
        }

        public override bool Equals(object obj)
        {
            var asPhasedArrayProbeSetup = obj as PhasedArrayProbeSetup;
            return asPhasedArrayProbeSetup != null && Equals(asPhasedArrayProbeSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
