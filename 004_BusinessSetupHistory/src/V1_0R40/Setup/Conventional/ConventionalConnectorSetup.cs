/*
 * Describes one conventional connector by identifier, pulser voltage, pulser and receiver probe
 * setups and their two indices. Equals checks every field and uses ConventionalProbeSetup equality
 * for both probes, while the hash uses only the indices.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R40.Setup.Conventional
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

            // Equality covers the identifier, voltage, both probes and both indices. The probes
            // are compared null-safely.
            return Identifier == other.Identifier
                   && Comparison.AreApproximatelyEqual(PulserVoltage, other.PulserVoltage, 1e-14)
                   && Equals(ProbePulser, other.ProbePulser)
                   && Equals(ProbeReceiver, other.ProbeReceiver)
                   &&  PulserIndex == other.PulserIndex
                   &&  ReceiverIndex == other.ReceiverIndex;
        }

        public override bool Equals(object other)
        {
            ConventionalConnectorSetup otherConventionnalConnector = other as ConventionalConnectorSetup;

            // The as-cast yields null for null or another type, which returns false before the
            // typed Equals runs.
            return otherConventionnalConnector != null && Equals(otherConventionnalConnector);
        }

        public override int GetHashCode()
        {
            // Both hashed indices are compared exactly in Equals, so equal connectors hash equal.
            // Example: PulserIndex 1 and ReceiverIndex 2 give 397 ^ 2 = 399; unchecked lets the
            // multiply wrap for large indices.
            unchecked { return (PulserIndex.GetHashCode() * 397) ^ ReceiverIndex.GetHashCode(); }
        }
    }
}
