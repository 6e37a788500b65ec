/*
 * Collects observable values into a backup-and-compare composite so they can be handled together.
 * Each added value becomes an executor that holds a getter for its current value, an equality test
 * and a change handler. Backup, Compare and GetScope pass straight to the composite.
 */
using System;
using System.Collections.Generic;
using BaseUtil.Net.Value;

namespace Minoza.BusinessCore.Utils
{
    internal class ValueChangeTracker : IBackupAndComparable
    {
        private readonly BackupAndCompareComposite _items;

        public ValueChangeTracker()
        {
            _items = new BackupAndCompareComposite();
        }

        public void Add<T>(ObservableValue<T> value, Action notifyChangeOverride = null) where T : IComparable
        {
            var handler = ChooseHandler(value, notifyChangeOverride);
            var executor = CreateExecutor(value, handler);
            _items.Add(executor);
        }

        public void Backup()
        {
            _items.Backup();
        }

        public void Compare()
        {
            _items.Compare();
        }

        public IDisposable GetScope()
        {
            return _items.GetScope();
        }

        private static BackupAndCompareActionExecutor.ActionHandler ChooseHandler<T>(ObservableValue<T> value, Action notifyChange)
        {
            // A supplied override replaces the value's own NotifyValuePropertyChanged as the
            // handler.
            if (notifyChange != null)
            {
                return () => notifyChange();
            }
            return value.NotifyValuePropertyChanged;
        }

        private static BackupAndCompareActionExecutor CreateExecutor<T>(IObservableValue<T> value, BackupAndCompareActionExecutor.ActionHandler handler)
        {
            // The getter reads value.Value each time it is called instead of capturing the value
            // now.
            return new BackupAndCompareActionExecutor(() => value.Value, GetComparer<T>(), handler);
        }

        private static Func<object, object, bool> GetComparer<T>()
        {
            // Returns true when Comparer<T>.Default reports the two values as equal, that is, when
            // Compare yields 0. Both objects are cast back to T first.
            return (first, second) =>
                {
                    var firstValue = (T) first;
                    var secondValue = (T) second;
                    return Comparer<T>.Default.Compare(firstValue, secondValue) == 0;
                };
        }
    }
}
