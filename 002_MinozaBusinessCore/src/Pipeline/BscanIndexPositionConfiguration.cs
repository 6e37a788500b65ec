/*
 * Holds the index position at which a B-scan is taken and raises SourceChanged when it changes. It
 * works like BScanSourceContextConfiguration, with a lock around a long position.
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
                    // An unchanged value raises nothing; the event runs on the setter's thread
                    // while the lock is held.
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
