/*
 * Qualifies a reading's state. Normal, as the first member, is also the enum's default value.
 */
namespace Minoza.Model.Reading
{
    /// <summary>
    /// Reading status.
    /// </summary>
    public enum ReadingStatus
    {
        Normal,
        NotApplicable,
        SignalNotDetected,
        SignalNotSynchronized,
        MissedData,
        OutOfRange,
        Saturated
    }
}
