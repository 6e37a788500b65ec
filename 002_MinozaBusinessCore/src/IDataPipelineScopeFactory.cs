using System;
using System.Runtime.CompilerServices;

namespace Minoza.BusinessCore
{
    /// <summary>
    /// Responsible of triggering block of code depending of the state of the data pipeline (acquiring, playing back)
    /// while waiting for the suspended state. All in respect with ordering.
    /// Include code that may accelerate or slow down the UI. By example, clearing data and performing computations.
    /// </summary>
    public interface IDataPipelineScopeFactory
    {
        /// <summary>
        /// Indicates if the <see cref="Pipeline.IDataPipeline"/> is clearable.
        /// </summary>
        bool IsClearable { get; }

        /// <summary>
        /// Indicates if the <see cref="Pipeline.IDataPipeline"/> is stoppable.
        /// </summary>
        bool IsStoppable { get; }

        /// <summary>
        /// Creates the scope generator that will manage the threading, ordering, thrown exceptions, returned values and timing.
        /// </summary>
        /// <typeparam name="T">Type of the command.</typeparam>
        /// <param name="command">The command being submitted in the scope.</param>
        /// <param name="doNothingInAnalysis"> A flag indicating if the job will do nothing regarding analysis since tasks that do nothing regarding the analysis should not change the state of the analysis.
        /// As a result, performing the job will potentially produce a deadlock, as it should not be submitted to the data pipeline.</param>
        /// <param name="method">Name of the method (Leave empty for the caller to set the value, used for diagnostics).</param>
        /// <param name="filePath">File path of the source file that contains the caller (Leave empty for the caller to set the value, used for diagnostics).</param>
        /// <param name="lineNumber">Line number in the source file at which the method is called (Leave empty for the caller to set the value, used for diagnostics).</param>
        Action<T> CreateScopeGenerator<T>(Action<T> command, bool doNothingInAnalysis, [CallerMemberName] string method = "",
            [CallerFilePath] string filePath = "", [CallerLineNumber] int lineNumber = 0);

        /// <summary>
        /// Get a disposable scope
        /// </summary>
        /// <param name="clearOnRestart">Clear the analysis and all UI related components upon leaving the scope.</param>
        /// <param name="disposePipeline">Destroy the analysis upon leaving the scope.</param>
        /// <param name="method">Name of the method (Leave empty for the caller to set the value, used for diagnostics).</param>
        /// <param name="filePath">File path of the source file that contains the caller (Leave empty for the caller to set the value, used for diagnostics).</param>
        /// <param name="lineNumber">Line number in the source file at which the method is called (Leave empty for the caller to set the value, used for diagnostics).</param>
        IDisposable GetScopeFromAccessor(bool clearOnRestart = false, bool disposePipeline = false,
            [CallerMemberName] string method = "", [CallerFilePath] string filePath = "", [CallerLineNumber] int lineNumber = 0);
    }
}
