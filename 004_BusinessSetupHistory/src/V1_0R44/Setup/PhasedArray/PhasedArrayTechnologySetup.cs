using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace BusinessSetupHistory.V1_0R44.Setup.PhasedArray
{
	/// <summary>
	///     This class stores the PhasedArray technology setup.
	/// </summary>
	public class PhasedArrayTechnologySetup 
		: IEquatable<PhasedArrayTechnologySetup>
	{
		/// <summary>
		///     Initializes a new instance of the <see cref="PhasedArrayTechnologySetup"/> class.
		/// </summary>
		public PhasedArrayTechnologySetup()
		{
		    // Equals relies on this empty list, because SequenceEqual throws ArgumentNullException
		    // when either Connectors list is null.
		    Connectors = new List<PhasedArrayConnectorSetup>();
		}

		/// <summary>
		///     Gets or sets the Phased Array connectors.
		/// </summary>
		public List<PhasedArrayConnectorSetup> Connectors;

		#region Implementation of IEquatable<PhasedArrayTechnologySetup>

		/// <summary>
		///     Indicates whether the current object is equal to another object of the same type.
		/// </summary>
		/// <returns>
		///     true if the current object is equal to the <paramref name="other"/> parameter; otherwise, false.
		/// </returns>
		/// <param name="other">An object to compare with this object.</param>
		public bool Equals(PhasedArrayTechnologySetup other)
		{
			if (other == null) return false;
			if (ReferenceEquals(this, other)) return true;

			// The comparison is order-sensitive and goes connector by connector through each one's
			// Equals. The same connectors in another order, or one extra connector, make the
			// setups unequal. Two empty lists are equal.
			return Connectors.SequenceEqual(other.Connectors);
		}

		/// <summary>
		///     Determines whether the specified <see cref="System.Object" />, is equal to this instance.
		/// </summary>
		/// <param name="other">The <see cref="System.Object" /> to compare with this instance.</param>
		/// <returns>
		///     <c>true</c> if the specified <see cref="System.Object" /> is equal to this instance; otherwise, <c>false</c>.
		/// </returns>
		public override bool Equals(object other)
		{
			var otherSetup = other as PhasedArrayTechnologySetup;
			return otherSetup != null && Equals(otherSetup);
		}

		/// <summary>
		///     Returns a hash code for this instance.
		/// </summary>
		/// <returns>
		///     A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table. 
		/// </returns>
		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
		#endregion

	}
}
