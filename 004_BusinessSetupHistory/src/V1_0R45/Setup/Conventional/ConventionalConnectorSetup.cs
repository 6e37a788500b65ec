/*
 * Compares connectors field by field: the identifier and both indexes must match exactly, and each
 * probe is compared through its own Equals, with two null probes counting as equal.
 */
using System;

namespace BusinessSetupHistory.V1_0R45.Setup.Conventional
{
    /// <summary>
    /// Connector pairing pulser and receiver probes with their indexes.
    /// </summary>
    public class ConventionalConnectorSetup : IEquatable<ConventionalConnectorSetup>
    {
        public uint Identifier;
        public ConventionalProbeSetup ProbePulser;
        public ConventionalProbeSetup ProbeReceiver;
        public uint PulserIndex;
        public uint ReceiverIndex;

        public bool Equals(ConventionalConnectorSetup other)
        {
            if (other == null)
                return false;

            if (this == other)
                return true;

            // Static object.Equals lets either probe be null without throwing.
            return Identifier == other.Identifier &&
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
            // A constant hash can never disagree with Equals, because equal connectors always get
            // the same value.
            return 0;
        }
    }
}
