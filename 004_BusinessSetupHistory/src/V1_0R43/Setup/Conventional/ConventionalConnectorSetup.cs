/*
 * Describes one conventional connector: an identifier, pulser and receiver probes, a pulser
 * voltage and two indices, with value equality over all of them.
 */
using System;

// ReSharper disable once CheckNamespace
namespace BusinessSetupHistory.V1_0R43.Setup.Conventional
{
    public class ConventionalConnectorSetup: IEquatable<ConventionalConnectorSetup>
    {
        public uint Identifier;
        public ConventionalProbeSetup ProbePulser;
        public ConventionalProbeSetup ProbeReceiver;
        public double PulserVoltage;
        public uint PulserIndex;
        public uint ReceiverIndex;

        /// <summary>
        /// The voltage compares with tolerance 1e-14, and every other field must match exactly.
        /// </summary>
        public bool Equals(ConventionalConnectorSetup other)
        {
            if (other == null) return false;

            if (ReferenceEquals(this, other)) return true;

            // ProbePulser and ProbeReceiver go through object.Equals, so nulls on both sides match.
            return Identifier == other.Identifier
                && BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(PulserVoltage, other.PulserVoltage, 1e-14)
                && Equals(ProbePulser, other.ProbePulser)
                && Equals(ProbeReceiver, other.ProbeReceiver)
                && PulserIndex == other.PulserIndex
                && ReceiverIndex == other.ReceiverIndex;
        }

        public override bool Equals(object other)
        {
            // Pattern matching filters out null and other types before the typed overload runs.
            return other is ConventionalConnectorSetup setup && Equals(setup);
        }

        public override int GetHashCode()
        {
            // Only the two exactly compared uint indices feed the hash, so connectors that are
            // equal within the voltage tolerance still hash alike, and unchecked lets the multiply
            // by 397 wrap. Example: PulserIndex 1 and ReceiverIndex 2 give 1 * 397 ^ 2 = 399.
            unchecked { return (PulserIndex.GetHashCode() * 397) ^ ReceiverIndex.GetHashCode(); }
        }
    }
}
