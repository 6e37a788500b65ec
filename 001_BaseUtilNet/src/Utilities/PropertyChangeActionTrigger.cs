using System;
using System.ComponentModel;

namespace BaseUtil.Net.Utilities
{
    /// <summary>
    /// <see cref="INotifyPropertyChanged"/> action trigger: runs an action with the sender each time
    /// the watched property is reported as changed.
    /// </summary>
    public sealed class PropertyChangeActionTrigger : IDisposable
    {
        /// <summary>
        /// The subject of the change event.
        /// </summary>
        private INotifyPropertyChanged _eventSource;

        /// <summary>
        /// The name of the watched property.
        /// </summary>
        private readonly string _propertyName;

        /// <summary>
        /// The underlying action; it receives the sender of the event.
        /// </summary>
        private Action<object> _action;

        public PropertyChangeActionTrigger(INotifyPropertyChanged eventSource, string propertyName, Action<object> action)
        {
            if (eventSource == null)
                throw new ArgumentNullException(nameof(eventSource));

            if (action == null)
                throw new ArgumentNullException(nameof(action));

            _eventSource = eventSource;
            _propertyName = propertyName;
            _action = action;
            _eventSource.PropertyChanged += HandlePropertyChanged;
        }

        public void Dispose()
        {
            if (_eventSource == null)
                return;

            _eventSource.PropertyChanged -= HandlePropertyChanged;
            _eventSource = null;
            _action = null;
        }

        /// <summary>
        /// A null or empty property name in the event means every property changed, so it also
        /// triggers the action.
        /// </summary>
        private void HandlePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (string.IsNullOrEmpty(e?.PropertyName) || e.PropertyName == _propertyName)
                _action?.Invoke(sender);
        }
    }
}
