/*
 * Wraps a ThreadIdWatcher built from a unique id and the constructing member's name, and turns a
 * failed ownership check into an InvalidOperationException. The caller's member, file and line are
 * filled in by the compiler and passed to the watcher. Watcher messages are logged as errors
 * through the diagnostic logger under the name .ctor.
 */
using BaseUtil.Net;
using Minoza.BusinessCore.Diagnostic;
using System.Runtime.CompilerServices;
using WinUtil.Net.Threading;

namespace Minoza.BusinessCore.Utils
{
    internal class OwningThreadValidator
    {
        private readonly ThreadIdWatcher _threadIdWatch;

        public OwningThreadValidator(int uniqueId, [CallerMemberName] string callerName = null)
        {
            var debugInformation =
                new DebugInformation(uniqueId, callerName);

            _threadIdWatch = new ThreadIdWatcher(debugInformation)
            {
                LogHandler = (message) => DiagnosticSingleton.Instance.Logger.LogError(message,
                                                                                       ".ctor")
            };
        }

        public void EnsureCallingThreadIsOwningThread(
            [CallerMemberName] string member = null, [CallerFilePath] string path = null,
            [CallerLineNumber] int line = 0
            )
        {
            if (!_threadIdWatch.IsOwnedByCurrentThread(member, path, line))
            {
                throw new System.InvalidOperationException(
                                "Not thread safe object called by an unexpected thread.");
            }
        }
    }
}
