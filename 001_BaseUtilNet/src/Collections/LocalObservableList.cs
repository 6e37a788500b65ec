/*
 * Implements ObservableList<T> on top of a private ObservableCollection<T>. Each storage hook the
 * base class calls, such as count, read, insert, remove, replace and clear, is served by that
 * inner collection. Each change event the inner collection raises is handed on unchanged to
 * RaiseCollectionChanged. The notification lock is only passed through to the base constructor.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using BaseUtil.Net.Lock;

namespace BaseUtil.Net.Collections {
    public class LocalObservableList<T> : ObservableList<T> {
        #region Private Fields
        /// <summary>
        /// Only this class holds and subscribes to this collection, so every change to it comes
        /// through the overridden hooks below.
        /// </summary>
        private readonly ObservableCollection<T> _internalCollection;
        #endregion

        #region Public Constructors
        public LocalObservableList(INotificationLock notificationLock = null) :
            base(notificationLock) {
            _internalCollection = new ObservableCollection<T>();

            Init();
        }

        public LocalObservableList(IEnumerable<T> source, INotificationLock notificationLock = null) :
            base(notificationLock) {
            // The source items are copied before Init subscribes, so the initial contents raise no
            // change event.
            _internalCollection = new ObservableCollection<T>(source);

            Init();
        }
        #endregion

        #region Protected Methods
        protected override void ClearItems() {
            // ObservableCollection raises a Reset event for Clear, and that event then reaches
            // RaiseCollectionChanged.
            _internalCollection.Clear();
        }

        protected override int GetCount() {
            return _internalCollection.Count;
        }

        protected override T GetItem(int index) {
            return _internalCollection[index];
        }

        protected override void InsertItem(int index, T item) {
            _internalCollection.Insert(index, item);
        }

        protected override void RemoveItem(int index) {
            _internalCollection.RemoveAt(index);
        }

        protected override void SetItem(int index, T item) {
            // Assigning by index raises a Replace event that carries both the old item and the new
            // one.
            _internalCollection[index] = item;
        }
        #endregion

        #region Private Methods
        private void Init() {
            _internalCollection.CollectionChanged += OnInternalCollectionChanged;
        }

        private void OnInternalCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) {
            // The same event args instance is forwarded, so listeners see the inner collection's
            // action, items and indexes.
            RaiseCollectionChanged(e);
        }
        #endregion
    }
}
