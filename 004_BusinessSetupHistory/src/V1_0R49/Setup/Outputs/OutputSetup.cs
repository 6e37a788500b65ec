/*
 * A top-level list of context group outputs. Two setups are equal when their groups match pairwise
 * in order, which in turn compares contexts and gates down the tree.
 */
namespace BusinessSetupHistory.V1_0R49.Setup.Outputs
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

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

            // A different count, a different order or any differing group gives false; two empty
            // lists are equal.
            if (!this.ContextGroupOutputSetups.SequenceEqual(other.ContextGroupOutputSetups))
            {
                return false;
            }

            return true;
        }

        public override bool Equals(object other)
        {
            return this.Equals(other as OutputSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
