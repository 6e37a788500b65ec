/*
 * A connector's identifier, pulser and receiver probes, voltage and channel indexes, with
 * field-by-field value equality.
 */
using BaseUtil.Net.Math;
using System;

namespace BusinessSetupHistory.V1_0R25.Setup.Conventional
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
			if (ReferenceEquals(other, null)) return false;
			if (ReferenceEquals(this, other)) return true;

			// Voltage compares approximately and the rest compare exactly. The probes go through
			// static Equals, so two nulls match; otherwise ConventionalProbeSetup compares
			// transducer, wedge, configuration and integrated flag.
			return (Identifier == other.Identifier
				&& Comparison.AreApproximatelyEqual(PulserVoltage, other.PulserVoltage)
				&& Equals(ProbePulser, other.ProbePulser)
				&& Equals(ProbeReceiver, other.ProbeReceiver)
				&& PulserIndex.Equals(other.PulserIndex)
				&& ReceiverIndex.Equals(other.ReceiverIndex));
		}

		public override bool Equals(object other)
		{
			return Equals(other as ConventionalConnectorSetup);
		}

		public override int GetHashCode()
		{
			// Only the indexes feed the hash, so PulserIndex 1 and ReceiverIndex 2 give 399.
			unchecked { return (PulserIndex.GetHashCode() * 397) ^ ReceiverIndex.GetHashCode(); }
		}
	}
}
