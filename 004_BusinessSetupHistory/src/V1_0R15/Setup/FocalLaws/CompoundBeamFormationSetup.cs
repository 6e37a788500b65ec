using System;
using BusinessSetupHistory.V1_0R15.Setup.Enums;
using Math = BaseUtil.Net.Math.Comparison;

namespace BusinessSetupHistory.V1_0R15.Setup.FocalLaws
{
  /// <summary>
  /// Class that defines the Compound beam formation
  /// </summary>
  public class CompoundBeamFormationSetup : IEquatable<CompoundBeamFormationSetup>
  {
    #region Public Members

    /// <summary>
    /// First element index
    /// </summary>
    public int FirstElement;

    /// <summary>
    /// Last element index
    /// </summary>
    public int LastElement;

    /// <summary>
    /// Element count in group
    /// </summary>
    public int ElementAperture;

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
    /// Compares 2 compound beam formation setup instances
    /// </summary>
    public bool Equals(CompoundBeamFormationSetup other)
    {
      // Starts true and is cleared by any mismatch below. Once it is false it never turns true
      // again.
      bool _equal = true;
      if (other == null)
        return false;

      if (ReferenceEquals(this, other))
        return true;
      
      // Every field is compared even after a mismatch, which gives the same result as stopping at
      // the first one. Angles and focus depth are compared within the helper's tolerance. Element
      // indices, aperture and focusing type must match exactly.
      _equal &= Math.AreApproximatelyEqual(FirstBeamRefractedAngle, other.FirstBeamRefractedAngle);
      _equal &= Math.AreApproximatelyEqual(LastBeamRefractedAngle, other.LastBeamRefractedAngle);
      _equal &= Math.AreApproximatelyEqual(BeamRefractedAngleStep, other.BeamRefractedAngleStep);
      _equal &= FirstElement == other.FirstElement;
      _equal &= LastElement == other.LastElement;
      _equal &= ElementAperture == other.ElementAperture;
      _equal &= Math.AreApproximatelyEqual(FocusDepth, other.FocusDepth);
      _equal &= FocusingDepthType == other.FocusingDepthType;
      return _equal;
    }

    /// <summary>
    /// Compares 2 compound beam formation setup instances
    /// </summary>
    public override bool Equals(object other)
    {
      // A null or an object of another type becomes null after the cast and yields false.
      return Equals(other as CompoundBeamFormationSetup);
    }

    /// <summary>
    /// GetHashCode implementation
    /// </summary>
    public override int GetHashCode()
    {
      unchecked
      {
        var hash = FirstElement;
        hash = (hash * 397) ^ LastElement;
        hash = (hash * 397) ^ ElementAperture;
        hash = (hash * 397) ^ FocusingDepthType.GetHashCode();
        return hash;
      }
    }

    #endregion
  }
}
