using System;
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R22.Setup.Outputs
{
    /// <summary>
    /// The top-level output container, holding the ordered list of context groups. Two outputs are
    /// equal when their groups match pairwise in the same order.
    /// </summary>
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

            // Each group comparison goes down into its contexts, gates and element outputs, so one
            // differing value anywhere below makes the outputs unequal.
            if (!ContextGroupOutputSetups.SequenceEqual(other.ContextGroupOutputSetups))
            {
                return false;
            }

            return true;
        }

        public override bool Equals(object other) => Equals(other as OutputSetup);

        public override int GetHashCode() => base.GetHashCode();
    }
}
