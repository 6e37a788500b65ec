/*
 * Holds the list of context group output setups and compares two outputs group by group in order.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R30.Setup.Outputs
{
    public class OutputSetup : IEquatable<OutputSetup>
    {
        #region Public Attributes

        /// <summary>
        /// Starts empty so Equals can call SequenceEqual without first checking for null.
        /// </summary>
        public List<ContextGroupOutputSetup> ContextGroupOutputSetups = new List<ContextGroupOutputSetup>();

        #endregion

        #region Public Methods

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

            // The lists must match in length and order. Each pair goes through
            // ContextGroupOutputSetup.Equals, which in turn walks its contexts and their gates.
            if (!ContextGroupOutputSetups.SequenceEqual(other.ContextGroupOutputSetups))
            {
                return false;
            }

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
    }
}
