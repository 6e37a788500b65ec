// GENERATED, DO NOT EDIT!

using System;
using BaseUtil.Net.Math;


namespace BusinessSetupHistory.V1_0R12.Setup.Conventional
{
  /// <summary>
  /// This File was created on 07/01/2020 15:07:05<br />
  /// Contains the description of the Formation laws. <br/>
  /// The Round Element current setup.
  /// </summary>
  public class ConventionalRoundElementSetup : IEquatable<ConventionalRoundElementSetup>
  {
    public double Diameter;

    public bool Equals(ConventionalRoundElementSetup other)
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
        Comparison.AreApproximatelyEqual(Diameter, other.Diameter, 1e-14)
      );
    }

    public override bool Equals(object other)
    {
      return Equals(other as ConventionalRoundElementSetup);
    }

    public override int GetHashCode()
    {
      return base.GetHashCode();
    }

  }
}
