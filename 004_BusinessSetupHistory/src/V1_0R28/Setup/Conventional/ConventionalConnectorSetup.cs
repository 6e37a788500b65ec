/*
 * Describes one conventional connector: its identifier, pulser and receiver probes, pulser voltage
 * and two indices. Value equality recurses into the probe setups, and the hash is built only from
 * the two indices.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R28.Setup.Conventional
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
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Either probe may be null, and two nulls are equal.
            return Identifier == other.Identifier && Comparison.AreApproximatelyEqual(PulserVoltage, other.PulserVoltage) && Equals(ProbePulser, other.ProbePulser) && Equals(ProbeReceiver, other.ProbeReceiver) && PulserIndex == other.PulserIndex && ReceiverIndex == other.ReceiverIndex;
        }

		public override bool Equals(object other)
		{
			var otherObject = other as ConventionalConnectorSetup;

			return otherObject != null && Equals(otherObject);
		}

		public override int GetHashCode()
		{
			// Only the exactly compared indices feed the hash, so objects that Equals accepts
			// always hash alike; e.g. PulserIndex 1 and ReceiverIndex 2 give (1*397)^2 = 399.
			// unchecked lets large products wrap instead of throwing.
			unchecked { return (PulserIndex.GetHashCode() * 397) ^ ReceiverIndex.GetHashCode(); }
		}
	}
}
