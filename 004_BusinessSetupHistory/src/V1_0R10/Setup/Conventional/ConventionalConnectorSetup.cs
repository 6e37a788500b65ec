/*
 * Describes one connector: its identifier, pulser and receiver probes, pulser voltage and the two
 * indices, with value equality that also compares both probes.
 */
using System;

using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R10.Setup.Conventional
{
    public class ConventionalConnectorSetup : IEquatable<ConventionalConnectorSetup>
    {
        public uint Identifier;

        /// <summary>
        /// Probe used.
        /// </summary>
        public ConventionalProbeSetup ProbePulser;

        public ConventionalProbeSetup ProbeReceiver;
        public double PulserVoltage;
        public uint PulserIndex;
        public uint ReceiverIndex;

        public bool Equals(ConventionalConnectorSetup other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;

            // The two-argument Equals is the static object.Equals, which returns true when both
            // probes are null, false when only one is, and otherwise reaches
            // ConventionalProbeSetup's typed Equals.
            return  Identifier == other.Identifier &&
                    Comparison.AreApproximatelyEqual(PulserVoltage, other.PulserVoltage, 1e-14) &&
                    Equals(ProbePulser, other.ProbePulser) && 
                    Equals(ProbeReceiver, other.ProbeReceiver) && 
                    PulserIndex == other.PulserIndex &&
                    ReceiverIndex == other.ReceiverIndex;
        }

        public override bool Equals(object other)
        {
            return Equals(other as ConventionalConnectorSetup);
        }

        public override int GetHashCode()
        {
            // Only the two indices feed the hash, and Equals compares both exactly; for
            // PulserIndex 1 and ReceiverIndex 2 the result is 1*397 ^ 2 = 399.
            unchecked { return (PulserIndex.GetHashCode() * 397) ^ ReceiverIndex.GetHashCode(); }
        }
    }
}
