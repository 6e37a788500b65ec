/*
 * Holds one adapter's model together with its phased-array and conventional connector lists, and
 * compares two adapters by value. Two adapters are equal when their models match and each pair of
 * lists holds equal content as IsContentEqual judges it. Both lists start empty.
 */
using System.Collections.Generic;
using BusinessSetupHistory.V1_0R17.Setup.Conventional;
using BaseUtil.Net.Collections;

namespace BusinessSetupHistory.V1_0R17.Setup.PhasedArray
{
    public class PhasedArrayAdapterSetup : System.IEquatable<PhasedArrayAdapterSetup>
    {
        /// <summary>
        /// Starts as an empty list, so Equals can pass it to IsContentEqual directly unless a
        /// caller assigns another value.
        /// </summary>
        public List<PhasedArrayConnectorSetup> PhasedArrayConnectorSetups = new List<PhasedArrayConnectorSetup>();
        public List<ConventionalConnectorSetup> ConventionalConnectorSetups = new List<ConventionalConnectorSetup>();
        public string Model;
        
        public bool Equals(PhasedArrayAdapterSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Model may be null on either side; two null Models count as equal.
            return string.Equals(Model, other.Model) &&
                   PhasedArrayConnectorSetups.IsContentEqual(other.PhasedArrayConnectorSetups) &&
                   ConventionalConnectorSetups.IsContentEqual(other.ConventionalConnectorSetups);
        }

        public override bool Equals(object other)
        {
            // A null argument or one of another type fails the pattern and returns false. Any
            // other argument goes on to the typed overload.
            if (other is PhasedArrayAdapterSetup otherPhasedArrayAdapterSetup)
            {
                return Equals(otherPhasedArrayAdapterSetup);
            }

            return false;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
