/*
 * Holds the ordered list of connectors for a phased-array technology; the constructor creates an
 * empty list, and two setups are equal when their connector lists match element by element in the
 * same order.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R39.Setup.PhasedArray
{
    public class PhasedArrayTechnologySetup : IEquatable<PhasedArrayTechnologySetup>
    {
        #region Constructors and Destructors
        public PhasedArrayTechnologySetup()
        {
            Connectors = new List<PhasedArrayConnectorSetup>();
        }
        #endregion

        #region Public Methods
        public bool Equals(PhasedArrayTechnologySetup other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // Both lists must be non-null, because SequenceEqual throws ArgumentNullException when
            // either is null, and the public field can be reassigned after construction.
            return Connectors.SequenceEqual(other.Connectors);
        }

        public override bool Equals(Object other)
        {
            PhasedArrayTechnologySetup toCompare = other as PhasedArrayTechnologySetup;
            return toCompare != null && Equals(toCompare);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #endregion

        #region Public Fields
        public List<PhasedArrayConnectorSetup> Connectors;
        #endregion
    }
}
