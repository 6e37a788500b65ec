/*
 * Holds one alarm's editable settings and pushes each change to the alarms configurator under this
 * alarm's Index. Each public setter first normalizes its input. It returns early when nothing
 * changes, then calls a private Set method that stores the value and forwards it, and then raises
 * the setup-changed event. ApplySetup restores every setting from an AlarmSetup through the
 * private setters, and ExtractSetup builds one back from the fields. Digital output changes made
 * through the property are checked by the validator, which the owning selection uses to stop two
 * alarms sharing one output.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Extensions;
using BaseUtil.Net.Math;
using Minoza.BusinessCore.Setup;
using Minoza.DataComponent;
using Minoza.Model.File;
using Minoza.Model.Layout.Configuration.Configurators;
using Minoza.Model.Setup;
using Minoza.Model.UltrasoundTechnology;
using WinUtil.Net.Linq;
using SetupEnumsConverter = Minoza.Model.File.SetupEnumsConverter;

namespace Minoza.Model.Alarm
{
    internal sealed class Alarm : IEditableAlarm
    {
        /// <summary>
        /// Built once, and AvailableFirstConditions and AvailableSecondConditions both return this
        /// same array instance.
        /// </summary>
        private static readonly AlarmConditionType[] AllConditions =
            EnumExtensions.GetValues<AlarmConditionType>();

        private readonly IAlarmsConfigurator _alarmsConfigurator;
        private readonly ISetupChangedEventRaiser _notifyModelSetupChanged;
        private readonly IDigitalOutputValidator _digitalOutputValidator;

        private readonly List<IGroup> _selectedGroups = new List<IGroup>();
        private bool _isEnabled;
        private AlarmConditionType _firstCondition;
        private AlarmConditionType _secondCondition;
        /// <summary>
        /// Starts at None, so the second condition is inactive until an operator is chosen, and
        /// SecondCondition writes are dropped until then.
        /// </summary>
        private Tool.BooleanOperator _operator = Tool.BooleanOperator.None;
        private AlarmDigitalOutputType _digitalOutput;
        private bool _isDigitalOutputEnabled;
        /// <summary>
        /// Starts at 1 to match CountToRaiseMinimum. _holdTime is set to its minimum in the
        /// constructor instead.
        /// </summary>
        private int _countToRaise = 1;
        private int _delay;
        private int _holdTime;

        public int Index { get; }

        public bool IsEnabled
        {
            get => _isEnabled;
            set
            {
                if (_isEnabled == value)
                    return;

                _isEnabled = value;
                // Turning the alarm on or off also sets the digital output flag to the same value,
                // so a later IsDigitalOutputEnabled write is needed to keep a different flag.
                _isDigitalOutputEnabled = value;
                _alarmsConfigurator.SetEnabled(Index, value);

                _notifyModelSetupChanged.RaiseSetupChangedEvent();
            }
        }

        public AlarmConditionType FirstCondition
        {
            get => _firstCondition;
            set
            {
                if (_firstCondition == value)
                    return;

                SetFirstCondition(value);
                _notifyModelSetupChanged.RaiseSetupChangedEvent();
            }
        }

        public AlarmConditionType[] AvailableFirstConditions => AllConditions;

        public AlarmConditionType SecondCondition
        {
            get => _secondCondition;
            set
            {
                // With no operator the write is silently ignored, so callers must set Operator
                // before SecondCondition.
                if (_operator == Tool.BooleanOperator.None)
                    return;

                if (_secondCondition == value)
                    return;

                SetSecondCondition(value);
                _notifyModelSetupChanged.RaiseSetupChangedEvent();
            }
        }

        public AlarmConditionType[] AvailableSecondConditions => AllConditions;

        public Tool.BooleanOperator Operator
        {
            get => _operator;
            set
            {
                if (_operator == value)
                    return;

                SetOperator(value);
                _notifyModelSetupChanged.RaiseSetupChangedEvent();
            }
        }

        public IReadOnlyList<IGroup> SelectedGroups
        {
            get => _selectedGroups;
            set
            {
                // There is no equality check here, so assigning the same list still resends the
                // group IDs and raises the event. A null value clears the selection.
                SetSelectedGroups(value);
                _notifyModelSetupChanged.RaiseSetupChangedEvent();
            }
        }

        public bool IsDigitalOutputEnabled
        {
            get => _isDigitalOutputEnabled;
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
            get => _countToRaise;
            set
            {
                // The comparison is made after clipping to 1..100. For example, 250 becomes 100,
                // and if the count is already 100 nothing is sent or raised.
                int adjustedValue = AdjustCountToRaise(value);
                if (_countToRaise == adjustedValue)
                    return;

                SetCountToRaise(adjustedValue);
                _notifyModelSetupChanged.RaiseSetupChangedEvent();
            }
        }

        public int CountToRaiseMinimum => 1;

        public int CountToRaiseMaximum => 100;

        public int Delay
        {
            get => _delay;
            set
            {
                // The value is rounded to a multiple of 100 and then clipped to 0..5000, so 7000
                // stays 7000 after rounding and is stored as 5000.
                int adjustedValue = AdjustDelay(value);
                if (adjustedValue == _delay)
                    return;

                SetDelay(adjustedValue);
                _notifyModelSetupChanged.RaiseSetupChangedEvent();
            }
        }

        public int DelayMinimum => 0;

        public int DelayMaximum => 5000;

        public int HoldTime
        {
            get => _holdTime;
            set
            {
                // Same rounding as Delay, but the floor is 100, so 0 is stored as 100.
                int adjustedValue = AdjustHoldTime(value);
                if (adjustedValue == _holdTime)
                    return;

                SetHoldTime(adjustedValue);
                _notifyModelSetupChanged.RaiseSetupChangedEvent();
            }
        }
        public int HoldTimeMinimum => 100;

        public int HoldTimeMaximum => 5000;

        public AlarmDigitalOutputType DigitalOutput
        {
            get => _digitalOutput;
            set
            {
                if (_digitalOutput == value)
                    return;
                // Without a validator the output can never be changed through this property.
                // ApplySetup still sets it directly through SetDigitalOutput.
                if (_digitalOutputValidator == null)
                    return;

                // A rejected output, such as one another alarm already holds, is dropped without
                // any error or event.
                if (!_digitalOutputValidator.CanConfigureDigitalOutputOnAlarm(Index, value))
                    return;
                SetDigitalOutput(value);

                _notifyModelSetupChanged.RaiseSetupChangedEvent();
            }
        }

        public Alarm(
            int alarmIndex,
            IAlarmsConfigurator alarmsConfigurator,
            ISetupChangedEventRaiser notifyModelSetupChanged,
            IDigitalOutputValidator digitalOutputValidator)
        {
            // The validator may be null, but the configurator and the event raiser are required.
            _notifyModelSetupChanged = notifyModelSetupChanged
                ?? throw new ArgumentNullException(nameof(notifyModelSetupChanged));

            _alarmsConfigurator = alarmsConfigurator
                ?? throw new ArgumentNullException(nameof(alarmsConfigurator));

            // The hold time starts at 100 because 0 is below its allowed range. This value is
            // stored locally only and is not sent to the configurator here.
            _holdTime = HoldTimeMinimum;
            _digitalOutputValidator = digitalOutputValidator;
            Index = alarmIndex;
            // BusinessCore's alarm starts on no condition; the default ones are sent at once.
            UpdateConditionsAndOperatorPipelineConfiguration();
        }


        /// <summary>
        /// A null setup leaves the alarm untouched. The alarm is switched off first, so the
        /// configurator sees it disabled while its groups, conditions and timings are replaced. If
        /// it was already off, that setter returns early and sends nothing.
        /// </summary>
        internal void ApplySetup(AlarmSetup alarmSetup, IReadOnlyList<IGroup> groups)
        {
            if (alarmSetup is null)
                return;

            IsEnabled = false;

            // When the setup has no ID list, GetGroups returns every available group. Otherwise
            // unknown and full-matrix-capture groups are left out.
            SetSelectedGroups(GetGroups(alarmSetup.SelectedGroupIDs, groups));
            SetFirstCondition(GetFirstConditionFromSetup(alarmSetup.AlarmConditions));
            SetSecondCondition(GetSecondConditionFromSetup(alarmSetup.AlarmConditions));

            SetOperator(SetupEnumsConverter.Convert(alarmSetup.Operator));
            // This runs after IsEnabled = false, which already cleared the output flag.
            IsDigitalOutputEnabled = alarmSetup.IsDigitalOutputEnabled;
            // Stored values are clipped and rounded just like user input, so a stored Delay of
            // 7000 is applied as 5000.
            SetCountToRaise(AdjustCountToRaise(alarmSetup.CountToRaise));
            SetDelay(AdjustDelay(alarmSetup.Delay));
            SetHoldTime(AdjustHoldTime(alarmSetup.HoldTime));
            // This bypasses the validator, so uniqueness across alarms depends on the caller
            // clearing outputs beforehand.
            SetDigitalOutput(SetupEnumsConverter.Convert(alarmSetup.DigitalOutput));

            IsEnabled = alarmSetup.IsEnabled;
            // The IsEnabled setter also switches the output flag, so the stored flag is applied
            // again afterwards and wins.
            IsDigitalOutputEnabled = alarmSetup.IsDigitalOutputEnabled;
            // Raised even when the setup matched the current state, in addition to any events the
            // property setters above already raised.
            _notifyModelSetupChanged.RaiseSetupChangedEvent();
        }

        internal AlarmSetup ExtractSetup()
        {
            // The second condition is written only when an operator is set, and
            // full-matrix-capture groups are left out of the IDs. ApplySetup reads the same shape
            // back.
            return new AlarmSetup
            {
                ID = (uint)Index,
                AlarmConditions = ExtractAlarmConditionsToSetup(),
                CountToRaise = CountToRaise,
                Delay = Delay,
                HoldTime = HoldTime,
                IsDigitalOutputEnabled = IsDigitalOutputEnabled,
                IsEnabled = _isEnabled,
                Operator = SetupEnumsConverter.Convert(_operator),
                SelectedGroupIDs = new List<uint>(_selectedGroups
                    .Where(x=>x.GroupTechnology.Value != Technology.FullMatrixCaptureUltrasound)
                    .Select(group => group.ID)),
                DigitalOutput = SetupEnumsConverter.Convert(DigitalOutput)
            };
        }

        /// <summary>
        /// Only the field is cleared. The configurator is not told and no event is raised, so the
        /// next SetDigitalOutput or ApplySetup call brings the configurator in line.
        /// </summary>
        internal void DisableDigitalOutput()
        {
            _digitalOutput = AlarmDigitalOutputType.None; // Disable the Digital Output.
        }

        /// <summary>
        /// Produces one entry, or two when an operator is set, in the order that
        /// GetFirstConditionFromSetup and GetSecondConditionFromSetup read back.
        /// </summary>
        private List<Setup.Enums.AlarmConditionType> ExtractAlarmConditionsToSetup()
        {
            var alarmConditions = new List<Setup.Enums.AlarmConditionType> { SetupEnumsConverter.Convert(_firstCondition) };

            if (_operator != Tool.BooleanOperator.None)
            {
                Setup.Enums.AlarmConditionType secondCondition = SetupEnumsConverter.Convert(_secondCondition);
                alarmConditions.Add(secondCondition);
            }

            return alarmConditions;
        }

        /// <summary>
        /// A null or empty list gives the enum's default value.
        /// </summary>
        private static AlarmConditionType GetFirstConditionFromSetup(IReadOnlyList<Setup.Enums.AlarmConditionType> setupConditions)
        {
            if (setupConditions == null || setupConditions.Count == 0)
                return default;

            return SetupEnumsConverter.Convert(setupConditions[0]);
        }

        /// <summary>
        /// Needs at least two entries. Otherwise the enum default is returned, which the operator
        /// then decides whether to use.
        /// </summary>
        private static AlarmConditionType GetSecondConditionFromSetup(IReadOnlyList<Setup.Enums.AlarmConditionType> setupConditions)
        {
            if (setupConditions == null || setupConditions.Count <= 1)
                return default;

            return SetupEnumsConverter.Convert(setupConditions[1]);
        }

        /// <summary>
        /// IDs are matched in the order given. For example, IDs {2, 9} with no group 9 give only
        /// group 2. A null ID list returns the full groups list unfiltered.
        /// </summary>
        private static IEnumerable<IGroup> GetGroups(
            IEnumerable<uint> groupIdentifiers,
            IReadOnlyList<IGroup> groups)
        {
            var result = new List<IGroup>();
            if (groupIdentifiers == null)
                return groups;

            foreach (uint groupIdentifier in groupIdentifiers)
            {
                IGroup group = groups.FirstOrDefault(g => g.ID == groupIdentifier);
                if (group == null)
                    continue;

                if (group.GroupTechnology.Value != Technology.FullMatrixCaptureUltrasound)
                {
                    result.Add(group);
                }
            }

            return result;
        }

        private void UpdateConditionsAndOperatorPipelineConfiguration()
        {
            // When the operator is None the second condition is sent as null, so the configurator
            // never gets a stale second condition. This runs from the constructor and from every
            // condition or operator change.
            _alarmsConfigurator.SetConditions(
                Index,
                _firstCondition,
                _operator,
                _operator == Tool.BooleanOperator.None ? null : (AlarmConditionType?)_secondCondition);
        }

        private void UpdateGroupId()
        {
            _alarmsConfigurator.SetGroupIds(Index, ToUintArray(SelectedGroups));
        }

        /// <summary>
        /// Keeps the order of the selected list.
        /// </summary>
        private static uint[] ToUintArray(IReadOnlyList<IGroup> groups)
        {
            uint[] groupIndices = new uint[groups.Count];
            for (int index = 0; index < groups.Count; index++)
            {
                groupIndices[index] = groups[index].ID;
            }
            return groupIndices;
        }

        private void SetFirstCondition(AlarmConditionType value)
        {
            _firstCondition = value;
            UpdateConditionsAndOperatorPipelineConfiguration();
        }

        private void SetSecondCondition(AlarmConditionType value)
        {
            _secondCondition = value;
            UpdateConditionsAndOperatorPipelineConfiguration();
        }

        private void SetOperator(Tool.BooleanOperator value)
        {
            _operator = value;
            UpdateConditionsAndOperatorPipelineConfiguration();
        }

        private void SetSelectedGroups(IEnumerable<IGroup> value)
        {
            _selectedGroups.Clear();
            if (value != null)
                _selectedGroups.AddRange(value);

            UpdateGroupId();
        }

        private int AdjustCountToRaise(int value)
        {
            return BaseUtil.Net.Math.Clipping.Clip(value, CountToRaiseMinimum, CountToRaiseMaximum);
        }

        private void SetCountToRaise(int adjustedValue)
        {
            _countToRaise = adjustedValue;
            _alarmsConfigurator.SetCount(Index, _countToRaise);
        }

        private int AdjustDelay(int value)
        {
            return
                Clipping.Clip(
                    Rounding.RoundToResolution(value, 100),
                    DelayMinimum,
                    DelayMaximum);
        }

        private void SetDelay(int adjustedValue)
        {
            _delay = adjustedValue;
            _alarmsConfigurator.SetDelay(
                Index,
                TimeSpan.FromMilliseconds(_delay));
        }

        private int AdjustHoldTime(int value)
        {
            return
                Clipping.Clip(
                    Rounding.RoundToResolution(value, 100),
                    HoldTimeMinimum,
                    HoldTimeMaximum);
        }

        private void SetHoldTime(int adjustedValue)
        {
            _holdTime = adjustedValue;
            _alarmsConfigurator.SetHoldTime(
                Index,
                TimeSpan.FromMilliseconds(_holdTime));
        }

        /// <summary>
        /// The configurator is told first, and the field is updated afterwards.
        /// </summary>
        private void SetDigitalOutput(AlarmDigitalOutputType value)
        {
            _alarmsConfigurator.SetOutput(Index, value);
            _digitalOutput = value;
        }

        /// <summary>
        /// Removes only the first group with a matching ID and sends the shortened ID list. Nothing
        /// is raised while groups remain.
        /// </summary>
        public void RemoveGroup(uint groupId)
        {
            var group = _selectedGroups.FirstOrDefault(g => g.ID == groupId);
            if (group is null)
                return;

            _selectedGroups.Remove(group);

            UpdateGroupId();
            // If all selected groups were removed, then disable the alarm.
            if (_selectedGroups.IsNullOrEmpty())
            {
                // Through the setter, which also clears the output flag and raises the
                // setup-changed event.
                IsEnabled = false;
            }
        }
    }
}
