/*
 * Holds the whole conventional layout as an ordered list of connectors. The constructor starts
 * with an empty list. Equals treats two setups as equal when their lists hold equal connectors in
 * the same order, with each pair checked by ConventionalConnectorSetup.Equals.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace BusinessSetupHistory.V1_0R26.Setup.Conventional
{
    //---------------------------------------------------------------------------------------
    // ConventionalTechnologySetup
    /// <summary>
    /// Description of the full conventional layout setup, all conventional probe and option.
    /// </summary>
    public class ConventionalTechnologySetup : IEquatable<ConventionalTechnologySetup>
    {
        /// <summary>
        /// Description is metadata read through reflection and plays no part in Equals.
        /// </summary>
        [Description("List of conventional connector describing the full layout.")]
        public List<ConventionalConnectorSetup> Connectors;

        public ConventionalTechnologySetup()
        {
            // Starting with an empty list keeps Equals from meeting a null here. If a caller sets
            // Connectors to null on either side, SequenceEqual throws ArgumentNullException.
            Connectors = new List<ConventionalConnectorSetup>();
        }

        //-----------------------------------------------------------------------------------
        public bool Equals(ConventionalTechnologySetup other)
        {
            if (other is null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // Order matters: [A, B] and [B, A] differ even with the same contents. Lists of
            // different lengths differ, and two empty lists are equal.
            return Connectors.SequenceEqual(other.Connectors);
        }

        //-----------------------------------------------------------------------------------
        public override bool Equals(object other)
        {
            return Equals(other as ConventionalTechnologySetup);
        }

        //-----------------------------------------------------------------------------------
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
