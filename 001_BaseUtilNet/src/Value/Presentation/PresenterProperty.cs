using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using BaseUtil.Net.Lock;

namespace BaseUtil.Net.Value.Presentation
{
    /// <summary>
    /// Base of the presentation properties: color, read-only state and PropertyChanged raised
    /// through the notification lock. The property is read-only when it is made so itself or when
    /// the value under it is read-only.
    /// </summary>
    public abstract class PresenterProperty : IPresenterProperty, IDisposable
    {
        private readonly PropertyChangedLockable _propertyChangedLockable;
        private Color _color;
        private bool _isReadOnly;
        private DebugInformation _debugInformation;

        protected PresenterProperty(INotificationLock notificationLock, [CallerMemberName] string callerName = null)
        {
            _propertyChangedLockable = new PropertyChangedLockable(this, notificationLock);
            // The field is set, not the virtual property: a decorator's override is not ready yet.
            _debugInformation = new DebugInformation(ValueIDGeneratorSingleton.Instance.GetNext(), callerName);
        }

        public virtual event PropertyChangedEventHandler PropertyChanged
        {
            add => _propertyChangedLockable.PropertyChanged += value;
            remove => _propertyChangedLockable.PropertyChanged -= value;
        }

        public virtual Color Color
        {
            get => _color;
            set
            {
                if (_color.Equals(value))
                    return;
                _color = value;
                RaisePropertyChanged(nameof(Color));
            }
        }

        [Obsolete("Should use IsReadOnly instead.")]
        public virtual bool IsAvailable
        {
            get => !IsReadOnly;
            set => IsReadOnly = !value;
        }

        public virtual bool IsReadOnly
        {
            get => _isReadOnly || IsValueReadOnly();
            set
            {
                if (_isReadOnly == value)
                    return;
                _isReadOnly = value;
                RaiseReadOnlyPropertyChanged();
            }
        }

        public virtual DebugInformation DebugInformation
        {
            get => _debugInformation;
            set => _debugInformation = value;
        }

        /// <summary>
        /// The lock the notifications go through.
        /// </summary>
        internal virtual INotificationLock NotificationLock => _propertyChangedLockable.NotificationLock;

        /// <summary>
        /// Tells whether the value under the property is read-only.
        /// </summary>
        protected abstract bool IsValueReadOnly();

        public void UpdateDebugInformation(string nameSpace = null, [CallerMemberName] string ownerName = null)
        {
            DebugInformation.NameSpace = nameSpace;
            DebugInformation.OwnerName = ownerName;
        }

        protected void RaisePropertyChanged([CallerMemberName] string propertyName = null)
        {
            _propertyChangedLockable.RaisePropertyChanged(propertyName);
        }

        protected void RaiseReadOnlyPropertyChanged()
        {
            RaisePropertyChanged(nameof(IsReadOnly));
            RaisePropertyChanged(nameof(IsAvailable));
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
        }
    }
}
