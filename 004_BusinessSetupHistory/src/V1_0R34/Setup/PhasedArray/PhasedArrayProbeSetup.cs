/*
 * Groups a probe's type, integrated-wedge flag, orientation, pulser and receiver transducers, and
 * its wedge and dual wedge. Two probes are compared by value through each part's own Equals.
 */
using BusinessSetupHistory.V1_0R34.Setup.Enums;

namespace BusinessSetupHistory.V1_0R34.Setup.PhasedArray
{
	public class PhasedArrayProbeSetup : System.IEquatable<PhasedArrayProbeSetup>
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

			// Nested parts go through static object.Equals, so a probe with no DualWedge equals
			// another only if that one has none either.
			return this.ProbeType.Equals(other.ProbeType) &&
				   this.IsIntegratedWedge.Equals(other.IsIntegratedWedge) &&
				   Equals(this.Pulser, other.Pulser) &&
				   Equals(this.Receiver, other.Receiver) &&
				   Equals(this.Wedge, other.Wedge) &&
				   Equals(this.DualWedge, other.DualWedge) &&
				   this.Orientation.Equals(other.Orientation);
		}


		public override bool Equals(object obj)
		{
			return this.Equals(obj as PhasedArrayProbeSetup);
		}


		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
	}
}
