/*
 * Describes one conventional connector: its pulser and receiver probes, pulse voltage and channel
 * indices. Equality covers all of these, and the hash is built from the two indices only.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R6.Setup.Conventional
{
    /// <summary>
    /// Conventional connector. Equality compares the Identifier, the probes, the voltage and the
    /// indices.
    /// </summary>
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

            if (ReferenceEquals(this, other))
                return true;

            // PulserVoltage is the only field compared within a tolerance, through
            // Comparison.AreApproximatelyEqual. The probes go through Object.Equals, so two null
            // probes match and a single null does not.
            return Identifier == other.Identifier
                   && Comparison.AreApproximatelyEqual(PulserVoltage, other.PulserVoltage)
                   && Object.Equals(ProbePulser, other.ProbePulser)
                   && Object.Equals(ProbeReceiver, other.ProbeReceiver)
                   && PulserIndex == other.PulserIndex
                   && ReceiverIndex == other.ReceiverIndex;
        }

        public override bool Equals(object other)
        {
            var conventionalConnectorSetup = other as ConventionalConnectorSetup;

            return conventionalConnectorSetup != null && Equals(conventionalConnectorSetup);
        }

        public override int GetHashCode()
        {
            // Equal connectors always share both indices, so they hash alike. For example,
            // PulserIndex 1 and ReceiverIndex 2 give (1 * 397) ^ 2 = 399. unchecked keeps the
            // multiplication from throwing in a checked build.
            unchecked { return (PulserIndex.GetHashCode() * 397) ^ ReceiverIndex.GetHashCode(); }
        }
    }
}
