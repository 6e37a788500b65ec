/*
 * Read-only view of one alarm: whether the alarm and its digital output are enabled, two
 * conditions joined by a BooleanOperator, the count needed to raise it, its delay and hold time,
 * the groups it watches, and the output it drives.
 */
using Minoza.Model.Tool;
using Minoza.Model.UltrasoundTechnology;
using System.Collections.Generic;

namespace Minoza.Model.Alarm
{
    public interface IAlarm
    {
        int Index { get; }
        bool IsEnabled { get; }
        bool IsDigitalOutputEnabled { get; }

        AlarmConditionType FirstCondition { get; }
        BooleanOperator Operator { get; }
        AlarmConditionType SecondCondition { get; }

        int CountToRaise { get; }

        int Delay { get; }

        int HoldTime { get; }

        IReadOnlyList<IGroup> SelectedGroups { get; }

        AlarmDigitalOutputType DigitalOutput { get; }
    }
}
