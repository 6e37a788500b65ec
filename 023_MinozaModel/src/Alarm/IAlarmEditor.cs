/*
 * Editable counterpart of IAlarm, exposed as presentation properties: a CurrentAlarmIndex choice,
 * enable flags, a multi-choice of groups, both conditions with their operator, the raise count and
 * delay and hold time, and the digital output choice.
 */
using BaseUtil.Net.Value.Presentation;
using Minoza.Model.Tool;
using Minoza.Model.Tool.Property.MultiChoiceBox;
using Minoza.Model.UltrasoundTechnology;

namespace Minoza.Model.Alarm
{
    public interface IAlarmEditor
    {
        IChoiceProperty<int> CurrentAlarmIndex { get; }
        IValueProperty<bool> IsEnabled { get; }
        IValueProperty<bool> IsDigitalOutputEnabled { get; }

        IMultiChoice<IGroup> Groups { get; }

        IChoiceProperty<AlarmConditionType> FirstCondition { get; }
        IChoiceProperty<BooleanOperator> Operator { get; }
        IChoiceProperty<AlarmConditionType> SecondCondition { get; }

        INumericProperty<int> CountToRaise { get; }

        /// <summary>
        /// Delay and HoldTime are double properties here, while IAlarm reads them as int, so values
        /// pass between these two types when moving between editor and alarm.
        /// </summary>
        INumericProperty<double> Delay { get; }

        INumericProperty<double> HoldTime { get; }

        IChoiceProperty<AlarmDigitalOutputType> DigitalOutput { get; }
    }
}
