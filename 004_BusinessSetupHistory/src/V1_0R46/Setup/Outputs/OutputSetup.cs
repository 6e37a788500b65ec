/*
 * Top-level output setup holding an ordered list of context group setups. Two setups are equal
 * only when their lists have the same length and each pair of groups, taken in order, is equal
 * under ContextGroupOutputSetup.Equals.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R46.Setup.Outputs
{
    public class OutputSetup : IEquatable<OutputSetup>
    {
        public List<ContextGroupOutputSetup> ContextGroupOutputSetups = new List<ContextGroupOutputSetup>();

        #region Overridden Methods ...

        public bool Equals(OutputSetup other)
        {
            if (other == null)
                return false;

            if (this == other)
                return true;

            // If either list is null, SequenceEqual throws ArgumentNullException instead of
            // returning false.
            var isEqual = ContextGroupOutputSetups.SequenceEqual(other.ContextGroupOutputSetups);

            if (isEqual == false)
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
