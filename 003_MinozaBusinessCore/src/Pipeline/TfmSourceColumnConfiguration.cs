/*
 * Stores a TFM column index under a lock and raises SourceChanged only when a set changes the
 * value. The event fires inside the lock, so other threads reading ColumnIndex wait until the
 * handlers return.
 */
using System;

namespace Minoza.BusinessCore.Pipeline
{
    public class TfmSourceColumnConfiguration : ISourceColumnConfiguration
    {
        private readonly object _columnLock = new object();
        private ushort _columnIndex;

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
                    if (value != _columnIndex)
                    {
                        _columnIndex = value;
                        NotifyChanges();
                    }
                }
            }
        }

        public event EventHandler SourceChanged;

        private void NotifyChanges()
        {
            SourceChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
