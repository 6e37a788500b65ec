using BaseUtil.Net.Collections;
using BaseUtil.Net.Extensions;
using BaseUtil.Net.Lock;
using BaseUtil.Net.Unit;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;

namespace BaseUtil.Net.Value
{
	/// <summary>
	/// Read/write implementation of <see cref="IChoiceValue{T}"/>.
	/// </summary>
	/// <category md_out="System_Variables.md">Values</category>
	/// <typeparam name="T">Type of the values of the available values.</typeparam>
	public partial class ChoiceValue<T> : ObservableValue<T>, IChoiceValue<T>
	{
		#region Fields

		private ObservableList<T> _items;
		/// <summary>
		/// -1 means no item is selected.
		/// </summary>
		private int _index;
		private FallbackHandler _fallBack;
		private bool _isUnlimited;

		#endregion

		#region Fallback

		/// <summary>
		/// Method which gives a new choice when the current one is no longer available.
		/// </summary>
		public delegate bool FallbackHandler(T previousChoice, IEnumerable<T> availableChoices, out T newChoice);

		/// <summary>
		/// Default fall back behavior.
		/// </summary>
		/// <param name="newChoice">The default value.</param>
		/// <returns>True if there were at least one value avaialble from which to pick the default value. False otherwise.</returns>
		public static bool FallbackToFirstOrInvalidHandler(T previousChoice, IEnumerable<T> newItems, out T newChoice)
		{
			if (!newItems.Any())
			{
				newChoice = default(T);
				return false;
			}
			else
			{
				newChoice = newItems.First();
				return true;
			}
		}

		#endregion Fallback

		#region Properties

		/// <summary>
		/// Gets or sets the method which is used to get a new choice when set the choice index fails.
		/// </summary>
		/// <value>
		/// The method which is used to get a new choice when set the choice index fails.
		/// </value>
		public FallbackHandler FallBackHandler
		{
			get => _fallBack != null ? _fallBack : FallbackToFirstOrInvalidHandler;
			// Assigning null restores the default handler rather than clearing it.
			set => _fallBack = value != null ? InternalSetFallBackHandler(value) : FallbackToFirstOrInvalidHandler;
		}

		/// <summary>
		/// Runs the new handler against the current value first. If ValidateHandler rejects it, the
		/// default handler is stored in its place, so an unusable handler never becomes active.
		/// </summary>
		private FallbackHandler InternalSetFallBackHandler(FallbackHandler handler)
		{
			var currentChoice = Value;
			if (!ValidateHandler(currentChoice, out var newChoice, handler))
				return FallbackToFirstOrInvalidHandler;

			return handler;
		}

		
		/// <summary>
		///     Index of the current value in the <see cref="AvailableValues" />.
		/// </summary>
		public int Index
		{
			get => _index;
			set => Value = AvailableValues[value];
		}

		public override T Value
		{
			get
			{
				// This throws only when the list is limited and empty but a non-null value is
				// still stored. Null on an empty list is the normal empty state.
				if (!_isUnlimited && IsEmpty && base.Value != null)
					throw new InvalidOperationException("Cannot return a value when there is no available value.");

				return base.Value;
			}
			set
			{
				// Friends can set null on an empty enum.
				if (IsReadOnly && IsEmpty && value == null)
				{
					InternalSetValue(value);
					return;
				}

				// Set null is only possible if the choice is empty or that the list contains a null elmt and the list is not empty.
				if (!IsEmpty && value == null && !IsNullIntoTheAvailableValues())
					throw new InvalidOperationException("Cannot set null value on a list that is not empty or that doesn't contain null value.");

				EnsureNotReadOnly();

				InternalSetValue(value);
			}
		}

		public override bool IsReadOnly
		{
			// An empty choice always reports read-only. This is why the Value setter lets null
			// through on an empty list before EnsureNotReadOnly is reached.
			get => IsEmpty || base.IsReadOnly;
			set => base.IsReadOnly = value;
		}

		/// <summary>
		///     List of available values from which we choose the <see cref="Value" />.
		/// </summary>
		public IObservableReadOnlyList<T> AvailableValues => _items;
		public IObservableList<T> Items => _items;
		public bool IsEmpty => AvailableValues == null || !AvailableValues.Any();

		public bool IsUnlimited
		{
			get => _isUnlimited;
			set
			{
				if (_isUnlimited == value) return;

				_isUnlimited = value;

				// When the list becomes limited again, the stored value is re-checked with
				// checkIfChangeNeeded false. An out-of-list value is then adjusted even though it
				// equals the current value.
				if (!_isUnlimited)
				{
					var currentValue = base.Value;
					InternalSetValue(currentValue, currentValue, false);
				}
			}
		}

		#endregion

		#region Initialization

		public ChoiceValue(IValueAccessor<T> valueAccessor, ObservableList<T> items, IValueAccessor<bool> readOnlyAccessor, UnitType unitType, DebugInformation debugInformation, bool isUnlimited = false, INotificationLock notificationLock = null)
			: this(valueAccessor, valueAccessor.Value, items, readOnlyAccessor, unitType, debugInformation, isUnlimited, notificationLock) { }


		/// <summary>
		/// A writable choice among items, starting on value (which must be among them unless they
		/// are empty).
		/// </summary>
		public ChoiceValue(T value, ObservableList<T> items, INotificationLock notificationLock = null)
			: this(new LocalValueAccessor<T>(value), value, items, new LocalValueAccessor<bool>(false), UnitType.None,
				new DebugInformation(ValueIDGeneratorSingleton.Instance.GetNext()), false, notificationLock) { }

		internal ChoiceValue(IValueAccessor<T> valueAccessor, T defaultValue, ObservableList<T> items, IValueAccessor<bool> readOnlyAccessor, UnitType unitType, DebugInformation debugInformation, bool isUnlimited = false, INotificationLock notificationLock = null)
			: base(valueAccessor, readOnlyAccessor, unitType, debugInformation, notificationLock)
		{
			_isUnlimited = isUnlimited;

			if (items.Count == 0)
			{
				InitializeEmpty(items);
			}
			else
			{
				InitializeNotEmpty(items, defaultValue);
			}
		}

		#endregion

		#region Overriden methods

		public override string ToString() => $"{Value}";

		/// <summary>
		/// Goes straight to adjustment, skipping the read-only and null checks of the Value setter.
		/// </summary>
		public override void SetValue(T value) => InternalSetValue(value);
		
		#endregion

		#region Methods

		/// <summary>
		/// Sets the <see cref="Index"/> to the next one.
		/// </summary>
		/// <exception cref="System.IndexOutOfRangeException">If the available values is empty.</exception>
		public void SelectNext()
		{
			// There is no wrap-around. From index -1 this selects item 0, and past the last item
			// the list indexer rejects the index.
			Index++;
		}

		/// <summary>
		/// Sets the <see cref="Index"/> to the previous one.
		/// </summary>
		/// <exception cref="System.IndexOutOfRangeException">If the available values is empty.</exception>
		public void SelectPrevious()
		{
			Index--;
		}

		/// <summary>
		/// Sets the <see cref="Index"/> to the first one.
		/// </summary>
		/// <exception cref="System.IndexOutOfRangeException">If the available values is empty.</exception>
		public void SelectFirst()
		{
			Index = 0;
		}

		/// <summary>
		/// Sets the <see cref="Index"/> to the last one.
		/// </summary>
		/// <exception cref="System.IndexOutOfRangeException">If the available values is empty.</exception>
		public void SelectLast()
		{
			Index = AvailableValues.Count - 1;
		}

		#region Initialize

		private void InitializeEmpty(ObservableList<T> items)
		{
			items.ThrowIfNull(nameof(ChoiceValue<T>));
			_items = items;
			_items.CollectionChanged += OnAvailableValuesChanged;

			_index = -1;
		}

		private void InitializeNotEmpty(ObservableList<T> items, T defaultValue)
		{
			items.ThrowIfNull(nameof(ChoiceValue<T>));
			_items = items;

			// The default must be in the list unless unlimited.
			if (!IsValueValid(defaultValue))
				throw new ArgumentException($"{nameof(ChoiceValue<T>)} is invalid.");

			// Subscribes only after validation, so a throwing constructor leaves no handler
			// attached to the caller's list.
			_items.CollectionChanged += OnAvailableValuesChanged;

			// When unlimited, the default may be absent from the list, giving -1.
			_index = _items.IndexOf(defaultValue);
		}

		#endregion Initialize

		#region InternalSetValue

		private void InternalSetValue(T value)
		{
			InternalSetValue(base.Value, value, true);
		}

		private void InternalSetValue(T currentValue, T value, bool checkIfChangeNeeded)
		{
			if (!checkIfChangeNeeded || IsValueChangeNeeded(currentValue, value))
			{
				var adjustmentResult = Adjust(currentValue, value);

				if (IsValueChangeNeeded(currentValue, adjustmentResult.Value))
				{
					SetValue(currentValue, adjustmentResult.Value);
					// -1 when the list is empty or, when unlimited, the value is not in the list.
					_index = IsEmpty ? -1 : _items.IndexOf(adjustmentResult.Value);
				}

				// The adjusted notice is raised even when the corrected value equals the current
				// one, so a rejected set is still reported.
				if (adjustmentResult.WasAdjusted)
				{
					NotifyValueAdjusted(value, adjustmentResult.Value);
				}
			}
		}

		private AdjustmentResult<T> Adjust(T currentValue, T value)
		{
			// With items {A, B} and current A, setting C keeps A and reports the adjustment (C to
			// A). If the current value is also invalid, the first item is used.
			if (!IsValueValid(value))
			{
				if (!IsValueValid(currentValue))
				{
					return new AdjustmentResult<T>(AvailableValues.First(), true);
				}
				else
					return new AdjustmentResult<T>(currentValue, true);
			}

			else
				return new AdjustmentResult<T>(value, false);
		}

		private bool IsValueValid(T value)
		{
			if (_isUnlimited)
				return true;

			else if (AvailableValues.Contains(value))
				return true;

			// Support empty value.
			else if (value == null && IsEmpty)
				return true;

			else
				return false;
		}

		#endregion InternalSetValue

		#region AvailableValues changed

		private void OnAvailableValuesChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			// When unlimited, list changes never alter the value.
			if (_isUnlimited)
			{
				_index = _items.IndexOf(base.Value);
				return;
			}

			if (IsEmpty)
			{
				ResetLocalValueToDefault();
				_index = -1;
			}
			else
			{
				var currentValue = Value;
				if (!IsValueValid(currentValue))
				{
					AdjustValueWithHandler(currentValue);
				}
				else
				{
					_index = _items.IndexOf(currentValue);
				}
			}
		}

		private void AdjustValueWithHandler(T currentValue)
		{
			// If the handler cannot supply a choice, it is replaced by the default handler for
			// good, and the first item is selected.
			if (!ValidateHandler(currentValue, out var invalidValueAdjustment, FallBackHandler))
			{
				FallBackToDefaultHandlerAndSetDefaultValue();
			}
			else
			{
				InternalSetValue(currentValue, invalidValueAdjustment, true);
			}
		}

		private void FallBackToDefaultHandlerAndSetDefaultValue()
		{
			_fallBack = FallbackToFirstOrInvalidHandler;
			T defaultValue;
			// The list is not empty here, so the default handler always yields the first item and
			// its result can be ignored.
			FallBackHandler(Value, _items, out defaultValue);
			InternalSetValue(defaultValue);
		}

		#endregion

		private bool IsNullIntoTheAvailableValues()
		{
			var containsNull = false;
			foreach (var elmt in AvailableValues)
			{
				if (elmt == null)
					containsNull = true;
			}
			return containsNull;
		}

		#endregion Methods
	}
}
