/*
 * Names the three alarms, with Alarm1 as 0, and the kinds of condition an alarm can watch, with
 * None as the default 0.
 */
namespace Minoza.DataComponent.ProcessConfiguration.DigitalOutput.AlarmAndOutput
{
    public enum AlarmId
    {
        Alarm1,
        Alarm2,
        Alarm3,
    }

    /// <summary>
    /// What an alarm condition watches.
    /// </summary>
    public enum ConditionType
    {
        None,
        ReadingAmplitudeAbove,
        ReadingAmplitudeBelow,
        ReadingDelayAbove,
        ReadingDelayBelow,
        ReadingExceedsDeviation,
        FiringTooHigh,
        FiringTooLow,
    }
}
