using System;
using System.Collections.Generic;

using BaseUtil.Net.Collections;

namespace BusinessSetupHistory.V1_0R13.Setup.PhasedArray
{
    /// <summary>
    /// Adapter of a probe.
    /// </summary>
    public class PhasedArrayAdapterSetup : IEquatable<PhasedArrayAdapterSetup>
    {
        /// <summary>
        /// Gets or sets the model.
        /// </summary>
        public string Model;

        /// <summary>
        /// The phased array connectors.
        /// </summary>
        public List<PhasedArrayConnectorSetup> PhasedArrayConnectorSetups = new List<PhasedArrayConnectorSetup>();

        /// <summary>
        /// The conventional connectors.
        /// </summary>
        public List<Conventional.ConventionalConnectorSetup> ConventionalConnectorSetups = new List<Conventional.ConventionalConnectorSetup>();

        /// <summary>
        /// Model is compared with the static string.Equals. Two null Models are equal, while a null
        /// Model on only one side gives false. Both connector
        /// lists go through Comparison.IsContentEqual.
        /// </summary>
        public bool Equals(PhasedArrayAdapterSetup other)
        {
            if (other is null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return string.Equals(Model, other.Model)
                && Comparison.IsContentEqual(PhasedArrayConnectorSetups, other.PhasedArrayConnectorSetups)
                && Comparison.IsContentEqual(ConventionalConnectorSetups, other.ConventionalConnectorSetups);
        }

        public override bool Equals(object other)
        {
            // The pattern match accepts this type and derived types, and gives false for null.
            return other is PhasedArrayAdapterSetup otherPhasedArrayAdapterSetup && Equals(otherPhasedArrayAdapterSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
