/*
 * Ties a connector identifier to the probe and adapter attached to it, along with pulser safety,
 * pulser voltage and an element offset. Two connectors are compared by value, descending into the
 * probe and adapter comparisons.
 */
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R34.Setup.PhasedArray
{
	public class PhasedArrayConnectorSetup : System.IEquatable<PhasedArrayConnectorSetup>
	{
		public uint Identifier;

		public PhasedArrayProbeSetup Probe;

		public PhasedArrayAdapterSetup Adapter;

		public bool PulseSafety;

		public double PulserVoltage;

		public uint ElementOffset;

		/// <summary>
		/// The scalar fields are checked before Probe and Adapter, so the nested comparisons run
		/// only once those match.
		/// </summary>
		public bool Equals(PhasedArrayConnectorSetup other)
		{
			if (other == null)
			{
				return false;
			}

			if (ReferenceEquals(this, other))
			{
				return true;
			}

			// Probe and Adapter go through object.Equals, which accepts null on either side.
			return this.Identifier == other.Identifier &&
				   this.PulseSafety == other.PulseSafety &&
				   Comparison.AreApproximatelyEqual(this.PulserVoltage, other.PulserVoltage, 1e-14) &&
				   this.ElementOffset == other.ElementOffset &&
				   Equals(this.Probe, other.Probe) &&
				   Equals(this.Adapter, other.Adapter);
		}


		public override bool Equals(object other)
		{
			return this.Equals(other as PhasedArrayConnectorSetup);
		}


		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
	}
}
