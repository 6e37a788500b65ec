/*
 * Describes a connector by identifier, two probes, pulser voltage and two indices, and gives it
 * value equality. The voltage must match within the fixed 1e-14 tolerance, the probes are compared
 * with static Equals so nulls are allowed, and everything else must match exactly.
 */
using System;

using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R18.Setup.Conventional
{
	public class ConventionalConnectorSetup : IEquatable<ConventionalConnectorSetup>
	{
		public uint Identifier;
		public ConventionalProbeSetup ProbePulser;
		public ConventionalProbeSetup ProbeReceiver;

		public double PulserVoltage;

		public uint PulserIndex;
		public uint ReceiverIndex;

		public bool Equals(ConventionalConnectorSetup other)
		{
			if(other is null)
			{
				return false;
			}

			if(ReferenceEquals(this, other))
			{
				return true;
			}

			return Comparison.AreApproximatelyEqual(PulserVoltage, other.PulserVoltage, 1e-14) && Identifier == other.Identifier &&
			       Equals(ProbePulser, other.ProbePulser) &&
			       Equals(ProbeReceiver, other.ProbeReceiver) &&
			       PulserIndex == other.PulserIndex &&
			       ReceiverIndex == other.ReceiverIndex;
		}

		public override bool Equals(object other)
		{
			return other is ConventionalConnectorSetup setup && Equals(setup);
		}

		public override int GetHashCode()
		{
			// Only the two exactly compared indices feed the hash. The voltage is left out because
			// approximately equal voltages could otherwise hash differently.
			unchecked { return (PulserIndex.GetHashCode() * 397) ^ ReceiverIndex.GetHashCode(); }
		}
	}
}
