/*
 * Stores a context id under a lock and raises SourceChanged only when a set actually changes the
 * value.
 */
using System;

namespace Minoza.BusinessCore.Pipeline
{
    public class BScanSourceContextConfiguration : ISourceContextConfiguration
    {
        private readonly object _contextLock = new object();
        private ushort _contextId;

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
                    // Setting the same id again is ignored. The event is raised inside the lock,
                    // so handlers run before the setter releases it, and other threads reading
                    // ContextId wait until the handlers return.
                    if (value != _contextId)
                    {
                        _contextId = value;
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
