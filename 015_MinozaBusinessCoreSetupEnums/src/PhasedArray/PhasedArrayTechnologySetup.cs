/*
 * Holds a phased array configuration: a pulser voltage and an ordered list of connectors, with
 * value equality over both. The voltage is checked first, within a 1e-14 tolerance; only then are
 * the connector lists walked pairwise through each connector's own Equals.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;

namespace Minoza.BusinessCore.Setup.PhasedArray
{
    public class PhasedArrayTechnologySetup : IEquatable<PhasedArrayTechnologySetup>
    {
        /// <summary>
        /// Gets or sets the connectors.
        /// </summary>
        public List<PhasedArrayConnectorSetup> Connectors;

        /// <summary>
        /// Gets or sets the Voltage in volts.
        /// </summary>
        public double PulserVoltage;

        public PhasedArrayTechnologySetup()
        {
            // Starting with an empty list lets Equals call SequenceEqual without a null check; if
            // either side's list is later set to null, SequenceEqual throws ArgumentNullException.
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

            // Order matters: the same connectors in a different order compare unequal.
            return Comparison.AreApproximatelyEqual(PulserVoltage, other.PulserVoltage, 1e-14) && Connectors.SequenceEqual(other.Connectors);
        }

        public override bool Equals(object other)
        {
            return Equals(other as PhasedArrayTechnologySetup);
        }

        public override int GetHashCode()
        {
            return 0;
        }
    }
}
