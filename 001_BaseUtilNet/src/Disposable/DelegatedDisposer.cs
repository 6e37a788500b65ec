/*
 * Runs cleanup delegates when disposed and owns a set of disposables. DelegatedDisposer runs its
 * action or actions at the first Dispose and then drops them, so later calls do nothing.
 * DisposableComposite is a list of IDisposable whose Remove, Clear and Dispose all dispose what
 * they drop.
 */
using BaseUtil.Net.Extensions;
using System;
using System.Collections;
using System.Collections.Generic;

namespace BaseUtil.Net.Disposable
{
    public class DelegatedDisposer : IDisposable
    {
        private Action _actionToDoOnDispose;

        public DelegatedDisposer(Action actionToDoOnDispose)
        {
            actionToDoOnDispose.ThrowIfNull();
            _actionToDoOnDispose = actionToDoOnDispose;
        }

        public DelegatedDisposer(IEnumerable<Action> actionsToDoOnDispose)
        {
            actionsToDoOnDispose.ThrowIfNull();

            foreach (var actionToDo in actionsToDoOnDispose)
            {
                actionToDo.ThrowIfNull();
            }

            // The sequence is enumerated again at Dispose time, in its own order; an action that
            // throws stops the ones after it.
            _actionToDoOnDispose = new Action(() =>
              {
                  foreach (var actionToDo in actionsToDoOnDispose)
                  {
                      actionToDo();
                  }
              });
        }

        #region IDisposable

        public void Dispose()
        {
            _actionToDoOnDispose?.Invoke();
            // The field is cleared only after a normal return, so if the action throws, a later
            // Dispose runs it again.
            _actionToDoOnDispose = null;
        }

        #endregion
    }

    public class DisposableComposite : ICollection<IDisposable>, IDisposable
    {
        #region Fields

        private readonly List<IDisposable> _items;

        #endregion

        #region Properties

        public int Count => _items.Count;
        public bool IsReadOnly => false;

        #endregion

        public DisposableComposite()
        {
            _items = new List<IDisposable>();
        }

        #region Methods

        public void Add(IDisposable item)
        {
            _items.Add(item);
        }

        public void AddRange(IEnumerable<IDisposable> items)
        {
            _items.AddRange(items);
        }

        /// <summary>
        /// Clear disposes each item, skipping null entries, before emptying the list; Dispose
        /// relies on this, and the composite stays usable afterwards.
        /// </summary>
        public void Clear()
        {
            foreach (var item in _items)
            {
                item?.Dispose();
            }

            _items.Clear();
        }

        public bool Contains(IDisposable item)
        {
            return _items.Contains(item);
        }

        public void CopyTo(IDisposable[] array, int arrayIndex)
        {
            _items.CopyTo(array, arrayIndex);
        }

        public bool Remove(IDisposable item)
        {
            // Disposes only an item that was actually found and removed; List.Remove drops only
            // the first equal entry, so a duplicate stays in the list.
            bool result = this._items.Remove(item);
            if (result)
            {
                item?.Dispose();
                return true;
            }

            return false;
        }

        public IEnumerator<IDisposable> GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        public void Dispose()
        {
            Clear();
        }

        #endregion
    }
}
