using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace BusinessSetupHistory.V1_0R44.Setup.Conventional
{
	/// <summary>
	///     Class to store the Conventional technology setup.
	/// </summary>
	public class ConventionalTechnologySetup 
		: IEquatable<ConventionalTechnologySetup>
	{
		/// <summary>
		///     Gets or sets the list containing all Setup.
		/// </summary>
		public List<ConventionalConnectorSetup> Connectors;

		/// <summary>
		///     Initializes a new instance of the <see cref="ConventionalTechnologySetup"/> class.
		/// </summary>
		public ConventionalTechnologySetup()
		{
		    // The list is initialized here because Equals passes it to SequenceEqual, which throws
		    // ArgumentNullException on null.
		    Connectors =  new List<ConventionalConnectorSetup>();
		}

		#region IEquatable<ConventionalTechnologySetup> implementation

		public bool Equals(ConventionalTechnologySetup other)
		{
			if (other == null) return false;
			if (ReferenceEquals(this, other)) return true;

			// The comparison is order-sensitive, connector by connector, and two empty lists are
			// equal.
			return Connectors.SequenceEqual(other.Connectors);
		}

		public override bool Equals(object other)
		{
			var otherSetup = other as ConventionalTechnologySetup;
			return otherSetup != null && Equals(otherSetup);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
		#endregion
	}
}
