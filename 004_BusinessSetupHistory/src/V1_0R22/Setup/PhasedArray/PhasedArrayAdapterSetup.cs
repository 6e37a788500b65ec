using System;
using System.Collections.Generic;
using BaseUtil.Net.Collections;
using BusinessSetupHistory.V1_0R22.Setup.Conventional;

namespace BusinessSetupHistory.V1_0R22.Setup.PhasedArray
{
    /// <summary>
    /// Adapter with a model name and nested connector lists. Both lists start empty.
    /// </summary>
    public class PhasedArrayAdapterSetup : IEquatable<PhasedArrayAdapterSetup>
    {
        public string Model;
        public List<PhasedArrayConnectorSetup> PhasedArrayConnectorSetups =
            new List<PhasedArrayConnectorSetup>();

        public List<ConventionalConnectorSetup> ConventionalConnectorSetups =
            new List<ConventionalConnectorSetup>();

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

            // Model is compared with string.Equals, so Model may be null on either side. A null
            // Model on only one side just gives false. The lists use Comparison from
            // BaseUtil.Net.Collections, not the Math one.
            return
                string.Equals(Model, other.Model) &&
                Comparison.IsContentEqual(PhasedArrayConnectorSetups, other.PhasedArrayConnectorSetups) &&
                Comparison.IsContentEqual(ConventionalConnectorSetups, other.ConventionalConnectorSetups);
        }

        public override bool Equals(object other)
        {
            PhasedArrayAdapterSetup castOther = other as PhasedArrayAdapterSetup;
            return castOther != null && Equals(castOther);
        }

        public override int GetHashCode()
        { return base.GetHashCode(); }
    }
}
