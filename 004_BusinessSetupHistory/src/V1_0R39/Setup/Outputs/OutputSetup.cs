/*
 * Top-level output setup holding an ordered list of context groups; two instances are equal when
 * both lists have the same count and each pair of groups matches in order by
 * ContextGroupOutputSetup.Equals, so two empty lists count as equal.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R39.Setup.Outputs
{
    public class OutputSetup : IEquatable<OutputSetup>
    {
        #region Public Methods
        public bool Equals(OutputSetup other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // The same groups in a different order make the setups unequal.
            if (!ContextGroupOutputSetups.SequenceEqual(other.ContextGroupOutputSetups))
                return false;

            return true;
        }

        public override bool Equals(Object other)
        {
            return Equals(other as OutputSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        #endregion

        #region Public Fields
        public List<ContextGroupOutputSetup> ContextGroupOutputSetups = new List<ContextGroupOutputSetup>();
        #endregion
    }
}
