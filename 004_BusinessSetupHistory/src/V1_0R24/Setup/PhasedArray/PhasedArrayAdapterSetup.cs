/*
 * Describes an adapter by its model name together with the phased-array and conventional connector
 * setups it carries. Equals needs the same model string, compared ordinally and case-sensitively,
 * and equal content in both connector lists, as judged by the collections utility's
 * IsContentEqual.
 */
using System;
using System.Collections.Generic;
using BaseUtil.Net.Collections;
using BusinessSetupHistory.V1_0R24.Setup.Conventional;

namespace BusinessSetupHistory.V1_0R24.Setup.PhasedArray
{
    public class PhasedArrayAdapterSetup : IEquatable<PhasedArrayAdapterSetup>
    {
        public string Model;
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
            return string.Equals(Model, other.Model) &&
                   Comparison.IsContentEqual(PhasedArrayConnectorSetups, other.PhasedArrayConnectorSetups) &&
                   Comparison.IsContentEqual(ConventionalConnectorSetups, other.ConventionalConnectorSetups);
        }

        public override bool Equals(object other)
        {
            // A null or a non-adapter object fails the as cast and returns false before the typed
            // Equals runs.
            var asPhasedArrayAdapter = other as PhasedArrayAdapterSetup;
            return asPhasedArrayAdapter != null && Equals(asPhasedArrayAdapter);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
