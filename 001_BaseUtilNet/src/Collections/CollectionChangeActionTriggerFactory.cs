/*
 * Builds CollectionChangeActionTrigger objects that bind a change-notifying collection to a typed
 * callback. Each factory method hands the trigger three things: the source, a callback that takes
 * the removed and added item lists, and the change kinds the trigger is built for. The callback
 * then adapts those lists for the caller's delegate. The untyped lists are cast element by element
 * to T and copied into new lists, and a null list stays null. The reset and notify variants drop
 * the lists and call a parameterless action.
 */
using BaseUtil.Net.Utilities;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;

namespace BaseUtil.Net.Collections
{
    public static class CollectionChangeActionTriggerFactory
    {
        #region Delegates

        public delegate void AddAction<T>(IList<T> addedItems);

        public delegate void MoveAction<T>(IList<T> movedItems);

        public delegate void RemoveAction<T>(IList<T> removedItems);

        public delegate void ReplaceAction<T>(IList<T> removedItems, IList<T> addedItems);

        #endregion

        #region Methods

        public static CollectionChangeActionTrigger CreateAddActionTrigger<T>(INotifyCollectionChanged source, AddAction<T> action)
        {
            return new CollectionChangeActionTrigger(source,
                (removedItems, addedItems) =>
                {
                    // Cast<T> throws InvalidCastException when an added item is not a T, and
                    // ToList builds a fresh list on each notification.
                    action(addedItems?.Cast<T>().ToList());
                }, NotifyCollectionChangedAction.Add);
        }

        public static CollectionChangeActionTrigger CreateRemoveActionTrigger<T>(INotifyCollectionChanged source, RemoveAction<T> action)
        {
            return new CollectionChangeActionTrigger(source,
                (removedItems, addedItems) =>
                {
                    action(removedItems?.Cast<T>().ToList());
                }, NotifyCollectionChangedAction.Remove);
        }

        public static CollectionChangeActionTrigger CreateMoveActionTrigger<T>(INotifyCollectionChanged source, MoveAction<T> action)
        {
            return new CollectionChangeActionTrigger(source,
                (removedItems, addedItems) =>
                {
                    // Only the added list is forwarded for a move; the removed list is ignored.
                    action(addedItems?.Cast<T>().ToList());
                }, NotifyCollectionChangedAction.Move);
        }

        public static CollectionChangeActionTrigger CreateReplaceActionTrigger<T>(INotifyCollectionChanged source, ReplaceAction<T> action)
        {
            return new CollectionChangeActionTrigger(source,
                (removedItems, addedItems) =>
                {
                    // Both lists are forwarded, removed first, matching the delegate's parameter
                    // order.
                    action(removedItems?.Cast<T>().ToList(), addedItems?.Cast<T>().ToList());
                }, NotifyCollectionChangedAction.Replace);
        }

        public static CollectionChangeActionTrigger CreateResetActionTrigger(INotifyCollectionChanged source, System.Action action)
        {
            return new CollectionChangeActionTrigger(source,
               (removedItems, addedItems) =>
               {
                   action();
               }, NotifyCollectionChangedAction.Reset);
        }

        public static CollectionChangeActionTrigger CreateNotifyActionTrigger(INotifyCollectionChanged source, System.Action action)
        {
            return new CollectionChangeActionTrigger(source,
               (removedItems, addedItems) =>
               {
                   // One trigger covers all five change kinds; the change details are not
                   // forwarded, so the action only learns that something changed.
                   action();
               }, NotifyCollectionChangedAction.Add, NotifyCollectionChangedAction.Remove, NotifyCollectionChangedAction.Move, NotifyCollectionChangedAction.Replace, NotifyCollectionChangedAction.Reset);
        }

        #endregion
    }
}
