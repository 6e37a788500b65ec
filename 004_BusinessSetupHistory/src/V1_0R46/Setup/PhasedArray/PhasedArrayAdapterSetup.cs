using System;
using System.Collections.Generic;
using System.Linq;

using BusinessSetupHistory.V1_0R46.Setup.Conventional;

namespace BusinessSetupHistory.V1_0R46.Setup.PhasedArray
{
	/// <summary>
	/// Setup of a Phased Array adapter
	/// </summary>
	public class PhasedArrayAdapterSetup : IEquatable<PhasedArrayAdapterSetup>
	{
		/// <summary>
		/// the model
		/// </summary>
		public string Model;
		/// <summary>
		/// The phased array connectors.
		/// </summary>
		public List<PhasedArrayConnectorSetup> PhasedArrayConnectorSetups = new List<PhasedArrayConnectorSetup>();
		/// <summary>
		/// The conventional connectors
		/// </summary>
		public List<ConventionalConnectorSetup> ConventionalConnectorSetups = new List<ConventionalConnectorSetup>();

		public bool Equals( PhasedArrayAdapterSetup other )
		{
			if( other == null )
			{
				return false; // Only the same type is equal => No need to test further
			}

			if( ReferenceEquals( this, other ) )
			{
				return true; // same reference is the same object => No need to test further
			}

			// Model may be null on either side; two null Models count as equal. Both connector
			// lists must be non-null and match in order.
			return string.Equals( Model, other.Model ) &&
			       ( PhasedArrayConnectorSetups.SequenceEqual( other.PhasedArrayConnectorSetups ) ) &&
			       ( ConventionalConnectorSetups.SequenceEqual( other.ConventionalConnectorSetups ) );
		}

		public override bool Equals( object other )
		{
			// A null or unrelated object fails the as-cast and yields false. A derived instance is
			// accepted.
			PhasedArrayAdapterSetup otherInMemory = other as PhasedArrayAdapterSetup;
			return otherInMemory != null && Equals( otherInMemory );
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
	}
}
