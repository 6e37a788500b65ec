/*
 * Holds one connector's pulser and receiver probe setups, voltage and indices, and compares two
 * connectors field by field, handing the probe checks to the probe setup's own equality.
 */
using BaseUtil.Net.Math;
using System;

namespace BusinessSetupHistory.V1_0R37.Setup.Conventional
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

            // Probes are compared null-safely through static object.Equals. Voltage must agree
            // within 1e-14, and the identifier and both indices must match exactly.
            return Identifier == other.Identifier &&
                   Comparison.AreApproximatelyEqual(PulserVoltage, other.PulserVoltage, 1e-14) &&
                   Equals(ProbePulser, other.ProbePulser) && Equals(ProbeReceiver, other.ProbeReceiver) &&
                   PulserIndex == other.PulserIndex && ReceiverIndex == other.ReceiverIndex;
        }

        public override bool Equals(object other)
        {
            var otherConnector = other as ConventionalConnectorSetup;
            // An argument of another type, or null, yields false before the typed overload runs.
            return otherConnector != null && Equals(otherConnector);
        }

        public override int GetHashCode()
        {
            // Hashes only the two indices, which Equals compares exactly, so equal connectors
            // always hash alike; for PulserIndex 1 and ReceiverIndex 2 the result is 397 ^ 2 =
            // 399.
            unchecked { return (PulserIndex.GetHashCode() * 397) ^ ReceiverIndex.GetHashCode(); }
        }
    }
}
