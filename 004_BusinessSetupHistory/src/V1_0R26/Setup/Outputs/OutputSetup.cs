/*
 * Holds the list of context-group output setups and compares two instances by the contents of that
 * list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace BusinessSetupHistory.V1_0R26.Setup.Outputs
{
    //---------------------------------------------------------------------------------------
    // OutputSetup
    /// <summary>
    /// Description of the default output setup.
    /// </summary>
    public class OutputSetup : IEquatable<OutputSetup>
    {
        /// <summary>
        /// Starts empty; Equals enumerates this list and the other one, so neither may be null at
        /// that point.
        /// </summary>
        [Description("List of context group configuration.")]
        public List<ContextGroupOutputSetup> ContextGroupOutputSetups = new List<ContextGroupOutputSetup>();

        //-----------------------------------------------------------------------------------
        public bool Equals(OutputSetup other)
        {
            if (other is null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // SequenceEqual needs the same count and pairwise equal elements in the same order,
            // using the element type's default equality comparer; the same items in another order
            // are unequal.
            if (!ContextGroupOutputSetups.SequenceEqual(other.ContextGroupOutputSetups))
                return false;

            return true;
        }

        //-----------------------------------------------------------------------------------
        public override bool Equals(object other)
        {
            // Arguments that are not an OutputSetup become null and compare false.
            return Equals(other as OutputSetup);
        }

        //-----------------------------------------------------------------------------------
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
