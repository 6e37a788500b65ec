using System;

namespace ModelSetupHistory.V1_0R2.Setup
{
    /// <summary>
    /// Technology setup for an Omni1 product
    /// </summary>
    public class PhasedArrayTechnologySetup
    {
        /// <summary>
        /// The setup for the single element connector
        /// </summary>
        public SingleElementConnectorSetup SingleElementConnectorSetup = new SingleElementConnectorSetup();

        /// <summary>
        /// The setup for the multi element connector
        /// </summary>
        public MultiElementConnectorSetup MultiElementConnectorSetup = new MultiElementConnectorSetup();

        /// <summary>
        /// Implementation of IEquatable for the phased array technology setup
        /// </summary>
        /// <param name="other">The Phased array technology setup to compare</param>
        public bool Equals(PhasedArrayTechnologySetup other)
        {
            // A null argument is never equal.
            if (other == null)
            {
                return false;
            }

            // Same reference: skips the connector comparisons.
            if (this == other)
            {
                return true;
            }

            // Static object.Equals lets either connector setup be null: two nulls are equal, and a
            // single null is unequal.
            return
                Equals(SingleElementConnectorSetup, other.SingleElementConnectorSetup) &&
                Equals(MultiElementConnectorSetup, other.MultiElementConnectorSetup);
        }

        /// <summary>
        /// Overriden from object
        /// </summary>
        /// <param name="other">The object to compare with the current object. </param><filterpriority>2</filterpriority>
        public override bool Equals(object other)
        {
            // An unrelated type becomes null through the as-cast and compares unequal.
            return Equals(other as PhasedArrayTechnologySetup);
        }

        /// <summary>
        /// Serves as a hash function for a particular type. 
        /// </summary>
        /// <returns>
        /// A hash code for the current <see cref="T:System.Object"/>.
        /// </returns>
        /// <filterpriority>2</filterpriority>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        } 

        /// <summary>
        /// Creates a deep copy of this object
        /// </summary>
        /// <returns>A deep clone of this object</returns>
        public PhasedArrayTechnologySetup Clone()
        {
            // Both connector setups must be non-null, because Clone is called on each.
            return new PhasedArrayTechnologySetup
            {
                SingleElementConnectorSetup = SingleElementConnectorSetup.Clone(),
                MultiElementConnectorSetup = MultiElementConnectorSetup.Clone()
            };
        }
    }
}
