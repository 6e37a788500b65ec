/*
 * Captures a writable observable value at construction so that Restore can write it back.
 * Read-only sources are never captured and never written.
 */
using BaseUtil.Net.Value;

namespace Minoza.Model.Tool
{
    internal class ObservableValueRestorer<T> : IStateRestorer
    {
        private readonly IObservableValue<T> _sourceValue;

        private bool _shouldRestore;
        private T _originalValue;

        public ObservableValueRestorer(IObservableValue<T> sourceValue)
        {
            _sourceValue = sourceValue;

            if (!_sourceValue.IsReadOnly)
            {
                Backup();
            }
        }

        public void Restore()
        {
            if (!_shouldRestore)
            {
                return;
            }

            // Each call writes the same captured value, so Restore can be repeated.
            _sourceValue.Value = _originalValue;
        }

        private void Backup()
        {
            _shouldRestore = true;
            _originalValue = _sourceValue.Value;
        }
    }
}
