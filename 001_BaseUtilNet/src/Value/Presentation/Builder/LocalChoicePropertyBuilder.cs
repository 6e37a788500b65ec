using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using BaseUtil.Net.Collections;
using BaseUtil.Net.Lock;
using BaseUtil.Net.Value.Builder;

namespace BaseUtil.Net.Value.Presentation.Builder
{
    /// <summary>
    /// Builds a <see cref="ChoiceProperty{T}"/> together with the choice value it presents.
    /// </summary>
    public class LocalChoicePropertyBuilder<T>
    {
        private readonly ChoiceValueBuilder<T> _valueBuilder;
        private readonly ChoicePropertyBuilder<T> _propertyBuilder;

        public LocalChoicePropertyBuilder([CallerMemberName] string ownerName = null)
        {
            _valueBuilder = new ChoiceValueBuilder<T>(ownerName);
            _propertyBuilder = new ChoicePropertyBuilder<T>(ownerName);
        }

        public Action<string> LogHandler
        {
            get => _valueBuilder.LogHandler;
            set
            {
                _valueBuilder.LogHandler = value;
                _propertyBuilder.LogHandler = value;
            }
        }

        public INotificationLock NotificationLock
        {
            get => _valueBuilder.NotificationLock;
            set
            {
                _valueBuilder.NotificationLock = value;
                _propertyBuilder.NotificationLock = value;
            }
        }

        public string OwnerName
        {
            get => _valueBuilder.OwnerName;
            set
            {
                _valueBuilder.OwnerName = value;
                _propertyBuilder.OwnerName = value;
            }
        }

        public LocalChoicePropertyBuilder<T> Reset()
        {
            _valueBuilder.Reset();
            _propertyBuilder.Reset();
            return this;
        }

        /// <summary>
        /// The items are copied into the choice value when it is built.
        /// </summary>
        public LocalChoicePropertyBuilder<T> SetAvailableItems(IEnumerable<T> availableItems)
        {
            _valueBuilder.SetAvailableItemsLocal(availableItems);
            return this;
        }

        /// <summary>
        /// The choice value follows later changes of the list.
        /// </summary>
        public LocalChoicePropertyBuilder<T> SetAvailableItems(ObservableList<T> availableItems)
        {
            _valueBuilder.SetAvailableItemsExternal(availableItems);
            return this;
        }

        public LocalChoicePropertyBuilder<T> SetValue(T value)
        {
            _valueBuilder.SetValue(value);
            return this;
        }

        /// <summary>
        /// The value is read and written through valueAccessor.
        /// </summary>
        public LocalChoicePropertyBuilder<T> SetValue(IValueAccessor<T> valueAccessor)
        {
            _valueBuilder.SetValue(valueAccessor);
            return this;
        }

        /// <summary>
        /// The callback gets (new value, old value) after each write.
        /// </summary>
        public LocalChoicePropertyBuilder<T> SetCallback(Action<T, T> callback)
        {
            _valueBuilder.SetCallback(callback);
            return this;
        }

        public LocalChoicePropertyBuilder<T> SetReadOnly(bool value)
        {
            _valueBuilder.SetReadOnly(value);
            return this;
        }

        /// <summary>
        /// The accessor makes the property read-only to its users; the owner still writes through
        /// the choice value, and raises the property's read-only change itself.
        /// </summary>
        public LocalChoicePropertyBuilder<T> SetReadOnly(IValueAccessor<bool> readOnlyAccessor)
        {
            _propertyBuilder.SetExternalReadOnly(new ObservableValueBuilder<bool>().SetValue(() => readOnlyAccessor.Value, true).BuildResult());
            return this;
        }

        public LocalChoicePropertyBuilder<T> SetColor(Color color)
        {
            _propertyBuilder.SetColor(color);
            return this;
        }

        public ChoiceProperty<T> BuildResult(string debugName = null)
        {
            var value = _valueBuilder.BuildResult(debugName);
            return _propertyBuilder.SetSourceValue(value).BuildResult(debugName);
        }
    }
}
