/*
 * Records a value before some work and, after it, reads the value again and runs a callback when a
 * comparer reports a difference. BackupAndCompareActionExecutor does this for one getter, while
 * BackupAndCompareComposite is a list of such items that forwards Backup and then Compare to each
 * element in list order. Backup must come before Compare, and GetScope hands the pair to a
 * ScopeWrapper as one disposable.
 */
using BaseUtil.Net.Extensions;
using System;
using System.Collections.Generic;

namespace Minoza.BusinessCore.Utils
{
    internal class BackupAndCompareActionExecutor : IBackupAndComparable
    {
        private readonly Func<object> _valueGetter;
        private readonly Func<object, object, bool> _comparer;

        private readonly ActionHandler _differenceFoundActionHandler;

        /// <summary>
        /// Value from the latest Backup; it is null before the first one, so a Compare at that
        /// point passes null as the original.
        /// </summary>
        private object _originalValue;

        public delegate void ActionHandler();

        public BackupAndCompareActionExecutor(Func<object> valueGetter, Func<object, object, bool> comparer,
            ActionHandler differenceFoundActionHandler)
        {
            comparer.ThrowIfNull(nameof(comparer));
            differenceFoundActionHandler.ThrowIfNull(nameof(differenceFoundActionHandler));

            _valueGetter = valueGetter;
            _comparer = comparer;
            _differenceFoundActionHandler = differenceFoundActionHandler;
        }

        public void Backup()
        {
            _originalValue = _valueGetter();
        }

        public void Compare()
        {
            if (!GetHasChanged())
            {
                return;
            }
            _differenceFoundActionHandler();
        }

        public IDisposable GetScope()
        {
            return new BaseUtil.Net.ScopeWrapper(Backup, Compare);
        }

        private bool GetHasChanged()
        {
            object value = _valueGetter();
            // The comparer returns true for equal values, so the result is negated to mean
            // changed.
            return !_comparer(_originalValue, value);
        }
    }

    internal class BackupAndCompareComposite : List<IBackupAndComparable>, IBackupAndComparable
    {
        public void Backup()
        {
            foreach (var wrapper in this)
            {
                wrapper.Backup();
            }
        }

        public void Compare()
        {
            foreach (var wrapper in this)
            {
                wrapper.Compare();
            }
        }

        public IDisposable GetScope()
        {
            return new BaseUtil.Net.ScopeWrapper(Backup, Compare);
        }

    }
}
