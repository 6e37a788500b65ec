/*
 * Collects the connectors of a phased array setup together with the pulser voltage they share. Two
 * setups are compared by voltage first and then by their connectors in order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R47.Setup.PhasedArray
{
    public class PhasedArrayTechnologySetup : IEquatable<PhasedArrayTechnologySetup>
    {
        #region Fields

        public List<PhasedArrayConnectorSetup> Connectors;
        public double PulserVoltage;

        #endregion

        #region Constructor

        public PhasedArrayTechnologySetup()
        {
            // Starting with an empty list keeps Equals from handing null to SequenceEqual unless a
            // caller assigns one.
            Connectors = new List<PhasedArrayConnectorSetup>();
        }

        #endregion

        #region Equatable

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

            // Voltage is checked first with tolerance 1e-14, so the connector lists are walked
            // only when the voltages match.
            return Comparison.AreApproximatelyEqual(PulserVoltage, other.PulserVoltage, 1e-14) &&
                   Connectors.SequenceEqual(other.Connectors);
        }

        public override bool Equals(object other)
        {
            return Equals(other as PhasedArrayTechnologySetup);
        }

        //When overriding Equals(), have to override GetHashCode()
        public override int GetHashCode()
        {
            // A constant hash agrees with Equals whatever the connector lists hold.
            return 0;
        }

        #endregion
    }
}
