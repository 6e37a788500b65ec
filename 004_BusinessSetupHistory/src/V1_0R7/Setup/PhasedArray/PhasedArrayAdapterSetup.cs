namespace BusinessSetupHistory.V1_0R7.Setup.PhasedArray
{
    using System;
    using System.Collections.Generic;
    using BaseUtil.Net.Collections;

    using BusinessSetupHistory.V1_0R7.Setup.Conventional;

    /// <summary>
    /// Class describing a phased array adapter
    /// </summary>
    public class PhasedArrayAdapterSetup : IEquatable<PhasedArrayAdapterSetup>
    {
        /// <summary>
        /// Adapter model
        /// </summary>
        public string Model;

        /// <summary>
        /// List of Phased Array Connnector
        /// </summary>
        public List<PhasedArrayConnectorSetup> PhasedArrayConnectorSetups =
            new List<PhasedArrayConnectorSetup>();

        /// <summary>
        /// List of Conventional Connector
        /// </summary>
        public List<ConventionalConnectorSetup> ConventionalConnectorSetups =
            new List<ConventionalConnectorSetup>();
        #region IEquatable Implementation
        /// <summary>
        /// Indicates wether or not the provided object can be considered equal with the current instance
        /// </summary>
        /// <param name="other">Other object to compare</param>
        /// <returns>True of both object are equitables, false otherwise</returns>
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
            // Model is compared through the static string.Equals, so a null Model on either side
            // is handled. Both connector lists go through
            // Comparison.IsContentEqual.
            return string.Equals(Model, other.Model) &&
                   Comparison.IsContentEqual(PhasedArrayConnectorSetups, other.PhasedArrayConnectorSetups) &&
                   Comparison.IsContentEqual(ConventionalConnectorSetups, other.ConventionalConnectorSetups);
        }


        /// <summary>
        /// Indicates wether or not the provided object can be considered equal with the current instance
        /// </summary>
        /// <param name="other">Other object to compare</param>
        /// <returns>True of both object are equitables, false otherwise</returns>
        public override bool Equals(object other)
        {
            var otherColumn = other as PhasedArrayAdapterSetup;
            // The cast yields null for other types, and the typed overload is reached only for a
            // real instance.
            return otherColumn != null && Equals(otherColumn);
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table.</returns>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #endregion
    }
}
