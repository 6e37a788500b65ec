/*
 * Holds all context groups of an output setup and treats two setups as equal when their group
 * lists have the same length and equal groups in the same order.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R10.Setup.Outputs
{
    public class OutputSetup : IEquatable<OutputSetup>
    {
        /// <summary>
        /// Liste of all context groups
        /// </summary>
        public List<ContextGroupOutputSetup> ContextGroupOutputSetups = new List<ContextGroupOutputSetup>();

        public bool Equals(OutputSetup other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;

            // Each pair is compared through ContextGroupOutputSetup.Equals, which in turn compares
            // its contexts, gates and elements.
            if (!ContextGroupOutputSetups.SequenceEqual(other.ContextGroupOutputSetups)) return false;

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
