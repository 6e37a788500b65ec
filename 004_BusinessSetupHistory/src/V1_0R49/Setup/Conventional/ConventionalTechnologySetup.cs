/*
 * Groups the conventional probe assemblies with a pulser voltage. Two setups are compared by
 * voltage first and then by their assembly lists, in order.
 */
namespace BusinessSetupHistory.V1_0R49.Setup.Conventional
{
    using BaseUtil.Net.Math;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public class ConventionalTechnologySetup : IEquatable<ConventionalTechnologySetup>
    {
        public List<ConventionalProbeAssemblySetup> ProbeAssemblies;
        public double PulserVoltage;

        public ConventionalTechnologySetup()
        {
            // The constructor gives the list a fresh empty instance; Equals needs it to be
            // non-null on both sides, because SequenceEqual throws on a null list.
            this.ProbeAssemblies = new List<ConventionalProbeAssemblySetup>();
        }

        public bool Equals(ConventionalTechnologySetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            const double tolerance = 0.00000000000001;

            if (!Comparison.AreApproximatelyEqual(this.PulserVoltage, other.PulserVoltage, tolerance))
            {
                return false;
            }

            // SequenceEqual needs the same count and pairwise-equal assemblies in the same order;
            // two empty lists are equal.
            return this.ProbeAssemblies.SequenceEqual(other.ProbeAssemblies);
        }

        public override bool Equals(object other)
        {
            return this.Equals(other as ConventionalTechnologySetup);
        }

        public override int GetHashCode()
        {
            return 0;
        }
    }
}
