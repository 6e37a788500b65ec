// Stand-in for the maker's WinUtil.Net library (WinUtil.Net.Threading.ThreadIdWatcher): remembers
// the thread that created it and tells whether the calling thread is that one.
using System.Runtime.CompilerServices;
using System.Threading;

namespace WinUtil.Net.Threading
{
    public class ThreadIdWatcher
    {
        private readonly int _ownerThreadId;

        public ThreadIdWatcher()
        {
            _ownerThreadId = Thread.CurrentThread.ManagedThreadId;
        }

        public bool IsOwnedByCurrentThread([CallerMemberName] string caller = null)
        {
            return Thread.CurrentThread.ManagedThreadId == _ownerThreadId;
        }
    }
}
