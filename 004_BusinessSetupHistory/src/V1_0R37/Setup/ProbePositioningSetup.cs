/*
 * Holds one probe's connector, scan and index offsets, skew angle and receiver flag. Equals
 * compares the connector and flag exactly and the three doubles with a 1e-14 tolerance.
 * MechanicalSetup sorts these entries by connector and receiver flag before comparing them.
 */
using System;
using BaseUtil.Net.Math;


namespace BusinessSetupHistory.V1_0R37.Setup
{
  /// <summary>
  /// This class represents the positionning of the probe on the coupling surface.
  /// </summary>
  public class ProbePositioningSetup : IEquatable<ProbePositioningSetup>
  {
    public uint ConnectorIdentifier;
    public double ScanOffset;
    public double IndexOffset;
    public double SkewAngle;
    /// <summary>
    /// Together with ConnectorIdentifier this forms the sort key MechanicalSetup uses, so one
    /// connector can have separate emitter and receiver entries.
    /// </summary>
    public bool IsReceiver;

    #region IEquatable Members
    public bool Equals(ProbePositioningSetup other)
    {
      if (other == null)
      {
        return false;
      }

      if (ReferenceEquals(this, other))
      {
        return true;
      }

      return ConnectorIdentifier == other.ConnectorIdentifier &&
             Comparison.AreApproximatelyEqual(ScanOffset, other.ScanOffset, 1e-14) &&
             Comparison.AreApproximatelyEqual(IndexOffset, other.IndexOffset, 1e-14) &&
             Comparison.AreApproximatelyEqual(SkewAngle, other.SkewAngle, 1e-14) &&
             IsReceiver == other.IsReceiver;
    }
    public override bool Equals(object other)
    {
      return Equals(other as ProbePositioningSetup);
    }

    public override int GetHashCode()
    {
      return base.GetHashCode();
    }
    #endregion
  }
}
