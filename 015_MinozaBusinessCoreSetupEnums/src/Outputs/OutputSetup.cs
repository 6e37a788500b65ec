/*
 * Top of the output tree: an ordered list of context group output setups, whose equality holds
 * when both lists have the same groups in the same order.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Minoza.BusinessCore.Setup.Outputs
{
    public class OutputSetup : IEquatable<OutputSetup>
    {
        public List<ContextGroupOutputSetup> ContextGroupOutputSetups = new List<ContextGroupOutputSetup>();

        public bool Equals(OutputSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Each pair is compared through ContextGroupOutputSetup.Equals, which in turn compares
            // contexts and gates, so a change anywhere below makes the two setups unequal.
            if (!ContextGroupOutputSetups.SequenceEqual(other.ContextGroupOutputSetups))
            {
                return false;
            }

            return true;
        }

        public override bool Equals(object other)
        {
            return Equals(other as OutputSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
