/*
 * Presents a stable IChoiceProperty<T> whose backing source can be replaced at run time, so
 * bindings stay attached to this object while the data behind it changes. All members read or call
 * the current source. SwapSource moves the PropertyChanged subscription from the old source to the
 * new one and, by default, raises notifications so listeners re-read the new source's values.
 * Notifications from the current source are re-raised with this object as sender.
 */
using BaseUtil.Net.Extensions;
using BaseUtil.Net.Unit;
using System.ComponentModel;

namespace BaseUtil.Net.Value.Presentation
{
    /// <summary>
    /// Wraps a <see cref="IChoiceProperty{T}"/> implementation in which the source is exchangeable.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class SwappableChoiceProperty<T> : IChoiceProperty<T>
    {
        /// <summary>
        /// Set only through SwapSource, which calls ThrowIfNull on each new source; Dispose sets it
        /// to null.
        /// </summary>
        private IChoiceProperty<T> _source;

        #region IChoiceProperty<T> implementation

        /// <inheritdoc />
        public BaseUtil.Net.Collections.IObservableReadOnlyList<T> AvailableValues => _source.AvailableValues;

        /// <inheritdoc />
        public Color Color => _source.Color;

        /// <inheritdoc />
        public bool IsAvailable => _source.IsAvailable;

        /// <inheritdoc />
        public bool IsEmpty => _source.IsEmpty;

        /// <inheritdoc />
        public bool IsNull => _source.IsNull;

        /// <inheritdoc />
        public bool IsReadOnly => _source.IsReadOnly;

        /// <inheritdoc />
        public UnitType Unit => _source.Unit;

        /// <inheritdoc />
        public T Value
        {
            get => _source.Value;
            set => _source.Value = value;
        }

        /// <inheritdoc />
        public DebugInformation DebugInformation
        {
            get => _source.DebugInformation;
            set => _source.DebugInformation = value;
        }

        /// <inheritdoc />
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Creates a <see cref="SwappableChoiceProperty{T}"/> object.
        /// </summary>
        /// <param name="source"></param>
        public SwappableChoiceProperty(IChoiceProperty<T> source)
        {
            // The constructor passes raiseAll as false, since nothing can have subscribed to
            // PropertyChanged yet.
            SwapSource(source, false);
        }

        /// <summary>
        /// Replaces the wrapped source and optionally raises change notifications for all properties.
        /// </summary>
        /// <param name="source"></param>
        /// <param name="raiseAll"></param>
        public void SwapSource(IChoiceProperty<T> source, bool raiseAll=true)
        {
            source.ThrowIfNull(nameof(source));
            // Swapping in the same instance returns early, so no handler is registered twice and
            // no notifications are raised.
            if (_source == source)
                return;

            // Unhooking before replacing keeps the old source's later changes from reaching this
            // object's listeners.
            Unregister();
            _source = source;
            Register();
            if (!raiseAll)
                return;
            RaiseAll();
        }

        #endregion // IChoiceProperty<T> implementation

        /// <inheritdoc />
        public void SelectFirst()
        {
            _source.SelectFirst();
        }

        /// <inheritdoc />
        public void SelectLast()
        {
            _source.SelectLast();
        }

        /// <inheritdoc />
        public void SelectNext()
        {
            _source.SelectNext();
        }

        /// <inheritdoc />
        public void SelectPrevious()
        {
            _source.SelectPrevious();
        }

        /// <inheritdoc />
        public void Dispose()
        {
            // Repeated Dispose calls return early; the source itself is not disposed, only
            // unhooked and dropped.
            if (_source == null)
                return;
            Unregister();
            _source = null;
        }

        internal void RaiseAll()
        {
            // The handler is copied to a local first, so the null check and the seven calls use
            // the same delegate even if subscribers change meanwhile. Value is raised last, after
            // the list, unit and state members.
            var propertyChanged = PropertyChanged;
            if (propertyChanged == null)
                return;
            propertyChanged(this, new PropertyChangedEventArgs(nameof(IChoiceProperty<T>.AvailableValues)));
            propertyChanged(this, new PropertyChangedEventArgs(nameof(IChoiceProperty<T>.IsEmpty)));
            propertyChanged(this, new PropertyChangedEventArgs(nameof(IChoiceProperty<T>.Unit)));
            propertyChanged(this, new PropertyChangedEventArgs(nameof(IChoiceProperty<T>.Color)));
            propertyChanged(this, new PropertyChangedEventArgs(nameof(IChoiceProperty<T>.IsAvailable)));
            propertyChanged(this, new PropertyChangedEventArgs(nameof(IChoiceProperty<T>.IsReadOnly)));
            propertyChanged(this, new PropertyChangedEventArgs(nameof(IChoiceProperty<T>.Value)));
        }

        private void Unregister()
        {
            // During the constructor's first SwapSource call there is no previous source yet,
            // which this check covers.
            if (_source == null)
                return;
            _source.PropertyChanged -= OnSourcePropertyChanged;
        }

        private void Register()
        {
            if (_source == null)
                return;
            _source.PropertyChanged += OnSourcePropertyChanged;
        }

        private void OnSourcePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            PropertyChanged?.Invoke(this, e);
        }
    }
}
