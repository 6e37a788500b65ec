/*
 * Copies an existing numeric property and routes every value write to a setter given by the caller
 * instead of the base storage, and can lift the bounded value's read-only state.
 */
using System;

namespace BaseUtil.Net.Value.Presentation
{
    internal class DelegatedNumericProperty<T> : NumericProperty<T> where T : IComparable
    {
        private readonly Action<T> _delegatedSetter;
        private readonly bool _overrideBoundedValueReadonly;

        public DelegatedNumericProperty(NumericProperty<T> numericProperty, 
            Action<T> delegatedSetter,bool overrideBoundedValueReadonly) : base(numericProperty)
        {
            if (delegatedSetter == null) throw new ArgumentNullException($"Invalid {nameof(delegatedSetter)}");
            _delegatedSetter = delegatedSetter;
            _overrideBoundedValueReadonly = overrideBoundedValueReadonly;
        }
        protected override bool IsValueReadOnly()
        {
            // With the override flag set, the value is writable even when the base would report it
            // read-only.
            if (_overrideBoundedValueReadonly) return false;
            return base.IsValueReadOnly();
        }

        protected override void InternalSetValue(T value)
        {
            // Logging is switched off around the hooks and the setter and switched back on only if
            // it was on before, so LogSetValue records the write once afterwards.
            var isLogging = Logger.IsEnabled;
            DeactivateLog();
            DebugInformation.Hook?.PreHook(value, DebugInformation);
            _delegatedSetter(value);
            DebugInformation.Hook?.PostHook(value, DebugInformation);
            if (isLogging) ActivateLog();
            LogSetValue(value);
        }
    }
}
