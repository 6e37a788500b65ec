/*
 * Describes one connector: its identifier, the pulser and receiver probe setups, a pulser voltage,
 * and pulser and receiver indexes. Equality covers all of these, while the hash is built only from
 * the two indexes.
 */
using BaseUtil.Net.Math;
using System;
using System.Xml.Serialization;

namespace BusinessSetupHistory.V1_0R5.Setup.Conventional
{
    public class ConventionalConnectorSetup : IEquatable<ConventionalConnectorSetup>
    {
        [XmlElement(IsNullable = false)]
        public uint Identifier;

        public ConventionalProbeSetup ProbePulser;

        public ConventionalProbeSetup ProbeReceiver;

        public double PulserVoltage;

        public uint PulserIndex;

        public uint ReceiverIndex;

        #region Implementation of IEquatable<ConventionalConnectorSetup>

        public bool Equals(ConventionalConnectorSetup other)
        {
            if (other is null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Equals(a, b) with two arguments is the static object.Equals, so two null probes
            // match and a non-null probe is compared through its own Equals override. The voltage
            // must agree within 1e-14.
            return
                Identifier == other.Identifier &&
                Comparison.AreApproximatelyEqual(PulserVoltage, other.PulserVoltage, 1e-14) &&
                Equals(ProbePulser, other.ProbePulser) &&
                Equals(ProbeReceiver, other.ProbeReceiver) &&
                PulserIndex == other.PulserIndex &&
                ReceiverIndex == other.ReceiverIndex;
        }

        #endregion

        #region Overrides of Object

        public override bool Equals(object other)
        {
            return Equals(other as ConventionalConnectorSetup);
        }

        public override int GetHashCode()
        {
            // The hash uses only the indexes, which Equals also requires to match exactly. For
            // example, PulserIndex 1 and ReceiverIndex 2 give (1 * 397) ^ 2 = 399.
            unchecked { return (PulserIndex.GetHashCode() * 397) ^ ReceiverIndex.GetHashCode(); }
        }

        #endregion
    }
}
