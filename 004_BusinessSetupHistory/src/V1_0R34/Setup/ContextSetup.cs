/*
 * Holds one context of a group, with its delays, gains, angles, offsets, an optional sizing curve
 * and its gates, and gives it value equality: doubles match approximately, while IDs and modes
 * match exactly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R34.Setup.Enums;

namespace BusinessSetupHistory.V1_0R34.Setup
{
  /// <summary>
  /// One beam context within a group. GateSetups take part in Equals, in list order.
  /// </summary>
  public class ContextSetup : IEquatable<ContextSetup>
  {
    public uint ID;

    public double BeamDelay; // us
    
    public double GainOffset;

    public double SumGain;

    public SumGainMode SumGainMode;

    public double SkewAngle;

    public SizingCurveSetup SizingCurve;

    public double ScanOffset;

    public double IndexOffset;

    public double RefractedAngle;

    public List<GateSetup> GateSetups = new List<GateSetup>();

    public bool Equals(ContextSetup other)
    {
      if (other == null)
      {
        return false;
      }

      if (ReferenceEquals(this, other))
      {
        return true;
      }

      // SumGain is ignored when SumGainMode is Auto; GateSetups match when both are null, the same
      // list, or equal element by element; SizingCurve may be null on either side; ScanOffset and
      // IndexOffset are compared without passing DoublePrecision.
      return ID == other.ID &&
             BeamDelay.AreApproximatelyEqual(other.BeamDelay, BusinessSetup.DoublePrecision) &&
             GainOffset.AreApproximatelyEqual(other.GainOffset, BusinessSetup.DoublePrecision) &&
             SumGainMode == other.SumGainMode &&
             (SumGainMode == SumGainMode.Auto ?  
                true : 
                SumGain.AreApproximatelyEqual(other.SumGain, BusinessSetup.DoublePrecision)) &&
             SkewAngle.AreApproximatelyEqual(other.SkewAngle, BusinessSetup.DoublePrecision) &&
             (GateSetups == other.GateSetups || (GateSetups != null && other.GateSetups != null && GateSetups.SequenceEqual(other.GateSetups))) &&
             Equals(SizingCurve, other.SizingCurve) && 
             ScanOffset.AreApproximatelyEqual(other.ScanOffset) &&
             IndexOffset.AreApproximatelyEqual(other.IndexOffset) &&
             RefractedAngle.AreApproximatelyEqual(other.RefractedAngle, BusinessSetup.DoublePrecision);
    }

    public override bool Equals(object other)
    {
      return Equals(other as ContextSetup);
    }
    
    public override int GetHashCode()
    {
      unchecked
      {
        // Hashes only ID, SumGainMode and gate count, which Equals compares exactly, so equal
        // contexts hash alike; e.g. ID 1, mode value 0 and 3 gates give 1*397 = 397, 397^0 = 397,
        // then 397*397 = 157609 and 157609^3 = 157610.
        var hash = ID.GetHashCode();
        hash = (hash * 397) ^ SumGainMode.GetHashCode();
        hash = (hash * 397) ^ (GateSetups == null ? 0 : GateSetups.Count);
        return hash;
      }
    }
  }
}
