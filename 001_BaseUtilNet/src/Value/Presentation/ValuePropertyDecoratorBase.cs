/*
 * Abstract decorator that forwards Value, Color, IsAvailable and IsReadOnly to a wrapped
 * IValueProperty and re-raises its PropertyChanged with itself as the sender. It subscribes in the
 * constructor and unsubscribes in Dispose. Subclasses change behaviour by overriding the virtual
 * members.
 */
using System.ComponentModel;

namespace BaseUtil.Net.Value.Presentation
{
    /// <summary>
    ///     Base property decorator for all presentation value.
    /// </summary>
    /// <typeparam name="T">The type of object displayed</typeparam>
    public abstract class ValuePropertyDecoratorBase<T> : IValueProperty<T>
    {
        /// <summary>
        /// Must be non-null, because the constructor subscribes to it straight away.
        /// </summary>
        private readonly IValueProperty<T> _decoratedValueProperty;

        public event PropertyChangedEventHandler PropertyChanged;

        public virtual T Value
        {
            get { return _decoratedValueProperty.Value; }
            set { _decoratedValueProperty.Value = value; }
        }

        public virtual Color Color => _decoratedValueProperty.Color;

        /// <summary>
        /// Not virtual, so subclasses cannot change availability.
        /// </summary>
        public bool IsAvailable => _decoratedValueProperty.IsAvailable;

        public virtual bool IsReadOnly => _decoratedValueProperty.IsReadOnly;


        protected ValuePropertyDecoratorBase(IValueProperty<T> decoratedValueProperty)
        {
            _decoratedValueProperty = decoratedValueProperty;
            // This subscription keeps the decorator reachable from the wrapped property until
            // Dispose is called.
            _decoratedValueProperty.PropertyChanged += OnDecoratedValuePropertyChanged;
        }

        public void Dispose()
        {
            Dispose(true);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                _decoratedValueProperty.PropertyChanged -= OnDecoratedValuePropertyChanged;
            }
        }

        protected virtual void OnDecoratedValuePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The event args are passed on unchanged, so the property name stays the same and only
            // the sender changes.
            PropertyChanged?.Invoke(this, e);
        }
    }
}
