/*
 * Holds a material's wave velocities, density and attenuation coefficients, and compares them with
 * a 1e-14 tolerance. Key takes no part in equality, so materials with different keys but matching
 * values are equal. The shear wave velocity is optional.
 */
using System;

namespace BusinessSetupHistory.V1_0R27.Setup
{
	public class MaterialSetup : IEquatable<MaterialSetup>
	{
		public string Key;
		public double LongitudinalWaveVelocity;
		public double? ShearWaveVelocity;
		public double Density;
		public double LongitudinalWaveAttenuationCoefficient;
		public double ShearWaveAttenuationCoefficient;

		public bool Equals(MaterialSetup other)
		{
			if (other == null) return false;
			if (ReferenceEquals(this, other)) return true;

			// Check if the first is null while the second is not
			if(ShearWaveVelocity.HasValue != other.ShearWaveVelocity.HasValue)
				return false;
		
			// Shear velocity presence was checked just above, so any case where only one side has
			// a value has already returned false.
			if(!BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(LongitudinalWaveVelocity,                other.LongitudinalWaveVelocity, 1e-14) ||
			   !BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(Density,                                 other.Density, 1e-14) ||
			   !BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(LongitudinalWaveAttenuationCoefficient,  other.LongitudinalWaveAttenuationCoefficient, 1e-14) ||
			   !BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(ShearWaveAttenuationCoefficient,         other.ShearWaveAttenuationCoefficient, 1e-14))
				return false;
		
			// By this point either both materials have a shear velocity or neither does. With
			// neither the result is true, and with both the two values must agree within 1e-14.
			return !ShearWaveVelocity.HasValue || !other.ShearWaveVelocity.HasValue ||
			       BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(ShearWaveVelocity.Value, other.ShearWaveVelocity.Value, 1e-14);
		}

		public override bool Equals(object other) => Equals(other as MaterialSetup);

		public override int GetHashCode() => base.GetHashCode();
	}
}
