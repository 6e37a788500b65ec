/*
 * Wraps the list of context-group output setups. Two setups are equal when their lists hold equal
 * groups in the same order.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R21.Setup.Outputs
{
    public class OutputSetup : IEquatable<OutputSetup>
    {
        /// <summary>
        /// Starts as an empty list. If it is set to null on either side, SequenceEqual in Equals
        /// throws ArgumentNullException.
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
            
            // Groups are compared in order, each through ContextGroupOutputSetup.Equals. Empty
            // lists on both sides are equal.
            if (!ContextGroupOutputSetups.SequenceEqual(other.ContextGroupOutputSetups))
            {
                return false;
            }

            return true;
        }

        public override bool Equals(object other)
        {
            // The as cast yields null for a null or a foreign object, which the typed overload
            // rejects.
            return Equals(other as OutputSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
