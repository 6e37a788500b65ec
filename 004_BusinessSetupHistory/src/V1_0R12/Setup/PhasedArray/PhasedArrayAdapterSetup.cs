/*
 * Describes an adapter by model name and two connector lists, one phased-array and one
 * conventional. Equality is by value: Model with ordinal string comparison where two nulls match,
 * and each list through Comparison.IsContentEqual.
 */
using System;
using System.Collections.Generic;
using BaseUtil.Net.Collections;
using BusinessSetupHistory.V1_0R12.Setup.Conventional;
using SetupHistoryConverter;

namespace BusinessSetupHistory.V1_0R12.Setup.PhasedArray
{
    [Setup("BusinessSetupHistory", "CND.PA.ADAPTER", "PhasedArray", IsRootSetup = true)]
    public class PhasedArrayAdapterSetup : IEquatable<PhasedArrayAdapterSetup>
    {
        public string Model;

        /// <summary>
        /// Initialized empty, so a new adapter holds no null list unless one is assigned later.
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

            // Model may be null on either side; two null Models count as equal.
            return string.Equals(Model, other.Model) && Comparison.IsContentEqual(PhasedArrayConnectorSetups, other.PhasedArrayConnectorSetups) && Comparison.IsContentEqual(ConventionalConnectorSetups, other.ConventionalConnectorSetups);
        }

        public override bool Equals(object other)
        {
            var adapter = other as PhasedArrayAdapterSetup;
            // Null and objects of any other type fail the cast and return false before the typed
            // Equals runs.
            return adapter != null && Equals(adapter);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
