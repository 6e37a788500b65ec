// Stand-in for the maker's foundation library (Minoza.Foundation.Threading): a callback run on the
// synchronization context of the thread that created it.
using System.Threading;

namespace Minoza.Foundation.Threading
{
    public class SynchronizationCallback
    {
        private readonly SendOrPostCallback _callback;
        private readonly SynchronizationContext _context;

        /// <summary>
        /// Keeps the synchronization context current at creation; without one, Invoke runs the
        /// callback on the calling thread.
        /// </summary>
        public SynchronizationCallback(SendOrPostCallback callback)
        {
            _callback = callback;
            _context = SynchronizationContext.Current;
        }

        /// <summary>
        /// Posts the callback to the kept context, without waiting for it.
        /// </summary>
        public void Invoke(object state)
        {
            if (_context == null)
                _callback(state);
            else
                _context.Post(_callback, state);
        }
    }
}
