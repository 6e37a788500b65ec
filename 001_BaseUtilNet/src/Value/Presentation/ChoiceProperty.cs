/*
 * Wraps an IChoiceValue<T> for presentation: reads and Select calls go to it, and its change
 * notices come back out as this property's notices through the PresenterProperty base. The
 * constructor and the ChoiceValue setter both bind through Attach, which subscribes to the choice
 * value's PropertyChanged and to the CollectionChanged of the AvailableValues list it sees at that
 * moment. Detach undoes both before a swap or on dispose. The read-only state is true when any of
 * three sources says so: a missing choice value, the choice value's own IsReadOnly, or an optional
 * external flag. Value and the Select methods check it before writing; SetValue does not.
 */
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using BaseUtil.Net.Collections;
using BaseUtil.Net.Lock;
using BaseUtil.Net.Unit;

namespace BaseUtil.Net.Value.Presentation
{
    /// <summary>
    /// Presents a choice value: the selected value, its available values and the Select methods.
    /// The choice value can be replaced; a null choice value presents an empty choice.
    /// </summary>
    public class ChoiceProperty<T> : PresenterProperty, IChoiceProperty<T>
    {
        /// <summary>
        /// Null means no choice value; every reader below checks for it before dereferencing.
        /// </summary>
        private IChoiceValue<T> _choiceValue;
        /// <summary>
        /// The exact list instance subscribed in Attach, kept so Detach unsubscribes from that same
        /// list even if the choice value later returns another one.
        /// </summary>
        private IObservableReadOnlyList<T> _observedAvailableValues;
        /// <summary>
        /// Optional, subscribed once for the property's lifetime and unsubscribed only in Dispose;
        /// swapping the choice value leaves it bound.
        /// </summary>
        private readonly IObservableValue<bool> _externalReadOnly;
        /// <summary>
        /// Last announced emptiness, compared in OnAvailableValuesChanged so that notices fire only
        /// when emptiness flips.
        /// </summary>
        private bool _wasEmpty;

        public ChoiceProperty(IChoiceValue<T> choiceValue, INotificationLock notificationLock,
            [CallerMemberName] string callerName = null, IObservableValue<bool> externalReadOnly = null)
            : base(notificationLock, callerName)
        {
            _externalReadOnly = externalReadOnly;
            if (_externalReadOnly != null)
                _externalReadOnly.ValueChanged += OnExternalReadOnlyChanged;
            // Attach accepts null: it records the property as empty and subscribes nothing.
            Attach(choiceValue);
        }

        /// <summary>
        /// The presented choice value. Replacing it announces every property.
        /// </summary>
        public IChoiceValue<T> ChoiceValue
        {
            get => _choiceValue;
            set
            {
                // The same instance needs no rebinding and raises no notices.
                if (ReferenceEquals(_choiceValue, value))
                    return;
                // Detach must run while _choiceValue still holds the old instance, or its handlers
                // would stay subscribed to it.
                Detach();
                Attach(value);
                // A new choice value can change every derived property, so all of them are
                // announced.
                RaiseAll();
            }
        }

        public T Value
        {
            // Reads default(T) when there is no choice value.
            get => _choiceValue == null ? default(T) : _choiceValue.Value;
            set
            {
                // Throws InvalidOperationException with the debug name when read-only, before
                // anything is written.
                EnsureNotReadOnly();
                _choiceValue.Value = value;
            }
        }

        /// <summary>
        /// Writes the choice value whether or not the property is read-only.
        /// </summary>
        public void SetValue(T value)
        {
            // ObservableValue<T> instances are written through their SetValue method; any other
            // choice value is written through its Value setter.
            if (_choiceValue is ObservableValue<T> observableValue)
                observableValue.SetValue(value);
            else
                _choiceValue.Value = value;
        }

        public void NotifyValuePropertyChanged() => RaisePropertyChanged(nameof(Value));

        public void NotifyReadOnlyPropertyChanged() => RaiseReadOnlyPropertyChanged();

        /// <summary>
        /// With no choice value, the shared empty choice's list is returned.
        /// </summary>
        public IObservableReadOnlyList<T> AvailableValues => _choiceValue?.AvailableValues ?? NullChoiceProperty<T>.EmptyChoiceProperty.AvailableValues;

        public UnitType Unit => _choiceValue?.Unit ?? UnitType.None;

        /// <summary>
        /// IsNull is only about a missing choice value; IsEmpty also counts a bound choice value
        /// that reports itself empty.
        /// </summary>
        public bool IsEmpty => _choiceValue == null || _choiceValue.IsEmpty;

        public bool IsNull => _choiceValue == null;

        public void SelectNext()
        {
            EnsureNotReadOnly();
            _choiceValue.SelectNext();
        }

        public void SelectPrevious()
        {
            EnsureNotReadOnly();
            _choiceValue.SelectPrevious();
        }

        public void SelectFirst()
        {
            EnsureNotReadOnly();
            _choiceValue.SelectFirst();
        }

        public void SelectLast()
        {
            EnsureNotReadOnly();
            _choiceValue.SelectLast();
        }

        protected override bool IsValueReadOnly()
        {
            // A missing external flag counts as false, so only the other two sources decide.
            return _choiceValue == null || _choiceValue.IsReadOnly || (_externalReadOnly?.Value ?? false);
        }

        protected void RaiseAll()
        {
            RaisePropertyChanged(nameof(AvailableValues));
            RaisePropertyChanged(nameof(IsEmpty));
            RaisePropertyChanged(nameof(IsNull));
            RaisePropertyChanged(nameof(Unit));
            RaisePropertyChanged(nameof(Color));
            RaiseReadOnlyPropertyChanged();
            // Value is announced last, after the list, emptiness, unit, colour and read-only
            // notices.
            RaisePropertyChanged(nameof(Value));
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Detach needs _choiceValue still set to unsubscribe from it, so it runs before
                // the field is cleared.
                Detach();
                _choiceValue = null;
                if (_externalReadOnly != null)
                    _externalReadOnly.ValueChanged -= OnExternalReadOnlyChanged;
            }
            base.Dispose(disposing);
        }

        private void EnsureNotReadOnly()
        {
            if (IsReadOnly)
                throw new InvalidOperationException($"The choice property \"{DebugInformation?.FullName}\" is read-only.");
        }

        private void Attach(IChoiceValue<T> choiceValue)
        {
            _choiceValue = choiceValue;
            // Set before the null return, so a null choice value starts out counted as empty.
            _wasEmpty = IsEmpty;
            if (_choiceValue == null)
                return;
            _choiceValue.PropertyChanged += OnChoiceValuePropertyChanged;
            _observedAvailableValues = _choiceValue.AvailableValues;
            if (_observedAvailableValues != null)
                _observedAvailableValues.CollectionChanged += OnAvailableValuesChanged;
        }

        private void Detach()
        {
            if (_choiceValue != null)
                _choiceValue.PropertyChanged -= OnChoiceValuePropertyChanged;
            if (_observedAvailableValues != null)
                _observedAvailableValues.CollectionChanged -= OnAvailableValuesChanged;
            _observedAvailableValues = null;
        }

        /// <summary>
        /// Value, read-only and unit notices of the choice value are passed on under the same names.
        /// </summary>
        private void OnChoiceValuePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Any other property name from the choice value is ignored.
            switch (e.PropertyName)
            {
                case nameof(IObservableValue<T>.IsReadOnly):
                    RaiseReadOnlyPropertyChanged();
                    break;
                case nameof(IObservableValue<T>.Value):
                case nameof(IObservableValue<T>.Unit):
                    RaisePropertyChanged(e.PropertyName);
                    break;
            }
        }

        /// <summary>
        /// An empty choice is read-only, so a change of emptiness also changes the read-only state.
        /// </summary>
        private void OnAvailableValuesChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            bool isEmpty = IsEmpty;
            // For example, if the first item is added, IsEmpty goes from true to false and both
            // notices fire once; a second add leaves IsEmpty false and raises nothing.
            if (isEmpty == _wasEmpty)
                return;
            _wasEmpty = isEmpty;
            RaisePropertyChanged(nameof(IsEmpty));
            RaiseReadOnlyPropertyChanged();
        }

        private void OnExternalReadOnlyChanged(object sender, EventArgs e)
        {
            RaiseReadOnlyPropertyChanged();
        }
    }
}
