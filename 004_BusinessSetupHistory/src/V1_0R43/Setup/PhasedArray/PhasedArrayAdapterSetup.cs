/*
 * Holds an adapter's Model string and two lists of connector setups, one phased-array and one
 * conventional, and compares two adapters by value. Model must match first, then each list element
 * by element through the element type's default equality comparer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BusinessSetupHistory.V1_0R43.Setup.Conventional;

namespace BusinessSetupHistory.V1_0R43.Setup.PhasedArray
{
    public class PhasedArrayAdapterSetup : IEquatable<PhasedArrayAdapterSetup>
    {
        /// <summary>
        /// Both lists start empty rather than null. The typed Equals calls SequenceEqual on them
        /// directly, so they are expected to stay non-null on both sides.
        /// </summary>
        public List<PhasedArrayConnectorSetup> PhasedArrayConnectorSetups = new List<PhasedArrayConnectorSetup>();

        public List<ConventionalConnectorSetup> ConventionalConnectorSetups = new List<ConventionalConnectorSetup>();

        public string Model;

        public bool Equals(PhasedArrayAdapterSetup other)
        {
            if (other is null)
                return false;
            if (ReferenceEquals(this, other))
                return true;

            // Model may be null on either side, and string.Equals compares it ordinally and
            // case-sensitively. The connector lists are compared in order.
            return string.Equals(Model, other.Model)
                && PhasedArrayConnectorSetups.SequenceEqual(other.PhasedArrayConnectorSetups)
                && ConventionalConnectorSetups.SequenceEqual(other.ConventionalConnectorSetups);
        }

        public override bool Equals(object other)
        {
            if (!(other is PhasedArrayAdapterSetup setup))
                return false;

            return Equals(setup);
        }

        public override int GetHashCode() => base.GetHashCode();
    }
}
