/*
 * Shared error reporting for file access. Each Log method writes the exception message and stack
 * trace to the diagnostic log and to Trace. Only a save failure also raises FileErrorEvent with
 * FileErrorType.SaveError, so subscribers learn of save errors but not of export or stream errors.
 */
using Minoza.FileAccess.Diagnostic;
using Minoza.Model.File;
using System;
using System.Diagnostics;

namespace Minoza.FileAccess
{
    /// <summary>
    /// Class that regroups all common methods for FileAccess
    /// </summary>
    internal static class FileAccessHelper
    {
        /// <summary>
        /// A static event, so a handler stays subscribed for the life of the process unless it is
        /// removed. Invoking with no subscribers does nothing because of the null-conditional call.
        /// </summary>
        internal static event FileErrorHandler FileErrorEvent;

        public static void InvokeDebugNotification(string message)
        {
            Trace.WriteLine(message);
        }

        public static void InvokeFileError(FileErrorType fileError, string fileName = null, Exception e = null)
        {
            FileErrorEvent?.Invoke(fileError, fileName, e);
        }

        /// <summary>
        /// e must be non-null, since its Message and StackTrace are read. The null file name passed
        /// on means subscribers get no path for save errors.
        /// </summary>
        internal static void LogSaveDataErrorAndNotifyClient(Exception e)
        {
            string message = "Save data file failed. The save file execution encounter an error, the data file may be corrupted. Try to save again. " +
                                 "The error is : " + e.Message + ". The stack trace is: " + e.StackTrace;
            DiagnosticSingleton.LogError(message, e);

            InvokeDebugNotification(message);
            InvokeFileError(FileErrorType.SaveError, null, e);
        }

        /// <summary>
        /// Logs and traces only; no FileErrorEvent is raised.
        /// </summary>
        internal static void LogExportCScanDataErrorAndNotifyClient(Exception e)
        {
            string message = "Export C-scan data failed. " +
                                 "An error occurred while trying to export C-scan data. " +
                                 "The error is : " + e.Message + ". The stack trace is: " + e.StackTrace + ".";
            DiagnosticSingleton.LogError(message, e);

            InvokeDebugNotification(message);
        }

        internal static void LogExportBScanDataErrorAndNotifyClient(Exception e)
        {
            string message = "Export B-scan data failed. " +
                                 "An error occurred while trying to export B-scan data. " +
                                 "The error is : " + e.Message + ". The stack trace is: " + e.StackTrace + ".";

            DiagnosticSingleton.LogError(message, e);

            InvokeDebugNotification(message);
        }

        /// <summary>
        /// Logs and traces only, like the export helpers. Requires a non-null exception.
        /// </summary>
        internal static void LogCreateNewStreamErrorAndNotifyClient(Exception e)
        {
            string message = "Open new stream if needed failed. " +
                                 "An error occurred while trying to open a new stream during a state transition. " +
                                 "The error is : " + e.Message + ". The stack trace is: " + e.StackTrace + ".";

            DiagnosticSingleton.LogError(message, e);

            InvokeDebugNotification(message);
        }
    }
}
