/*
 * Describes a phased-array probe: type, integrated-wedge flag, pulser and receiver transducers,
 * single and dual wedge setups, and an orientation. Equals compares the enums and flag exactly and
 * each nested setup through the static object.Equals, so a null on both sides counts as equal.
 */
using System;
using BusinessSetupHistory.V1_0R28.Setup.Enums;

namespace BusinessSetupHistory.V1_0R28.Setup.PhasedArray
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
            if (null == other)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // The cheap enum and flag checks come first, so a differing ProbeType returns false
            // before any transducer or element list is compared.
            return ProbeType == other.ProbeType && IsIntegratedWedge == other.IsIntegratedWedge && Equals(Pulser, other.Pulser) && Equals(Receiver, other.Receiver) && Equals(Wedge, other.Wedge) && Equals(DualWedge, other.DualWedge) && Orientation == other.Orientation;
        }

		public override bool Equals(object obj)
		{
			var other = obj as PhasedArrayProbeSetup;

			// Null or an object of another type returns false.
			return other != null && Equals(other);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
    }
}
