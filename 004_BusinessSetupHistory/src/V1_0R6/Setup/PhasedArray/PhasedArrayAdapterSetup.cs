using System;
 using System.Collections.Generic;

 using BaseUtil.Net.Collections;

 using BusinessSetupHistory.V1_0R6.Setup.Conventional;

namespace BusinessSetupHistory.V1_0R6.Setup.PhasedArray
{
    /// <summary>
    /// Represent a phased array adapter
    /// </summary>
    public class PhasedArrayAdapterSetup : IEquatable<PhasedArrayAdapterSetup>
    {
        /// <summary>
        /// List of pahsed array connectors
        /// </summary>
        public List<PhasedArrayConnectorSetup> PhasedArrayConnectorSetups = new List<PhasedArrayConnectorSetup>();

        /// <summary>
        /// List of conventional connectors
        /// </summary>
        public List<ConventionalConnectorSetup> ConventionalConnectorSetups = new List<ConventionalConnectorSetup>();

        /// <summary>
        /// Adapter model name
        /// </summary>
        public string Model;

        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <param name="other">The object to compare with the current object.</param>
        /// <returns>true if the specified object is equal to the current object; otherwise, false.</returns>
        /// <remarks>To be considered equal to another <see cref="PhasedArrayAdapterSetup"/>, the two instances must be have the same <see cref="Model"/>; the same collection of
        /// <see cref="PhasedArrayAdapterSetup.PhasedArrayConnectorSetups"/> and the same collection of <see cref="PhasedArrayAdapterSetup.ConventionalConnectorSetups"/>.</remarks>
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
            
            // Models are compared with the static string.Equals, so two null Models are equal
            // and a null Model on one side only compares unequal. The
            // match is ordinal and case-sensitive. Both connector lists are compared through
            // Comparison.IsContentEqual.
            return string.Equals(this.Model, other.Model) &&
                    Comparison.IsContentEqual<PhasedArrayConnectorSetup>(this.PhasedArrayConnectorSetups, other.PhasedArrayConnectorSetups) &&
                    Comparison.IsContentEqual<ConventionalConnectorSetup>(this.ConventionalConnectorSetups, other.ConventionalConnectorSetups);
        }

        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <param name="other">The object to compare with the current object.</param>
        /// <returns>true if the specified object is equal to the current object; otherwise, false.</returns>
        public override bool Equals(object other)
        {
            // A null argument, or one that is not an adapter, fails the as cast and compares
            // unequal without reaching the typed Equals.
            var phasedarrayAdapterSetup = other as PhasedArrayAdapterSetup;
            return phasedarrayAdapterSetup != null && this.Equals(phasedarrayAdapterSetup);
        }

        /// <summary>
        /// Serves as a hash function for a particular type.
        /// </summary>
        /// <returns>A hash code for the current <see cref="PhasedArrayAdapterSetup"/>.</returns>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
