/*
 * Describes an alarm whose settings can be edited: whether it and its output are enabled, two
 * conditions joined by an operator, a count, a delay, a hold time, its groups and its digital
 * output.
 */
using Minoza.Model.Tool;
using Minoza.Model.UltrasoundTechnology;
using System.Collections.Generic;

namespace Minoza.Model.Alarm
{
    public interface IEditableAlarm : IAlarm
    {
        bool IsEnabled { get; set; }

        bool IsDigitalOutputEnabled { get; set; }

        AlarmConditionType FirstCondition { get; set; }

        AlarmConditionType[] AvailableFirstConditions { get; }

        BooleanOperator Operator { get; set; }

        AlarmConditionType SecondCondition { get; set; }

        AlarmConditionType[] AvailableSecondConditions { get; }

        /// <summary>
        /// CountToRaise, Delay and HoldTime each pair with read-only Minimum and Maximum members
        /// that bound the values to offer.
        /// </summary>
        int CountToRaise { get; set; }

        int CountToRaiseMinimum { get; }

        int CountToRaiseMaximum { get; }

        int Delay { get; set; }

        int DelayMinimum { get; }

        int DelayMaximum { get; }

        int HoldTime { get; set; }

        int HoldTimeMinimum { get; }

        int HoldTimeMaximum { get; }

        /// <summary>
        /// Replaced only as a whole list, since IReadOnlyList exposes no way to edit it in place.
        /// </summary>
        IReadOnlyList<IGroup> SelectedGroups { get; set; }

        AlarmDigitalOutputType DigitalOutput { get; set; }
    }
}
