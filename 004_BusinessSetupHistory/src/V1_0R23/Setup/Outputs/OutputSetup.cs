/*
 * Holds the ordered list of context groups for an output setup. Two setups are equal when the
 * groups match pairwise in order through ContextGroupOutputSetup.Equals.
 */
using BusinessSetupHistory.V1_0R23.Setup.Outputs;
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R23.Setup.Outputs 
{
	public class OutputSetup : System.IEquatable<OutputSetup>
	{
		public List<ContextGroupOutputSetup> ContextGroupOutputSetups = new List<ContextGroupOutputSetup>();

		public bool Equals(OutputSetup other)
		{
			if (ReferenceEquals(other, null)) return false;
			if (ReferenceEquals(this, other)) return true;
			// A group list of a different length or order makes the setups unequal.
			return ContextGroupOutputSetups.SequenceEqual(other.ContextGroupOutputSetups);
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
