/*
 * Holds the output setups of context groups as a list and compares two instances by that list,
 * element by element in order.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R25.Setup.Outputs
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

            // SequenceEqual uses the element type's default equality comparer. Lists of different
            // length or order, such as [a, b] against [b, a], are unequal.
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
