/*
 * Holds an adapter's Model string with its lists of phased-array and conventional connector
 * setups, and defines value equality over all three. Model uses ordinal string equality, and each
 * list must match element by element in order under its element type's default equality.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BusinessSetupHistory.V1_0R38.Setup.Conventional;

namespace BusinessSetupHistory.V1_0R38.Setup.PhasedArray
{
    public class PhasedArrayAdapterSetup : IEquatable<PhasedArrayAdapterSetup>
    {
        public string Model;

        public List<PhasedArrayConnectorSetup> PhasedArrayConnectorSetups =
            new List<PhasedArrayConnectorSetup>();

        public List<ConventionalConnectorSetup> ConventionalConnectorSetups =
            new List<ConventionalConnectorSetup>();

        public Boolean Equals(PhasedArrayAdapterSetup other)
        {
            if (other == null)
                return false;
            if (ReferenceEquals(this, other))
                return true;

            // Model may be null on either side. Both connector lists must be non-null on
            // both sides, or SequenceEqual throws.
            return String.Equals(Model, other.Model) &&
                PhasedArrayConnectorSetups.SequenceEqual(other.PhasedArrayConnectorSetups) &&
                ConventionalConnectorSetups.SequenceEqual(other.ConventionalConnectorSetups);
        }

        public override Boolean Equals(Object other)
        {
            // The as-cast turns null or another type into null, which fails the check before the
            // typed Equals is reached.
            var otherHolder = other as PhasedArrayAdapterSetup;
            return otherHolder != null && Equals(otherHolder);
        }

        public override Int32 GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
