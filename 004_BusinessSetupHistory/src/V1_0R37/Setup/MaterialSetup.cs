/*
 * Holds a material's key, wave velocities, density and attenuation coefficients, and compares
 * materials by value. The shear-wave velocity is optional and is compared only when both sides
 * have one.
 */
using System;
using BaseUtil.Net.Math;


namespace BusinessSetupHistory.V1_0R37.Setup
{
  public class MaterialSetup : System.IEquatable<MaterialSetup>
  {
    /// <summary>
    /// Key is not part of Equals, so two materials with different keys but the same values are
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

      // This check returns false as soon as exactly one side has a shear velocity, or any compared
      // double differs beyond 1e-14.
      if (ShearWaveVelocity.HasValue != other.ShearWaveVelocity.HasValue ||
          !Comparison.AreApproximatelyEqual(LongitudinalWaveVelocity, other.LongitudinalWaveVelocity, 1e-14) ||
          !Comparison.AreApproximatelyEqual(Density, other.Density, 1e-14) ||
          !Comparison.AreApproximatelyEqual(LongitudinalWaveAttenuationCoefficient,
            other.LongitudinalWaveAttenuationCoefficient, 1e-14) ||
          !Comparison.AreApproximatelyEqual(ShearWaveAttenuationCoefficient,
            other.ShearWaveAttenuationCoefficient, 1e-14))
      {
        return false;
      }

      // After the HasValue check above, reaching here with a missing value means both are missing,
      // so the materials are equal.
      if (!ShearWaveVelocity.HasValue || !other.ShearWaveVelocity.HasValue)
      {
        return true;
      }
      
      return Comparison.AreApproximatelyEqual(ShearWaveVelocity.Value, other.ShearWaveVelocity.Value, 1e-14);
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
