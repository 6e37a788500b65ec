using System;
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R40.Setup.Outputs
{
    /// <summary>
    /// All elements of the A-Scan (signal amplitude) are dependent of time.
    /// The gate configuration allows you to select a portion of this A-Scan to be post-processed.
    /// For each gate, the state, size (start and range) and the threshold can be set.
    /// </summary>
    public class OutputSetup : IEquatable<OutputSetup>
    {
        /// <summary>
        /// Groups are held and compared in list order.
        /// </summary>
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

            // Order-sensitive, and each group comparison descends through contexts and gates.
            bool areSame = ContextGroupOutputSetups.SequenceEqual(other.ContextGroupOutputSetups);
            return areSame;
        }

        /// <summary>
        /// A null or another type reaches Equals(null) and returns false.
        /// </summary>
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
