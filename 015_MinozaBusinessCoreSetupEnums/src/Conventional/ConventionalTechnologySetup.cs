/*
 * Groups the conventional probe assemblies with the pulser voltage and compares both.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;

namespace Minoza.BusinessCore.Setup.Conventional
{
    public class ConventionalTechnologySetup : IEquatable<ConventionalTechnologySetup>
    {
        public List<ConventionalProbeAssemblySetup> ProbeAssemblies;
        public double PulserVoltage;

        public ConventionalTechnologySetup()
        {
            // The list is created empty here, so Equals can call SequenceEqual without a null
            // check.
            ProbeAssemblies = new List<ConventionalProbeAssemblySetup>();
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
			
            // The voltage is compared first, within 1e-14. The assemblies must then match in count
            // and order, with each pair compared by the assembly's own Equals.
            return Comparison.AreApproximatelyEqual(PulserVoltage, other.PulserVoltage, 1e-14) &&
                   ProbeAssemblies.SequenceEqual(other.ProbeAssemblies);
        }

        public override bool Equals(object other)
        {
            return Equals(other as ConventionalTechnologySetup);
        }

        public override int GetHashCode()
        {
            // The hash is constant, so equal setups always share it.
            return 0;
        }
    }
}
