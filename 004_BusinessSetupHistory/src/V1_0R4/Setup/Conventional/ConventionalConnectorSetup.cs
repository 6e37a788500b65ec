/*
 * Describes one connector: its identifier, the pulser and receiver probes, a pulser voltage and
 * two index values. Equality walks into both probe setups. Hashing uses only the two indices,
 * which Equals compares exactly, so equal connectors always hash alike.
 */
using BaseUtil.Net.Math;
using System;

namespace BusinessSetupHistory.V1_0R4.Setup.Conventional
{
    /// <summary>
    /// Describe local setup at the connector instance level.
    /// </summary>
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
            
      
            // Probes compare null-safely through static object.Equals. Voltage uses a 1e-14
            // tolerance, and the indices compare exactly.
            return Identifier == other.Identifier
                   && Comparison.AreApproximatelyEqual(PulserVoltage, other.PulserVoltage, 1e-14)
                   && Equals(ProbePulser, other.ProbePulser)
                   && Equals(ProbeReceiver, other.ProbeReceiver)
                   && PulserIndex == other.PulserIndex
                   && ReceiverIndex == other.ReceiverIndex;
        }

        /// <summary>
        /// Returns false for null or any other type before the typed Equals runs.
        /// </summary>
        public override bool Equals(object other)
        {
            var o = other as ConventionalConnectorSetup;
            return o != null && Equals(o);
        }

        public override int GetHashCode()
        {
            // Example: PulserIndex 2 and ReceiverIndex 5 give (2*397)^5 = 794^5 = 799. The
            // unchecked block lets large products wrap instead of throwing.
            unchecked { return (PulserIndex.GetHashCode() * 397) ^ ReceiverIndex.GetHashCode(); }
        }
    }
}
