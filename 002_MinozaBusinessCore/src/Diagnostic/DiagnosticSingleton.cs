/*
 * Creates one Diagnostic object for the process and loads its settings once, on first access to
 * this class, from a .diag file in the running directory.
 */
using Minoza.DiagnosticFoundation;
using Minoza.Foundation;
using System.IO;
using System.Reflection;

namespace Minoza.BusinessCore.Diagnostic
{
    internal static class DiagnosticSingleton
    {
        public static Minoza.DiagnosticFoundation.Diagnostic Instance { get; }

        public static DiagnosticSettings DiagnosticSettings { get; }

        static DiagnosticSingleton()
        {
            Instance = new Minoza.DiagnosticFoundation.Diagnostic();
            var executingAssemblyName = Assembly.GetExecutingAssembly().GetName().Name;
            var runningDirectory = DirectoryHelper.GetRunningDirectory();
            // The settings file is named after this assembly and placed in the running directory,
            // for example Minoza.BusinessCore.diag.
            var diagnosticFileName = executingAssemblyName + ".diag";
            DiagnosticSettings = DiagnosticSettings.LoadOrDefault(Path.Combine(runningDirectory, diagnosticFileName));
        }

        /// <summary>
        /// Logs the message at information level through the shared Diagnostic's logger, with this
        /// method's name as the source argument.
        /// </summary>
        public static void HandlePropertyLogging(string message)
        {
            Instance.Logger.LogInformation(message, nameof(HandlePropertyLogging));
        }
    }
}
