/*
 * Describes one conventional connector: its identifier, pulser voltage, pulser and receiver
 * indices and the probe setups on each side. Its value equality recurses into
 * ConventionalProbeSetup.Equals.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R36.Setup.Conventional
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
			if (other == null)
				return false;

			if (this == other)
				return true;

			// The probe setups may be null on either side.
			return (Identifier == other.Identifier &&
			        Comparison.AreApproximatelyEqual(PulserVoltage, other.PulserVoltage, 1e-14) &&
			        Equals(ProbePulser, other.ProbePulser) &&
			        Equals(ProbeReceiver, other.ProbeReceiver) &&
			        PulserIndex == other.PulserIndex &&
			        ReceiverIndex == other.ReceiverIndex
			        );
		}

		public override bool Equals(object other)
		{
			return other is ConventionalConnectorSetup && Equals((ConventionalConnectorSetup)other);
		}

		public override int GetHashCode()
		{
			// Only the two indices feed the hash, because Equals compares them exactly, so
			// connectors it deems equal hash alike. For PulserIndex 2 and ReceiverIndex 3 the hash
			// is (2 * 397) ^ 3 = 794 ^ 3 = 793.
			unchecked { return (PulserIndex.GetHashCode() * 397) ^ ReceiverIndex.GetHashCode(); }
		}
	}
}
