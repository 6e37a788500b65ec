/*
 * Holds the full output setup as an ordered list of context groups and compares two setups group
 * by group.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R6.Setup.Outputs
{
    public class OutputSetup : IEquatable<OutputSetup>
    {
        public List<ContextGroupOutputSetup> ContextGroupOutputSetups = new List<ContextGroupOutputSetup>();

        #region IEquatable implementation
        public bool Equals(OutputSetup other)
        {
            if (other == null)
                return false;
            if (ReferenceEquals(this, other))
                return true;

            // Groups must match in count and in order, each through
            // ContextGroupOutputSetup.Equals. Two empty lists count as equal.
            if (!ContextGroupOutputSetups.SequenceEqual(other.ContextGroupOutputSetups))
                return false;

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
        #endregion
    }
}
