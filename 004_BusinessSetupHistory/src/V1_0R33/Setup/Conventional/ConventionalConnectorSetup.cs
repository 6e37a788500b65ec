/*
 * Describes one conventional connector: an identifier, a pulser probe and a receiver probe with
 * their indices, and the pulser voltage. Equality compares the voltage approximately and the two
 * probes through their own Equals.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R33.Setup.Conventional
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

            // With two arguments, Equals here is the static object.Equals. Both probes may
            // therefore be null and still match, while a null on only one side fails.
            return Identifier == other.Identifier &&
                   Comparison.AreApproximatelyEqual(PulserVoltage, other.PulserVoltage) &&
                   Equals(ProbePulser, other.ProbePulser) &&
                   Equals(ProbeReceiver, other.ProbeReceiver) &&
                   PulserIndex == other.PulserIndex &&
                   ReceiverIndex == other.ReceiverIndex;
        }

        public override bool Equals(Object other)
        {
            var otherConventionalConnectorSetup = other as ConventionalConnectorSetup;
            return otherConventionalConnectorSetup != null && Equals(otherConventionalConnectorSetup);
        }

        public override int GetHashCode()
        {
            // Only the two indices are hashed, and Equals also requires both to match, so equal
            // connectors share a hash. For example, PulserIndex 1 and ReceiverIndex 2 give 397 ^ 2
            // = 399.
            unchecked { return (PulserIndex.GetHashCode() * 397) ^ ReceiverIndex.GetHashCode(); }
        }
    }
}
