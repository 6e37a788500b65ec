/*
 * Presents several observable lists as one read-only sequence, in the order they were passed to
 * the constructor. Nothing is cached: enumeration, Count and the indexer all read the child lists
 * afresh on each call, so they reflect the children's current contents. The constructor subscribes
 * to every child's CollectionChanged, and Dispose removes those subscriptions.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;

namespace BaseUtil.Net.Collections
{
    /// <summary>
    /// Generic read only list of objects.
    /// </summary>
    public class CompositeObservableReadOnlyList<T> : IObservableReadOnlyList<T>
    {
        private readonly List<IObservableReadOnlyList<T>> _listOfObservableLists;

        /// <summary>
        /// Creates a new instance of BaseUtil.Collections.CompositeObservableReadOnlyList`1.
        /// </summary>
        public CompositeObservableReadOnlyList(params IObservableReadOnlyList<T>[] observableReadOnlyLists)
        {
            _listOfObservableLists = new List<IObservableReadOnlyList<T>>();
            // The lists are copied into a private list, so later changes to the caller's params
            // array have no effect here.
            _listOfObservableLists.AddRange(observableReadOnlyLists);

            foreach (var observableList in _listOfObservableLists)
            {
                observableList.CollectionChanged += ObservableListOnCollectionChanged;
            }
        }

        private void ObservableListOnCollectionChanged(object sender, NotifyCollectionChangedEventArgs notifyCollectionChangedEventArgs)
        {
            // The child's event args are forwarded unchanged, so any indices in them are relative
            // to the child that raised the event, not to this composite.
            CollectionChanged?.Invoke(this, notifyCollectionChangedEventArgs);
        }

        public IEnumerator<T> GetEnumerator()
        {
            return _listOfObservableLists.SelectMany(list => list).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Count of objects in the list.
        /// </summary>
        public int Count
        {
            get
            {
                // This is summed over all children on every read, which costs one Count call per
                // child.
                return _listOfObservableLists.Sum(list => list.Count);
            }
        }

        /// <summary>
        /// Returns an item at the given index.
        /// </summary>
        public T this[int index]
        {
            get
            {
                var inputIndex = index;
                foreach (var list in _listOfObservableLists)
                {
                    // Each child's count is subtracted in turn until the index falls inside a
                    // child. For example, with children of counts 2 and 3, index 3 is at least 2,
                    // so it becomes 1 and the result is the second list's item 1.
                    if (inputIndex < list.Count)
                    {
                        return list[inputIndex];
                    }
                    inputIndex -= list.Count;
                }
                // This is reached once the index is at least the total Count.
                throw new System.ArgumentOutOfRangeException($"The specified index {index} is out of range.");
            }
        }

        /// <summary>
        /// Change event when a value is added or an item is removed.
        /// </summary>
        public event System.Collections.Specialized.NotifyCollectionChangedEventHandler CollectionChanged;

        public void Dispose()
        {
            Dispose(true);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_listOfObservableLists != null)
                {
                    foreach (var observableList in _listOfObservableLists)
                    {
                        if (observableList != null)
                            observableList.CollectionChanged -= ObservableListOnCollectionChanged;
                    }
                }
            }
        }
    }
}
