/*
 * Turns a raw C-scan sample into an immutable pair of value and status. Create copies the float
 * and collapses the sample's status flags into one ReadingStatus. CreateDefault returns a shared
 * instance holding zero and NotApplicable.
 */
namespace Minoza.Model.UltrasoundTechnology {
  using Minoza.BusinessCore.Data;
  using Minoza.Model.Reading;

  public readonly struct CScanData {
    public float Value {
      get;
    }

    public Minoza.Model.Reading.ReadingStatus Status {
      get;
    }

    /// <summary>
    /// Only Normal and Saturated count as usable positions, so every other status makes this false,
    /// including the default NotApplicable.
    /// </summary>
    public bool IsPositionValid => 
      Status == Minoza.Model.Reading.ReadingStatus.Normal || Status == Minoza.Model.Reading.ReadingStatus.Saturated;

    internal CScanData(float value, Minoza.Model.Reading.ReadingStatus status) {
      Value = value;
      Status = status;
    }

    public static CScanData Create(ICScanData data) {
      return new CScanData(data.Value, GetStatus(data.Status));
    }

    public static CScanData CreateDefault() {
      return Default;
    }

    /// <summary>
    /// Flags are checked in a fixed priority order and the first match wins. A sample flagged both
    /// out of range and saturated becomes OutOfRange, and a missed sample is MissedData whatever
    /// its other flags say.
    /// </summary>
    private static Minoza.Model.Reading.ReadingStatus GetStatus(CScanDataStatus status) {
      if (status.IsMissed) {
        return Minoza.Model.Reading.ReadingStatus.MissedData;
      }

      if (!status.IsSynchronized) {
        return Minoza.Model.Reading.ReadingStatus.SignalNotSynchronized;
      }

      if (!status.IsDetected) {
        return Minoza.Model.Reading.ReadingStatus.SignalNotDetected;
      }

      if (status.IsOutOfRange) {
        return Minoza.Model.Reading.ReadingStatus.OutOfRange;
      }

      if (status.IsSaturated) {
        return Minoza.Model.Reading.ReadingStatus.Saturated;
      }

      return Minoza.Model.Reading.ReadingStatus.Normal;
    }

    private static readonly CScanData Default = new CScanData(0f, Minoza.Model.Reading.ReadingStatus.NotApplicable);
  }
}
