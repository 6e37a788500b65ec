/*
 * Describes an adapter by its model and its phased array and conventional connector lists, and
 * compares two adapters by value. Equality requires equal models and then equal contents in both
 * connector lists, checked through the collections helper.
 */
using System;
using System.Collections.Generic;
using BaseUtil.Net.Collections;
using BusinessSetupHistory.V1_0R0.Setup.Conventional;

namespace BusinessSetupHistory.V1_0R0.Setup.PhasedArray
{
    /// <summary>
    /// Model may be null on either side; two null Models count as equal. Comparison here is the
    /// collections helper imported above.
    /// </summary>
    public class PhasedArrayAdapterSetup : IEquatable<PhasedArrayAdapterSetup>
    {
        public string Model;

        public List<PhasedArrayConnectorSetup> PhasedArrayConnectorSetups = new List<PhasedArrayConnectorSetup>();

        public List<ConventionalConnectorSetup> ConventionalConnectorSetups = new List<ConventionalConnectorSetup>();

        public bool Equals(PhasedArrayAdapterSetup other)
        {
            if (other is null) { return false; }
            if (ReferenceEquals(this, other)) { return true; }
            // The static string.Equals handles a null on either side without throwing. The
            // connector lists are checked only while the earlier conditions hold, since && stops
            // at the first false.
            return string.Equals(Model, other.Model) &&
                Comparison.IsContentEqual(PhasedArrayConnectorSetups, other.PhasedArrayConnectorSetups) &&
                Comparison.IsContentEqual(ConventionalConnectorSetups, other.ConventionalConnectorSetups);
        }

        public override bool Equals(object other)
        {
            // The is check rejects null and other types before the cast, so the typed Equals never
            // receives null from here.
            return (other is PhasedArrayAdapterSetup) && Equals((PhasedArrayAdapterSetup)other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
