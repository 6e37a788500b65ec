/*
 * Defines the connector setups for two probing technologies: the conventional setup holds a
 * single-element connector, and the phased array setup holds both a single-element and a
 * multi-element connector. Each compares its connectors by value and clones them into a new
 * instance.
 */
using Enums = Minoza.Model.Setup.Enums;

namespace Minoza.Model.Setup
{
    // Conventional
    public class ConventionalTechnologySetup
    {
        public SingleElementConnectorSetup SingleElementConnectorSetup = new SingleElementConnectorSetup();

        public bool Equals(ConventionalTechnologySetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // With two arguments this call resolves to the static object.Equals, which returns
            // true for two nulls and false for one null, and otherwise calls the connector's
            // Equals(object) override.
            return Equals(SingleElementConnectorSetup, other.SingleElementConnectorSetup);
        }

        public override bool Equals(object other)
        {
            return Equals(other as ConventionalTechnologySetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public ConventionalTechnologySetup Clone()
        {
            // The connector is cloned directly, so a null connector throws NullReferenceException
            // here.
            return new ConventionalTechnologySetup
            {
                SingleElementConnectorSetup = SingleElementConnectorSetup.Clone()
            };
        }

    }

    // Phase Array


    public class PhasedArrayTechnologySetup
    {
        public SingleElementConnectorSetup SingleElementConnectorSetup = new SingleElementConnectorSetup();
        public MultiElementConnectorSetup MultiElementConnectorSetup = new MultiElementConnectorSetup();

        public bool Equals(PhasedArrayTechnologySetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Both connectors go through the null-tolerant static object.Equals, and the
            // multi-element connectors are compared only when the single-element ones match.
            return Equals(SingleElementConnectorSetup, other.SingleElementConnectorSetup)
                   && Equals(MultiElementConnectorSetup, other.MultiElementConnectorSetup);
        }

        public override bool Equals(object other)
        {
            return Equals(other as PhasedArrayTechnologySetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public PhasedArrayTechnologySetup Clone()
        {
            return new PhasedArrayTechnologySetup
            {
                SingleElementConnectorSetup = SingleElementConnectorSetup.Clone(),
                MultiElementConnectorSetup = MultiElementConnectorSetup.Clone()
            };
        }
    }
}
