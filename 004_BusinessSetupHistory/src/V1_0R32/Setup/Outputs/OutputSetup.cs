/*
 * Holds the ordered list of context group output setups. Two output setups are equal when those
 * lists have the same count and pairwise-equal entries in the same order, judged by the entries'
 * own equality.
 */
using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Phasers 3rd V1_0R32 Business Layer
/// </summary>
namespace BusinessSetupHistory.V1_0R32.Setup.Outputs
{
    /// <summary>
    /// class for defining Output setup
    /// </summary>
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

            // Two empty lists compare equal, and any difference in order makes the setups unequal.
            if (!ContextGroupOutputSetups.SequenceEqual(other.ContextGroupOutputSetups))
            {
                return false;
            }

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
