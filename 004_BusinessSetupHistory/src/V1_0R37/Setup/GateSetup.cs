/*
 * Describes one gate: its identifier, enable flag, start, width, threshold, event, peak and
 * configuration types, and an optional source gate it synchronizes on. Equals compares the numeric
 * window and threshold approximately and everything else exactly. GetHashCode uses only the
 * exactly compared fields.
 */
using BusinessSetupHistory.V1_0R37.Setup.Enums;
using BaseUtil.Net.Math;


namespace BusinessSetupHistory.V1_0R37.Setup
{
  public class GateSetup : System.IEquatable<GateSetup>
  {
    public uint ID;
    public bool IsEnabled;
    public long Start;
    public long Width;
    public double Threshold;
    public GateEventType EventType;
    public GatePeakType PeakType;
    public GateConfigurationType ConfigurationType;
    /// <summary>
    /// A null value means no source gate. Equals treats null against null as equal and null against
    /// a number as different.
    /// </summary>
    public uint? SynchronizationSourceGateId;


    #region IEquatable Members
    public bool Equals(GateSetup other)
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
             IsEnabled == other.IsEnabled &&
             Comparison.AreApproximatelyEqual(Start, other.Start, 1e-14) &&
             Comparison.AreApproximatelyEqual(Width, other.Width, 1e-14) &&
             Comparison.AreApproximatelyEqual(Threshold, other.Threshold, 1e-14) &&
             EventType == other.EventType &&
             PeakType == other.PeakType &&
             ConfigurationType == other.ConfigurationType &&
             SynchronizationSourceGateId == other.SynchronizationSourceGateId;
    }
    public override bool Equals(object other)
    {
      return Equals(other as GateSetup);
    }

    public override int GetHashCode()
    {
      // Start, Width and Threshold are left out of the hash because Equals matches them only
      // approximately. The nullable source id hashes to 0 when it is empty.
      unchecked
      {
        var hash = ID.GetHashCode();
        hash = (hash * 397) ^ IsEnabled.GetHashCode();
        hash = (hash * 397) ^ EventType.GetHashCode();
        hash = (hash * 397) ^ PeakType.GetHashCode();
        hash = (hash * 397) ^ ConfigurationType.GetHashCode();
        hash = (hash * 397) ^ SynchronizationSourceGateId.GetHashCode();
        return hash;
      }
    }
    #endregion
  }
}
