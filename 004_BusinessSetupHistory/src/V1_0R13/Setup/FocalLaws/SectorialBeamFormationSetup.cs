using System;
using BusinessSetupHistory.V1_0R13.Setup.Enums;
using Math = BaseUtil.Net.Math.Comparison;

namespace BusinessSetupHistory.V1_0R13.Setup.FocalLaws
{
  /// <summary>
  /// Class that defines the Sectorial beam formation
  /// </summary>
  public class SectorialBeamFormationSetup : IEquatable<SectorialBeamFormationSetup>
  {
    #region Public Members

    /// <summary>
    /// First beam refracted angle
    /// </summary>
    public double FirstBeamRefractedAngle;

    /// <summary>
    /// Last beam refracted angle
    /// </summary>
    public double LastBeamRefractedAngle;

    /// <summary>
    /// Beam refracted angle step
    /// </summary>
    public double BeamRefractedAngleStep;

    /// <summary>
    /// First element index
    /// </summary>
    public int FirstElement;

    /// <summary>
    /// Element count in group
    /// </summary>
    public int ElementAperture;

    /// <summary>
    /// Focusing depth
    /// </summary>
    public double FocusDepth;

    /// <summary>
    /// Focusing depth type
    /// </summary>
    public FocusingDepthType FocusingDepthType;

    #endregion

    #region IEquatable implementation

    /// <summary>
    /// Compares 2 sectoriel beam formation setup instances
    /// </summary>
    public bool Equals(SectorialBeamFormationSetup other)
    {
      // Starts true and is cleared by any mismatch. Every field is evaluated even after one of
      // them fails.
      bool _equal = true;
      if (other == null)
        return false;

      if (ReferenceEquals(this, other))
        return true;

      // Angles and focus depth are compared within the helper's tolerance. First element, aperture
      // and focusing type must match exactly.
      _equal &= Math.AreApproximatelyEqual(FirstBeamRefractedAngle, other.FirstBeamRefractedAngle);
      _equal &= Math.AreApproximatelyEqual(LastBeamRefractedAngle, other.LastBeamRefractedAngle);
      _equal &= Math.AreApproximatelyEqual(BeamRefractedAngleStep, other.BeamRefractedAngleStep);
      _equal &= FirstElement == other.FirstElement;
      _equal &= ElementAperture == other.ElementAperture;
      _equal &= Math.AreApproximatelyEqual(FocusDepth, other.FocusDepth);
      _equal &= FocusingDepthType == other.FocusingDepthType;
      return _equal;
    }

    /// <summary>
    /// Compares 2 sectoriel beam formation setup instances
    /// </summary>
    public override bool Equals(object other)
    {
      // A null or an object of another type becomes null after the cast and yields false.
      return Equals(other as SectorialBeamFormationSetup);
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
