using System.Collections.Generic;
using BaseUtil.Net.Collections;
using BusinessSetupHistory.V1_0R15.Setup.Conventional;

namespace BusinessSetupHistory.V1_0R15.Setup.PhasedArray
{
    /// <summary>
    /// An adapter and the connectors it exposes. Both connector lists start empty rather than null.
    /// </summary>
    public class PhasedArrayAdapterSetup : System.IEquatable<PhasedArrayAdapterSetup>
    {
        #region Fields

        public string Model;
        public List<PhasedArrayConnectorSetup> PhasedArrayConnectorSetups = new List<PhasedArrayConnectorSetup>();
        public List<ConventionalConnectorSetup> ConventionalConnectorSetups = new List<ConventionalConnectorSetup>();

        #endregion

        #region Methods

        /// <summary>
        ///     Determines whether the specified PhasedArrayAdapter is equal to another PhasedArrayAdapter.
        /// </summary>
        /// <param name="other">The other PhasedArrayAdapter.</param>
        /// <returns>true if equal, false otherwise</returns>
        public bool Equals(PhasedArrayAdapterSetup other)
        {
            if (other is null)
                return false;
            if (ReferenceEquals(this, other))
                return true;
            // Model is compared with the static string.Equals, so either side may be null. The connector lists are
            // compared through Comparison.IsContentEqual.
            return string.Equals(Model, other.Model)

                   && Comparison.IsContentEqual(PhasedArrayConnectorSetups, other.PhasedArrayConnectorSetups)
                   && Comparison.IsContentEqual(ConventionalConnectorSetups, other.ConventionalConnectorSetups);
        }

        /// <summary>
        ///     Determines whether the specified <see cref="System.Object" /> is equal to this instance.
        /// </summary>
        /// <param name="other">The object to compare with the current object.</param>
        /// <returns>
        ///     <c>True</c>if the specified <see cref="System.Object" />is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public override bool Equals(object other)
        {
            // The pattern match rejects null and other types before the typed overload runs.
            return other is PhasedArrayAdapterSetup adapter && Equals(adapter);
        }

        /// <summary>
        ///     Returns a hash code for this instance.
        /// </summary>
        /// <returns>The hash code</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("ReSharper", "BaseObjectGetHashCodeCallInGetHashCode")]
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #endregion
    }
}
