// GENERATED, DO NOT EDIT!

using System;
using BaseUtil.Net.Math;
using BaseUtil.Net;

namespace BusinessSetupHistory.V1_0R12.Setup.Conventional
{
  /// <summary>
  /// This File was created on 07/01/2020 15:07:05<br />
  /// Contains the description of the Formation laws. <br/>
  /// Probe Wedge offset current setup.
  /// </summary>
  public class ConventionalWedgeOffsetSetup : IEquatable<ConventionalWedgeOffsetSetup>
  {
    public double Primary;
    public double Secondary;
    public double Tertiary;

    public bool Equals(ConventionalWedgeOffsetSetup other)
    {
      if (other == null)
      {
        return false;
      }

      // if they are the same reference
      if (ReferenceEquals(this, other))
      {
        return true;
      }

      return (
        Comparison.AreApproximatelyEqual(Primary, other.Primary, 1e-14)
        && Comparison.AreApproximatelyEqual(Secondary, other.Secondary, 1e-14)
        && Comparison.AreApproximatelyEqual(Tertiary, other.Tertiary, 1e-14));
    }

    public override bool Equals(object other)
    {
      return Equals(other as ConventionalWedgeOffsetSetup);
    }

    public override int GetHashCode()
    {
      return base.GetHashCode();
    }
  }
}
