/*
 * Owns the three alarms and acts as their shared digital output validator, so each alarm checks
 * its output against the others. Setups are applied to and extracted from all alarms together,
 * matched by alarm index. It also tracks the current alarm for editing and the last state, which
 * it passes to new alarm editors.
 */
using System.Collections.Generic;
using System.Linq;
using Minoza.BusinessCore;
using Minoza.BusinessCore.Setup;
using Minoza.Model.Layout.Configuration.Configurators;
using Minoza.Model.Setup;
using Minoza.Model.UltrasoundTechnology;


namespace Minoza.Model.Alarm
{
    internal class AlarmSelection :
        IInternalAlarmSelection,
        IDigitalOutputValidator,
        IAlarmGroupsRemover
    {
        /// <summary>
        /// Exactly three alarms are created in the constructor, with indexes 0 to 2.
        /// </summary>
        private readonly List<Alarm> _alarms = new List<Alarm>(3);
        private readonly IReadOnlyList<IGroup> _groups;
        private int _currentAlarmIndex;

        public int CurrentAlarmIndex
        {
            get => _currentAlarmIndex;
            set
            {
                // Out-of-range values are ignored, so setting 3 keeps the previous index.
                if (value < 0 || value >= _alarms.Count)
                    return;
                _currentAlarmIndex = value;
            }
        }

        public IReadOnlyList<IAlarm> Alarms => _alarms;

        public IEditableAlarm CurrentAlarm => _alarms[CurrentAlarmIndex];

        public IReadOnlyList<IEditableAlarm> EditableAlarms => _alarms;

        public AlarmSelection(
            IReadOnlyList<IGroup> groups,
            IAlarmsConfigurator alarmsConfigurator,
            ISetupChangedEventRaiser notifyModelSetupChanged)
        {
            _groups = groups;
            for (int i = 0; i < 3; i++)
                _alarms.Add(new Alarm(i, alarmsConfigurator, notifyModelSetupChanged, this));
        }

        /// <summary>
        /// This is only stored for CreateAlarmEditor and stays at its default until OnStateChanged
        /// is first called.
        /// </summary>
        private State _state;
        public void OnStateChanged(State state)
        {
            _state = state;
        }

        /// <summary>
        /// The first pass clears the output field of every alarm that has a setup, so that during
        /// the second pass no alarm still holds an output from before. A null list makes
        /// FirstOrDefault throw.
        /// </summary>
        public void ApplySetup(IReadOnlyList<AlarmSetup> alarmSetups)
        {
            // First remove the Digital Output.
            foreach (var alarm in _alarms)
            {
                AlarmSetup alarmSetup =
                    alarmSetups.FirstOrDefault(a => a.ID == alarm.Index);
                if (alarmSetup != null)
                {
                    alarm.DisableDigitalOutput();
                }
            }

            // Then apply the Alarm circuit only.
            foreach (var alarm in _alarms)
            {
                AlarmSetup alarmSetup =
                    alarmSetups.FirstOrDefault(a => a.ID == alarm.Index);
                // Alarms with no matching setup receive null, and Alarm.ApplySetup leaves them
                // unchanged.
                alarm.ApplySetup(alarmSetup, _groups);
            }

            // then set the index of the selected alarm to 0
            CurrentAlarmIndex = 0;
        }

        public List<AlarmSetup> ExtractSetup()
        {
            return _alarms.Select(alarm => alarm.ExtractSetup()).ToList();
        }

        /// <summary>
        /// Outputs held by other alarms are removed, but the alarm's own output stays. For example,
        /// if alarm 1 holds Dout2 and alarm 2 holds Dout1, alarm 0 gets None and Dout3.
        /// </summary>
        public IReadOnlyList<AlarmDigitalOutputType> GetAvailableDigitalOutput(int alarmIndex)
        {
            var availableDigitalOutputList = new List<AlarmDigitalOutputType>
            {
                AlarmDigitalOutputType.None,
                AlarmDigitalOutputType.Dout1,
                AlarmDigitalOutputType.Dout2,
                AlarmDigitalOutputType.Dout3
            };

            foreach (var alarm in _alarms)
            {
                if ((alarmIndex != alarm.Index) && (alarm.DigitalOutput != AlarmDigitalOutputType.None))
                {
                    availableDigitalOutputList.Remove(alarm.DigitalOutput);
                }
            }

            return availableDigitalOutputList;
        }

        public IAlarmEditor CreateAlarmEditor()
        {
            return new AlarmEditor(this, _groups, _state);
        }

        /// <summary>
        /// Returns false only when another alarm already holds this exact output. None can be
        /// shared by all three alarms.
        /// </summary>
        public bool CanConfigureDigitalOutputOnAlarm(int alarmIndex, AlarmDigitalOutputType digitalOutput)
        {
            if (digitalOutput == AlarmDigitalOutputType.None)
                return true; // None type is not a specialty!

            foreach (var alarm in _alarms)
            {
                if ((alarm.Index != alarmIndex) &&
                    (digitalOutput == alarm.DigitalOutput))
                {
                    return false;
                }
            }

            return true;
        }

        public void RemoveGroupFromAlarm(uint groupId)
        {
            foreach (var alarm in _alarms)
            {
                // Any alarm that loses its last group is disabled by RemoveGroup.
                alarm.RemoveGroup(groupId);
            }
        }

        /// <summary>
        /// Clears only the fields, with no configurator call and no setup-changed event.
        /// </summary>
        public void ResetDigitalOutputOnAlarm()
        {
            foreach (var alarm in _alarms)
            {
                alarm.DisableDigitalOutput();
            }
        }
    }
}
