/*
 * Sits at the top of the phased-array setup tree, holding the pulser voltage and the ordered list
 * of connectors. Each connector is compared down through its assemblies, probes and transducers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R49.Setup.PhasedArray
{
    public class PhasedArrayTechnologySetup : IEquatable<PhasedArrayTechnologySetup>
    {
        public List<PhasedArrayConnectorSetup> Connectors;
        public double PulserVoltage;

        public PhasedArrayTechnologySetup() 
        {
            // Connectors starts as an empty list, so SequenceEqual in Equals has a list to work
            // on.
            Connectors = new List<PhasedArrayConnectorSetup>();
        }

        #region Equality Members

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

            // The voltage must agree within 1E-14, and the connectors must match one by one in the
            // same order.
            return Comparison.AreApproximatelyEqual(PulserVoltage, other.PulserVoltage, 1E-14) && Connectors.SequenceEqual(other.Connectors);
        }

        public override bool Equals(object other)
        {
            return Equals(other as PhasedArrayTechnologySetup);
        }

        public override int GetHashCode()
        {
            return 0;
        }

        #endregion
    }
}
