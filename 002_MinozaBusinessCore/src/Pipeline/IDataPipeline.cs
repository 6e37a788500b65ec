/*
 * Defines the public data pipeline contract and its supporting types: activation state through
 * Status and StatusChanged, pausing, restarting, clearing, replacing the configuration collection,
 * and events for overflow, digital outputs, tracked context changes and clears. The two scope
 * methods return an IDisposable, so a stop-start or pause-unpause can be wrapped in a using block.
 */
namespace Minoza.BusinessCore.Pipeline
{
    using BaseUtil.Net.Value;
    using Minoza.DataComponent;
    using Minoza.Model.Inspection;
    using System;
    using System.Runtime.CompilerServices;

    public interface IDataPipeline : IDisposable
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

        bool IsPaused { get; set; }

        void SetConfigurationCollection(IDataConfigurationCollection dataConfigurationCollection);
        IDataConfigurationCollection CreateDataConfigurationCollection();

        void Activate();

        void Deactivate();

        /// <summary>
        /// At each call the defaults are replaced by the caller's member name, file path and line
        /// number through the caller-information attributes, so callers normally pass nothing here.
        /// </summary>
        IDisposable GetScopeStopStarter([CallerMemberName] string method = "", [CallerFilePath] string filePath = "", [CallerLineNumber] int lineNumber = 0);

        IDisposable GetScopePauseUnpause([CallerMemberName] string method = "", [CallerFilePath] string filePath = "",[CallerLineNumber] int lineNumber = 0);

        IChoiceValue<RestartMode> RestartMode { get; }

        void Restart();

        void ClearData();

        bool GetSoftProcessConfigurationWasChanged();

        void SetRawCycleFile(IRawCycleFile rawCycleFile);

        void EnsureDataWillBeClearedWhenLoadingSetupFromAnalysisState();
    }

    /// <summary>
    /// Backed by long, with implicit values Activated 0, Deactivated 1 and Error 2.
    /// </summary>
    public enum PipelineStatus : long
    {
        Activated,
        Deactivated,
        Error
    }

    public delegate void ScanIndexZoneChangedHandler(ScanIndexZoneParameters cScanZonePositions);

    public delegate void Overflow2EventHandler(OverflowProvenance overflowProvenance, string source);

    public enum OverflowProvenance
    {
        DataSource,
        DataDestination,
        ProcessingChain
    }

    public delegate void PipelineEventHandler(IDataPipeline dataPipeline);

    public delegate void TrackedContextEventHandler(uint trackedContextId);
}
