/*
 * Describes one conventional connector: its identifier, pulser and receiver probes, pulser voltage
 * and the two channel indexes. Equality checks every field, compares the voltage approximately at
 * 1e-14 and uses the probes' own Equals for the nested setups.
 */
using System;

using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R41.Setup.Conventional
{
    public class ConventionalConnectorSetup : IEquatable<ConventionalConnectorSetup>
    {
        public uint Identifier;
        public ConventionalProbeSetup ProbePulser;
        public ConventionalProbeSetup ProbeReceiver;

        public double PulserVoltage;
        public uint PulserIndex;
        public uint ReceiverIndex;

        #region IEquatable<ConventionalConnectorSetup>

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

            // Probes go through static Equals, so two null probes match.
            return Identifier == other.Identifier
                    && Comparison.AreApproximatelyEqual(PulserVoltage, other.PulserVoltage, 1e-14)
                    && Equals(ProbePulser, other.ProbePulser)
                    && Equals(ProbeReceiver, other.ProbeReceiver)
                    && PulserIndex == other.PulserIndex
                    && ReceiverIndex == other.ReceiverIndex;
        }
        #endregion

        #region Overrides

        public override bool Equals(object other)
        {
            // The pattern match rejects null and foreign types before the typed Equals runs.
            return (other is ConventionalConnectorSetup setup) && Equals(setup);
        }

        /// <summary>
        /// Hashes only the two indexes, which Equals compares exactly, so equal connectors always
        /// share a hash. For PulserIndex 1 and ReceiverIndex 2 it gives (1 * 397) ^ 2 = 399.
        /// unchecked lets the multiplication wrap for large indexes instead of throwing.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked { return (PulserIndex.GetHashCode() * 397) ^ ReceiverIndex.GetHashCode(); }
        }
        #endregion
    }
}
