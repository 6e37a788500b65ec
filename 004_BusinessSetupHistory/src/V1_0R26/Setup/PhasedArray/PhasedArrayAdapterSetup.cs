/*
 * Describes an adapter by its model and two connector lists, one phased-array and one
 * conventional, and compares two adapters by value. The model must match exactly and each list
 * goes through Comparison.IsContentEqual.
 */
using System;
using System.Collections.Generic;

using BaseUtil.Net.Collections;

using BusinessSetupHistory.V1_0R26.Setup.Conventional;

namespace BusinessSetupHistory.V1_0R26.Setup.PhasedArray
{
    public class PhasedArrayAdapterSetup : IEquatable<PhasedArrayAdapterSetup>
    {
        #region Public properties

        public string Model;
        public List<PhasedArrayConnectorSetup> PhasedArrayConnectorSetups = new List<PhasedArrayConnectorSetup>();
        public List<ConventionalConnectorSetup> ConventionalConnectorSetups = new List<ConventionalConnectorSetup>();

        #endregion

        #region Equality members
        public bool Equals(PhasedArrayAdapterSetup other)
        {
            if (other is null)
                return false;
            if (ReferenceEquals(this, other))
                return true;

            // Model is compared through the static string.Equals, so either Model may be null.
            return string.Equals(Model, other.Model) &&
                   Comparison.IsContentEqual(PhasedArrayConnectorSetups, other.PhasedArrayConnectorSetups) &&
                   Comparison.IsContentEqual(ConventionalConnectorSetups, other.ConventionalConnectorSetups);
        }

        public override bool Equals(object other)
        {
            // The as cast yields null for a null argument or an object of another type, and the
            // ReferenceEquals test turns that into false before the typed Equals runs.
            PhasedArrayAdapterSetup pasetup = other as PhasedArrayAdapterSetup;
            return (!ReferenceEquals(pasetup, null) && this.Equals(pasetup));
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        #endregion
    }
}
