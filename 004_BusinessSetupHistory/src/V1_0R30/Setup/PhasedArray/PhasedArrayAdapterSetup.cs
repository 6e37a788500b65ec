/*
 * Holds an adapter's model name along with its phased-array and conventional connector setups, and
 * decides whether two adapters are equal by value. The typed Equals rejects null, accepts the same
 * instance, and then compares Model and both connector lists through Comparison.IsContentEqual.
 * Equals(object) casts with as and forwards only a non-null result.
 */
using System.Collections.Generic;
using BaseUtil.Net.Collections;
using BusinessSetupHistory.V1_0R30.Setup.Conventional;

namespace BusinessSetupHistory.V1_0R30.Setup.PhasedArray
{
    public class PhasedArrayAdapterSetup : System.IEquatable<PhasedArrayAdapterSetup>
    {
        #region Public Fields
        
        public string Model;
        /// <summary>
        /// Both lists start empty rather than null, so a newly constructed adapter compares two
        /// empty lists.
        /// </summary>
        public List<PhasedArrayConnectorSetup> PhasedArrayConnectorSetups = new List<PhasedArrayConnectorSetup>();
        public List<ConventionalConnectorSetup> ConventionalConnectorSetups = new List<ConventionalConnectorSetup>();

        #endregion Public Fields

        #region Public Methods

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
            return string.Equals(Model, other.Model)
                   && Comparison.IsContentEqual(PhasedArrayConnectorSetups, other.PhasedArrayConnectorSetups)
                   && Comparison.IsContentEqual(ConventionalConnectorSetups, other.ConventionalConnectorSetups);
        }

        public override bool Equals(object other)
        {
            var o = other as PhasedArrayAdapterSetup;
            // Null, or an object of another type, fails the as cast and returns false before the
            // typed Equals runs.
            return o != null && Equals(o);
        }

        public override int GetHashCode() { return base.GetHashCode(); }

        #endregion Public Methods
    }
}
