/*
 * Describes one probe assembly by its connector identifier, its receiver and centering flags and
 * its leg count, with field-wise equality and a copy.
 */
using System;
using BaseUtil.Net;

namespace ModelSetupHistory.V1_0R31.Setup
{
	public class ProbeAssemblySetup
	{
		public int ConnectorIdentifier;
		public bool ProbeAssemblyHasReceiver;
		public bool ProbeAssemblyIsCentered;
		public int LegCount;

		///<inheritdoc cref="IEquatable{T}"/>
		public bool Equals(ProbeAssemblySetup other)
		{
			if (other == null)
				return false;

			if (ReferenceEquals(this, other))
				return true;

			// All four fields must match. For example, two assemblies with the same connector
			// identifier but a different LegCount are unequal.
			var equal = ConnectorIdentifier == other.ConnectorIdentifier &&
				ProbeAssemblyHasReceiver == other.ProbeAssemblyHasReceiver &&
				ProbeAssemblyIsCentered == other.ProbeAssemblyIsCentered &&
				LegCount == other.LegCount;

			return equal;
		}

		public override bool Equals(object other)
		{

			return this.Equals(other as ProbeAssemblySetup);
		}

		/// <inheritdoc cref="Object.GetHashCode"/>
		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		/// <summary>
		/// Gets a copy of this instance.
		/// </summary>
		/// <returns>
		/// A new copy.
		/// </returns>
		public ProbeAssemblySetup Clone()
		{

			// Every field is a value type, so this copy shares nothing with the original and is
			// equal to it under Equals.
			return new ProbeAssemblySetup()
			{
				ConnectorIdentifier = ConnectorIdentifier,
				ProbeAssemblyHasReceiver = ProbeAssemblyHasReceiver,
				ProbeAssemblyIsCentered = ProbeAssemblyIsCentered,
				LegCount = LegCount
			};
		}
	}
}
