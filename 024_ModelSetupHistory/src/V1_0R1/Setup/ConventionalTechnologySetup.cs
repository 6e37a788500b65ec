using System;

namespace ModelSetupHistory.V1_0R1.Setup
{
    /// <summary>
    /// Technology setup for an Omni1 product
    /// </summary>
    public class ConventionalTechnologySetup
    {
        /// <summary>
        /// Single element connector setup
        /// </summary>
        public SingleElementConnectorSetup SingleElementConnectorSetup = new SingleElementConnectorSetup();

        /// <summary>
        /// Implementation of IEquatable
        /// </summary>
        /// <param name="other">Object to compare</param>
        public bool Equals(ConventionalTechnologySetup other)
        {
            // A null argument is never equal.
            if (other == null)
            {
                return false;
            }

            if (this == other)
            {
                return true;
            }

            // Static object.Equals treats two null connector setups as equal and a single null as
            // unequal. Otherwise it defers to the connector's Equals(object).
            return Equals(SingleElementConnectorSetup, other.SingleElementConnectorSetup);
        }

        #region Obj Inherits

        /// <summary>
        /// Object equals implementation
        /// </summary>
        /// <param name="other"></param>
        /// <returns></returns>
        public override bool Equals(object other)
        {
            return Equals(other as ConventionalTechnologySetup);
        }
        #pragma warning disable RS1024
        /// <summary>
        /// Hash function
        /// </summary>
        public override int GetHashCode()
        {
            return SingleElementConnectorSetup?.GetHashCode() ?? 0;
        }
        #pragma warning restore RS1024
        #endregion

        /// <summary>
        /// Deep copy of this class
        /// </summary>
        /// <returns>The clone of this object</returns>
        public ConventionalTechnologySetup Clone()
        {
            // Throws NullReferenceException if SingleElementConnectorSetup has been set to null.
            return new ConventionalTechnologySetup
            {
                SingleElementConnectorSetup = SingleElementConnectorSetup.Clone(),
            };
        }
    }
}
