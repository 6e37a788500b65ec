/*
 * Top-level output setup: an ordered list of context groups. Two setups are equal when their group
 * lists match element by element through ContextGroupOutputSetup.Equals.
 */
using System;
using System.Linq;
using System.Collections.Generic;

//******************************************************************************
namespace BusinessSetupHistory.V1_0R3.Setup.Outputs
{
    public class OutputSetup : IEquatable<OutputSetup>
    {
        #region Methods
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

            // The list is the only state, so this check alone decides the result; the same groups
            // in another order, or one extra group, make the setups unequal.
            if (!ContextGroupOutputSetups.SequenceEqual(other.ContextGroupOutputSetups))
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
        #endregion

        #region Fields

        public List<ContextGroupOutputSetup> ContextGroupOutputSetups = new List<ContextGroupOutputSetup>();
    #endregion
    }
}
