/*
 * Holds the list of context groups for an output setup and compares two setups by those groups.
 */
using System;
using System.Collections.Generic;
using System.Linq;

// ReSharper disable once CheckNamespace
namespace BusinessSetupHistory.V1_0R43.Setup.Outputs
{
	public class OutputSetup : IEquatable<OutputSetup>
	{
        public List<ContextGroupOutputSetup> ContextGroupOutputSetups = new List<ContextGroupOutputSetup>();

        public bool Equals(OutputSetup other)
        {
            if (other == null) return false;

            if (ReferenceEquals(this, other)) return true;

            // SequenceEqual compares the groups in order using their typed Equals. Two empty lists
            // are equal, and the same groups in a different order are not.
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
