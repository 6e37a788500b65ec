/*
 * Describes an adapter by its model string and two connector lists, one phased-array and one
 * conventional, and gives it value equality. The typed Equals does the comparing. Equals(object)
 * casts with as and forwards, so an instance of a derived type can also match.
 */
using System.Collections.Generic;
using BaseUtil.Net.Collections;

namespace BusinessSetupHistory.V1_0R28.Setup.PhasedArray
{
    public class PhasedArrayAdapterSetup : System.IEquatable<PhasedArrayAdapterSetup>
    {
        /// <summary>
        /// Starts as an empty list, so a new adapter has no connectors instead of a null list.
        /// </summary>
        public List<PhasedArrayConnectorSetup> PhasedArrayConnectorSetups = new List<PhasedArrayConnectorSetup>();

        /// <summary>
        /// Also starts empty, for the same reason as the phased-array list.
        /// </summary>
        public List<Conventional.ConventionalConnectorSetup> ConventionalConnectorSetups = new List<Conventional.ConventionalConnectorSetup>();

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

            // Model may be null on either instance, since string.Equals is used to compare it. Both
            // connector lists are compared through Comparison.IsContentEqual.
            return string.Equals(Model, other.Model)
                   && Comparison.IsContentEqual(PhasedArrayConnectorSetups, other.PhasedArrayConnectorSetups)
                   && Comparison.IsContentEqual(ConventionalConnectorSetups, other.ConventionalConnectorSetups);
        }

        /// <summary>
        /// A null or other-typed argument fails the as cast and yields false before the typed
        /// Equals runs.
        /// </summary>
        public override bool Equals(object other)
        {
            PhasedArrayAdapterSetup phasedArrayAdapterSetup = other as PhasedArrayAdapterSetup;
            return phasedArrayAdapterSetup != null && Equals(phasedArrayAdapterSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
