/*
 * Compares one conventional connector's setup by value: identifier, pulser voltage within 1e-14,
 * both probe setups, and the pulser and receiver indices. The object overload passes through the
 * typed one, and the hash uses only the exactly compared fields.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R20.Setup.Conventional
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

            // Either probe may be null on both sides.
            return Identifier == other.Identifier
                   && PulserVoltage.AreApproximatelyEqual(other.PulserVoltage, 1e-14)
                   && Equals(ProbePulser, other.ProbePulser)
                   && Equals(ProbeReceiver, other.ProbeReceiver)
                   && PulserIndex.Equals(other.PulserIndex)
                   && ReceiverIndex.Equals(other.ReceiverIndex);
        }

        public override bool Equals(object other)
        {
            return other is ConventionalConnectorSetup connectorSetup && Equals(connectorSetup);
        }

        /// <summary>
        /// Only the two indices feed the hash, and they compare exactly, so equal connectors hash
        /// alike. For example, PulserIndex 1 and ReceiverIndex 2 give (1 * 397) ^ 2 = 399.
        /// </summary>
        public override int GetHashCode() => unchecked((PulserIndex.GetHashCode() * 397) ^ ReceiverIndex.GetHashCode());
    }
}
