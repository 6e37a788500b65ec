/*
 * Holds an adapter's model string and two lists of connector setups, one phased-array and one
 * conventional, and compares two adapters by value: Model first, then each list through
 * Comparison.IsContentEqual, with Equals(object) using an `as` cast so an instance of this type or
 * a subclass reaches the typed comparison.
 */
using System.Collections.Generic;
using BaseUtil.Net.Collections;
using BusinessSetupHistory.V1_0R11.Setup.Conventional;

namespace BusinessSetupHistory.V1_0R11.Setup.PhasedArray
{
    public class PhasedArrayAdapterSetup : System.IEquatable<PhasedArrayAdapterSetup>
    {
        #region member fields

        public string Model;
        public List<PhasedArrayConnectorSetup> PhasedArrayConnectorSetups = new List<PhasedArrayConnectorSetup>();
        public List<BusinessSetupHistory.V1_0R11.Setup.Conventional.ConventionalConnectorSetup> ConventionalConnectorSetups = new List<Setup.Conventional.ConventionalConnectorSetup>();

        #endregion

        #region IEquatable implementation

        /// <summary>
        /// A null argument gives false before any field is read. The same instance returns true at
        /// once, without walking either list.
        /// </summary>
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
                   Comparison.IsContentEqual(PhasedArrayConnectorSetups, other.PhasedArrayConnectorSetups) &&
                   Comparison.IsContentEqual(ConventionalConnectorSetups, other.ConventionalConnectorSetups);
        }

        public override bool Equals(object other)
        {
            var setup = other as PhasedArrayAdapterSetup;
            // An object of another type makes the cast yield null, so the result is false rather
            // than an exception.
            return setup != null && Equals(setup);
        }

        public override int GetHashCode() => base.GetHashCode();

        #endregion
    }
}
