/*
 * Holds one alarm's settings: an identifier fixed at construction, an enabled flag, group ids, a
 * count, delay and hold time, up to two conditions joined by an operator, and an output. Only a
 * real change of IsEnabled raises ActivationChanged, so listeners see each transition once.
 */
using System;
using Minoza.DataComponent.IoDevice;
using Minoza.DataComponent.ProcessConfiguration.DigitalOutput.AlarmAndOutput;

namespace Minoza.BusinessCore.Pipeline
{
    public sealed class AlarmConfiguration
    {
        public AlarmId Id { get; }
        private bool _isEnabled;
        public bool IsEnabled
        {
            get { return _isEnabled; }
            set
            {
                if (_isEnabled == value)
                {
                    return;
                }

                _isEnabled = value;

                ActivationChanged?.Invoke();
            }
        }
        public uint[] GroupIds { get; set; }
        public int Count { get; set; }
        public TimeSpan Delay { get; set; }
        public TimeSpan HoldTime { get; set; }
        public ConditionType Condition1 { get; set; }
        public Minoza.DataComponent.ProcessConfiguration.DigitalOutput.AlarmOperator Operator { get; set; }
        public ConditionType? Condition2 { get; set; }
        public OutputType Output { get; set; }
        public event Action ActivationChanged;

        public AlarmConfiguration(AlarmId id)
        {
            Id = id;
            // A new alarm starts with a count of 1, a 100 ms hold time and output A, while
            // Condition2 stays null until it is set.
            Count = 1;
            HoldTime = TimeSpan.FromMilliseconds(100);
            Output = OutputType.A;
        }
    }
}
