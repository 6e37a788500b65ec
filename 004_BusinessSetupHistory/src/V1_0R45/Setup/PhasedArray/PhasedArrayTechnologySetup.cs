/*
 * Holds the pulser voltage and the ordered list of connectors. Two instances are equal when the
 * voltages agree within 1e-14 and the connector lists match pair by pair in order.
 */
using BaseUtil.Net.Math;
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R45.Setup.PhasedArray
{
    public class PhasedArrayTechnologySetup : System.IEquatable<PhasedArrayTechnologySetup>
    {
        public List<PhasedArrayConnectorSetup> Connectors;
        public double PulserVoltage;

        public PhasedArrayTechnologySetup()
        {
            Connectors = new List<PhasedArrayConnectorSetup>();
        }

        public bool Equals(PhasedArrayTechnologySetup other)
        {
            if (other == null)
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            return
                Comparison.AreApproximatelyEqual(PulserVoltage, other.PulserVoltage, 1e-14) &&
                Connectors.SequenceEqual(other.Connectors);
        }

        public override bool Equals(object other)
        {
            return Equals(other as PhasedArrayTechnologySetup);
        }

        /// <summary>
        /// The constant 0 keeps equal instances hashing alike, but all instances fall into one
        /// bucket in hashed collections.
        /// </summary>
        public override int GetHashCode()
        {
            // Does nothing here
            return 0;
        }
    }
}
