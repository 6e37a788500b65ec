/*
 * Presents a value kept elsewhere, reached through get and set delegates, converting it on the
 * way: reads apply the converter's ConvertBack and writes apply Convert before the setter runs.
 * Changes to Value, Unit, Color or Converter raise PropertyChanged with shared event args, with no
 * equality check, so assigning the same value still notifies.
 */
using BaseUtil.Net;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Value.Presentation;
using System;
using System.ComponentModel;

namespace Minoza.Model.Tool
{
    public class SimpleValueProperty<T> : IValueProperty<T>
    {
        private UnitType _unit;
        private readonly Func<T> _getValue;
        private readonly Action<T> _setValue;
        private readonly Func<bool> _isReadonly;
        private Color _color;
        /// <summary>
        /// Never null: both the constructor and the Converter setter put a NullConverter in place
        /// of null.
        /// </summary>
        private IConverter<T, T> _converter;

        public event PropertyChangedEventHandler PropertyChanged;

        public UnitType Unit
        {
            get => _unit;
            set
            {
                _unit = value;
                RaisePropertyChanged(PropertiesChangedEventArgs.UnitPropertyChangedEventArgs);
            }
        }
        public T Value
        {
            // The getter delegate runs on every read; nothing is cached.
            get => _converter.ConvertBack(_getValue());
            set
            {
                // The write check goes through IsReadOnly, which allows a null isReadonly.
                if (IsReadOnly)
                {
                    throw new InvalidOperationException("Cannot modify read-only value.");
                }
                // Convert runs before the setter, so the delegate receives the value in the stored
                // unit.
                _setValue(_converter.Convert(value));
                RaisePropertyChanged(PropertiesChangedEventArgs.ValuePropertyChangedEventArgs);
            }
        }

        public bool IsAvailable => !IsReadOnly;

        /// <summary>
        /// A null isReadonly delegate means the value is always writable.
        /// </summary>
        public bool IsReadOnly => _isReadonly != null && _isReadonly();

        public Color Color
        {
            get => _color;
            set
            {
                _color = value;
                RaisePropertyChanged(PropertiesChangedEventArgs.ColorPropertyChangedEventArgs);
            }
        }

        public virtual IConverter<T, T> Converter
        {
            get => _converter;
            set
            {
                // Changing the converter changes what Value returns, hence the Value notification.
                _converter = value ?? new NullConverter<T>();
                RaisePropertyChanged(PropertiesChangedEventArgs.ValuePropertyChangedEventArgs);
            }
        }

        public SimpleValueProperty(Func<T> getValue, Action<T> setValue, Func<bool> isReadonly, UnitType unit = UnitType.None, Color color = default(Color), IConverter<T, T> converter = default(IConverter<T, T>))
        {
            _getValue = getValue;
            _setValue = setValue;
            _isReadonly = isReadonly;
            _unit = unit;
            _color = color;
            _converter = converter ?? new NullConverter<T>();
        }

        public void NotifyValuePropertyChanged()
        {
            RaisePropertyChanged(PropertiesChangedEventArgs.ValuePropertyChangedEventArgs);
        }

        public void NotifyIsReadonlyPropertyChanged()
        {
            RaisePropertyChanged(PropertiesChangedEventArgs.IsReadOnlyPropertyChangedEventArgs);
        }

        /// <summary>
        /// Virtual so derived properties can add their own notifications, as SimpleNumericProperty
        /// does for its limits.
        /// </summary>
        public virtual void NotifyAllPropertyChanged()
        {
            NotifyValuePropertyChanged();
            NotifyIsReadonlyPropertyChanged();
        }

        protected void RaisePropertyChanged(PropertyChangedEventArgs args)
        {
            // Does nothing when no handler is subscribed; handlers run synchronously on the
            // calling thread.
            PropertyChanged?.Invoke(this, args);
        }
    }
}
