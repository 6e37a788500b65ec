/*
 * Describes one conventional connector: an identifier, pulser and receiver probe setups, a pulser
 * voltage, and pulser and receiver indices, compared field by field. Equals(object) rejects null
 * and other types and defers to the typed Equals, which in turn defers to
 * ConventionalProbeSetup.Equals for each probe.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R9.Setup.Conventional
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

            // Static Equals lets either probe be null on both sides.
            return Identifier == other.Identifier
                   && Comparison.AreApproximatelyEqual(PulserVoltage, other.PulserVoltage)
                   && Equals(ProbePulser, other.ProbePulser)
                   && Equals(ProbeReceiver, other.ProbeReceiver)
                   && PulserIndex == other.PulserIndex
                   && ReceiverIndex == other.ReceiverIndex;
        }

        public override bool Equals(object other)
        {
            var instance = other as ConventionalConnectorSetup;
            return instance != null && Equals(instance);
        }

        public override int GetHashCode()
        {
            // Only the two indices feed the hash, so equal connectors, which share both indices,
            // hash alike. A uint hashes to its own value, so PulserIndex 1 and ReceiverIndex 2
            // give 1 * 397 ^ 2 = 399.
            unchecked { return (PulserIndex.GetHashCode() * 397) ^ ReceiverIndex.GetHashCode(); }
        }
    }
}
