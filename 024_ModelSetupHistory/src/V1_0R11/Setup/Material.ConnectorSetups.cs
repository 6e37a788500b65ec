/*
 * Holds the connector settings. ConventionalTechnologySetup wraps one SingleElementConnectorSetup,
 * and MultiElementConnectorSetup keeps an ordered list of probe assembly setups. Both compare by
 * value, draw their hash codes from the same data that Equals compares, and build a Clone by
 * calling Clone on each child.
 */
namespace ModelSetupHistory.V1_0R11.Setup
{
	using System;
	using System.Collections.Generic;
	using System.Linq;

	using Enums;

	#region ConventionalTechnologySetup
	public class ConventionalTechnologySetup
	{
		public SingleElementConnectorSetup SingleElementConnectorSetup = new SingleElementConnectorSetup();

		#region IEquatable
		public bool Equals(ConventionalTechnologySetup other)
		{
			if (other == null) { return false; }
			if (ReferenceEquals(this, other)) { return true; }

			// The static object.Equals handles a null on either side. Two null connector setups
			// count as equal, and a single null makes the result false.
			return Equals(SingleElementConnectorSetup, other.SingleElementConnectorSetup);
		}
		public override bool Equals(object other) { return this.Equals(other as ConventionalTechnologySetup); }
		public override int GetHashCode() { return SingleElementConnectorSetup?.GetHashCode() ?? 0; }
		#endregion IEquatable

		public ConventionalTechnologySetup Clone()
		{
			return new ConventionalTechnologySetup
			{
				SingleElementConnectorSetup = SingleElementConnectorSetup.Clone()
			};
		}
	}
	#endregion

	#region MultiElementConnectorSetup
	public class MultiElementConnectorSetup
	{
		public List<ProbeAssemblySetup> ProbeAssembliesSetup;

		#region IEquatable
		/// <summary>
		/// Probe assemblies must match element by element in order. A null list equals only a null
		/// list.
		/// </summary>
		public bool Equals(MultiElementConnectorSetup other)
		{
			if (other == null) { return false; }
			if (ReferenceEquals(this, other)) { return true; }

			if (ProbeAssembliesSetup == null || other.ProbeAssembliesSetup == null) { return ProbeAssembliesSetup == other.ProbeAssembliesSetup; }
			return ProbeAssembliesSetup.SequenceEqual(other.ProbeAssembliesSetup);
		}
		public override bool Equals(object other) { return this.Equals(other as MultiElementConnectorSetup); }
		/// <summary>
		/// Hashing on the count alone keeps equal lists on equal hashes, since lists that match
		/// element by element always have the same length. A null list hashes to 0, the same as an
		/// empty one.
		/// </summary>
		public override int GetHashCode() { return ProbeAssembliesSetup == null ? 0 : ProbeAssembliesSetup.Count; }
		#endregion IEquatable

		/// <summary>
		/// A null ProbeAssembliesSetup stays null.
		/// </summary>
		public MultiElementConnectorSetup Clone()
		{
			return new MultiElementConnectorSetup
			{
				ProbeAssembliesSetup = ProbeAssembliesSetup?.Select(item => item.Clone()).ToList()
			};
		}
	}
	#endregion
}
