/*
 * Wraps the single element connector setup with null-tolerant value equality and a deep copy.
 */
namespace ModelSetupHistory.V1_0R17.Setup {
    public class ConventionalTechnologySetup {
        ///<summary>Setup for single element connector</summary>
        public SingleElementConnectorSetup SingleElementConnectorSetup = new SingleElementConnectorSetup();

        ///<summary>Compare current SE technology setup to other</summary>
        public bool Equals(ConventionalTechnologySetup other) {
            if (other == null) {
                return false;
            }
            if (ReferenceEquals(this, other)) {
                return true;
            }

            // Static object.Equals lets two null connector setups match and a single null fail;
            // otherwise it calls the connector's Equals(object).
            return Equals(SingleElementConnectorSetup, other.SingleElementConnectorSetup);
        }

        /// <summary>
        /// The as cast turns any argument that is not a ConventionalTechnologySetup into null, and
        /// the typed Equals then returns false.
        /// </summary>
        public override bool Equals(object other) => Equals(other as ConventionalTechnologySetup);

        /// <summary>
        /// A null connector hashes to 0, which agrees with Equals treating two nulls as equal.
        /// </summary>
        public override int GetHashCode() => SingleElementConnectorSetup?.GetHashCode() ?? 0;

        ///<summary>Clone SE Technology setup</summary>
        public ConventionalTechnologySetup Clone()
                                        => new ConventionalTechnologySetup {
                                            SingleElementConnectorSetup = SingleElementConnectorSetup.Clone()};
    }
}
