// Stand-in for the maker's diagnostics library (Minoza.Diagnostics): messages go to the trace
// listeners of the process instead of the diagnostics service. A message left out is the calling
// member's name.
using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace Minoza.Diagnostics
{
    public static class DiagnosticsLibrary
    {
        public static void SendMessage(Model.LevelEnum level, [CallerMemberName] string message = "", string threadName = "",
            [CallerFilePath] string filePath = "", [CallerLineNumber] int lineNumber = 0)
        {
            Trace.WriteLine(string.IsNullOrEmpty(threadName) ? $"[{level}] {message}" : $"[{level}] [{threadName}] {message}");
        }

        /// <summary>
        /// An exception is reported as an error, with its message and stack trace.
        /// </summary>
        public static void SendMessage(System.Exception exception)
        {
            Trace.WriteLine($"[{Model.LevelEnum.Error}] {exception}");
        }
    }
}

namespace Minoza.Diagnostics.Model
{
    public enum LevelEnum
    {
        Info,
        Warning,
        Error,
        Debug,
        Critical
    }
}
