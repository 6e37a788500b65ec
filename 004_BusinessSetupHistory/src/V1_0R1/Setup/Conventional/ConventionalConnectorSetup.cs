/*
 * Describes one connector: an identifier, a pulser voltage, pulser and receiver indices, and a
 * probe setup for each side, with value equality over all of them. Equals compares the voltage
 * within 1E-14 and hands each probe to the probe type's own Equals. The hash is built only from
 * fields that Equals compares exactly.
 */
using BaseUtil.Net.Math;
using System;

namespace BusinessSetupHistory.V1_0R1.Setup.Conventional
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

            // Static Equals lets either probe be null, and two nulls match. Otherwise it reaches
            // ConventionalProbeSetup's override and so its typed comparison.
            return Identifier == other.Identifier &&
                Comparison.AreApproximatelyEqual(PulserVoltage, other.PulserVoltage, 1E-14) &&
                Equals(ProbePulser, other.ProbePulser) &&
                Equals(ProbeReceiver, other.ProbeReceiver) &&
                   PulserIndex == other.PulserIndex &&
                   ReceiverIndex == other.ReceiverIndex;
        }

        public override bool Equals(object other)
        {
            ConventionalConnectorSetup otherConverted = other as ConventionalConnectorSetup;
            return otherConverted != null && Equals(otherConverted);
        }

        public override int GetHashCode()
        {
            // Only the two indices feed the hash, and Equals compares both exactly, so equal
            // connectors always hash alike. For example, PulserIndex 1 and ReceiverIndex 2 give (1
            // * 397) ^ 2 = 399.
            unchecked { return (PulserIndex.GetHashCode() * 397) ^ ReceiverIndex.GetHashCode(); }
        }
    }
}
