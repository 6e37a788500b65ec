// Stand-in for the maker's diagnostics library (Minoza.Diagnostics): messages go to the trace
// listeners of the process instead of the diagnostics service.
using System.Diagnostics;

namespace Minoza.Diagnostics
{
    public static class DiagnosticsLibrary
    {
        public static void SendMessage(Model.LevelEnum level, string message, string threadName = "")
        {
            Trace.WriteLine(string.IsNullOrEmpty(threadName) ? $"[{level}] {message}" : $"[{level}] [{threadName}] {message}");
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
