/*
 * Holds the pulser voltage and connector list of a conventional setup; two setups are equal when
 * the voltages match within 1e-14 and the connectors match in order.
 */
using BaseUtil.Net.Math;
using System;
using System.Collections.Generic;
using System.Linq;


namespace BusinessSetupHistory.V1_0R45.Setup.Conventional
{
    public class ConventionalTechnologySetup : IEquatable<ConventionalTechnologySetup>
    {
        public ConventionalTechnologySetup()
        {
            // Set here so Equals can call SequenceEqual on it without a null check.
            Connectors = new List<ConventionalConnectorSetup>();
        }

        public List<ConventionalConnectorSetup> Connectors;
        public double PulserVoltage;

        public bool Equals(ConventionalTechnologySetup other)
        {
            if (other == null)
                return false;

            if (this == other)
                return true;

            // SequenceEqual compares element by element in order, so [A, B] against [B, A] is
            // unequal.
            return PulserVoltage.AreApproximatelyEqual(other.PulserVoltage, 1e-14) &&
                   Connectors.SequenceEqual(other.Connectors);
        }

        public override bool Equals(object other)
        {
            return Equals(other as ConventionalTechnologySetup);
        }

        public override int GetHashCode()
        {
            // A constant hash agrees with any Equals result but puts every instance in one bucket.
            return 0;
        }
    }
}
