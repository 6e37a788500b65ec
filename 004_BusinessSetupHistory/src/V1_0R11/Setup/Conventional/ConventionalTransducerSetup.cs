// GENERATED, DO NOT EDIT!

using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R11.Setup.Conventional
{
  /// <summary>
  /// This File was created on 07/01/2020 15:07:05<br />
  /// Contains the description of the Formation laws. <br/>
  /// The Transducer current setup.
  /// </summary>
  public class ConventionalTransducerSetup : IEquatable<ConventionalTransducerSetup>
  {
    public string ModelName;
    public string Serie;
    public string SerialNumber;
    public double Frequency;
    public ConventionalRectangularElementSetup RectangularElement;
    public ConventionalRoundElementSetup RoundElement;

    public bool Equals(ConventionalTransducerSetup other)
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
        string.Equals(ModelName, other.ModelName)
        && string.Equals(Serie, other.Serie)
        && object.Equals(SerialNumber, other.SerialNumber)
        && Comparison.AreApproximatelyEqual(Frequency, other.Frequency, 1e-14)
        && object.Equals(RectangularElement, other.RectangularElement)
        && object.Equals(RoundElement, other.RoundElement));
    }

    public override bool Equals(object other)
    {
      return Equals(other as ConventionalTransducerSetup);
    }

    public override int GetHashCode()
    {
      return base.GetHashCode();
    }

  }
}
