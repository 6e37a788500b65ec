using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;

namespace BaseUtil.Net.Utilities
{
    /// <summary>
    /// <see cref="INotifyCollectionChanged"/> actions trigger.
    /// </summary>
    public sealed class CollectionChangeActionTrigger : IDisposable
    {
        #region Delegates
        /// <summary>
        /// A method to invoke when the underlying collection changes.
        /// </summary>
        /// <param name="oldItems">A list of elements which have been removed from the underlying collection.</param>
        /// <param name="newItems">A list of elements which have been added to the underlying collection.</param>
        public delegate void CollectionChangeAction(IList oldItems, IList newItems);
        #endregion

        #region Fields

        /// <summary>
        /// The collections of changes which triggers the action.
        /// </summary>
        private readonly HashSet<NotifyCollectionChangedAction> _changeActionFilters;

        /// <summary>
        /// The subject of the change event.
        /// </summary>
        private INotifyCollectionChanged _eventSource;

        /// <summary>
        /// The underlying action.
        /// </summary>
        private CollectionChangeAction _action;

        /// <summary>
        /// All changed actions.
        /// </summary>
        private static readonly NotifyCollectionChangedAction[] AllChangedActions = 
            (NotifyCollectionChangedAction[])Enum.GetValues(typeof(NotifyCollectionChangedAction));

        #endregion
        
        #region Constructors

        /// <summary>
        /// Create an instance of this class with the corresponding action to execute.
        /// </summary>
        /// <param name="eventSource">The subject of the change action.</param>
        /// <param name="action">The action to execute when the event source triggers the action.</param>
        /// <param name="changeActionFilters">The filters to indicate which changed events the action may trigger on.</param>
        /// <exception cref="ArgumentNullException">eventSource</exception>
        public CollectionChangeActionTrigger(INotifyCollectionChanged eventSource, CollectionChangeAction action, params NotifyCollectionChangedAction[] changeActionFilters)
        {
            // Both arguments are checked before subscribing, so a failed construction leaves no
            // handler attached to the source.
            if (eventSource == null)
                throw new ArgumentNullException(nameof(eventSource));

            if (action == null)
                throw new ArgumentNullException(nameof(action));

            _eventSource = eventSource;
            // An empty filter list means every change kind triggers the action; see
            // CanHandleChangedAction.
            _changeActionFilters = new HashSet<NotifyCollectionChangedAction>(changeActionFilters);
            _action = action;
            // The subscription keeps this object reachable from the source until Dispose is
            // called.
            _eventSource.CollectionChanged += HandleCollectionChanged;
        }

        #endregion

        #region IDisposable implementation
        public void Dispose()
        {
            // After the first call _eventSource is null, so repeated Dispose calls do nothing.
            if (_eventSource == null)
                return;
            
            _eventSource.CollectionChanged -= HandleCollectionChanged;
            _eventSource = null;
            _action = null;
        }

        #endregion
        
        #region Event handler

        /// <summary>
        /// Handle the event source collection change type. 
        /// If the type of change is suitable, the underlying action is executed.
        /// </summary>
        /// <param name="sender">The object sending the event.</param>
        /// <param name="e">The arguments of the collection changed event.</param>
        private void HandleCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // With a null event args object the action is still invoked, with null lists, when the
            // filters are empty or cover every change kind.
            if (!CanHandleChangedAction(e?.Action))
                return;

            // For Reset events the old and new item lists are usually null, so the action must
            // accept null lists.
            _action(e?.OldItems, e?.NewItems);
        }
        
        #endregion

        #region Private methods
        private bool CanHandleChangedAction(NotifyCollectionChangedAction? changedAction)
        {
            // An empty filter set and a set equal to every NotifyCollectionChangedAction both
            // accept all changes. Otherwise the change kind must be known and listed.
            return     (_changeActionFilters.Count == 0 || _changeActionFilters.SetEquals(AllChangedActions)) 
                    || (changedAction.HasValue && _changeActionFilters.Contains(changedAction.Value));
        }

        #endregion
    }
}
