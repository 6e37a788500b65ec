/*
 * Wraps one single-element connector setup and gets its equality, hash and deep copy from that
 * member's own Equals and Clone.
 */
namespace ModelSetupHistory.V1_0R33.Setup
{
    public class ConventionalTechnologySetup
    {
        public SingleElementConnectorSetup SingleElementConnectorSetup = new SingleElementConnectorSetup();

        #region IEquatable Interface

        public bool Equals(ConventionalTechnologySetup other)
        {
            if (ReferenceEquals(null, other))
            {
                return false;
            }
            else if (ReferenceEquals(this, other))
            {
                return true;
            }
            else
            {
                // object.Equals treats two nulls as equal and a single null as unequal before
                // calling the member's Equals.
                return object.Equals(SingleElementConnectorSetup, other.SingleElementConnectorSetup);
            }
        }

        public override bool Equals(object other)
        {
            return Equals(other as ConventionalTechnologySetup);
        }

        public override int GetHashCode()
        {
            // Hashes the count of probe assembly setups; a null member or a null collection gives
            // 0.
            return SingleElementConnectorSetup?.ProbeAssembliesSetup?.Count ?? 0;
        }
        #endregion

        #region ObjectClone

        public ConventionalTechnologySetup Clone()
        {
            // Clone is called on the member directly, so the member must be non-null here.
            return new ConventionalTechnologySetup()
            {
                SingleElementConnectorSetup = SingleElementConnectorSetup.Clone()
            };
        }
        #endregion
    }
}
