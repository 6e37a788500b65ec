/*
 * Describes one context inside a group: beam delay and gain offsets, skew and refracted angles,
 * sizing data, gates and the emitter and receiver element outputs. Equals compares these field by
 * field, and the lists in their stored order. GetHashCode uses only values that Equals compares
 * exactly, so approximate floating-point matches cannot produce different hashes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R37.Setup.Calibration;
using BusinessSetupHistory.V1_0R37.Setup.Enums;
using BusinessSetupHistory.V1_0R37.Setup.Outputs;


namespace BusinessSetupHistory.V1_0R37.Setup
{
  public class ContextSetup : System.IEquatable<ContextSetup>
  {
    public uint ID;
    public double BeamDelay;
    public double GainOffset;
    public double SumGain;
    public SumGainMode SumGainMode;
    public double SkewAngle;
    public SizingCurveSetup SizingCurve;
    /// <summary>
    /// Gates and element outputs are compared with SequenceEqual, so their order is part of
    /// equality.
    /// </summary>
    public List<GateSetup> GateSetups = new();
    public double ScanOffset;
    public double IndexOffset;
    public double RefractedAngle;
    public DistanceGainSizingContextSetup DistanceGainSizingContextSetup;
    public List<ElementOutputSetup> EmitterElementOutputSetups = new();
    public List<ElementOutputSetup> ReceiverElementOutputSetups = new();

    #region IEquatable Members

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

      return ID == other.ID &&
             Comparison.AreApproximatelyEqual(BeamDelay, other.BeamDelay, 1e-14) &&
             Comparison.AreApproximatelyEqual(GainOffset, other.GainOffset, 1e-14) &&
             SumGainMode == other.SumGainMode &&
             (SumGainMode == SumGainMode.Auto || Comparison.AreApproximatelyEqual(SumGain, other.SumGain, 1e-14)) &&
             Comparison.AreApproximatelyEqual(SkewAngle, other.SkewAngle, 1e-14) &&
             Equals(SizingCurve, other.SizingCurve) &&
             Equals(DistanceGainSizingContextSetup, other.DistanceGainSizingContextSetup) &&
             GateSetups.SequenceEqual(other.GateSetups) &&
             Comparison.AreApproximatelyEqual(ScanOffset, other.ScanOffset) &&
             Comparison.AreApproximatelyEqual(IndexOffset, other.IndexOffset) &&
             Comparison.AreApproximatelyEqual(RefractedAngle, other.RefractedAngle, 1e-14) &&
             EmitterElementOutputSetups.SequenceEqual(other.EmitterElementOutputSetups) &&
             ReceiverElementOutputSetups.SequenceEqual(other.ReceiverElementOutputSetups);
    }

    public override bool Equals(object other)
    {
      return Equals(other as ContextSetup);
    }

    public override int GetHashCode()
    {
      // unchecked lets the multiply wrap around instead of throwing on overflow. With ID 2, the
      // first step already gives 2 * 397 = 794 before the XOR with the mode hash.
      unchecked
      {
        var hash = ID.GetHashCode();
        hash = (hash * 397) ^ SumGainMode.GetHashCode();
        // Only the list counts go into the hash, not the elements. A null list adds 0.
        hash = (hash * 397) ^ (GateSetups == null ? 0 : GateSetups.Count);
        hash = (hash * 397) ^ (EmitterElementOutputSetups == null ? 0 : EmitterElementOutputSetups.Count);
        hash = (hash * 397) ^ (ReceiverElementOutputSetups == null ? 0 : ReceiverElementOutputSetups.Count);
        return hash;
      }
    }

    #endregion
  }
}
