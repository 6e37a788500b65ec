using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R26.Setup.Enums;

namespace BusinessSetupHistory.V1_0R26.Setup
{
	/// <summary>
	/// Manage material properties
	/// </summary>
	public class MaterialSetup : IEquatable<MaterialSetup>
	{
		/// <summary>
		/// Gets or sets the key.
		/// </summary>
		/// <value>
		/// The key.
		/// </value>
		public string Key;

		/// <summary>
		/// Gets or sets the longitudinal wave velocity.
		/// </summary>
		/// <value>
		/// The longitudinal wave velocity.
		/// </value>
		public double LongitudinalWaveVelocity;

		/// <summary>
		/// Gets or sets the shear wave velocity.
		/// </summary>
		/// <value>
		/// The shear wave velocity.
		/// </value>
		public double? ShearWaveVelocity;

		/// <summary>
		/// Gets or sets the density.
		/// </summary>
		/// <value>
		/// The density.
		/// </value>
		public double Density;

		/// <summary>
		/// Gets or sets the longitudinal wave attenuation coefficient.
		/// </summary>
		/// <value>
		/// The longitudinal wave attenuation coefficient.
		/// </value>
		public double LongitudinalWaveAttenuationCoefficient;

		/// <summary>
		/// Gets or sets the shear wave attenuation coefficient.
		/// </summary>
		/// <value>
		/// The shear wave attenuation coefficient.
		/// </value>
		public double ShearWaveAttenuationCoefficient;

		/// <summary>
		/// Indicates whether the current object is equal to another object of the same type.
		/// </summary>
		/// <returns>
		/// true if the current object is equal to the <paramref name="other" /> parameter otherwise, false.
		/// </returns>
		/// <param name="other">An object to compare with this object.</param>
		public bool Equals(MaterialSetup other)
		{
			// Checks run from the cheap nullability test to the numeric ones, and the first
			// mismatch returns false. A null argument never matches.
			if (other == null) { return false; }
			if (ReferenceEquals(this, other)) { return true; }

			// A shear velocity present on only one side makes the materials different before any
			// number is read.
			if (ShearWaveVelocity.HasValue != other.ShearWaveVelocity.HasValue) { return false; }

			// The remaining numeric properties all use a 1e-14 tolerance.
			if (!Comparison.AreApproximatelyEqual(LongitudinalWaveVelocity,
				    other.LongitudinalWaveVelocity, 1e-14)) { return false; }

			if (!Comparison.AreApproximatelyEqual(Density, other.Density, 1e-14)) { return false; }

			if (!Comparison.AreApproximatelyEqual(LongitudinalWaveAttenuationCoefficient,
				    other.LongitudinalWaveAttenuationCoefficient, 1e-14)) { return false; }

			// The shear attenuation coefficient is compared even when neither side has a shear
			// velocity.
			if (!Comparison.AreApproximatelyEqual(ShearWaveAttenuationCoefficient,
				    other.ShearWaveAttenuationCoefficient, 1e-14)) { return false; }

			// This is reached only when both sides have a shear velocity or both lack one. Two
			// absent values count as equal.
			if (ShearWaveVelocity.HasValue && other.ShearWaveVelocity.HasValue)
				return Comparison.AreApproximatelyEqual(ShearWaveVelocity.Value, other.ShearWaveVelocity.Value, 1e-14);

			return true;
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
			return Equals(other as MaterialSetup);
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
