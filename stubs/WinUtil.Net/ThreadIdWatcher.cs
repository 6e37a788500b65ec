// Stand-in for the maker's WinUtil.Net library (WinUtil.Net.Threading.ThreadIdWatcher): remembers
// the thread that created it and tells whether the calling thread is that one.
using System;
using System.Runtime.CompilerServices;
using System.Threading;
using BaseUtil.Net;

namespace WinUtil.Net.Threading
{
    public class ThreadIdWatcher
    {
        private readonly int _ownerThreadId;
        private readonly DebugInformation _debugInformation;

        public ThreadIdWatcher()
        {
            _ownerThreadId = Thread.CurrentThread.ManagedThreadId;
        }

        public ThreadIdWatcher(DebugInformation debugInformation) : this()
        {
            _debugInformation = debugInformation;
        }

        /// <summary>Receives a message when a call comes from another thread than the owner.</summary>
        public Action<string> LogHandler { get; set; }

        public bool IsOwnedByCurrentThread([CallerMemberName] string caller = null, [CallerFilePath] string path = null, [CallerLineNumber] int line = 0)
        {
            int currentThreadId = Thread.CurrentThread.ManagedThreadId;
            if (currentThreadId == _ownerThreadId)
            {
                return true;
            }

            LogHandler?.Invoke(string.Format("{0} called from thread {1}, owned by thread {2} ({3} {4}:{5})",
                _debugInformation?.FullName ?? caller, currentThreadId, _ownerThreadId, caller, path, line));
            return false;
        }
    }
}
