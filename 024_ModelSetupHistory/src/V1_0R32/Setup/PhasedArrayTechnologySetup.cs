/*
 * Wraps the single-element and multi-element connector setups of a phased-array technology,
 * comparing both through their own Equals and deep-copying both in Clone.
 */
using BaseUtil.Net.Math;

namespace ModelSetupHistory.V1_0R32.Setup
{
    public class PhasedArrayTechnologySetup
    {
        public SingleElementConnectorSetup SingleElementConnectorSetup = new SingleElementConnectorSetup();
        public MultiElementConnectorSetup MultiElementConnectorSetup = new MultiElementConnectorSetup();

        public bool Equals(PhasedArrayTechnologySetup other)
        {
            if(other == null)
            {
                return false;
            }

            if(ReferenceEquals(this, other))
            {
                return true;
            }

            // The static object.Equals calls treat two null connectors as equal and a single null
            // as unequal before reaching each connector type's Equals(object).
            return Equals(SingleElementConnectorSetup, other.SingleElementConnectorSetup) &&
                   Equals(MultiElementConnectorSetup, other.MultiElementConnectorSetup);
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
            // Both connector fields start non-null, but Clone calls Clone on each directly, so
            // setting either field to null makes Clone throw NullReferenceException.
            return new PhasedArrayTechnologySetup
            {
                SingleElementConnectorSetup = SingleElementConnectorSetup.Clone(),
                MultiElementConnectorSetup  = MultiElementConnectorSetup.Clone(),
            };
        }
    }
}
