/*
 * Routes diagnostic output through one process-wide Diagnostic instance created in the static
 * constructor. Error messages always go to Trace, and also go to the instance's logger when one is
 * set, while Scope forwards to the instance's own scope.
 */
using Minoza.DiagnosticFoundation;
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace Minoza.FileAccess.Diagnostic
{
    public static class DiagnosticSingleton
    {
        #region Properties

        /// <summary>
        /// Keeps the Diagnostic API instance
        /// </summary>
        public static Minoza.DiagnosticFoundation.Diagnostic Instance { get; }

        #endregion

        #region Constructors

        /// <summary>
        /// Called only once to initialize properties
        /// </summary>
        static DiagnosticSingleton()
        {
            Instance = new Minoza.DiagnosticFoundation.Diagnostic();
        }

        #endregion

        public static void LogError(string message)
        {
            Trace.WriteLine(message);
            Instance.Logger?.LogError(message, "LogError");
        }

        /// <summary>
        /// Folds the exception's message and stack trace into one text before logging it; e must
        /// not be null, since its members are read directly.
        /// </summary>
        public static void LogError(string message, Exception e)
        {
            LogError(message + ".\n Error is " + e.Message + ".\nStackTrace is " + e.StackTrace + ".");
        }
        
        public static IDisposable Scope(string additionalDetails = null, [CallerMemberName]string callerMemberName = null)
        {
             return Instance.Scope(additionalDetails, callerMemberName);
        }
    }
}
