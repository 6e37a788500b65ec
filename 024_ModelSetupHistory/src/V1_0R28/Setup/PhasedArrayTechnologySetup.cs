/*
 * Pairs a single-element and a multi-element connector setup, both created empty by default, and
 * compares and clones them as a unit. Equality defers to each connector's own Equals, which
 * matches their probe assembly lists in order and treats a null list as equal only to another null
 * list.
 */
namespace ModelSetupHistory.V1_0R28.Setup
{
    public class PhasedArrayTechnologySetup
    {
        public SingleElementConnectorSetup SingleElementConnectorSetup { get; set; } = new SingleElementConnectorSetup();

        public MultiElementConnectorSetup MultiElementConnectorSetup { get; set; } = new MultiElementConnectorSetup();

        /// <inheritdoc />
        public bool Equals(PhasedArrayTechnologySetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (this == other)
            {
                return true;
            }

            // The static object.Equals returns true when both sides are null, false when only one
            // is, and otherwise calls the left member's Equals(object) override.
            return Equals(SingleElementConnectorSetup, other.SingleElementConnectorSetup) &&
                   Equals(MultiElementConnectorSetup, other.MultiElementConnectorSetup);
        }

        /// <inheritdoc />
        public override bool Equals(object other)
        {
            return Equals(other as PhasedArrayTechnologySetup);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        ///     Clone the <see cref="PhasedArrayTechnologySetup" />
        /// </summary>
        /// <returns>The deep clone</returns>
        public PhasedArrayTechnologySetup Clone()
        {
            // Both members must be non-null, or Clone throws.
            return new PhasedArrayTechnologySetup
            {
                SingleElementConnectorSetup = SingleElementConnectorSetup.Clone(),
                MultiElementConnectorSetup = MultiElementConnectorSetup.Clone()
            };
        }
    }
}
