/*
 * Describes one conventional connector: an identifier, a pulser voltage, pulser and receiver
 * indexes, and up to two probe setups. Equals checks the scalars directly and hands each probe to
 * ConventionalProbeSetup.Equals, which in turn walks down to the transducer and wedge.
 */
using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R7.Setup.Enums;

namespace BusinessSetupHistory.V1_0R7.Setup.Conventional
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
            return Identifier == other.Identifier && Comparison.AreApproximatelyEqual(PulserVoltage, other.PulserVoltage, 1e-14) && Equals(ProbePulser, other.ProbePulser)
                   && Equals(ProbeReceiver, other.ProbeReceiver) && PulserIndex == other.PulserIndex
                   && ReceiverIndex == other.ReceiverIndex;
        }

        /// <summary>
        /// The as cast turns null or any other type into false before the typed overload runs.
        /// </summary>
        public override bool Equals(object other)
        {
            ConventionalConnectorSetup connector;
            connector = other as ConventionalConnectorSetup;
            return connector != null && Equals(connector);
        }

        public override int GetHashCode()
        {
            // Built only from the two indexes, which Equals compares exactly, so equal connectors
            // share a hash. For indexes 2 and 5 it gives (2 * 397) ^ 5 = 799. The unchecked block
            // lets the product wrap instead of throwing.
            unchecked { return (PulserIndex.GetHashCode() * 397) ^ ReceiverIndex.GetHashCode(); }
        }
    }
}
