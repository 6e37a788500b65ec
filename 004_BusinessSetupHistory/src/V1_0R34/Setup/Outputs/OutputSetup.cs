/*
 * Holds a list of context group output setups and compares two instances by their lists, element
 * by element in order, using the default equality of ContextGroupOutputSetup.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R34.Setup.Outputs
{
	public class OutputSetup : IEquatable<OutputSetup>
	{
		public List<ContextGroupOutputSetup> ContextGroupOutputSetups = new List<ContextGroupOutputSetup>();

		public bool Equals(OutputSetup other)
		{
			if (other == null)
				return false;

			if (this == other)
				return true;

			// Order counts: the same groups in another order, or lists of different length, give
			// false.
			if (ContextGroupOutputSetups.SequenceEqual(other.ContextGroupOutputSetups) == false)
				return false;
			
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
