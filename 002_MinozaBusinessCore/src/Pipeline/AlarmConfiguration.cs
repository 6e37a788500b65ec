/*
 * Describes one alarm: the groups it watches, how many hits raise it, its delay and hold time, one
 * or two conditions joined by an operator, and the output it drives. Only IsEnabled reports
 * changes, through ActivationChanged; the other properties have plain setters.
 */
using System;
using Minoza.DataComponent.IoDevice;
using Minoza.DataComponent.ProcessConfiguration.DigitalOutput;
using Minoza.DataComponent.ProcessConfiguration.DigitalOutput.AlarmAndOutput;
using AlarmOperator = Minoza.DataComponent.ProcessConfiguration.AlarmOperator;

namespace Minoza.BusinessCore.Pipeline
{
    public sealed class AlarmConfiguration
    {
        private bool _isEnabled;

        public event Action ActivationChanged;

        public AlarmId Id { get; }

        public bool IsEnabled
        {
            get => _isEnabled;
            set
            {
                // Setting the same value again returns early, so listeners hear only real
                // activation changes.
                if (_isEnabled == value)
                {
                    return;
                }

                _isEnabled = value;
                ActivationChanged?.Invoke();
            }
        }

        public uint[] GroupIds { get; set; }
        public int CountToRaise { get; set; }
        public TimeSpan Delay { get; set; }
        public TimeSpan HoldTime { get; set; }
        public ConditionType Condition1 { get; set; }
        public AlarmOperator Operator { get; set; }
        public ConditionType? Condition2 { get; set; }
        public OutputType Output { get; set; }

        public AlarmConfiguration(AlarmId id)
        {
            Id = id;
            // A new alarm is raised by a single hit, holds for 100 ms, drives no output and
            // watches no groups; Delay stays zero and Condition2 null.
            CountToRaise = 1;
            HoldTime = TimeSpan.FromMilliseconds(100);
            Output = OutputType.None;
            GroupIds = Array.Empty<uint>();
        }
    }
}
