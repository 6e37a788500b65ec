/*
 * Describes one conventional connector with its pulser and receiver probes, voltage and indices,
 * and compares connectors field by field; the probe checks hand off to ConventionalProbeSetup's
 * own equality.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R2.Setup.Conventional
{
    public class ConventionalConnectorSetup : IEquatable<ConventionalConnectorSetup>
    {
        public uint Identifier;
        public ConventionalProbeSetup ProbePulser;
        public ConventionalProbeSetup ProbeReceiver;
        public double PulserVoltage;
        public uint PulserIndex;
        public uint ReceiverIndex;

        /// <summary>
        /// The two-argument Equals calls are the static object.Equals: it handles nulls, then calls
        /// the probe's Equals(object), which leads to the typed probe comparison.
        /// </summary>
        public bool Equals(ConventionalConnectorSetup other)
        {
            if (other is null) return false;
            if (ReferenceEquals(this, other)) return true;

            // The pulser and receiver probes may be null on either side.
            return Identifier == other.Identifier &&
                   Comparison.AreApproximatelyEqual(PulserVoltage, other.PulserVoltage, 1e-14) &&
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
            // Only the two indices feed the hash, and Equals compares both exactly, so equal
            // connectors hash alike; for PulserIndex 1 and ReceiverIndex 2 this gives 1 * 397 ^ 2
            // = 399.
            unchecked { return (PulserIndex.GetHashCode() * 397) ^ ReceiverIndex.GetHashCode(); }
        }
    }
}
