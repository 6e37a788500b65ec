/*
 * Holds a value and calls the callback with the new value first and the old value second on every
 * set, even when both are equal; the constructor rejects a null callback but accepts any initial
 * value.
 */
using System;

namespace BaseUtil.Net.Value.Presentation
{
    public class CallbackAccessor<T> : IValueAccessor<T>
    {
        private T _value;
        private readonly Action<T, T> _callback;

        public T Value
        {
            get => _value;
            set 
            {
                T oldValue = _value;
                _value = value;
                _callback.Invoke(_value, oldValue);
            }
        }

        public CallbackAccessor(T value, Action<T, T> callback)
        {
            if (callback == null)
                throw new ArgumentNullException(nameof(callback));
            _value = value;
            _callback = callback;
        }
    }
}
