/*
 * Describes a phased array probe and compares it as a whole: its type, an integrated-wedge flag,
 * pulser and receiver transducers, a single wedge, a dual wedge and an orientation.
 */
using System;
using BusinessSetupHistory.V1_0R18.Setup.Enums;
using SetupHistoryConverter;
using BusinessSetupHistory.V1_0R17.Setup;

namespace BusinessSetupHistory.V1_0R18.Setup.PhasedArray
{
	[Serializable]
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

			// Each nested setup goes through the static object.Equals, so a member left null
			// matches only a null on the other side. A probe with only Wedge set and one with only
			// DualWedge set are unequal.
			return ProbeType == other.ProbeType &&
				IsIntegratedWedge == other.IsIntegratedWedge &&
				Equals(Pulser, other.Pulser) &&
				Equals(Receiver, other.Receiver) &&
                Equals(Wedge, other.Wedge) &&
                Equals(DualWedge, other.DualWedge) &&
                Orientation == other.Orientation;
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
