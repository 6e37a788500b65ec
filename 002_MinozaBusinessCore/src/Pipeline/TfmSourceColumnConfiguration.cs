/*
 * Holds a column index behind a lock and raises SourceChanged only when the index is set to a
 * different value.
 */
using System;

namespace Minoza.BusinessCore.Pipeline
{
    public class TfmSourceColumnConfiguration : ISourceColumnConfiguration
    {
        private readonly object _columnLock = new object();
        private ushort _columnIndex;

        public event EventHandler SourceChanged;

        public ushort ColumnIndex
        {
            get
            {
                lock (_columnLock)
                {
                    return _columnIndex;
                }
            }
            set
            {
                lock (_columnLock)
                {
                    if (value == _columnIndex)
                    {
                        return;
                    }

                    _columnIndex = value;
                    // Raised while the lock is held, so handlers run on the setting thread before
                    // any other thread can read or write the index.
                    NotifyChanges();
                }
            }
        }

        private void NotifyChanges()
        {
            SourceChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
