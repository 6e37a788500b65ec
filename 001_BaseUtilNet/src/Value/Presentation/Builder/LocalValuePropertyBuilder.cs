using System;
using System.Runtime.CompilerServices;
using BaseUtil.Net.Lock;
using BaseUtil.Net.Value.Builder;

namespace BaseUtil.Net.Value.Presentation.Builder
{
    /// <summary>
    /// Builds a <see cref="ValueProperty{T}"/> together with the observable value it presents.
    /// </summary>
    public class LocalValuePropertyBuilder<T>
    {
        private readonly ObservableValueBuilder<T> _valueBuilder;
        private bool _isReadOnly;

        public LocalValuePropertyBuilder([CallerMemberName] string ownerName = null)
        {
            _valueBuilder = new ObservableValueBuilder<T>(ownerName);
        }

        public Action<string> LogHandler
        {
            get => _valueBuilder.LogHandler;
            set => _valueBuilder.LogHandler = value;
        }

        public INotificationLock NotificationLock
        {
            get => _valueBuilder.NotificationLock;
            set => _valueBuilder.NotificationLock = value;
        }

        public string OwnerName
        {
            get => _valueBuilder.OwnerName;
            set => _valueBuilder.OwnerName = value;
        }

        public LocalValuePropertyBuilder<T> Reset()
        {
            _valueBuilder.Reset();
            _isReadOnly = false;
            return this;
        }

        public LocalValuePropertyBuilder<T> SetValue(T value)
        {
            _valueBuilder.SetValue(value);
            return this;
        }

        public LocalValuePropertyBuilder<T> SetValue(IValueAccessor<T> valueAccessor)
        {
            _valueBuilder.SetValue(valueAccessor);
            return this;
        }

        /// <summary>
        /// The callback gets (new value, old value) after each write.
        /// </summary>
        public LocalValuePropertyBuilder<T> SetCallback(Action<T, T> callback)
        {
            _valueBuilder.SetCallback(callback);
            return this;
        }

        /// <summary>
        /// The property is read-only to its users; the owner still writes through its observable
        /// value.
        /// </summary>
        public LocalValuePropertyBuilder<T> SetReadOnly(bool value = true)
        {
            _isReadOnly = value;
            return this;
        }

        public LocalValuePropertyBuilder<T> SetReadOnly(IValueAccessor<bool> readOnlyAccessor)
        {
            _valueBuilder.SetReadOnly(readOnlyAccessor);
            return this;
        }

        /// <summary>
        /// Builds the observable value, then the property over it, which shares its debug information.
        /// </summary>
        public ValueProperty<T> BuildResult(string debugName = null)
        {
            var value = _valueBuilder.BuildResult(debugName);
            return new ValueProperty<T>(value, NotificationLock, OwnerName)
            {
                DebugInformation = value.DebugInformation,
                IsReadOnly = _isReadOnly
            };
        }
    }
}
