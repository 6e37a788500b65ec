/*
 * Describes an adapter by a model string and two connector lists, one phased-array and one
 * conventional. Instances are compared by those three values.
 */
using System.Collections.Generic;
using System.Linq;
using BusinessSetupHistory.V1_0R45.Setup.Conventional;

namespace BusinessSetupHistory.V1_0R45.Setup.PhasedArray
{
    public class PhasedArrayAdapterSetup : System.IEquatable<PhasedArrayAdapterSetup>
    {
        public string Model;
        /// <summary>
        /// Both lists start empty, so two new adapters with the same Model compare equal.
        /// </summary>
        public List<PhasedArrayConnectorSetup> PhasedArrayConnectorSetups = new List<PhasedArrayConnectorSetup>();
        public List<ConventionalConnectorSetup> ConventionalConnectorSetups = new List<ConventionalConnectorSetup>();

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

            // Model may be null on either instance. The
            // lists are compared element by element, so their order counts.
            return string.Equals(Model, other.Model)
                   && PhasedArrayConnectorSetups.SequenceEqual(other.PhasedArrayConnectorSetups)
                   && ConventionalConnectorSetups.SequenceEqual(other.ConventionalConnectorSetups);
        }

        public override bool Equals(object other)
        {
            // The is pattern yields false for null or for any other type, so a null object never
            // reaches the typed Equals.
            return other is PhasedArrayAdapterSetup setup && Equals(setup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
