/*
 * Presents an IObservableValue<T>, optionally through an IValueConverter<T>: reads apply Convert
 * and writes apply ConvertBack. The source's Value and IsReadOnly notices, and the converter's
 * Changed, become this property's Value and read-only notices. The source can be replaced at
 * runtime through ObservableValue, which moves the subscription to the new instance; the converter
 * is fixed at construction and unsubscribed on dispose. The Value setter checks read-only first;
 * SetValue skips that check.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using BaseUtil.Net.Lock;

namespace BaseUtil.Net.Value.Presentation
{
    /// <summary>
    /// Presents an observable value: Value reads and writes it, and its value and read-only notices
    /// are passed on under the same names.
    /// </summary>
    public class ValueProperty<T> : PresenterProperty, IValueProperty<T>
    {
        /// <summary>
        /// Required by the constructors but may later be set to null through ObservableValue; Value
        /// then reads default(T) and the property is read-only.
        /// </summary>
        private IObservableValue<T> _observableValue;
        /// <summary>
        /// Optional and fixed after construction; without it, values pass through unchanged.
        /// </summary>
        private IValueConverter<T> _converter;

        public ValueProperty(IObservableValue<T> observableValue, INotificationLock notificationLock = null,
            [CallerMemberName] string callerName = null)
            : base(notificationLock, callerName)
        {
            // Subscribed at once, so notices from the source are forwarded from construction on.
            _observableValue = observableValue ?? throw new ArgumentNullException(nameof(observableValue));
            _observableValue.PropertyChanged += OnObservableValuePropertyChanged;
        }

        /// <summary>
        /// Presents the observable value through converter: Value is the converted value, and a
        /// write is converted back.
        /// </summary>
        public ValueProperty(IObservableValue<T> observableValue, IValueConverter<T> converter, INotificationLock notificationLock = null,
            [CallerMemberName] string callerName = null)
            : this(observableValue, notificationLock, callerName)
        {
            _converter = converter;
            // A null converter is accepted and simply not subscribed.
            if (_converter != null)
                _converter.Changed += OnConverterChanged;
        }

        /// <summary>
        /// The presented value. Replacing it (null presents no value) announces the value and the
        /// read-only state.
        /// </summary>
        public IObservableValue<T> ObservableValue
        {
            get => _observableValue;
            set
            {
                // The same instance keeps its subscription and raises nothing.
                if (ReferenceEquals(_observableValue, value))
                    return;
                if (_observableValue != null)
                    _observableValue.PropertyChanged -= OnObservableValuePropertyChanged;
                // The old source is unsubscribed before the field is overwritten, so its notices
                // stop reaching this property.
                _observableValue = value;
                if (_observableValue != null)
                    _observableValue.PropertyChanged += OnObservableValuePropertyChanged;
                RaisePropertyChanged(nameof(Value));
                RaiseReadOnlyPropertyChanged();
            }
        }

        /// <summary>
        /// Writes the observable value whether or not the property is read-only.
        /// </summary>
        public void SetValue(T value)
        {
            // The value is converted back to the source's form before either write path, so both
            // paths receive the same value.
            var sourceValue = _converter == null ? value : _converter.ConvertBack(value);
            if (_observableValue is ObservableValue<T> observableValue)
                observableValue.SetValue(sourceValue);
            else
                _observableValue.Value = sourceValue;
        }

        public T Value
        {
            // Converted on every read, with no cached copy.
            get => _observableValue == null ? default(T) : Convert(_observableValue.Value);
            set
            {
                if (IsReadOnly)
                    throw new InvalidOperationException($"The value property \"{DebugInformation?.FullName}\" is read-only.");
                // Unlike SetValue, this always writes through the Value setter, even for an
                // ObservableValue<T>.
                _observableValue.Value = _converter == null ? value : _converter.ConvertBack(value);
            }
        }

        protected override bool IsValueReadOnly()
        {
            return _observableValue == null || _observableValue.IsReadOnly;
        }

        protected override void Dispose(bool disposing)
        {
            // The converter and the source are released separately, each only when present.
            if (disposing && _converter != null)
            {
                _converter.Changed -= OnConverterChanged;
                _converter = null;
            }
            if (disposing && _observableValue != null)
            {
                _observableValue.PropertyChanged -= OnObservableValuePropertyChanged;
                _observableValue = null;
            }
            base.Dispose(disposing);
        }

        private T Convert(T value) => _converter == null ? value : _converter.Convert(value);

        private void OnConverterChanged(object sender, EventArgs e)
        {
            // A converter change can only alter the presented value, so only Value is announced.
            RaisePropertyChanged(nameof(Value));
        }

        private void OnObservableValuePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Any other property name from the source is ignored.
            switch (e.PropertyName)
            {
                case nameof(IObservableValue<T>.IsReadOnly):
                    RaiseReadOnlyPropertyChanged();
                    break;
                case nameof(IObservableValue<T>.Value):
                    RaisePropertyChanged(nameof(Value));
                    break;
            }
        }
    }
}
