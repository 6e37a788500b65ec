/*
 * Describes a phased-array probe by its type, integrated-wedge flag, pulser and receiver
 * transducers, a single and a dual wedge, and an orientation, with value equality over all seven
 * fields.
 */
using System;

using BusinessSetupHistory.V1_0R17.Setup.Enums;

namespace BusinessSetupHistory.V1_0R17.Setup.PhasedArray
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
			if(other is null)
			{
				return false;
			}

			if(ReferenceEquals(this, other))
			{
				return true;
			}

			// The enums and the flag compare exactly. The four nested setups go through the static
			// object.Equals, so a null on both sides matches and a null on one side does not.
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
			return obj is PhasedArrayProbeSetup setup && Equals(setup);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
	}
}
