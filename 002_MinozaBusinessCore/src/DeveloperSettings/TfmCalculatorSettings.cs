/*
 * Holds TfmCalculatorSettings values for DeveloperSettings: a decimation rate, a divergence rate
 * and three flags, with value equality, hashing and a shallow clone.
 */
using System;
using System.Xml.Serialization;

namespace Minoza.BusinessCore.DeveloperSettings
{
  public sealed class TfmCalculatorSettings : ICloneable, IEquatable<TfmCalculatorSettings>
  {
    public uint DecimationRate { get; set; }

    public double DivergenceRate { get; set; }

    public bool TfmToFAsBasedOnPointFirst { get; set; }

    public bool Convert2NativeToFloat { get; set; }

    /// <summary>
    /// Not set in the constructor, so it is false unless assigned or deserialised.
    /// </summary>
    public bool DisableAimComputation { get; set; }

    public TfmCalculatorSettings()
    {
      // DecimationRate is a uint, so it cannot be negative; it starts at 1 while DivergenceRate
      // starts at 0.
      DecimationRate = 1;
      DivergenceRate = 0;
      TfmToFAsBasedOnPointFirst = false;
      Convert2NativeToFloat = true;
    }

    public object Clone()
    {
      return MemberwiseClone();
    }

    /// <summary>
    /// Every one of the five values takes part in the comparison, matching the fields folded into
    /// GetHashCode.
    /// </summary>
    public bool Equals(TfmCalculatorSettings other)
    {
      if (other == null)
      {
        return false;
      }

      if (ReferenceEquals(this, other))
      {
        return true;
      }

      // DivergenceRate uses double.Equals rather than ==, so two NaN values count as equal and
      // Equals stays consistent with GetHashCode.
      return DecimationRate == other.DecimationRate
        && DivergenceRate.Equals(other.DivergenceRate)
        && TfmToFAsBasedOnPointFirst == other.TfmToFAsBasedOnPointFirst
        && Convert2NativeToFloat == other.Convert2NativeToFloat
        && DisableAimComputation == other.DisableAimComputation;
    }

    public override bool Equals(object obj)
    {
      if (obj == null)
      {
        return false;
      }

      if (ReferenceEquals(this, obj))
      {
        return true;
      }

      if (obj.GetType() != GetType())
      {
        return false;
      }

      return Equals((TfmCalculatorSettings)obj);
    }

    public override int GetHashCode()
    {
      // unchecked lets the 397 multiplications wrap on overflow. DecimationRate seeds the hash,
      // and the others are folded in one at a time.
      unchecked
      {
        var hashCode = DecimationRate.GetHashCode();
        hashCode = (hashCode * 397) ^ DivergenceRate.GetHashCode();
        hashCode = (hashCode * 397) ^ TfmToFAsBasedOnPointFirst.GetHashCode();
        hashCode = (hashCode * 397) ^ Convert2NativeToFloat.GetHashCode();
        hashCode = (hashCode * 397) ^ DisableAimComputation.GetHashCode();
        return hashCode;
      }
    }
  }
}
