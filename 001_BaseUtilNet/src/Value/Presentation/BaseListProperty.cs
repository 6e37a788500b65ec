/*
 * Wraps an observable list in a presenter property and forwards the list's collection changes
 * through a lockable notifier built from the notification lock. Replacing the list moves the
 * change subscription from the old list to the new one and then calls OnItemsPropertyChanged,
 * which ListProperty answers by raising a property change for Items. Disposal drops the
 * subscription to the current list before base disposal runs.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq.Expressions;
using BaseUtil.Net.Attributes;
using BaseUtil.Net.Collections;
using BaseUtil.Net.Lock;
using JetBrains.Annotations;

namespace BaseUtil.Net.Value.Presentation
{
    /// <summary>
    /// Abstract base class for implementations of 
    /// <see cref="ListProperty{T}"/>
    /// and 
    /// <see cref="ItemsProperty{T}"/>
    /// .
    /// </summary>
    [Obsolete]
    public abstract class BaseListProperty<T>
        : PresenterProperty
    {
        #region ObservableList

        /// <summary>
        /// May be null; the setter subscribes only to a non-null list.
        /// </summary>
        private ObservableList<T> _observableList;

        #region CollectionChanged
        /// <summary>
        /// Handlers added to CollectionChanged are stored here, not on this object, so list changes
        /// reach them only through RaiseCollectionChanged on this lockable.
        /// </summary>
        private readonly CollectionChangedLockable _collectionLockable;
        public event NotifyCollectionChangedEventHandler CollectionChanged
        {
            add { _collectionLockable.CollectionChanged += value; }
            remove { _collectionLockable.CollectionChanged -= value; }
        }
        #endregion //CollectionChanged

        public BaseListProperty(ObservableList<T> observableList, [NotNull] INotificationLock notificationLock) : base(notificationLock, ".ctor")
        {
            // Assigning through the setter subscribes to the list and calls the abstract
            // OnItemsPropertyChanged, so a derived override runs before the derived constructor
            // body.
            ObservableList = observableList;
            _collectionLockable = new CollectionChangedLockable(this, notificationLock);
        }

        public ObservableList<T> ObservableList
        {
            get { return _observableList; }
            set
            {
                // Setting the same instance again does nothing: no resubscription and no
                // notification.
                if (!ReferenceEquals(_observableList, value))
                {
                    if (_observableList != null)
                    {
                        _observableList.CollectionChanged -= OnObservableListChanged;
                    }

                    _observableList = value;
                    if (_observableList != null)
                    {
                        _observableList.CollectionChanged += OnObservableListChanged;
                    }
                    // Runs on every real replacement, including to or from null.
                    OnItemsPropertyChanged();
                }
            }
        }
        #endregion //ObservableList

        protected abstract void OnItemsPropertyChanged();

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_observableList != null)
                    _observableList.CollectionChanged -= OnObservableListChanged;
            }
            base.Dispose(disposing);
        }

        private void OnObservableListChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Passes the list's own event args on unchanged, so subscribers see the list's action
            // and indexes.
            _collectionLockable.RaiseCollectionChanged(e);
        }
    }

    /// <summary>
    /// Concrete implementation of <see cref="BaseListProperty{T}"/>
    /// adding an abstract value not implemented in a base class.
    /// </summary>
    /// <typeparam name="T">Type of the <see cref="BaseListProperty{T}.ObservableList"/>.</typeparam>
    [Obsolete]
    public class ListProperty<[BaseUtil.Net.Attributes.OnlyContainsReadOnly] T> : BaseListProperty<T>, IListProperty<T>
    {
        public ListProperty(ObservableList<T> observableList, INotificationLock notificationLock) : base(observableList, notificationLock)
        {
        }

        /// <summary>
        /// Returns the current list itself, or null when none is set, so edits through Items go
        /// straight into ObservableList.
        /// </summary>
        public IList<T> Items => ObservableList;

        protected override bool IsValueReadOnly() { return false; }


        protected override void OnItemsPropertyChanged()
        {
            RaisePropertyChanged("Items");
        }
    }
}
