using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R45.Setup.Conventional
{
	/// <summary>
	/// This class encapsulates all parameters and attributes of a beam.
	/// </summary>
	public class ConventionalBeamSetup 
		: IEquatable<ConventionalBeamSetup>
	{
		/// <summary>
		/// Gets or sets the refracted angle of the beam.
		/// </summary>
		/// <value>
		/// The refracted angle.
		/// </value>
		public double RefractedAngle;

		/// <summary>
		/// Gets or sets the primary offset of the beam index point.
		/// </summary>
		/// <value>
		/// The primary offset.
		/// </value>
		public double PrimaryOffset;

		/// <summary>
		/// Gets or sets the secondary offset of the beam index point.
		/// </summary>
		/// <value>
		/// The secondary offset.
		/// </value>
		public double SecondaryOffset;

		#region IEquatable<ConventionalBeamSetup> Members

		/// <summary>
		///     Indicates whether the current object is equal to another object of the same type.
		/// </summary>
		/// <returns>
		///     true if the current object is equal to the <paramref name="other"/> parameter; otherwise, false.
		/// </returns>
		/// <param name="other">An object to compare with this object.</param>
		public bool Equals(ConventionalBeamSetup other)
		{
			if (other == null) return false;
			if (ReferenceEquals(this, other)) return true;

			// This is an exact comparison through double.Equals with no tolerance. Values that
			// differ only by rounding are unequal, while two NaN values count as equal.
			return 
				RefractedAngle.Equals(other.RefractedAngle) && PrimaryOffset.Equals(other.PrimaryOffset) &&
				SecondaryOffset.Equals(other.SecondaryOffset);
		}

		/// <summary>
		///     Determines whether the specified <see cref="System.Object" />, is equal to this instance.
		/// </summary>
		/// <param name="obj">The <see cref="System.Object" /> to compare with this instance.</param>
		/// <returns>
		///     <c>true</c> if the specified <see cref="System.Object" /> is equal to this instance; otherwise, <c>false</c>.
		/// </returns>
		public override bool Equals(object obj)
		{
			// The as cast gives null for null or another type, and Equals(ConventionalBeamSetup)
			// then returns false. A derived instance is compared on these three fields only.
			return Equals(obj as ConventionalBeamSetup);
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
