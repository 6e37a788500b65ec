/*
 * Holds a pulser voltage and the list of connectors, and compares two setups by voltage and then
 * by connectors in list order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R48.Setup.PhasedArray
{
    public class PhasedArrayTechnologySetup : IEquatable<PhasedArrayTechnologySetup>
    {
        public List<PhasedArrayConnectorSetup> Connectors;
        public double PulserVoltage;

        public PhasedArrayTechnologySetup()
        {
            // Creating the list here lets Equals call SequenceEqual without a null check, as long
            // as no caller assigns null to Connectors.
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

            // Voltage is matched approximately first; only if it agrees are the connectors
            // compared pairwise by PhasedArrayConnectorSetup.Equals.
            return Comparison.AreApproximatelyEqual(PulserVoltage, other.PulserVoltage) && 
                   Connectors.SequenceEqual(other.Connectors);
        }
        
        public override bool Equals(object other)
        {
            return Equals(other as PhasedArrayTechnologySetup);
        }
        
        // this method is here to avoid a compiler warning even though we don't use that GetHashCode anywhere
        public override int GetHashCode()
        {
            return 0;
        }
    }
}
