/*
 * Calls a parameterless handler each time an observable value raises ValueChanged, from
 * construction until Dispose. Sender and event arguments are not passed on. Dispose unsubscribes
 * once and then clears the field, so later calls return early.
 */
using System;
using BaseUtil.Net.Extensions;
using BaseUtil.Net.Value;

namespace Minoza.BusinessCore.Utils
{
    internal class DisposableValueObserver<T> : IDisposable
    {
        private IObservableValue<T> _observableValue;
        private readonly Action _changedHandler;

        public DisposableValueObserver(IObservableValue<T> observableValue, Action changedHandler)
        {
            changedHandler.ThrowIfNull();

            _observableValue = observableValue;
            _changedHandler = changedHandler;
            _observableValue.ValueChanged += OnValueChanged;
        }

        private void OnValueChanged(object sender, EventArgs e)
        {
            _changedHandler();
        }

        public void Dispose()
        {
            if (_observableValue == null)
            {
                return;
            }

            _observableValue.ValueChanged -= OnValueChanged;
            _observableValue = null;
        }
    }
}
