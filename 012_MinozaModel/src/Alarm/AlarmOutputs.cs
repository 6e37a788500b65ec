/*
 * Keeps the output settings of one alarm and forwards changes into the alarm pipeline. Each setter
 * normalizes its value, returns early when nothing changed, pushes the new value to the
 * configurator under this alarm's index, and then raises the setup-changed event. The enable flag
 * only raises the event. The constructor stores the dependencies and then loads an AlarmSetup
 * through the same setters that ApplySetup uses later.
 */
using BaseUtil.Net.Math;
using Minoza.BusinessCore.Setup;
using Minoza.Model.File;
using Minoza.Model.Layout.Configuration.Configurators;
using Minoza.Model.Setup;
using System;
using SetupEnumsConverter = Minoza.Model.File.SetupEnumsConverter;

namespace Minoza.Model.Alarm
{
    internal class AlarmOutputs
    {
        /// <summary>
        /// Built once from all values of the enum, so every instance hands out this same array
        /// through AvailableOutputs.
        /// </summary>
        private static readonly AlarmDigitalOutputType[] AllOutputs = (AlarmDigitalOutputType[])Enum.GetValues(typeof(AlarmDigitalOutputType));

        public AlarmDigitalOutputType[] AvailableOutputs
        {
            get { return AllOutputs; }
        }

        public bool IsDigitalOutputEnabled
        {
            get
            {
                return _isDigitalOutputEnabled;
            }
            set
            {
                if (_isDigitalOutputEnabled == value)
                    return;

                _isDigitalOutputEnabled = value;
                _notifyModelSetupChanged.RaiseSetupChangedEvent();
            }
        }

        public int CountToRaise
        {
            get
            {
                return _countToRaise;
            }

            set
            {
                // Clipping to 1..100 runs before the comparison. For example, 0 becomes 1 and 250
                // becomes 100, and a value that clips to the current count changes nothing.
                int clip = Clipping.Clip(value, CountToRaiseMinimum, CountToRaiseMaximum);
                if (_countToRaise == clip)
                    return;

                _countToRaise = clip;
                // The configurator is updated before the event, so listeners are notified only
                // after the pipeline holds the new count.
                _alarmsPipelineConfigurator.SetCount(_alarmIndex, _countToRaise);
                _notifyModelSetupChanged.RaiseSetupChangedEvent();
            }
        }

        public int CountToRaiseMinimum
        {
            get { return 1; }
        }

        public int CountToRaiseMaximum
        {
            get { return 100; }
        }

        public int Delay
        {
            get
            {
                return _delay;
            }

            set
            {
                int rounded = value.RoundToResolution(100);
                // Rounding comes first and clipping second, so the stored delay always lies within
                // 0..5000 even when rounding moves a value past a bound.
                rounded = Clipping.Clip(rounded, DelayMinimum, DelayMaximum);
                if (rounded.AreApproximatelyEqual(_delay))
                    return;

                _delay = rounded;
                // The stored int is in milliseconds, as the TimeSpan conversion shows.
                _alarmsPipelineConfigurator.SetDelay(_alarmIndex, TimeSpan.FromMilliseconds(_delay));
                _notifyModelSetupChanged.RaiseSetupChangedEvent();
            }
        }

        public int DelayMinimum
        {
            get { return 0; }
        }

        public int DelayMaximum
        {
            get { return 5000; }
        }

        public int HoldTime
        {
            get
            {
                return _holdTime;
            }

            set
            {
                int rounded = value.RoundToResolution(100);
                // Any value that rounds below 100 is stored as 100, so unlike Delay the hold time
                // is never zero.
                rounded = Clipping.Clip(rounded, HoldTimeMinimum, HoldTimeMaximum);
                if (rounded.AreApproximatelyEqual(_holdTime))
                    return;

                _holdTime = rounded;
                _alarmsPipelineConfigurator.SetHoldTime(_alarmIndex, TimeSpan.FromMilliseconds(_holdTime));
                _notifyModelSetupChanged.RaiseSetupChangedEvent();
            }
        }

        public int HoldTimeMinimum
        {
            get { return 100; }
        }

        public int HoldTimeMaximum
        {
            get { return 5000; }
        }

        public AlarmDigitalOutputType DigitalOutput
        {
            get
            {
                return _digitalOutput;
            }
            set
            {
                if (_digitalOutput == value)
                    return;

                _digitalOutput = value;
                // The configurator receives the model enum, which ApplySetup converts from the
                // setup's enum before assigning it here.
                _alarmsPipelineConfigurator.SetOutput(_alarmIndex, value);
                _notifyModelSetupChanged.RaiseSetupChangedEvent();
            }
        }

        public AlarmOutputs(AlarmSetup alarmSetup, IAlarmsConfigurator alarmsPipelineConfigurator, ISetupChangedEventRaiser notifyModelSetupChanged)
        {
            // The alarm ID cast to int is the index passed on every configurator call.
            _alarmIndex = (int)alarmSetup.ID;
            _alarmsPipelineConfigurator = alarmsPipelineConfigurator ?? throw new ArgumentNullException("alarmsPipelineConfigurator");
            _notifyModelSetupChanged = notifyModelSetupChanged ?? throw new ArgumentNullException("notifyModelSetupChanged");
            // Both dependencies must be assigned before this call, because its setters use them.
            // Fields start at their defaults, so a _countToRaise of 0 guarantees the first count
            // is pushed, while a disabled setup raises no event.
            ApplySetup(alarmSetup);
        }

        internal void ApplySetup(AlarmSetup alarmSetup)
        {
            // Each assignment goes through its setter, so every changed value raises its own
            // setup-changed event.
            IsDigitalOutputEnabled = alarmSetup.IsDigitalOutputEnabled;
            CountToRaise = alarmSetup.CountToRaise;
            Delay = alarmSetup.Delay;
            HoldTime = alarmSetup.HoldTime;
            DigitalOutput = SetupEnumsConverter.Convert(alarmSetup.DigitalOutput);
        }

        private AlarmDigitalOutputType _digitalOutput;
        private bool _isDigitalOutputEnabled;
        private int _countToRaise;
        private int _delay;
        private int _holdTime;

        private readonly int _alarmIndex;
        private readonly IAlarmsConfigurator _alarmsPipelineConfigurator;
        private readonly ISetupChangedEventRaiser _notifyModelSetupChanged;
    }
}
