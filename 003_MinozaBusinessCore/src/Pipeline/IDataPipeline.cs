/*
 * Contract for a data pipeline that can be activated, deactivated, paused, restarted and cleared,
 * and that reports status, overflow, digital output, tracked context and clearing through events.
 * The pipeline creates its own writable configuration collection, which is handed back through
 * SetConfigurationCollection. Readers only see the read-only view.
 */
using System;
using System.Runtime.CompilerServices;
using BaseUtil.Net.Value;
using Minoza.DataComponent;
using Minoza.Model.Inspection;


namespace Minoza.BusinessCore.Pipeline
{
    public delegate void PipelineEventHandler(IDataPipeline dataPipeline);
    public delegate void TrackedContextEventHandler(uint trackedContextId);

    /// <summary>
    /// Backed by long, with Activated at underlying value 0.
    /// </summary>
    public enum PipelineStatus : long
    {
        Activated,
        Deactivated,
        Error
    }

    public interface IDataPipeline: IDisposable
    {
        event PipelineEventHandler StatusChanged;
        event DataOverflowEventHandler DataOverflowed;
        event DigitalOutputEventHandler DigitalOutputStateChanged;
        event TrackedContextEventHandler TrackedContextChanged;
        event EventHandler DataCleared;

        string LastError { get; }
        PipelineStatus Status { get; }

        IReadOnlyDataConfigurationCollection DataConfigurationCollection { get; }

        bool IsClearable { get; }
        bool IsStoppable { get; }
        /// <summary>
        /// Settable, unlike IsClearable and IsStoppable, which are only reported.
        /// </summary>
        bool IsPaused { get; set; }

        /// <summary>
        /// Takes the writable collection type that CreateDataConfigurationCollection returns.
        /// </summary>
        void SetConfigurationCollection(IDataConfigurationCollection dataConfigurationCollection);
        IDataConfigurationCollection CreateDataConfigurationCollection();
        void Activate();
        void Deactivate();
        /// <summary>
        /// Returns an IDisposable, so the stop and restart span the lifetime of that object. The
        /// caller-info attributes make C# supply the calling member name, source file path and line
        /// number when these arguments are omitted.
        /// </summary>
        IDisposable GetScopeStopStarter([CallerMemberName] string method = "", [CallerFilePath] string filePath = "",
            [CallerLineNumber] int lineNumber = 0);
        /// <summary>
        /// Uses the same IDisposable scope and caller-info mechanism as GetScopeStopStarter, but
        /// for pausing.
        /// </summary>
        IDisposable GetScopePauseUnpause([CallerMemberName] string method = "", [CallerFilePath] string filePath = "",
            [CallerLineNumber] int lineNumber = 0);
        IChoiceValue<RestartMode> RestartMode { get; }
        void Restart();
        void ClearData();
        bool GetSoftProcessConfigurationWasChanged();
        void SetRawCycleFile(IRawCycleFile rawCycleFile);
        void EnsureDataWillBeClearedWhenLoadingSetupFromAnalysisState();
    }
}
