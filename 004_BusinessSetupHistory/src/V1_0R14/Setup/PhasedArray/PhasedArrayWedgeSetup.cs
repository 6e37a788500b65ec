using System;
using Math = BaseUtil.Net.Math.Comparison;

namespace BusinessSetupHistory.V1_0R14.Setup.PhasedArray
{
  /// <summary>
  /// Class defining the Phasedarray Wedge setup
  /// </summary>
  public class PhasedArrayWedgeSetup : IEquatable<PhasedArrayWedgeSetup>
  {
    #region Public Members

    /// <summary>
    /// Wedge model
    /// </summary>
    public string Model;

    /// <summary>
    /// The name of the serie of the wedge in use
    /// </summary>
    public string Serie;

    /// <summary>
    /// Wedge serial number
    /// </summary>
    public string SerialNumber;

    /// <summary>
    /// Wedge angle
    /// </summary>
    public double Angle;

    /// <summary>
    /// Wedge height
    /// </summary>
    public double Height;

    /// <summary>
    /// Wedge length
    /// </summary>
    public double Length;

    /// <summary>
    /// Wedge width
    /// </summary>
    public double Width;

    /// <summary>
    /// Wedge pocket depth
    /// </summary>
    public double PocketDepth;

    /// <summary>
    /// Wedge velocity
    /// </summary>
    public double Velocity;

    /// <summary>
    /// Wedge offset
    /// </summary>
    public PhasedArrayWedgeOffsetSetup Offset;

    #endregion

    #region IEquatable implementation

    /// <summary>
    /// Comparison between 2 wedge setup instances
    /// </summary>
    public bool Equals(PhasedArrayWedgeSetup other)
    {
      // Fields are checked in declaration order, and the first mismatch returns false.
      if (other == null)
        return false;

      if (ReferenceEquals(this, other))
        return true;

      // The static form accepts null on either side, and two null strings count as equal.
      if (!Equals(Model, other.Model))
        return false;

      if (!Equals(Serie, other.Serie))
        return false;

      if (!Equals(SerialNumber, other.SerialNumber))
        return false;

      // Angle, dimensions, pocket depth and velocity are compared within the helper's tolerance.
      if (!Math.AreApproximatelyEqual(Angle, other.Angle))
        return false;

      if (!Math.AreApproximatelyEqual(Height, other.Height))
        return false;

      if (!Math.AreApproximatelyEqual(Length, other.Length))
        return false;

      if (!Math.AreApproximatelyEqual(Width, other.Width))
        return false;

      if (!Math.AreApproximatelyEqual(PocketDepth, other.PocketDepth))
        return false;

      if (!Math.AreApproximatelyEqual(Velocity, other.Velocity))
        return false;

      // Offset may be null, and two null offsets match. Otherwise the offset's own tolerant
      // comparison decides.
      if (!Equals(Offset, other.Offset))
        return false;

      return true;
    }

    /// <summary>
    /// Comparison between 2 wedge setup instances
    /// </summary>
    public override bool Equals(object obj)
    {
      var otherAsThisType = obj as PhasedArrayWedgeSetup;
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
