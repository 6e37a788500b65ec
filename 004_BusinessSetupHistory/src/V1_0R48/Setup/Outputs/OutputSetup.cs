/*
 * Holds the ordered list of context groups and treats two setups as equal when their groups match
 * one by one in order.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R48.Setup.Outputs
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

            // SequenceEqual calls ContextGroupOutputSetup.Equals at each position, which descends
            // into contexts and gates; two empty lists are equal, and a null list on either side
            // makes SequenceEqual throw.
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
        
        // this method is here to avoid a compiler warning even though we don't use that GetHashCode anywhere
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
