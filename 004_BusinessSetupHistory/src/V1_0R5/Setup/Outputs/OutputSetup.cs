/*
 * Holds the list of context groups for the output technology and compares two outputs group by
 * group in order.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R5.Setup.Outputs
{
    /// <summary>
    /// Setup content for the Output technology
    /// </summary>
    public class OutputSetup : IEquatable<OutputSetup>
    {
        /// <summary>
        /// Context setups
        /// </summary>
        public List<ContextGroupOutputSetup> ContextGroupOutputSetups = new List<ContextGroupOutputSetup>();

        #region Implementation of IEquatable<OutputSetup>

        public bool Equals(OutputSetup other)
        {
            if (other is null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Each pair goes through ContextGroupOutputSetup.Equals, which in turn compares
            // contexts, gates and elements. One differing gate anywhere makes the outputs unequal,
            // and so does a different group count or order.
            if (!ContextGroupOutputSetups.SequenceEqual(other.ContextGroupOutputSetups))
            {
                return false;
            }

            return true;
        }

        #endregion

        #region Overrides of Object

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
