using System;
using System.Runtime.CompilerServices;

namespace Minoza.DiagnosticFoundation
{
    /// <summary>
    /// Log sink of a Diagnostic. Each line names the member that wrote it.
    /// </summary>
    public interface ILogger
    {
        bool IsEnabled { get; }
        bool IsInformationEnabled { get; }

        void LogInformation(string message, [CallerMemberName] string callerMemberName = null);
        void LogWarning(string message, [CallerMemberName] string callerMemberName = null);
        void LogError(string message, [CallerMemberName] string callerMemberName = null);
        void LogError(string message, Exception exception, [CallerMemberName] string callerMemberName = null);
    }
}
