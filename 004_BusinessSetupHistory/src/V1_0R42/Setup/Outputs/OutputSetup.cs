/*
 * Holds the ordered list of context groups, each of which holds contexts that hold gates, so
 * equality goes down through that whole tree.
 */
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R42.Setup.Outputs
{
    /// <summary>Root</summary>
    public class OutputSetup : System.IEquatable<OutputSetup>
    {
        public List<ContextGroupOutputSetup> ContextGroupOutputSetups = new List<ContextGroupOutputSetup>();

        public bool Equals(OutputSetup other)
        {
            if (other == null) { return false; }
            if (this == other) { return true; }


            // Groups compare pairwise in order, so equal roots have the same number of groups and
            // each group matches its counterpart; two empty lists are equal.
            if (!ContextGroupOutputSetups.SequenceEqual(other.ContextGroupOutputSetups)) { return false; }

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
