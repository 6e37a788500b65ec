/*
 * Describes an adapter by its model and the phased-array and conventional connector setups it
 * carries, and decides when two adapters match. Equality compares Model as a string and then each
 * connector list by content through the collections helper, so the nested connector setups are
 * compared through their own Equals.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using BaseUtil.Net.Collections;
using BusinessSetupHistory.V1_0R37.Setup.Conventional;

namespace BusinessSetupHistory.V1_0R37.Setup.PhasedArray
{
    public class PhasedArrayAdapterSetup : IEquatable<PhasedArrayAdapterSetup>
    {
        public string Model;
        /// <summary>
        /// Starts empty, as does ConventionalConnectorSetups, so a newly created adapter has two
        /// empty lists for Equals to compare.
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

            // Two null Models compare as equal; a null Model on only one side
            // just gives false.
            return string.Equals(Model, other.Model) &&
                   Comparison.IsContentEqual(PhasedArrayConnectorSetups, other.PhasedArrayConnectorSetups) &&
                   Comparison.IsContentEqual(ConventionalConnectorSetups, other.ConventionalConnectorSetups);
        }

        /// <summary>
        /// The type pattern lets an instance of a derived class compare equal; null or any other
        /// type gives false.
        /// </summary>
        public override bool Equals(object other)
        {
            return other is PhasedArrayAdapterSetup adapter && Equals(adapter);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
