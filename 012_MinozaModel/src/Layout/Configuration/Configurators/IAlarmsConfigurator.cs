/*
 * Sets up alarms in the pipeline one alarm at a time; every method takes the alarm index first.
 */
using Minoza.Model.Alarm;
using Minoza.Model.Tool;
using System;

namespace Minoza.Model.Layout.Configuration.Configurators
{
    public interface IAlarmsConfigurator
    {
        void SetEnabled(Int32 alarmIndex, Boolean isEnabled);

        void SetGroupIds(Int32 alarmIndex, UInt32[] groupIds);

        /// <summary>
        /// condition2 defaults to null, so a single-condition alarm passes only the first condition
        /// and the operator.
        /// </summary>
        void SetConditions(Int32 alarmIndex, AlarmConditionType condition1, BooleanOperator @operator, AlarmConditionType? condition2 = null);

        void SetCount(Int32 alarmIndex, Int32 count);

        /// <summary>
        /// Takes a TimeSpan while IEditableAlarm.Delay is an int, so callers convert between the
        /// two.
        /// </summary>
        void SetDelay(Int32 alarmIndex, TimeSpan delay);

        void SetHoldTime(Int32 alarmIndex, TimeSpan holdTime);

        void SetOutput(Int32 alarmIndex, AlarmDigitalOutputType output);
    }
}
