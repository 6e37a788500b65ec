/*
 * Groups backup-and-compare items in a list and passes each call on to them in list order, so one
 * Backup or Compare covers every child; GetScope pairs the two for scoped use.
 */
using System;
using System.Collections.Generic;

namespace BaseUtil.Net.Comparisons
{
    public class BackupAndCompareComposite : List<IBackupAndComparable>, IBackupAndComparable
    {
        #region IBackupAndComparable

        public void Backup()
        {
            foreach(var child in this)
            {
                child.Backup();
            }
        }

        public void Compare()
        {
            foreach (var child in this)
            {
                child.Compare();
            }
        }

        public IDisposable GetScope()
        {
            return new ScopeWrapper(this.Backup, this.Compare);
        }

        #endregion IBackupAndComparable
    }
}
