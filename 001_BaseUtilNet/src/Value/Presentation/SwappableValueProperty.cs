/*
 * Presents a value property whose backing IValueProperty can be replaced at run time while
 * listeners stay attached to the same object. All reads and Value writes go to the current source,
 * and each PropertyChanged from the source is raised again with this object as sender. SwapSource
 * moves the handler from the old source to the new one and, unless told not to, announces all four
 * properties as changed.
 */
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using BaseUtil.Net.Attributes;
using BaseUtil.Net.Collections;
using BaseUtil.Net.Lock;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Utilities;
using JetBrains.Annotations;

namespace BaseUtil.Net.Value.Presentation
{
    public sealed class SwappableValueProperty<T> : IValueProperty<T>
    {

        #region IValueProperty<T> Implementation

        /// <summary>
        /// Not null from construction until Dispose, because SwapSource rejects null; only Dispose
        /// clears it.
        /// </summary>
        private IValueProperty<T> _source;

        #region Color

        public Color Color => _source.Color;

        #endregion

        #region IsAvailable

        /// <summary>
        /// Read from the source.
        /// </summary>
        public bool IsAvailable => _source.IsAvailable;

        #endregion

        #region IsReadOnly

        public bool IsReadOnly => _source.IsReadOnly;

        #endregion

        #region Value

        public T Value
        {
            get => _source.Value;
            // Writes go straight to the source; the resulting notification comes back through
            // HandleSourcePropertyChanged.
            set => _source.Value = value;
        }

        #endregion

        #endregion

        #region INotifyPropertyChanged Implementation

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        public SwappableValueProperty(IValueProperty<T> source)
        {
            // Passes false because no listener can be attached to PropertyChanged yet.
            SwapSource(source, false);
        }

        public void SwapSource(IValueProperty<T> source, bool raiseAll = true)
        {
            if (source == null) throw new ArgumentNullException("source");
            // Swapping in the current source raises nothing.
            if (ReferenceEquals(_source, source)) return;
            // Unsubscribing first keeps the old source from raising events through this object.
            UnregisterFromSourcePropertyChange();
            _source = source;
            RegisterToSourcePropertyChange();
            if (raiseAll)
                RaiseAll();
        }

        public void Dispose()
        {
            UnregisterFromSourcePropertyChange();
            _source = null;
        }

        private void RaiseAll()
        {
            // Copies the delegate once, so all four raises reach the same set of listeners.
            var onPropertyChanged = PropertyChanged;
            if (onPropertyChanged == null) return;
            onPropertyChanged(this, new PropertyChangedEventArgs("Color"));
            onPropertyChanged(this, new PropertyChangedEventArgs("IsAvailable"));
            onPropertyChanged(this, new PropertyChangedEventArgs("IsReadOnly"));
            onPropertyChanged(this, new PropertyChangedEventArgs("Value"));
        }

        private void RegisterToSourcePropertyChange()
        {
            if (_source == null) return;
            _source.PropertyChanged += HandleSourcePropertyChanged;
        }

        private void UnregisterFromSourcePropertyChange()
        {
            if (_source == null) return;
            _source.PropertyChanged -= HandleSourcePropertyChanged;
        }

        private void HandleSourcePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The source's event args are reused, so listeners get the source's property name with
            // this object as sender.
            PropertyChanged?.Invoke(this, e);
        }
    }
}
