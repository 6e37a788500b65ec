using BusinessSetupHistory.V1_0R26.Setup.Enums;
using System;

namespace BusinessSetupHistory.V1_0R26.Setup
{
	/// <summary>
	/// Manages specimen setup
	/// </summary>
	public class SpecimenSetup : IEquatable<SpecimenSetup>
	{
		/// <summary>
		/// Gets or sets the type of the part.
		/// </summary>
		/// <value>
		/// The type of the part.
		/// </value>
		public PartType PartType;

		/// <summary>
		/// Gets or sets the plate.
		/// </summary>
		/// <value>
		/// The plate.
		/// </value>
		public PlateSetup Plate;

		/// <summary>
		/// Gets or sets the pipe.
		/// </summary>
		/// <value>
		/// The pipe.
		/// </value>
		public PipeSetup Pipe;

		/// <summary>
		/// The bar setup.
		/// </summary>
		public BarSetup Bar;

		/// <summary>
		/// Indicates whether the current object is equal to another object of the same type.
		/// </summary>
		/// <returns>
		/// true if the current object is equal to the <paramref name="other" /> parameter otherwise, false.
		/// </returns>
		/// <param name="other">An object to compare with this object.</param>
		public bool Equals(SpecimenSetup other)
		{
			if (other == null)
				return false;

			if (ReferenceEquals(this, other))
				return true;

			// Plate, Pipe and Bar are all compared whatever PartType says, so a leftover setup for
			// an unused part type still marks two specimens as different. Static object.Equals
			// makes two nulls match and one null differ.
			return
				PartType == other.PartType &&
				Equals(Plate, other.Plate) &&
				Equals(Pipe, other.Pipe) &&
				Equals(Bar, other.Bar);
		}

		/// <summary>
		/// Determines whether the specified <see cref="System.Object" /> is equal to this instance.
		/// </summary>
		/// <param name="other">The <see cref="System.Object" /> to compare with this instance.</param>
		/// <returns>
		///   <c>true</c> if the specified <see cref="System.Object" /> is equal to this instance; otherwise, <c>false</c>.
		/// </returns>
		public override bool Equals(object other)
		{
			return Equals(other as SpecimenSetup);
		}

		/// <summary>
		/// Returns a hash code for this instance.
		/// </summary>
		/// <returns>
		/// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table.
		/// </returns>
		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
	}
}
