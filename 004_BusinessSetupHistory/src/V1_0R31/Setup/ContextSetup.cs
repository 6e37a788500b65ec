using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R31.Setup.Enums;

namespace BusinessSetupHistory.V1_0R31.Setup
{
  [Serializable]
  public class ContextSetup : IEquatable<ContextSetup>
  {
    #region Fields

    /// <summary>
    /// Context identifier
    /// </summary>
    public uint ID;

    /// <summary>
    /// Position of the beginning of the A-scan in the data sent by the HdwController and the MainController
    /// in µs
    /// </summary>
    public double BeamDelay;

    /// <summary>
    /// Gain applied on A-scan individually
    /// Absolute value, positive.
    /// </summary>
    public double GainOffset;

    /// <summary>
    /// Sum of the gain
    /// Absolute value, positive.
    /// </summary>
    public double SumGain;

    public SumGainMode SumGainMode;
    public double SkewAngle;

    /// <summary>
    /// Drawing of TCG curve corrections on A-scans
    /// </summary>
    public TimeCorrectedGainCurveSetup TimeCorrectedGainCurve;

    /// <summary>
    /// Defines the Offset of the Scan axis in mm
    /// </summary>
    public double ScanOffset;

    /// <summary>
    /// Defines the Offset of the Index axis in mm
    /// </summary>
    public double IndexOffset;

    public double RefractedAngle;

    public List<GateSetup> GateSetups = new List<GateSetup>();
    #endregion

    #region Comparison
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

      // SumGain counts only when the mode, which must already match, is not Auto. A null
      // TimeCorrectedGainCurve is handled by static object.Equals. ScanOffset and IndexOffset use
      // the default tolerance of AreApproximatelyEqual rather than DoublePrecision.
      return
        ID == other.ID &&
        Comparison.AreApproximatelyEqual(BeamDelay, other.BeamDelay, Comparison.DoublePrecision) &&
        Comparison.AreApproximatelyEqual(GainOffset, other.GainOffset, Comparison.DoublePrecision) &&
        SumGainMode == other.SumGainMode &&
        // ReSharper disable once PossibleNullReferenceException
        (SumGainMode == SumGainMode.Auto || Comparison.AreApproximatelyEqual(SumGain, other.SumGain, Comparison.DoublePrecision)) &&
        Comparison.AreApproximatelyEqual(SkewAngle, other.SkewAngle, Comparison.DoublePrecision) &&
        Equals(TimeCorrectedGainCurve, other.TimeCorrectedGainCurve) &&
        Comparison.AreApproximatelyEqual(ScanOffset, other.ScanOffset) &&
        Comparison.AreApproximatelyEqual(IndexOffset, other.IndexOffset) &&
        Comparison.AreApproximatelyEqual(RefractedAngle, other.RefractedAngle, Comparison.DoublePrecision) &&
        (GateSetups == other.GateSetups ||
         (GateSetups != null && other.GateSetups != null && GateSetups.SequenceEqual(other.GateSetups)));
    }

    public override bool Equals(object other)
    {
      return Equals(other as ContextSetup);
    }

    public override int GetHashCode()
    {
      unchecked
      {
        var hash = ID.GetHashCode();
        hash = (hash * 397) ^ SumGainMode.GetHashCode();
        hash = (hash * 397) ^ (GateSetups == null ? 0 : GateSetups.Count);
        return hash;
      }
    } 
    #endregion Comparison
  }
}
