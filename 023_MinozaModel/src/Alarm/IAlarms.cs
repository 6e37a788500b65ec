/*
 * Holds the alarm list, creates an editor for the alarms, and resets the digital output on alarm.
 */
using Minoza.Model.Tool;
using System.Collections.Generic;

namespace Minoza.Model.Alarm
{
    public interface IAlarms
    {
        IReadOnlyList<IAlarm> Alarms { get; }

        IAlarmEditor CreateAlarmEditor();
        void ResetDigitalOutputOnAlarm();
    }
}
