// GENERATED, DO NOT EDIT!

using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R11.Setup.Enums;


namespace BusinessSetupHistory.V1_0R11.Setup.Conventional
{
  /// <summary>
  /// This File was created on 07/01/2020 15:07:05<br />
  /// Contains the description of the Formation laws. <br/>
  /// The Wedge current setup.
  /// </summary>
  public class ConventionalWedgeSetup : IEquatable<ConventionalWedgeSetup>
  {
    public string ModelName;
    public string Serie;
    public string SerialNumber;
    public double Angle;
    public double Delay;
    public double Length;
    public double Width;
    public double Height;
    public WaveType WaveType;
    public double Velocity;
    public ConventionalWedgeOffsetSetup Offset;
    public double WedgeAngle;
    public double Inset;

    public bool Equals(ConventionalWedgeSetup other)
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
        ModelName.Equals(other.ModelName)
        && Serie.Equals(other.Serie)
        && object.Equals(SerialNumber, other.SerialNumber)
        && Comparison.AreApproximatelyEqual(Angle, other.Angle, 1e-14)
        && Comparison.AreApproximatelyEqual(Delay, other.Delay, 1e-14)
        && Comparison.AreApproximatelyEqual(Length, other.Length, 1e-14)
        && Comparison.AreApproximatelyEqual(Width, other.Width, 1e-14)
        && Comparison.AreApproximatelyEqual(Height, other.Height, 1e-14)
        && Comparison.AreApproximatelyEqual(WedgeAngle, other.WedgeAngle, 1e-14)
        && Comparison.AreApproximatelyEqual(Inset, other.Inset, 1e-14)
        && (WaveType == other.WaveType)
        && Comparison.AreApproximatelyEqual(Velocity, other.Velocity, 1e-14)
        && object.Equals(Offset, other.Offset)
      );
    }

    public override bool Equals(object other)
    {
      return Equals(other as ConventionalWedgeSetup);
    }

    public override int GetHashCode()
    {
      return base.GetHashCode();
    }

  }
}
