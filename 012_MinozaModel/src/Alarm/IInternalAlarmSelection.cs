/*
 * Holds the editable alarms, tracks the current one by index, and converts the alarms to and from
 * lists of AlarmSetup.
 */
using System.Collections.Generic;
using Minoza.Model.Setup;

namespace Minoza.Model.Alarm
{
    public interface IInternalAlarmSelection : IAlarms
    {
        int CurrentAlarmIndex { get; set; }
        /// <summary>
        /// Read-only, so the current alarm is changed through CurrentAlarmIndex.
        /// </summary>
        IEditableAlarm CurrentAlarm { get; }
        IReadOnlyList<IEditableAlarm> EditableAlarms { get; }

        void ApplySetup(IReadOnlyList<AlarmSetup> alarmSetups);
        List<AlarmSetup> ExtractSetup();
        IReadOnlyList<AlarmDigitalOutputType> GetAvailableDigitalOutput(int alarmIndex);
    }
}
