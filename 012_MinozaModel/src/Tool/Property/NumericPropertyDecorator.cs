/*
 * Forwards an INumericProperty to a source that can be replaced. The source's change notifications
 * are re-raised through a PropertyChangedLockable, which may be tied to a notification lock.
 * DecimalDigits, availability and read-only state can be overridden locally, and the nullable
 * fields fall back to the source while unset. Values, limits, unit and increments read and write
 * the source directly.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using BaseUtil.Net.Lock;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Value.Presentation;

namespace Minoza.Model.Tool.Property
{
    /// <summary>
    /// A simple Numeric property decorator made to forward events if needed and override IsAvailable and IsReadOnly functions, whether using the source property ones.
    /// Can be used when modifying the property value is not directly possible without using a IChoiceProperty
    /// </summary>
    /// <typeparam name="T">The type used by the property</typeparam>
    public sealed class NumericPropertyDecorator<T> : INumericProperty<T>
    {
        /// <summary>
        /// Can become null through SwapSource(null); every forwarding member then throws
        /// NullReferenceException.
        /// </summary>
        private INumericProperty<T> _source;
        /// <summary>
        /// Null means no override. Once set, it cannot be cleared, because OverrideAvailability
        /// takes a plain bool.
        /// </summary>
        private bool? _availability;
        private bool? _isReadOnly;
        /// <summary>
        /// Null means the source's digit count is used.
        /// </summary>
        private int? _decimalDigits;
        /// <summary>
        /// Holds the subscribers and raises notifications for this object, optionally held back by
        /// the notification lock.
        /// </summary>
        private readonly PropertyChangedLockable _lockable;

        /// <inheritdoc />
        public Color Color
        {
            get { return _source.Color; }
        }

        /// <inheritdoc />
        public int DecimalDigits
        {
            // With no override and a source value of 2, this returns 2; after setting 3, it
            // returns 3 whatever the source says. Setting the value raises no notification.
            get { return _decimalDigits ?? _source.DecimalDigits; }
            set { _decimalDigits = value; }
        }

        /// <inheritdoc />
        public T Increment
        {
            get
            {
                return _source.IncrementsChoice.Value;
            }
            set
            {
                _source.IncrementsChoice.Value = value;
            }
        }
        /// <inheritdoc />
        public IReadOnlyList<T> Increments
        {
            get { return _source.IncrementsChoice.AvailableValues; }
        }
        /// <summary>
        /// The explicit read-only view returns the same object as IncrementsChoice.
        /// </summary>
        IReadOnlyChoiceProperty<T> IReadOnlyNumericProperty<T>.IncrementsChoice
        {
            get { return IncrementsChoice; }
        }
        /// <inheritdoc />
        public IChoiceProperty<T> IncrementsChoice
        {
            get { return _source.IncrementsChoice; }
        }

        /// <inheritdoc />
        public bool IsAvailable
        {
            get
            {
                // A read-only source forces unavailability whatever the override says; for
                // example, a read-only source with an availability override of true still returns
                // false.
                if (_source.IsReadOnly)
                    return false;

                return _availability ?? _source.IsAvailable;
            }
        }

        /// <inheritdoc />
        public bool IsReadOnly
        {
            get
            {
                // The override cannot make a read-only source writable; it can only make a
                // writable source read-only.
                if (_source.IsReadOnly)
                    return true;

                // This fallback is reached only when the source is writable, so with no override
                // it returns false.
                return _isReadOnly ?? _source.IsReadOnly;
            }
        }

        /// <inheritdoc />
        public T Maximum
        {
            get { return _source.Maximum; }
        }

        /// <inheritdoc />
        public T Minimum
        {
            get { return _source.Minimum; }
        }

        /// <inheritdoc />
        public UnitType Unit
        {
            get
            {
                return _source.Unit;
            }

            set
            {
                _source.Unit = value;
            }
        }

        /// <inheritdoc />
        public T Value
        {
            get
            {
                return _source.Value;
            }
            set
            {
                _source.Value = value;
            }
        }

        /// <inheritdoc />
        public event PropertyChangedEventHandler PropertyChanged
        {
            // Handlers are stored in the lockable, so they receive both forwarded and locally
            // raised notifications.
            add { _lockable.PropertyChanged += value; }
            remove { _lockable.PropertyChanged -= value; }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public NumericPropertyDecorator(INumericProperty<T> source) : this(source, null)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public NumericPropertyDecorator(INumericProperty<T> source, INotificationLock notificationLock)
        {
            // Created before SwapSource because SwapSource raises notifications through it.
            _lockable = new PropertyChangedLockable(this, notificationLock);

            SwapSource(source);
        }

        /// <inheritdoc />
        public void DecrementValue(int delta = 1)
        {
            _source.DecrementValue(delta);
        }

        /// <inheritdoc />
        public void IncrementValue(int delta = 1)
        {
            _source.IncrementValue(delta);
        }

        /// <summary>
        /// Up this property availability
        /// </summary>
        public void OverrideAvailability(bool availability)
        {
            // Comparing with the nullable field means the first override is always stored, even
            // when it equals the source's current state.
            if (availability == _availability)
                return;

            _availability = availability;
            RaisePropertyChanged("IsAvailable");
            RaisePropertyChanged("IsReadOnly");
        }

        /// <summary>
        /// Up this property readonly state
        /// </summary>
        public void OverrideReadOnly(bool readOnly)
        {
            if (readOnly == _isReadOnly)
                return;

            _isReadOnly = readOnly;
            RaisePropertyChanged("IsAvailable");
            RaisePropertyChanged("IsReadOnly");
        }

        /// <summary>
        /// Swap the source property and forward events if needed.
        /// </summary>
        public void SwapSource(INumericProperty<T> source)
        {
            // Passing the current source raises nothing.
            if (source == _source)
                return;
            // The old source is detached before the field is replaced, so only one source is ever
            // subscribed.
            UnregisterFromSourcEvents();
            _source = source;
            // A null source is left unsubscribed, and no notifications are raised.
            if (_source == null)
                return;
            _source.PropertyChanged += OnSourcePropertyChanged;
            // Every forwarded property is announced so listeners re-read all values from the new
            // source.
            RaisePropertyChanged("Color");
            RaisePropertyChanged("IsAvailable");
            RaisePropertyChanged("IsReadOnly");
            RaisePropertyChanged("Value");
            RaisePropertyChanged("Minimum");
            RaisePropertyChanged("Maximum");
            RaisePropertyChanged("DecimalDigits");
            RaisePropertyChanged("Unit");
            RaisePropertyChanged("IncrementsChoice");
            RaisePropertyChanged("Increment");
            RaisePropertyChanged("Increments");
        }

        /// <inheritdoc />
        public void Dispose()
        {
            UnregisterFromSourcEvents();
        }
        private void UnregisterFromSourcEvents()
        {
            if (_source == null)
                return;
            _source.PropertyChanged -= OnSourcePropertyChanged;
        }
        private void OnSourcePropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            // The source's event args are passed on unchanged, so the property names match this
            // decorator's own.
            RaisePropertyChanged(propertyChangedEventArgs);
        }

        private void RaisePropertyChanged(String propertyName)
        {
            RaisePropertyChanged(new PropertyChangedEventArgs(propertyName));
        }
        private void RaisePropertyChanged(PropertyChangedEventArgs propertyChangedEventArgs)
        {
            _lockable.RaisePropertyChanged(propertyChangedEventArgs);
        }
    }
}
