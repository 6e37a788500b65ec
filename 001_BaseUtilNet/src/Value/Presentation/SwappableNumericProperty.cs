/*
 * Wraps a numeric property whose source can be replaced at run time while consumers stay bound to
 * the wrapper. Every member forwards to the current source. Source PropertyChanged events are
 * raised again with the wrapper as sender. SwapSource moves the subscription from the old source
 * to the new one. By default it then raises PropertyChanged for every property name, so bindings
 * read all values again from the new source.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using BaseUtil.Net.Extensions;
using BaseUtil.Net.Unit;

namespace BaseUtil.Net.Value.Presentation
{
    public class SwappableNumericProperty<T> : INumericProperty<T>, IDisposable
    {
        private INumericProperty<T> _source;

        public Color Color => _source.Color;

        public int DecimalDigits => _source.DecimalDigits;

        public T Increment
        {
            get => _source.Increment;
            set => _source.Increment = value;
        }

        public IReadOnlyList<T> Increments => _source.Increments;

        public bool IsAvailable => _source.IsAvailable;

        public IChoiceProperty<T> IncrementsChoice => _source.IncrementsChoice;

        IReadOnlyChoiceProperty<T> IReadOnlyNumericProperty<T>.IncrementsChoice => IncrementsChoice;

        public bool IsReadOnly => _source.IsReadOnly;

        public T Maximum => _source.Maximum;

        public T Minimum => _source.Minimum;

        public UnitType Unit
        {
            get => _source.Unit;
            set => _source.Unit = value;
        }

        public T Value
        {
            get => _source.Value;
            set => _source.Value = value;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public SwappableNumericProperty(INumericProperty<T> source)
        {
            // No one can have subscribed yet during construction, so no change events are raised.
            SwapSource(source,false);
        }

        public void SwapSource(INumericProperty<T> source, bool raiseAll= true)
        {
            source.ThrowIfNull(nameof(source));

            // Unregister and Register skip a null source, which covers the first call from the
            // constructor and a swap after Dispose.
            Unregister();
            _source = source;
            Register();
            if (!raiseAll) return;
            RaiseAll();
        }

        public void DecrementValue(int delta = 1)
        {
            _source.DecrementValue(delta);
        }

        public void IncrementValue(int delta = 1)
        {
            _source.IncrementValue(delta);
        }

        public void Dispose()
        {
            // Once Dispose clears the source, the forwarding members fail with a
            // NullReferenceException until SwapSource sets a new one.
            if(_source!=null)
            {
                Unregister();
                _source = null;
            }
        }

        private void Unregister()
        {
            if (_source == null) return;
            _source.PropertyChanged -= OnSourcePropertyChanged;
        }

        private void Register()
        {
            if (_source == null) return;
            _source.PropertyChanged += OnSourcePropertyChanged;
        }

        private void RaiseAll()
        {
            // The handler is read once into a local, so the null check and all eleven raises use
            // the same set of subscribers even if it changes meanwhile.
            var propertyChanged = PropertyChanged;
            if (propertyChanged == null) return;
            propertyChanged(this, new PropertyChangedEventArgs(nameof(DecimalDigits)));
            propertyChanged(this, new PropertyChangedEventArgs(nameof(Increment)));
            propertyChanged(this, new PropertyChangedEventArgs(nameof(Increments)));
            propertyChanged(this, new PropertyChangedEventArgs(nameof(IncrementsChoice)));
            propertyChanged(this, new PropertyChangedEventArgs(nameof(Maximum)));
            propertyChanged(this, new PropertyChangedEventArgs(nameof(Minimum)));
            propertyChanged(this, new PropertyChangedEventArgs(nameof(Unit)));
            propertyChanged(this, new PropertyChangedEventArgs(nameof(Color)));
            propertyChanged(this, new PropertyChangedEventArgs(nameof(IsAvailable)));
            propertyChanged(this, new PropertyChangedEventArgs(nameof(IsReadOnly)));
            propertyChanged(this, new PropertyChangedEventArgs(nameof(Value)));
        }

        private void OnSourcePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            PropertyChanged?.Invoke(this, e);
        }
    }
}
