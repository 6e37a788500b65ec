/*
 * Snapshots an ObservableValue's value and read-only flag when constructed. On Dispose it compares
 * both with their current state and raises the matching property notification for each that
 * differs. Wrapping changes in a using block therefore yields at most one notification per
 * property, and none when the end state equals the start.
 */
using System;

namespace BaseUtil.Net.Value
{
    public class NotifyIfObservableValueChanged<T> : IDisposable where T : IComparable
    {
        private readonly T _backupValue;
        private readonly bool _backupReadonly;
        private readonly ObservableValue<T> _observableValue;

        public NotifyIfObservableValueChanged(ObservableValue<T> observableValue)
        {
            _observableValue = observableValue;
            // With a null observable the snapshot fields stay at their defaults, and Dispose does
            // nothing.
            if (observableValue != null)
            {
                _backupValue = observableValue.Value;
                _backupReadonly = observableValue.IsReadOnly;
            }
        }

        public void Dispose()
        {
            if (_observableValue != null)
            {
                // The static Equals also compares a null snapshot or null current value.
                if (!Equals(_backupValue, _observableValue.Value))
                {
                    _observableValue.NotifyValuePropertyChanged();
                }

                // Checked separately from the value, so both notifications can fire from one
                // Dispose.
                if (_backupReadonly != _observableValue.IsReadOnly)
                {
                    _observableValue.NotifyReadOnlyPropertyChanged();
                }
            }
        }
    }
}
