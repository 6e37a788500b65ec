/*
 * Holds the configurations of exactly three alarms, addressed by zero-based index, and translates
 * model-level condition, operator and output enums into business-layer values. Each setter
 * validates the index first and then edits the matching entry in place. Only enabling an alarm
 * notifies the owner through the change callback. Every other setter, including disabling an
 * alarm, changes the stored configuration silently.
 */
using Minoza.BusinessCore.Pipeline;
using Minoza.DataComponent.IoDevice;
using Minoza.DataComponent.ProcessConfiguration.DigitalOutput;
using Minoza.DataComponent.ProcessConfiguration.DigitalOutput.AlarmAndOutput;
using Minoza.Model.Alarm;
using Minoza.Model.Tool;
using System;
using AlarmOperator = Minoza.DataComponent.ProcessConfiguration.AlarmOperator;

namespace Minoza.Model.Layout.Configuration.Configurators
{
    internal sealed class AlarmsConfigurator : IAlarmsConfigurator
    {
        /// <summary>
        /// SetEnabled is the only caller, and it invokes this only when an alarm is enabled.
        /// </summary>
        private readonly BusinessPipelineConfigurator.ConfigurationChangedDelegate _onConfigurationChanged;

        /// <summary>
        /// Index 0 maps to Alarm1, 1 to Alarm2 and 2 to Alarm3. The array length of three is what
        /// ValidateAlarmIndex's 0 to 2 range matches.
        /// </summary>
        public AlarmConfiguration[] BusinessConfigurations { get; } =
        {
            new AlarmConfiguration(AlarmId.Alarm1),
            new AlarmConfiguration(AlarmId.Alarm2),
            new AlarmConfiguration(AlarmId.Alarm3)
        };

        public AlarmsConfigurator(BusinessPipelineConfigurator.ConfigurationChangedDelegate onConfigurationChanged)
        {
            _onConfigurationChanged = onConfigurationChanged;
        }

        public void SetEnabled(int alarmIndex, bool isEnabled)
        {
            ValidateAlarmIndex(alarmIndex);

            BusinessConfigurations[alarmIndex].IsEnabled = isEnabled;

            // The callback receives true here, while BoxGateDataConfigurator passes false when it
            // wants application deferred.
            if (isEnabled) _onConfigurationChanged(true);
        }

        public void SetGroupIds(int alarmIndex, uint[] groupIds)
        {
            ValidateAlarmIndex(alarmIndex);

            // The array is stored by reference, so later writes to the caller's array show up in
            // the configuration.
            BusinessConfigurations[alarmIndex].GroupIds = groupIds;
        }

        public void SetConditions(int alarmIndex, AlarmConditionType condition1, BooleanOperator @operator, AlarmConditionType? condition2 = null)
        {
            ValidateAlarmIndex(alarmIndex);

            AlarmConfiguration config = BusinessConfigurations[alarmIndex];

            ConditionType? condition1ForBusiness = ConvertCondition(condition1);
            // ConvertCondition returns null only for null input, so this guards the required first
            // condition. An unsupported value throws NotSupportedException before this point.
            config.Condition1 = condition1ForBusiness ?? throw new InvalidOperationException("Condition 1 cannot be null");
            // BooleanOperator.None becomes AlarmOperator.No.
            config.Operator = ConvertOperator(@operator);
            // If condition2 is omitted, it converts to null and clears any second condition set
            // earlier.
            config.Condition2 = ConvertCondition(condition2);
        }

        public void SetCount(int alarmIndex, int count)
        {
            ValidateAlarmIndex(alarmIndex);

            BusinessConfigurations[alarmIndex].CountToRaise = count;
        }

        public void SetDelay(int alarmIndex, TimeSpan delay)
        {
            ValidateAlarmIndex(alarmIndex);

            BusinessConfigurations[alarmIndex].Delay = delay;
        }

        public void SetHoldTime(int alarmIndex, TimeSpan holdTime)
        {
            ValidateAlarmIndex(alarmIndex);

            BusinessConfigurations[alarmIndex].HoldTime = holdTime;
        }

        public void SetOutput(int alarmIndex, AlarmDigitalOutputType output)
        {
            ValidateAlarmIndex(alarmIndex);

            BusinessConfigurations[alarmIndex].Output = ConvertOutput(output);
        }

        private static void ValidateAlarmIndex(int alarmIndex)
        {
            // Any index outside 0 to 2, for example 3 or -1, throws before the array is touched.
            if (alarmIndex < 0 || alarmIndex > 2)
            {
                throw new InvalidOperationException($"Invalid alarm index '{alarmIndex}', expected 0, 1 or 2.");
            }
        }

        private static ConditionType? ConvertCondition(AlarmConditionType? conditionType)
        {
            // The mapping is an explicit pairing rather than by name: for example, GateI becomes
            // FiringTooHigh and NotGateI becomes FiringTooLow. Only null maps to null, and any
            // value not listed throws.
            return conditionType switch
            {
                null => (ConditionType?)null,
                AlarmConditionType.UnderMinimumThickness => ConditionType.None,
                AlarmConditionType.NotGateI => ConditionType.FiringTooLow,
                AlarmConditionType.GateI => ConditionType.FiringTooHigh,
                AlarmConditionType.NotGateA => ConditionType.ReadingAmplitudeBelow,
                AlarmConditionType.GateA => ConditionType.ReadingAmplitudeAbove,
                AlarmConditionType.AboveMaximumThickness => ConditionType.ReadingExceedsDeviation,
                AlarmConditionType.NotGateB => ConditionType.ReadingDelayBelow,
                AlarmConditionType.GateB => ConditionType.ReadingDelayAbove,
                _ => throw new NotSupportedException($"Invalid or unsupported {nameof(AlarmConditionType)} '{conditionType}'.")
            };
        }

        /// <summary>
        /// Although the parameter is nullable, null matches no arm and throws
        /// NotSupportedException.
        /// </summary>
        private static AlarmOperator ConvertOperator(BooleanOperator? @operator)
        {
            return @operator switch
            {
                BooleanOperator.Or => AlarmOperator.Or,
                BooleanOperator.And => AlarmOperator.And,
                BooleanOperator.None => AlarmOperator.No,
                _ => throw new NotSupportedException($"Invalid or unsupported {nameof(BooleanOperator)} '{@operator}'.")
            };
        }

        /// <summary>
        /// A null or unlisted output type throws, so every stored Output is one of the four listed
        /// values.
        /// </summary>
        private static OutputType ConvertOutput(AlarmDigitalOutputType? outputType)
        {
            return outputType switch
            {
                AlarmDigitalOutputType.Dout1 => OutputType.Dout1,
                AlarmDigitalOutputType.Dout2 => OutputType.Dout2,
                AlarmDigitalOutputType.Dout3 => OutputType.Dout3,
                AlarmDigitalOutputType.None => OutputType.None,
                _ => throw new NotSupportedException($"Invalid or unsupported AlarmOutputType '{outputType}'.")
            };
        }
    }
}
