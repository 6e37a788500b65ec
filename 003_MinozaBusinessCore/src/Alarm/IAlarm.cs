using BaseUtil.Net.Value;
using System.Collections.Generic;

namespace Minoza.BusinessCore.Alarm
{
    /// <summary>Definition of Alarm.</summary>
    public interface IAlarm
    {
        /// <summary>Gets the id of this alarm.</summary>
        uint ID { get; }

        /// <summary>Gets value indicating whether this alarm is enabled.</summary>
        IObservableValue<bool> Enabled { get; }

        /// <summary>Gets the first alarming condition.</summary>
        IObservableValue<AlarmCondition> FirstCondition { get; }

        /// <summary>Gets value indicates whether the second condition is enabled.</summary>
        IObservableValue<bool> SecondConditionEnabled { get; }

        /// <summary>Gets the second alarming condition.</summary>
        IObservableValue<AlarmCondition> SecondCondition { get; }

        /// <summary>Gets the logical operator used by two alarming condition.</summary>
        IChoiceValue<AlarmOperator> SecondOperator { get; }

        /// <summary>Gets number of times that alarm condition need to be met before firing alarm.</summary>
        IBoundedValue<int> CountToRaise { get; }

        /// <summary>
        /// Gets delay time in seconds that the alarm output needs to wait after it's been met,
        /// before it's actually output.
        /// </summary>
        IBoundedValue<double> Delay { get; }

        /// <summary>
        /// Gets holding time in seconds that the alarm output should stay high,
        /// after the condition is no longer met.
        /// </summary>
        IBoundedValue<double> HoldTime { get; }

        /// <summary>Gets a list of LED outputs of this alarm.</summary>
        IReadOnlyList<IObservableValue<bool>> LedOutputs { get; }

        /// <summary>Gets a list of relay outputs of this alarm..</summary>
        IReadOnlyList<IObservableValue<bool>> AlarmOutputs { get; }

        /// <summary>Gets value indicating whether the buzzer should be on while alarming.</summary>
        IObservableValue<bool> Buzzer { get; }
    }
}
