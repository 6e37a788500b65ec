/*
 * Describes one conventional connector: its identifier, its pulser voltage, the probes used to
 * pulse and to receive, and their indexes. Equality compares all six fields, with the voltage
 * within AreApproximatelyEqual's tolerance and the probes through their own Equals.
 */
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R42.Setup.Conventional
{
    public class ConventionalConnectorSetup : System.IEquatable<ConventionalConnectorSetup>
    {
        public uint Identifier;
        public double PulserVoltage;
        public ConventionalProbeSetup ProbePulser;
        public ConventionalProbeSetup ProbeReceiver;
        public uint PulserIndex;
        public uint ReceiverIndex;

        public bool Equals(ConventionalConnectorSetup other)
        {
            if (other == null) { return false; }
            if (this == other) { return true; }

            // The static object.Equals treats two null probes as equal and one null probe as
            // unequal.
            return Identifier == other.Identifier &&
                PulserVoltage.AreApproximatelyEqual(other.PulserVoltage) &&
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
            // The hash mixes only the two indexes, which Equals compares exactly, and unchecked
            // lets the multiply wrap. For example, with PulserIndex 1 and ReceiverIndex 2 the
            // steps are 1 * 397 = 397, then 397 ^ 2 = 399.
            unchecked { return (PulserIndex.GetHashCode() * 397) ^ ReceiverIndex.GetHashCode(); }
        }
    }
}
