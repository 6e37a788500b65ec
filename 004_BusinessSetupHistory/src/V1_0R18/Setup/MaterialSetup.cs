/*
 * Holds one material's key, wave velocities, density and attenuation coefficients, and decides
 * when two materials count as equal, passing a 1e-14 tolerance argument for each double. Pipe,
 * plate and weld setups compare their material through object.Equals, which reaches the typed
 * Equals.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R18.Setup
{
	public class MaterialSetup : IEquatable<MaterialSetup>
	{
		/// <summary>
		/// Key is not compared in Equals, so materials with different keys but matching values are
		/// equal.
		/// </summary>
		public string Key;
		public double LongitudinalWaveVelocity;
		public double? ShearWaveVelocity;
		public double Density;
		public double LongitudinalWaveAttenuationCoefficient;
		public double ShearWaveAttenuationCoefficient;

		public bool Equals(MaterialSetup other)
		{
			if (other == null)
			{
				return false;
			}

			if (ReferenceEquals(this, other))
			{
				return true;
			}

			// A missing shear velocity matches only another missing one, so null against 3200
			// returns false here.
			if (ShearWaveVelocity.HasValue != other.ShearWaveVelocity.HasValue)
			{
				return false;
			}

			if (!Comparison.AreApproximatelyEqual(LongitudinalWaveVelocity, other.LongitudinalWaveVelocity, 1e-14) ||
				!Comparison.AreApproximatelyEqual(Density, other.Density, 1e-14) ||
				!Comparison.AreApproximatelyEqual(LongitudinalWaveAttenuationCoefficient, other.LongitudinalWaveAttenuationCoefficient, 1e-14) ||
				!Comparison.AreApproximatelyEqual(ShearWaveAttenuationCoefficient , other.ShearWaveAttenuationCoefficient, 1e-14))
			{
				return false;
			}

			if (ShearWaveVelocity.HasValue && other.ShearWaveVelocity.HasValue)
			{
				return Comparison.AreApproximatelyEqual(ShearWaveVelocity.Value, other.ShearWaveVelocity.Value, 1e-14);
			}

			return true;
		}

		public override bool Equals(object other)
		{
			return Equals(other as MaterialSetup);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
	}
}
