/*
 * Holds the ordered list of context groups. Two outputs are equal when both lists hold equal
 * groups in the same order, each group compared by its own Equals down through contexts, gates and
 * elements.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R16.Setup.Outputs
{
	public class OutputSetup : IEquatable<OutputSetup>
	{
		public List<ContextGroupOutputSetup> ContextGroupOutputSetups = new List<ContextGroupOutputSetup>();

		public bool Equals(OutputSetup other)
		{
			if(other == null)
			{
				return false;
			}

			if(ReferenceEquals(this, other))
			{
				return true;
			}

			if(!ContextGroupOutputSetups.SequenceEqual(other.ContextGroupOutputSetups))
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
