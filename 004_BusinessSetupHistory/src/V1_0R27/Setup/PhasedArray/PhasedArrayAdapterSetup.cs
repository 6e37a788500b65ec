/*
 * Describes an adapter by its model and two lists of connector setups, phased-array and
 * conventional, both starting empty, and gives it value equality: two adapters are equal when
 * their models match and each pair of lists is equal under the IsContentEqual extension from
 * BaseUtil.Net.Collections.
 */
using BaseUtil.Net.Collections;
using System;
using System.Collections.Generic;
using BusinessSetupHistory.V1_0R27.Setup.Conventional;

namespace BusinessSetupHistory.V1_0R27.Setup.PhasedArray
{
    public class PhasedArrayAdapterSetup : IEquatable<PhasedArrayAdapterSetup>
    {
        public string Model;
        public List<PhasedArrayConnectorSetup> PhasedArrayConnectorSetups = new List<PhasedArrayConnectorSetup>();
        public List<ConventionalConnectorSetup> ConventionalConnectorSetups = new List<ConventionalConnectorSetup>();

        public bool Equals(PhasedArrayAdapterSetup other)
        {
            if (other == null)
            {
                return false;
            }
            else if (ReferenceEquals(this, other))
            {
                return true;
            }

            // string.Equals here is the static overload, so two null models compare equal and a
            // null on only one side compares unequal.
            return string.Equals(Model, other.Model)
                   && PhasedArrayConnectorSetups.IsContentEqual(other.PhasedArrayConnectorSetups)
                   && ConventionalConnectorSetups.IsContentEqual(other.ConventionalConnectorSetups);
        }

        public override bool Equals(object other)
        {
            return (other is PhasedArrayAdapterSetup element) && Equals(element);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
