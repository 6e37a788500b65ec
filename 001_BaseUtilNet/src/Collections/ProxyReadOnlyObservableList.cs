/*
 * Gives listeners a fixed list object in front of a source list that can be replaced. Subscribers
 * attach to the proxy once, and Swap moves the proxy's own handler from the old source to the new
 * one. Source events are re-raised with the proxy as sender, and every swap also raises Reset.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;

namespace BaseUtil.Net.Collections {
    public class ProxyReadOnlyObservableList<T> : IObservableReadOnlyList<T> {
        private IObservableReadOnlyList<T> _source;

        public event NotifyCollectionChangedEventHandler CollectionChanged;

        public ProxyReadOnlyObservableList(IObservableReadOnlyList<T> source) {
            Swap(source);
        }

        public void Swap(IObservableReadOnlyList<T> source) {
            if (_source != null) {
                // Detaching first stops the old source from raising events through this proxy
                // after it has been replaced.
                _source.CollectionChanged -= SourceOnCollectionChanged;
            }

            _source = source;

            if (_source != null) {
                _source.CollectionChanged += SourceOnCollectionChanged;
            }

            // During construction nobody has subscribed yet, so this Reset reaches no one.
            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        public T this[int index] => _source[index];

        public int Count => _source.Count;

        /// <summary>
        /// Only the subscription is removed; _source is kept, so reads still reach the last source.
        /// </summary>
        public void Dispose() {
            if (_source != null) {
                _source.CollectionChanged -= SourceOnCollectionChanged;
            }
        }

        public IEnumerator<T> GetEnumerator() {
            // A null source enumerates as empty instead of throwing.
            if (_source == null) return Enumerable.Empty<T>().GetEnumerator();
            return _source.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator() {
            if (_source == null) return Enumerable.Empty<T>().GetEnumerator();
            return _source.GetEnumerator();
        }

        private void SourceOnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) {
            // The proxy is passed as sender in place of the source, and the event args are
            // forwarded unchanged.
            CollectionChanged?.Invoke(this, e);
        }
    }
}
