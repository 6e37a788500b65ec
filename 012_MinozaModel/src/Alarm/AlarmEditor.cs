/*
 * Exposes one alarm at a time as bindable properties, each built from getter, setter and
 * edit-block delegates over the alarm returned by the selection. Changing the index replaces the
 * cached alarm and re-raises change notifications on every property, so bound views reread the
 * newly selected alarm. The edit rules chain together. Enabling an alarm needs at least one
 * selected group and the Setup state. While an alarm is enabled, or outside Setup, its parameters
 * are read-only. For this reason, any setter that changes an input of these rules re-raises the
 * read-only notifications of the properties that depend on it.
 */
using System;
using System.Collections.Generic;
using Minoza.Model.Tool;
using Minoza.Model.Tool.Property.MultiChoiceBox;
using Minoza.Model.UltrasoundTechnology;

namespace Minoza.Model.Alarm
{
	internal class AlarmEditor : IAlarmEditor
	{
		/// <summary>
		/// Offers alarm slots 0, 1 and 2; its setter is what drives the refresh of every other
		/// property.
		/// </summary>
		private readonly SimpleChoiceProperty<int> _currentAlarmIndex;

		private readonly SimpleValueProperty<bool> _isEnabled;

		private readonly SimpleValueProperty<bool> _isDigitalOutputEnabled;

		private readonly GroupsMultiChoice _groupsMultiChoice;

		private readonly SimpleChoiceProperty<AlarmConditionType> _firstCondition;

		private readonly SimpleChoiceProperty<BooleanOperator> _operator;

		private readonly SimpleChoiceProperty<AlarmConditionType> _secondCondition;

		private readonly SimpleNumericProperty<int> _countToRaise;

		private readonly SimpleNumericProperty<double> _delay;

		private readonly SimpleNumericProperty<double> _holdTime;

		private readonly SimpleChoiceProperty<AlarmDigitalOutputType> _digitalOutput;

		private readonly IInternalAlarmSelection _alarmSelection;

		private readonly IReadOnlyList<IGroup> _groups;

		/// <summary>
		/// Fixed for the editor's lifetime; only State.Setup allows edits, so outside Setup every
		/// alarm parameter stays read-only.
		/// </summary>
		private readonly State _state;

		/// <summary>
		/// The alarm being edited; every property delegate reads this field at call time, so
		/// replacing it in the index setter retargets all properties at once.
		/// </summary>
		private IEditableAlarm _alarm;

		public BaseUtil.Net.Value.Presentation.IChoiceProperty<int> CurrentAlarmIndex => _currentAlarmIndex;

		public BaseUtil.Net.Value.Presentation.IValueProperty<bool> IsEnabled => _isEnabled;

		public BaseUtil.Net.Value.Presentation.IValueProperty<bool> IsDigitalOutputEnabled => _isDigitalOutputEnabled;

		public IMultiChoice<IGroup> Groups => _groupsMultiChoice;

		public BaseUtil.Net.Value.Presentation.IChoiceProperty<AlarmConditionType> FirstCondition => _firstCondition;

		public BaseUtil.Net.Value.Presentation.IChoiceProperty<BooleanOperator> Operator => _operator;

		public BaseUtil.Net.Value.Presentation.IChoiceProperty<AlarmConditionType> SecondCondition => _secondCondition;

		public BaseUtil.Net.Value.Presentation.INumericProperty<int> CountToRaise => _countToRaise;

		public BaseUtil.Net.Value.Presentation.INumericProperty<double> Delay => _delay;

		public BaseUtil.Net.Value.Presentation.INumericProperty<double> HoldTime => _holdTime;

		public BaseUtil.Net.Value.Presentation.IChoiceProperty<AlarmDigitalOutputType> DigitalOutput => _digitalOutput;

		public AlarmEditor(IInternalAlarmSelection alarmSelection, IReadOnlyList<IGroup> groups, State state)
		{
			_alarmSelection = alarmSelection;
			_groups = groups;
			_state = state;
			// Must be assigned before the Initialize calls below, because several of them read
			// _alarm eagerly, such as its selected groups and available conditions.
			_alarm = alarmSelection.CurrentAlarm;
			// Setter delegates refer to fields assigned later in this list, such as _isEnabled;
			// that works only because the delegates run after construction.
			_currentAlarmIndex = InitializeCurrentAlarmIndex();
			_isEnabled = InitializeEnabled();
			_isDigitalOutputEnabled = InitializeDigitalOutputEnabled();
			_groupsMultiChoice = InitializeGroupsMultiChoice();
			_firstCondition = InitializeFirstCondition();
			_operator = InitializeOperator();
			_secondCondition = InitializeSecondCondition();
			_countToRaise = InitializeCountToRaise();
			_delay = InitializeDelay();
			_holdTime = InitializeHoldTime();
			_digitalOutput = InitializeOutput();
		}

		private SimpleChoiceProperty<int> InitializeCurrentAlarmIndex()
		{
			Func<int> value = () => _alarmSelection.CurrentAlarmIndex;
			Action<int> set = delegate(int alarmIndex)
			{
				_alarmSelection.CurrentAlarmIndex = alarmIndex;
				// Fetch the alarm after changing the index, so the notifications below make views
				// read the newly selected alarm.
				_alarm = _alarmSelection.CurrentAlarm;
				_isEnabled.NotifyAllPropertyChanged();
				_isDigitalOutputEnabled.NotifyAllPropertyChanged();
				_firstCondition.NotifyAllPropertyChanged();
				_operator.NotifyAllPropertyChanged();
				_secondCondition.NotifyAllPropertyChanged();
				_countToRaise.NotifyAllPropertyChanged();
				_delay.NotifyAllPropertyChanged();
				_holdTime.NotifyAllPropertyChanged();
				_digitalOutput.NotifyAllPropertyChanged();
				// The digital-output choices depend on the alarm index and are refetched. The
				// groups control holds a plain read-only flag and its own selection, so both are
				// pushed to it directly rather than notified.
				UpdateAvailableDigitalOutputs();
				UpdateGroupsPropertyReadonly();
				_groupsMultiChoice.UpdateSelection(_alarm.SelectedGroups);
			};
			int[] choices = new int[3] { 0, 1, 2 };
			// Switching alarms is never blocked, even outside Setup or while the current alarm is
			// enabled.
			Func<bool> isEditModeBlocked = () => false;
			return new SimpleChoiceProperty<int>(value, set, choices, isEditModeBlocked);
		}

		private SimpleValueProperty<bool> InitializeEnabled()
		{
			Func<bool> value = () => _alarm.IsEnabled;
			Action<bool> set = delegate(bool newValue)
			{
				_alarm.IsEnabled = newValue;
				// Toggling changes the result of AreParametersReadonly, so each parameter property
				// is told to reread its read-only state; the groups control gets its flag set
				// directly.
				_isDigitalOutputEnabled.NotifyIsReadonlyPropertyChanged();
				UpdateGroupsPropertyReadonly();
				_firstCondition.NotifyIsReadonlyPropertyChanged();
				_operator.NotifyIsReadonlyPropertyChanged();
				_secondCondition.NotifyIsReadonlyPropertyChanged();
				_countToRaise.NotifyIsReadonlyPropertyChanged();
				_delay.NotifyIsReadonlyPropertyChanged();
				_holdTime.NotifyIsReadonlyPropertyChanged();
				_digitalOutput.NotifyIsReadonlyPropertyChanged();
			};
			Func<bool> isEditModeBlocked = delegate
			{
				// An alarm with no selected groups cannot be toggled; OnGroupSelectionChanged
				// re-raises this read-only state when the selection changes. Otherwise toggling is
				// allowed only in Setup.
				if (_alarm.SelectedGroups.Count == 0)
				{
					return true;
				}
				return _state != State.Setup;
			};
			return new SimpleValueProperty<bool>(value, set, isEditModeBlocked);
		}

		private SimpleValueProperty<bool> InitializeDigitalOutputEnabled()
		{
			Func<bool> value = () => _alarm.IsDigitalOutputEnabled;
			Action<bool> set = delegate(bool newValue)
			{
				_alarm.IsDigitalOutputEnabled = newValue;
			};
			Func<bool> isEditModeBlocked = AreParametersReadonly;
			return new SimpleValueProperty<bool>(value, set, isEditModeBlocked);
		}

		private GroupsMultiChoice InitializeGroupsMultiChoice()
		{
			// Read-only is passed as a value, not a delegate, so it has to be refreshed through
			// UpdateGroupsPropertyReadonly whenever the enabled flag or the alarm changes.
			bool isReadonly = AreParametersReadonly();
			return new GroupsMultiChoice(_groups, _alarm.SelectedGroups, isReadonly, OnGroupSelectionChanged);
		}

		private SimpleChoiceProperty<AlarmConditionType> InitializeFirstCondition()
		{
			Func<AlarmConditionType> value = () => _alarm.FirstCondition;
			Action<AlarmConditionType> set = delegate(AlarmConditionType newValue)
			{
				_alarm.FirstCondition = newValue;
			};
			// This choice list is read once, from the alarm selected at construction; the index
			// setter does not replace it.
			IEnumerable<AlarmConditionType> availableValues = _alarm.AvailableFirstConditions;
			Func<bool> isEditModeBlocked = AreParametersReadonly;
			return new SimpleChoiceProperty<AlarmConditionType>(value, set, availableValues, isEditModeBlocked);
		}

		private SimpleChoiceProperty<BooleanOperator> InitializeOperator()
		{
			BooleanOperator[] choices = new BooleanOperator[3]
			{
				BooleanOperator.Or,
				BooleanOperator.And,
				BooleanOperator.None
			};
			Func<BooleanOperator> value = () => _alarm.Operator;
			Action<BooleanOperator> set = delegate(BooleanOperator booleanOperator)
			{
				_alarm.Operator = booleanOperator;
				// The second condition's edit block depends on the operator, so its read-only
				// state is re-raised after every change.
				_secondCondition.NotifyIsReadonlyPropertyChanged();
			};
			Func<bool> isEditModeBlocked = AreParametersReadonly;
			return new SimpleChoiceProperty<BooleanOperator>(value, set, choices, isEditModeBlocked);
		}

		private SimpleChoiceProperty<AlarmConditionType> InitializeSecondCondition()
		{
			Func<AlarmConditionType> value = () => _alarm.SecondCondition;
			Action<AlarmConditionType> set = delegate(AlarmConditionType newValue)
			{
				_alarm.SecondCondition = newValue;
			};
			IEnumerable<AlarmConditionType> availableValues = _alarm.AvailableSecondConditions;
			// Same rule as AreParametersReadonly, plus blocked while the operator is None. For
			// example, a disabled alarm in Setup with operator And is editable, and switching the
			// operator to None makes this property read-only.
			Func<bool> isEditModeBlocked = delegate
			{
				if (_alarm.IsEnabled)
				{
					return true;
				}
				if (_alarm.Operator == BooleanOperator.None)
				{
					return true;
				}
				return _state != State.Setup;
			};
			return new SimpleChoiceProperty<AlarmConditionType>(value, set, availableValues, isEditModeBlocked);
		}

		private SimpleChoiceProperty<AlarmDigitalOutputType> InitializeOutput()
		{
			// The outputs offered depend on the alarm index; UpdateAvailableDigitalOutputs
			// refetches them when the index changes.
			IReadOnlyList<AlarmDigitalOutputType> availableDigitalOutput = _alarmSelection.GetAvailableDigitalOutput(_alarmSelection.CurrentAlarmIndex);
			Func<AlarmDigitalOutputType> value = () => _alarm.DigitalOutput;
			Action<AlarmDigitalOutputType> set = delegate(AlarmDigitalOutputType newValue)
			{
				_alarm.DigitalOutput = newValue;
			};
			IEnumerable<AlarmDigitalOutputType> availableValues = availableDigitalOutput;
			Func<bool> isEditModeBlocked = AreParametersReadonly;
			return new SimpleChoiceProperty<AlarmDigitalOutputType>(value, set, availableValues, isEditModeBlocked);
		}

		private SimpleNumericProperty<int> InitializeCountToRaise()
		{
			Func<int> value = () => _alarm.CountToRaise;
			Action<int> set = delegate(int newValue)
			{
				_alarm.CountToRaise = newValue;
			};
			// The limits are delegates read from the current alarm, so they follow the alarm after
			// an index switch.
			Func<int> minimumValue = () => _alarm.CountToRaiseMinimum;
			Func<int> maximumValue = () => _alarm.CountToRaiseMaximum;
			Func<bool> isEditModeBlocked = AreParametersReadonly;
			return new SimpleNumericProperty<int>(value, set, minimumValue, maximumValue, isEditModeBlocked, default(BaseUtil.Net.Unit.UnitType), 0, 1, new int[2] { 1, 10 });
		}

		private SimpleNumericProperty<double> InitializeDelay()
		{
			Func<double> value = () => _alarm.Delay;
			Action<double> set = delegate(double newValue)
			{
				// The double is truncated to int before storing, so 2.7 becomes 2.
				_alarm.Delay = (int)newValue;
			};
			Func<double> minimumValue = () => _alarm.DelayMinimum;
			Func<double> maximumValue = () => _alarm.DelayMaximum;
			Func<bool> isEditModeBlocked = AreParametersReadonly;
			return new SimpleNumericProperty<double>(value, set, minimumValue, maximumValue, isEditModeBlocked, DefaultUnitParameters.GetStandardSecondParameters(Converters.SecondToMillisecond));
		}

		private SimpleNumericProperty<double> InitializeHoldTime()
		{
			Func<double> value = () => _alarm.HoldTime;
			Action<double> set = delegate(double newValue)
			{
				// Truncated to int in the same way as Delay.
				_alarm.HoldTime = (int)newValue;
			};
			Func<double> minimumValue = () => _alarm.HoldTimeMinimum;
			Func<double> maximumValue = () => _alarm.HoldTimeMaximum;
			Func<bool> isEditModeBlocked = AreParametersReadonly;
			return new SimpleNumericProperty<double>(value, set, minimumValue, maximumValue, isEditModeBlocked, DefaultUnitParameters.GetStandardSecondParameters(Converters.SecondToMillisecond));
		}

		private void UpdateAvailableDigitalOutputs()
		{
			IReadOnlyList<AlarmDigitalOutputType> availableDigitalOutput = _alarmSelection.GetAvailableDigitalOutput(_alarmSelection.CurrentAlarmIndex);
			_digitalOutput.ChangeAvailableValues(availableDigitalOutput);
		}

		private void UpdateGroupsPropertyReadonly()
		{
			_groupsMultiChoice.IsReadOnly = AreParametersReadonly();
		}

		private void OnGroupSelectionChanged(IReadOnlyList<IGroup> selectedGroups)
		{
			// Store the new selection first, because the enable block reads SelectedGroups.Count;
			// its read-only state is then re-raised so an empty selection locks the toggle.
			_alarm.SelectedGroups = selectedGroups;
			_isEnabled.NotifyIsReadonlyPropertyChanged();
		}

		/// <summary>
		/// Parameters are editable only while the alarm is disabled and the state is Setup; for
		/// example, a disabled alarm in any other state is still read-only.
		/// </summary>
		private bool AreParametersReadonly()
		{
			if (_alarm.IsEnabled)
			{
				return true;
			}
			return _state != State.Setup;
		}
	}
}
