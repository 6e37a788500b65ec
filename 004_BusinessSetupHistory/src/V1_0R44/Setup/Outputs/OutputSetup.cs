/*
 * Holds the instrument output setup as an ordered list of context groups, and two setups are equal
 * when those lists match group by group.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace BusinessSetupHistory.V1_0R44.Setup.Outputs
{
	/// <summary>
	///     Setup for the instrument outputs.
	/// </summary>
	public class OutputSetup : IEquatable<OutputSetup>
	{
		/// <summary>
		///     Gets or sets list containing all ContextGroupSetup.
		/// </summary>
		public List<ContextGroupOutputSetup> ContextGroupOutputSetups = new List<ContextGroupOutputSetup>();

		#region Equality

		public bool Equals(OutputSetup other)
		{
			if (other == null) return false;
			if (ReferenceEquals(this, other)) return true;

			// Groups are compared pairwise in list order through ContextGroupOutputSetup.Equals,
			// so the same groups in a different order are unequal, and a null list on either side
			// throws.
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

		#endregion
	}
}
