/*
 * Keeps a B-scan index position behind a lock and raises SourceChanged from inside that lock, but
 * only when a set changes the stored value.
 */
using System;

namespace Minoza.BusinessCore.Pipeline
{
    public class BscanIndexPositionConfiguration
    {
        private readonly object _lock = new object();
        private long _indexPosition;

        public event EventHandler SourceChanged;

        public long IndexPosition
        {
            get
            {
                lock (_lock)
                {
                    return _indexPosition;
                }
            }

            set
            {
                lock (_lock)
                {
                    // Equal values are dropped, so repeated writes of the same position cause no
                    // event.
                    if (value != _indexPosition)
                    {
                        _indexPosition = value;
                        NotifyChanges();
                    }
                }
            }
        }

        private void NotifyChanges()
        {
            SourceChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
