using System;
using BusinessSetupHistory.V1_0R13.Setup.Enums;
using Math = BaseUtil.Net.Math.Comparison;

namespace BusinessSetupHistory.V1_0R13.Setup.FocalLaws
{
  /// <summary>
  /// Class that defines the Linear beam formation
  /// </summary>
  public class LinearBeamFormationSetup : IEquatable<LinearBeamFormationSetup>
  {
    #region Public Members

    /// <summary>
    /// First element
    /// </summary>
    public int FirstElement;

    /// <summary>
    /// Last element
    /// </summary>
    public int LastElement;

    /// <summary>
    /// Element Aperture
    /// </summary>
    public int ElementAperture;

    /// <summary>
    /// Element step
    /// </summary>
    public double ElementStep;

    /// <summary>
    /// Beam refracted angle
    /// </summary>
    public double BeamRefractedAngle;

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
    /// Compares 2 linear beam formation setup instances
    /// </summary>
    public bool Equals(LinearBeamFormationSetup other)
    {
      // The value 1 means equal so far. Each check below ANDs in 1 or 0, so a single 0 keeps the
      // result at 0. For example, 1 & 1 & 0 & 1 gives 0.
      int _equal = 1;
      if (other == null)
        return false;

      if (ReferenceEquals(this, other))
        return true;
      
      _equal &= FirstElement == other.FirstElement ? 1 : 0;
      _equal &= LastElement == other.LastElement ? 1 : 0;
      _equal &= ElementAperture == other.ElementAperture ? 1 : 0;
      // Step, angle and focus depth are compared within the helper's tolerance. Element values and
      // focusing type must match exactly.
      _equal &= Math.AreApproximatelyEqual(ElementStep, other.ElementStep)? 1 : 0;
      _equal &= Math.AreApproximatelyEqual(BeamRefractedAngle, other.BeamRefractedAngle)? 1 : 0;
      _equal &= Math.AreApproximatelyEqual(FocusDepth, other.FocusDepth)? 1 : 0;
      _equal &= FocusingDepthType == other.FocusingDepthType? 1 : 0;
      // Non-zero only when every field matched.
      return _equal != 0;
    }

    /// <summary>
    /// Compares 2 linear beam formation setup instances
    /// </summary>
    public override bool Equals(object other)
    {
      // A null or an object of another type becomes null after the cast and yields false.
      return Equals(other as LinearBeamFormationSetup);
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
