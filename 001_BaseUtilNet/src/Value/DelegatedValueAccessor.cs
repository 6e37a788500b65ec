using System;

namespace BaseUtil.Net.Value
{
    /// <summary>
    /// Accessor that reads and writes the value through delegates owned by someone else. Without a
    /// setter the value can only be read.
    /// </summary>
    public class DelegatedValueAccessor<T> : IValueAccessor<T>
    {
        private readonly Func<T> _getter;
        private readonly Action<T> _setter;

        public bool HasSetter => _setter != null;

        public T Value
        {
            get => _getter();
            set
            {
                if (_setter == null)
                    throw new NotSupportedException("The delegated value has no setter.");
                _setter(value);
            }
        }

        public DelegatedValueAccessor(Func<T> getter, Action<T> setter = null)
        {
            _getter = getter ?? throw new ArgumentNullException(nameof(getter));
            _setter = setter;
        }
    }
}
