/*
 * Records where a read-only flag comes from and turns it into an IValueAccessor<bool> in
 * BuildAccessor. Every setter calls Reset first, so the last call decides and the other forms are
 * cleared. Unlike the value builder, there is no change callback.
 */
using System;
using System.Text;

namespace BaseUtil.Net.Value.Builder
{
    /// <summary>
    /// Holds the read-only setting of a value to build: a local flag, a getter (optionally with a
    /// setter), or an accessor.
    /// </summary>
    internal class ReadOnlyBuilder
    {
        private bool _readOnly;
        private Func<bool> _getter;
        private Action<bool> _setter;
        private IValueAccessor<bool> _accessor;

        public bool IsReadOnlyDelegated => _getter != null || _accessor != null;

        /// <summary>
        /// The read-only state as it is now; a delegated state is read through its getter.
        /// </summary>
        public bool IsReadOnly => _accessor != null ? _accessor.Value : _getter != null ? _getter() : _readOnly;

        public void Reset()
        {
            _readOnly = false;
            _getter = null;
            _setter = null;
            _accessor = null;
        }

        public void SetReadOnly(bool value)
        {
            // Reset clears any delegate, so the local flag is the one used.
            Reset();
            _readOnly = value;
        }

        public void SetReadOnly(Func<bool> readOnlyGetter)
        {
            SetReadOnly(readOnlyGetter, null);
        }

        public void SetReadOnly(Func<bool> readOnlyGetter, Action<bool> readOnlySetter)
        {
            if (readOnlyGetter == null) throw new ArgumentNullException(nameof(readOnlyGetter));
            Reset();
            _getter = readOnlyGetter;
            _setter = readOnlySetter;
        }

        public void SetReadOnly(IValueAccessor<bool> readOnlyAccessor)
        {
            if (readOnlyAccessor == null) throw new ArgumentNullException(nameof(readOnlyAccessor));
            Reset();
            _accessor = readOnlyAccessor;
        }

        public IValueAccessor<bool> BuildAccessor()
        {
            // A given accessor is returned itself, not wrapped, so the built value shares it with
            // the caller.
            if (_accessor != null)
                return _accessor;
            if (_getter != null)
                return new DelegatedValueAccessor<bool>(_getter, _setter);
            // With nothing set, the flag is false, as Reset leaves it.
            return new LocalValueAccessor<bool>(_readOnly);
        }

        public void AppendCreationalDetails(StringBuilder stringBuilder)
        {
            if (_accessor != null)
                stringBuilder.AppendLine($"Read only accessor : \"{_accessor.Value}\"");
            else if (_getter != null)
                stringBuilder.AppendLine($"Delegated read only{(_setter == null ? " (getter only)" : string.Empty)} : \"{_getter()}\"");
            else
                stringBuilder.AppendLine($"Read only : \"{_readOnly}\"");
        }
    }
}
