/*
 * Records how a value will be backed and turns that choice into an IValueAccessor in
 * BuildAccessor. Each SetValue overload clears the delegated forms first, so the last call
 * decides. Setting a delegate leaves any earlier local value in place, but BuildAccessor ignores
 * it. The change callback is kept apart from the source and is wrapped around whatever setter the
 * chosen source has.
 */
using System;
using System.Text;
using BaseUtil.Net.Value.Presentation;

namespace BaseUtil.Net.Value.Builder
{
    /// <summary>
    /// Holds the value setting of a value to build: a local value (optionally with a change
    /// callback), a getter (optionally with a setter), or an accessor.
    /// </summary>
    internal class BaseValueBuilder<T>
    {
        private T _value;
        /// <summary>
        /// Tells a local value that was set apart from default(T), which could also be a real
        /// value.
        /// </summary>
        private bool _isValueSet;
        private Action<T, T> _callback;
        private Func<T> _getter;
        private Action<T> _setter;
        private IValueAccessor<T> _accessor;

        public bool IsValueDelegated => _getter != null || _accessor != null;

        public bool IsValueDelegatedGetterOnly => _getter != null && _setter == null;

        /// <summary>
        /// True once a value has been given, locally or through a delegate.
        /// </summary>
        public bool IsValueValid => _isValueSet || IsValueDelegated;

        public void Reset()
        {
            _value = default(T);
            _isValueSet = false;
            _callback = null;
            ClearDelegates();
        }

        public void SetValue(T value)
        {
            ClearDelegates();
            _value = value;
            _isValueSet = true;
        }

        public void SetCallback(Action<T, T> callback)
        {
            _callback = callback;
        }

        public void SetValue(Func<T> valueGetter)
        {
            SetValue(valueGetter, null);
        }

        public void SetValue(Func<T> valueGetter, Action<T> valueSetter)
        {
            if (valueGetter == null) throw new ArgumentNullException(nameof(valueGetter));
            ClearDelegates();
            _getter = valueGetter;
            _setter = valueSetter;
        }

        public void SetValue(IValueAccessor<T> valueAccessor)
        {
            if (valueAccessor == null) throw new ArgumentNullException(nameof(valueAccessor));
            ClearDelegates();
            _accessor = valueAccessor;
        }

        /// <summary>
        /// The callback gets (new value, old value) after each write.
        /// </summary>
        public IValueAccessor<T> BuildAccessor()
        {
            if (_accessor != null)
            {
                var accessor = _accessor;
                // An accessor plus a callback is wrapped: each write reads the old value through
                // the accessor, writes, then calls the callback.
                return _callback == null ? accessor : new DelegatedValueAccessor<T>(() => accessor.Value, WithCallback(() => accessor.Value, v => accessor.Value = v));
            }
            if (_getter != null)
                return new DelegatedValueAccessor<T>(_getter, _setter == null || _callback == null ? _setter : WithCallback(_getter, _setter));
            // A local value uses a CallbackAccessor only when a callback is set.
            return _callback == null ? (IValueAccessor<T>)new LocalValueAccessor<T>(_value) : new CallbackAccessor<T>(_value, _callback);
        }

        public void AppendCreationalDetails(StringBuilder stringBuilder)
        {
            if (_accessor != null)
                stringBuilder.AppendLine($"Value accessor : \"{_accessor.Value}\"");
            else if (_getter != null)
                stringBuilder.AppendLine($"Delegated value{(_setter == null ? " (getter only)" : string.Empty)} : \"{_getter()}\"");
            else
                stringBuilder.AppendLine($"Value : \"{_value}\"");
            if (_callback != null)
                stringBuilder.AppendLine("Value change callback is set");
        }

        private Action<T> WithCallback(Func<T> getter, Action<T> setter)
        {
            // The callback is captured now, so a later SetCallback or Reset does not change
            // accessors already built.
            var callback = _callback;
            return value =>
            {
                // For example, with old value 1 and a write of 5, the setter gets 5 and the
                // callback gets (5, 1). The callback runs even when the two values are equal.
                var oldValue = getter();
                setter(value);
                callback(value, oldValue);
            };
        }

        /// <summary>
        /// The local value and the callback are left as they are.
        /// </summary>
        private void ClearDelegates()
        {
            _getter = null;
            _setter = null;
            _accessor = null;
        }
    }
}
