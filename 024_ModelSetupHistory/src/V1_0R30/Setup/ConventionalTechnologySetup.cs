/*
 * Wraps a single-element connector setup. Equality defers to that setup, and Clone copies it
 * through the connector's own Clone.
 */
namespace ModelSetupHistory.V1_0R30.Setup
{
    public class ConventionalTechnologySetup
    {
        public SingleElementConnectorSetup SingleElementConnectorSetup = new SingleElementConnectorSetup();

        public bool Equals(ConventionalTechnologySetup other)
        {
            if (other == null)
                return false;
            if (this == other)
                return true;
            // The two-argument call is the static object.Equals. It treats two nulls as equal and
            // one null as unequal before it calls the connector's Equals.
            return Equals(this.SingleElementConnectorSetup, other.SingleElementConnectorSetup);
        }

        public override bool Equals(object other) => Equals(other as ConventionalTechnologySetup);

        public override int GetHashCode() => SingleElementConnectorSetup?.ProbeAssembliesSetup?.Count ?? 0;

        public ConventionalTechnologySetup Clone() => new ConventionalTechnologySetup()
        {
            SingleElementConnectorSetup = SingleElementConnectorSetup.Clone()
        };
    }
}
