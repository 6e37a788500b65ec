using System;
using System.Collections.Generic;
using System.Linq;
using BusinessSetupHistory.V1_0R39.Setup.Conventional;

namespace BusinessSetupHistory.V1_0R39.Setup.PhasedArray
{
    /// <summary>
    /// Adapter equality is order-sensitive on both connector lists. Model may be null on either
    /// side; two null Models count as equal.
    /// </summary>
    public class PhasedArrayAdapterSetup : IEquatable<PhasedArrayAdapterSetup>
    {
        #region Public Methods
        public bool Equals(PhasedArrayAdapterSetup other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // Model may be null on either side; two null Models count as equal.
            return (string.Equals(Model, other.Model))
                   && PhasedArrayConnectorSetups.SequenceEqual(other.PhasedArrayConnectorSetups)
                   && ConventionalConnectorSetups.SequenceEqual(other.ConventionalConnectorSetups);
        }

        public override bool Equals(Object other)
        {
            PhasedArrayAdapterSetup toCompare = other as PhasedArrayAdapterSetup;
            return toCompare!=null && Equals(toCompare);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #endregion

        #region Public Fields
        public string Model;
        public List<PhasedArrayConnectorSetup> PhasedArrayConnectorSetups = new List<PhasedArrayConnectorSetup>();
        public List<ConventionalConnectorSetup> ConventionalConnectorSetups = new List<ConventionalConnectorSetup>();
        #endregion
    }
}
