using System;
using BusinessSetupHistory.V1_0R15.Setup.Enums;
using Math = BaseUtil.Net.Math.Comparison;

namespace BusinessSetupHistory.V1_0R15.Setup.Conventional
{
  /// <summary>
  /// Class defining the ConventionalWedge setup
  /// </summary>
  public class ConventionalWedgeSetup : IEquatable<ConventionalWedgeSetup>
  {
    #region Public Members

    /// <summary>
    /// Wedge model name
    /// </summary>
    public string ModelName;

    /// <summary>
    /// The name of the serie of the wedge in use
    /// </summary>
    public string Serie;

    /// <summary>
    /// Conventional wedge's serial number
    /// </summary>
    public string SerialNumber;

    /// <summary>
    /// Conventional wedge's angle
    /// </summary>
    public double Angle;

    /// <summary>
    /// Conventional wedge's wave type
    /// </summary>
    public WaveType WaveType;

    /// <summary>
    /// Conventional wedge's material velocity
    /// </summary>
    public double Velocity;
    
    /// <summary>
    /// Offset instance
    /// </summary>
    public ConventionalWedgeOffsetSetup Offset;

    /// <summary>
    /// WedgeDelay
    /// </summary>
    public double Delay;

    /// <summary>
    /// Width
    /// </summary>
    public double Width;

    /// <summary>
    /// Height
    /// </summary>
    public double Height;

    /// <summary>
    /// Length
    /// </summary>
    public double Length;

    /// <summary>
    /// Conventional wedge's angle
    /// </summary>
    public double WedgeAngle;

    /// <summary>
    /// Conventional wedge's inset
    /// </summary>
    public double Inset;

    #endregion

    #region IEquatable implementation

    /// <summary>
    /// Comparison between 2 ConventionalWedgeSetup instances
    /// </summary>
    public bool Equals(ConventionalWedgeSetup other)
    {
      if (other == null)
        return false;

      if (ReferenceEquals(this, other))
        return true;

      // ModelName and Serie must be non-null on this instance, because Equals is called on them
      // directly. SerialNumber accepts null on either side.
      if (!ModelName.Equals(other.ModelName))
        return false;

      if (!Serie.Equals(other.Serie))
        return false;

      if (!Equals(SerialNumber, other.SerialNumber))
        return false;

      // Angles, inset, dimensions, delay and velocity are all compared within the helper's
      // tolerance.
      if (!Math.AreApproximatelyEqual(Angle, other.Angle))
        return false;

      if (!Math.AreApproximatelyEqual(Delay, other.Delay))
        return false;

      if (!Math.AreApproximatelyEqual(Length, other.Length))
        return false;

      if (!Math.AreApproximatelyEqual(Width, other.Width))
        return false;

      if (!Math.AreApproximatelyEqual(Height, other.Height))
        return false;

      if (!Math.AreApproximatelyEqual(WedgeAngle, other.WedgeAngle))
        return false;

      if(!Math.AreApproximatelyEqual(Inset, other.Inset))
        return false;

      // Wave type must match exactly.
      if (!WaveType.Equals(other.WaveType))
        return false;

      if (!Math.AreApproximatelyEqual(Velocity, other.Velocity))
        return false;

      // Offset has Equals called on it directly, so it must be non-null here. A null on the other
      // side gives false.
      return Offset.Equals(other.Offset);
    }

    /// <summary>
    /// Comparison between 2 ConventionalWedgeSetup instances
    /// </summary>
    public override bool Equals(object other)
    {
      // A null or an object of another type fails the cast and gives false.
      var otherAsThisType = other as ConventionalWedgeSetup;
      return otherAsThisType != null && Equals(otherAsThisType);
    }

    /// <summary>
    /// GetHashCode implementation
    /// </summary>
    public override int GetHashCode()
    {
      return base.GetHashCode();
    }

    #endregion
  }
}
