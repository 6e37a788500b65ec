/*
 * Holds the context id a B-scan reads from and raises SourceChanged when it changes. A lock guards
 * the id, so a reader and a writer on different threads each see a whole value.
 */
using System;

namespace Minoza.BusinessCore.Pipeline
{
    public class BScanSourceContextConfiguration : ISourceContextConfiguration
    {
        private readonly object _contextLock = new object();
        private ushort _contextId;

        public event EventHandler SourceChanged;

        public ushort ContextId
        {
            get
            {
                lock (_contextLock)
                {
                    return _contextId;
                }
            }
            set
            {
                lock (_contextLock)
                {
                    // An equal value raises nothing; handlers run on the setter's thread while the
                    // lock is still held.
                    if (value != _contextId)
                    {
                        _contextId = value;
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
