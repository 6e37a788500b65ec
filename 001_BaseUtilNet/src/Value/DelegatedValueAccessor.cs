using System;

namespace BaseUtil.Net.Value
{
    /// <summary>
    /// Accessor that reads and writes the value through delegates owned by someone else. Without a
    /// setter a write is dropped: the value stays what its owner's getter reads (a read-only
    /// bounded value still clamps its first reading into its limits and writes it back).
    /// </summary>
    public class DelegatedValueAccessor<T> : IValueAccessor<T>
    {
        private readonly Func<T> _getter;
        private readonly Action<T> _setter;

        public bool HasSetter => _setter != null;

        public T Value
        {
            get => _getter();
            set => _setter?.Invoke(value);
        }

        public DelegatedValueAccessor(Func<T> getter, Action<T> setter = null)
        {
            _getter = getter ?? throw new ArgumentNullException(nameof(getter));
            _setter = setter;
        }
    }
}
