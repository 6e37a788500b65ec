/*
 * Drives a business-level data pipeline through a state machine that activates and deactivates it,
 * and disposes the built IPipeline when its inputs change. Setting a configuration collection
 * validates it, moves the change subscription to the new collection, disposes the pipeline while
 * deactivated and restarts it while activated. Later collection changes trigger that restart;
 * group context-quantity changes dispose the pipeline. Clearing data needs the underlying pipeline
 * to be inactive, so work is wrapped in scopes that deactivate on creation and reactivate on
 * dispose. A clear also flags the next activation to clear the underlying pipeline. When
 * IsStoppable is false, activation, deactivation and scopes do nothing.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Threading;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Builder;
using Minoza.BusinessCore.Data;
using Minoza.BusinessCore.Data.Process;
using Minoza.BusinessCore.Diagnostic;
using Minoza.BusinessCore.Extensions;
using Minoza.BusinessCore.FiniteStateMachine.Pipeline;
using Minoza.BusinessCore.FullMatrixCapture.Tfm;
using Minoza.BusinessCore.Pipeline.Factory;
using Minoza.BusinessCore.Utils;
using Minoza.DataComponent;
using Minoza.DataLayerToolbox.Tools;
using Minoza.Diagnostics;
using Minoza.Diagnostics.Model;
using Minoza.Model.Data;
using Minoza.Model.Inspection;
using static Minoza.RAWCycleDataFile.RawCycleFile.X3FileDiskSpace;
using IActivatable = Minoza.BusinessCore.Utils.IActivatable;
using InspectionRestartMode = Minoza.Model.Inspection.RestartMode;

namespace Minoza.BusinessCore.Pipeline
{
    /// <summary>
    /// Implementation of <see cref="IInternalDataPipeline"/>
    /// </summary>
    /// <seealso cref="Minoza.BusinessCore.Pipeline.IInternalDataPipeline" />
    public class DataPipeline : IInternalDataPipeline, IDataPipeline, IDisposable, IInspectionCycleIdAccessor,
        ITrackingContextChangedEventRaiser, IPipelineController
    {
        /// <summary>
        /// Maximum time elapsed waiting for all GpuBuffers to be displayed when
        /// Basic data pipeline is deactivating
        /// </summary>
        private static readonly TimeSpan GpuBufferDisplayTimeout = TimeSpan.FromSeconds(15);

        /// <summary>
        /// Access lock for <see cref="_inspectionCycleId"/>
        /// </summary>
        private readonly object _inspectionCycleIdLock;

        /// <summary>
        /// State machine driving the pipeline status
        /// </summary>
        private readonly DataPipelineStateMachine _dataPipelineStateMachine;

        /// <summary>
        /// The selectable restart mode read by Restart; the builder's read-only lambda makes it
        /// read-only whenever _isRestartable is false.
        /// </summary>
        private readonly ChoiceValue<RestartMode> _restartModeChoice;

        /// <summary>
        /// Read and written only under _inspectionCycleIdLock, through InspectionCycleId.
        /// </summary>
        private ulong _inspectionCycleId;

        /// <summary>
        /// Set by InternalClearData and EnsureDataWillBeClearedWhenLoadingSetupFromAnalysisState.
        /// InternalActivate consumes it by passing a ClearData handler to the state machine, then
        /// resets it. While it is set and the pipeline is not stoppable, Activate throws.
        /// </summary>
        private bool _pipelineClearAwaited;

        /// <summary>
        /// When false, Restart throws and the restart mode choice reports itself read-only.
        /// </summary>
        private bool _isRestartable;

        /// <summary>
        /// When false, Activate and Deactivate return at once and every stop/start scope is the
        /// shared no-op.
        /// </summary>
        private bool _isStoppable;

        /// <summary>
        /// Latched on each activation. While flow switches exist it is ORed with the current flag,
        /// so once true it stays true. For example, WasChanged true on the first activation and
        /// false on the next still leaves true. If the switches are gone, it drops back to false.
        /// </summary>
        private bool _softProcessConfigurationWasChanged;

        /// <summary>
        /// A delegate rather than an allocator, so the current allocator is fetched on each check;
        /// AllGpuBufferAreDisplayed treats a null result as nothing left to display.
        /// </summary>
        private readonly Func<IGpuBufferAllocator> _getAllocator;
        /// <summary>
        /// May be null, as the testing proxy passes null; the event accessors below then drop
        /// subscriptions silently.
        /// </summary>
        private readonly IDataComponent _dataComponent;

        #region Properties

        /// <summary>
        /// Gets the data configuration collection.
        /// </summary>
        internal IDataConfigurationCollection DataConfigurationCollection { get; private set; }

        /// <summary>
        ///     Occurs when status changed.
        /// </summary>
        public event PipelineEventHandler StatusChanged;
        /// <summary>
        /// Occurs when [tracked context changed].
        /// </summary>
        public event TrackedContextEventHandler TrackedContextChanged;

        /// <summary>
        /// Occurs when data has been cleared.
        /// </summary>
        public event EventHandler DataCleared;

        /// <summary>
        /// Gets the status.
        /// </summary>
        /// <value>
        /// The status.
        /// </value>
        public PipelineStatus Status
        {
            // Status is not stored here; it reflects whichever state the state machine is in now.
            get { return _dataPipelineStateMachine.CurrentStateEnum; }
        }

        /// <summary>
        /// Gets the last error.
        /// </summary>
        /// <value>
        /// The last error.
        /// </value>
        public string LastError { get; set; }

        /// <summary>
        /// Exposes the same collection through the read-only interface type.
        /// </summary>
        IReadOnlyDataConfigurationCollection IDataPipeline.DataConfigurationCollection
        {
            get { return DataConfigurationCollection; }
        }

        public IChoiceValue<RestartMode> RestartMode
        {
            get { return _restartModeChoice; }
        }

        /// <summary>
        ///     Gets or sets the inspection cycle identifier.
        /// </summary>
        /// <value>
        ///     The inspection cycle identifier.
        /// </value>
        public ulong InspectionCycleId
        {
            get
            {
                // The lock keeps the 64-bit value from being read half-written on platforms where
                // ulong access is not atomic.
                lock (_inspectionCycleIdLock)
                {
                    return _inspectionCycleId;
                }
            }
            set
            {
                lock (_inspectionCycleIdLock)
                {
                    _inspectionCycleId = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the pipeline obtained from pipeline factory
        /// </summary>
        /// <value>
        /// The pipeline.
        /// </value>
        internal IPipeline Pipeline { get; set; }

        /// <summary>
        /// Hands out the delegate itself so another pipeline, such as the testing proxy, can share
        /// the same allocator source.
        /// </summary>
        internal Func<IGpuBufferAllocator> GetGpuBufferAllocator()
        {
            return _getAllocator;
        }

        IDataComponent IInternalDataPipeline.DataComponent
        {
            get { return _dataComponent; }
        }

        /// <summary>
        /// Occurs when DataComponent source raised <see><cref>Minoza.DataComponent.IPipeline.DataOverflowed</cref></see>
        /// </summary>
        public event DataOverflowEventHandler DataOverflowed
        {
            // Handlers go straight onto the data component's event, so removing must be done
            // through this same event to detach them.
            add
            {
                if (_dataComponent != null) _dataComponent.DataOverflowed += value;
            }
            remove
            {
                if (_dataComponent != null) _dataComponent.DataOverflowed -= value;
            }
        }

        /// <summary>
        /// Occurs when DataComponent source raised <see><cref>Minoza.DataComponent.IPipeline.DigitalOutputStateChanged</cref></see>
        /// </summary>
        public event DigitalOutputEventHandler DigitalOutputStateChanged
        {
            add
            {
                if (_dataComponent != null) _dataComponent.DigitalOutputStateChanged += value;
            }
            remove
            {
                if (_dataComponent != null) _dataComponent.DigitalOutputStateChanged -= value;
            }
        }

        /// <summary>
        /// Gets the stop start scope factory.
        /// </summary>
        public IDataPipelineScopeFactory StopStartScopeFactory { get; private set; }

        #endregion

        #region Internal Properties

        /// <summary>
        /// Gets the outputs.
        /// </summary>
        internal IList<IWritableDataDestination> Outputs { get; private set; }

        /// <summary>
        /// Gets the pipeline factory.
        /// </summary>
        /// <value>
        /// The pipeline factory.
        /// </value>
        internal virtual IPipelineAbstractFactory PipelineFactory { get; set; }

        /// <summary>
        /// Gets or sets the data clearable.
        /// </summary>
        /// <value>
        /// The data clearable.
        /// </value>
        public IDataClearable DataClearable { get; set; }

        /// <summary>
        /// Cleared by Restart in All and Encoder modes; may stay null, in which case that step is
        /// skipped.
        /// </summary>
        internal IDataClearable EncoderClearable { get; set; }

        /// <summary>
        /// Gets or sets the data publisher.
        /// </summary>
        /// <value>
        /// The data publisher.
        /// </value>
        public IDataPublisher DataPublisher { get; set; }

        /// <summary>
        /// Starts as a NullActivatable, so readers need no null check until a real activatable is
        /// assigned.
        /// </summary>
        public IActivatable BufferBranchActivatable { get; set; }

        public IActivatable CycleBranchActivatable { get; set; }

        public PipelineFlowSwitches PipelineFlowSwitches { get; set; }

        public GroupOffsetProvider GroupOffsetProvider { get; set; }

        public IRawCycleFileDataSource PipelineDataSource { get; set; }
        #endregion

        #region Public API

        /// <summary>
        /// Gets or sets if the pipeline can be stopped an started
        /// </summary>
        public bool IsStoppable
        {
            get
            {
                return _isStoppable;
            }
            set
            {
                // Assigning the current value is a no-op, so the deactivated check below only
                // applies to a real change.
                if (_isStoppable == value)
                    return;

                // Only the Deactivated state is refused; turning stoppability off while activated
                // is allowed, and the pipeline then stays running.
                if (value == false && (Status == PipelineStatus.Deactivated))
                    throw new InvalidOperationException(
                        "Setting pipeline as not stoppable while it is stopped means you will no longer be able to start it again.");
                _isStoppable = value;
            }
        }

        internal bool IsRestartable
        {
            get 
            {
                return _isRestartable;
            }
            set
            {
                if (_isRestartable == value)
                    return;
                _isRestartable = value;
                // The read-only lambda of the choice reads _isRestartable, so listeners must be
                // told when it changes.
                _restartModeChoice.NotifyReadOnlyPropertyChanged();
            }
        }

        public bool IsPaused { get; set; }

        /// <summary>
        /// Checked by ClearData (which logs and returns), InternalClearData (which throws) and
        /// scope creation with clear-on-restart (which returns a no-op).
        /// </summary>
        public bool IsClearable { get; internal set; }

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="DataPipeline"/> class.
        /// </summary>
        public DataPipeline(Func<IGpuBufferAllocator> getAllocator, IDataComponent dataComponent, IHardDiskSpaceReporter hddSpaceReporter = null)
        {
            _isStoppable = true;
            _isRestartable = true;
            IsClearable = true;
            _softProcessConfigurationWasChanged = false;
            _getAllocator = getAllocator;
            _dataComponent = dataComponent;

            // The timed variant is used only when statistics are enabled; both receive this
            // pipeline and the optional disk space reporter.
            _dataPipelineStateMachine = Statistics.IsEnabled
                ? new TimedDataPipelineStateMachine(this, hddSpaceReporter)
                : new DataPipelineStateMachine(this, hddSpaceReporter);

            // Re-raised through OnStatusChanged so outside subscribers attach to this class, not
            // to the state machine.
            _dataPipelineStateMachine.StatusChanged += OnStatusChanged;
            _inspectionCycleIdLock = new object();
            StopStartScopeFactory = new DefaultStopStartScopeFactory(this);
            Outputs = new List<IWritableDataDestination>();

            // Defaults to All; only these three modes can be selected.
            _restartModeChoice = new ChoiceValueBuilder<RestartMode>()
                .SetValue(InspectionRestartMode.All)
                .SetReadOnly(()=>!_isRestartable)
                .SetAvailableItemsLocal(new List<RestartMode>
                    {
                        InspectionRestartMode.All, 
                        InspectionRestartMode.Data,
                        InspectionRestartMode.Encoder
                    })
                .BuildResult("DataPipeline.RestartMode");

            // Null-object placeholders until real branch activatables are assigned.
            BufferBranchActivatable = new NullActivatable();
            CycleBranchActivatable = new NullActivatable();
        }

        #region IDataPipeline implementation

        /// <summary>
        /// Sets the configuration collection.
        /// </summary>
        /// <param name="dataConfigurationCollection">The data configuration collection.</param>
        public void SetConfigurationCollection(IDataConfigurationCollection dataConfigurationCollection)
        {
            // Validation runs first, so an invalid collection throws before the current one is
            // released.
            dataConfigurationCollection.ValidateIntegrity();
            // Detaches the change handler from the old collection so its later edits no longer
            // restart this pipeline.
            ReleaseDataConfigurationCollection();
            // While deactivated, disposes the built pipeline so the next activation does not keep
            // one made from the old configuration.
            DoCalibrationPatch();

            using (DiagnosticSingleton.Instance.Scope("The new layout frame is calling a data pipeline set configuration."))
            {
                DataConfigurationCollection = dataConfigurationCollection;
            }

            // Subscribed only after assignment, so any later edit to the new collection calls
            // InternalRestart.
            DataConfigurationCollection.CollectionChanged +=
                OnDataConfigurationCollectionChanged;

            // Has an effect only if the pipeline is activated: deactivate, dispose, then activate
            // again.
            InternalRestart();
        }

        /// <summary>
        /// Returns a new, unattached collection; it affects this pipeline only once passed to
        /// SetConfigurationCollection.
        /// </summary>
        public IDataConfigurationCollection CreateDataConfigurationCollection()
        {
            return new DataConfigurationCollection();
        }

        #endregion

        #region IPipelineController

        /// <summary>
        /// Activates this pipeline (IPipelineController implementation)
        /// </summary>
        public void Activate()
        {
            // When not stoppable, activation is silently skipped, unless a clear is pending; that
            // clear could then never run, so it throws instead.
            if (!_isStoppable)
            {
                if (_pipelineClearAwaited)
                {
                    throw new NotSupportedException("Pipeline should not be clearable");
                }
                return;
            }
            InternalActivate();
        }

        /// <summary>
        /// Deactivates this pipeline
        /// </summary>
        public void Deactivate()
        {
            if (!_isStoppable)
                return;

            // Deactivation happens first; the buffer wait below only checks that buffers handed
            // out earlier have been released.
            InternalDeactivate();

            // Waits until the allocator reports no used buffers or 15 seconds pass; on failure the
            // exception lists buffer owners and allocator counts.
            if (Util.WaitFor(AllGpuBufferAreDisplayed, GpuBufferDisplayTimeout) == false)
            {
                var gpuBufferAllocator = _getAllocator();
                throw new TimeoutException(
                    string.Format("Timeout waiting for GpuBuffer To Be Displayed for {0}. \n", GpuBufferDisplayTimeout)
                    + "Buffers used by " + string.Join(",", gpuBufferAllocator.CurrentBuffersOwners()) + ", "
                    + string.Format("MaxCount:{0}, AvailableCount:{1}",
                                    gpuBufferAllocator.MaxCount,
                                    gpuBufferAllocator.AvailableCount));
            }
        }

        /// <summary>
        /// Returns the shared no-op when not stoppable; otherwise the scope deactivates now and
        /// reactivates on dispose, with no clear and no disposal.
        /// </summary>
        public IDisposable GetScopeStopStarter([CallerMemberName] string method = "", [CallerFilePath] string filePath = "", [CallerLineNumber] int lineNumber = 0)
        {
            if (!_isStoppable)
            {
                return NullScoped.Default;
            }
            return new ScopedStopStart(this, false, false);
        }

        /// <summary>
        /// Builds the same kind of scope as GetScopeStopStarter.
        /// </summary>
        public IDisposable GetScopePauseUnpause([CallerMemberName] string method = "", [CallerFilePath] string filePath = "", [CallerLineNumber] int lineNumber = 0)
        {
            if (!_isStoppable)
            {
                return NullScoped.Default;
            }
            return new ScopedStopStart(this, false, false);
        }

        /// <summary>
        /// Restarts this pipeline's processing.
        /// </summary>
        public void Restart()
        {
            // Restart is refused outright when not restartable, unlike ClearData, which only logs.
            if (!_isRestartable)
            {
                throw new InvalidOperationException("Pipeline is currently not restarable.");
            }

            // The scope deactivates first because InternalClearData throws while the underlying
            // pipeline is activated; its dispose reactivates, and the clear flag set by
            // InternalClearData makes that activation clear the pipeline too.
            using (GetScopePauseUnpause())
            {
                // All and Data clear acquired data.
                if (_restartModeChoice.Value == InspectionRestartMode.All ||
                    _restartModeChoice.Value == InspectionRestartMode.Data)
                {
                    // Mode Data runs only this clear, Encoder runs only the encoder clear below,
                    // and All runs both.
                    InternalClearData();
                }
                // All and Encoder clear encoder data; each branch is tested separately.
                if (_restartModeChoice.Value == InspectionRestartMode.All ||
                    _restartModeChoice.Value == InspectionRestartMode.Encoder)
                {
                    EncoderClearable?.ClearData();
                }
            }
        }

        /// <summary>
        /// Clears the data.
        /// </summary>
        public void ClearData()
        {
            // Unlike InternalClearData, this entry point logs and returns instead of throwing when
            // clearing is disabled.
            if (!IsClearable)
            {
                LogFailedClearData();
                return;
            }

            // Clearing inside a stop/start scope keeps the underlying pipeline inactive, which
            // InternalClearData requires.
            using (GetScopeStopStarter())
            {
                InternalClearData();
            }
        }

        /// <summary>
        /// Returns false when there are no flow switches or no soft process configuration.
        /// Otherwise it returns the latched flag ORed with the current WasChanged.
        /// </summary>
        public bool GetSoftProcessConfigurationWasChanged()
        {
            if (PipelineFlowSwitches == null)
            {
                return false;
            }
            if (PipelineFlowSwitches.SoftProcessConfiguration == null)
            {
                return false;
            }
            var softProcessConfigurationChanged = PipelineFlowSwitches.SoftProcessConfiguration.WasChanged;
            return _softProcessConfigurationWasChanged || softProcessConfigurationChanged;
        }

        /// <summary>
        /// Silently ignored when no factory has been assigned yet.
        /// </summary>
        public void SetRawCycleFile(IRawCycleFile rawCycleFile)
        {
            if (PipelineFactory == null)
            {
                return;
            }
            PipelineFactory.RawCycleFile = rawCycleFile;
        }

        #endregion

        #region IDisposable implementation

        /// <summary>
        /// Deactivates only when fully activated, then disposes the built pipeline whatever the
        /// state.
        /// </summary>
        public void Dispose()
        {
            if (Status == PipelineStatus.Activated)
                InternalDeactivate();

            ResetPipe();
        }

        /// <summary>
        /// Forces a clear on the next activation and re-enables clearing, even if IsClearable had
        /// been turned off.
        /// </summary>
        public void EnsureDataWillBeClearedWhenLoadingSetupFromAnalysisState()
        {
            IsClearable = true;
            _pipelineClearAwaited = true;
        }

        #endregion

        /// <summary>
        /// Tracking changes are only reported while activated; in any other state they are dropped.
        /// </summary>
        public void RaiseTrackingContextChangedEvent(uint trackedContextId)
        {
            if (Status == (PipelineStatus.Activated))
                TrackedContextChanged?.Invoke(trackedContextId);
        }

        private static void LogFailedClearData()
        {
            // Includes the current stack trace so the log shows which caller tried to clear.
            DiagnosticSingleton.Instance.Logger.LogError("Attempted to clear data but failed. Stack : " +  Environment.StackTrace);
        }

        /// <summary>
        /// Explicit interface entry; passes the caller's name through so the diagnostic scope names
        /// the real requester.
        /// </summary>
        void IInternalDataPipeline.ResetPipe(string callerMemberName)
        {
            ResetPipe(callerMemberName);
        }

        /// <summary>
        /// Disposes the built pipeline only if it is IDisposable, but clears the Pipeline reference
        /// in every case.
        /// </summary>
        internal void ResetPipe([CallerMemberName] string callerMemberName = null)
        {
            using (DiagnosticSingleton.Instance.Scope(
                "Dispose data pipeline requested by " + callerMemberName))
            {
                (Pipeline as IDisposable)?.Dispose();
            }
            Pipeline = null;
        }

        internal void SubscribeToGroupChanges(PhasedArrayConventionalContextGroup group)
        {
            // Any change in the group's context count disposes the built pipeline; the handler
            // stays attached until ClearGroupChangesSubscription is called with the same group.
            group.ContextQuantityChanged += OnGroupParametersChanged;
        }

        internal void ClearGroupChangesSubscription(PhasedArrayConventionalContextGroup group)
        {
            group.ContextQuantityChanged -= OnGroupParametersChanged;
        }

        internal void SubscribeToTotalFocusingMethodContextGroupChanges(TotalFocusingMethodContextGroup group)
        {
            // Same rule as SubscribeToGroupChanges, for total focusing method groups.
            group.ContextQuantityChanged += OnGroupParametersChanged;
        }

        internal void ClearTotalFocusingMethodContextGroupChangesSubscription(TotalFocusingMethodContextGroup group)
        {
            group.ContextQuantityChanged -= OnGroupParametersChanged;
        }

        #region Private methods

        /// <summary>
        /// Latches the soft configuration flag before activation. A pending clear becomes a handler
        /// the state machine runs with the pipeline, and the flag is reset only after
        /// ActivateHandler returns.
        /// </summary>
        private void InternalActivate()
        {
            _softProcessConfigurationWasChanged = GetSoftProcessConfigurationWasChanged();
            if (_pipelineClearAwaited)
            {
                _dataPipelineStateMachine.ActivateHandler(pipeline => pipeline.ClearData());
            }
            else
            {
                _dataPipelineStateMachine.ActivateHandler(null);
            }
            _pipelineClearAwaited = false;
        }

        private bool AllGpuBufferAreDisplayed()
        {
            var allocator = _getAllocator();
            // A missing allocator counts as all buffers displayed, so deactivation does not wait
            // for one.
            return allocator == null || allocator.UsedCount == 0;
        }

        private void InternalDeactivate()
        {
            _dataPipelineStateMachine.DeactivateHandler();
        }

        private void DoCalibrationPatch()
        {
            // Only a fully deactivated pipeline is disposed here; an active one is handled by
            // InternalRestart instead.
            if (Status != PipelineStatus.Deactivated)
                return;
            ResetPipe();
        }

        private void InternalRestart()
        {
            // Uses the internal steps, so it runs even when IsStoppable is false; it does nothing
            // unless fully activated.
            if (Status != PipelineStatus.Activated)
                return;
            InternalDeactivate();
            // Disposal sits between deactivate and activate, so the activation starts without the
            // old built pipeline.
            ResetPipe();
            InternalActivate();
        }

        /// <summary>
        /// Disposes the built pipeline but does not restart it.
        /// </summary>
        private void OnGroupParametersChanged(object sender, EventArgs e)
        {
            ResetPipe();
        }

        private void OnStatusChanged(IDataPipeline dataPipeline)
        {
            StatusChanged?.Invoke(dataPipeline);
        }

        private void ReleaseDataConfigurationCollection()
        {
            // Nothing to release on the first call.
            if (DataConfigurationCollection == null)
                return;

            DataConfigurationCollection.CollectionChanged -=
                OnDataConfigurationCollectionChanged;
            DataConfigurationCollection = null;
        }

        private void OnDataConfigurationCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Any add, remove or replace in the collection restarts an activated pipeline.
            InternalRestart();
        }

        private void InternalClearData()
        {
            if (!IsClearable)
            {
                throw new InvalidOperationException("Pipeline is currently not clearable");
            }
            // The check uses the underlying pipeline's own activation state, not Status. A null
            // pipeline, or one that is not a data component activatable, passes the check.
            var pipelineActivationIsSettable = Pipeline as Minoza.DataComponent.IActivatable;
            if (pipelineActivationIsSettable?.IsActivated == true)
            {
                throw new InvalidOperationException("Clear data can only be done while pipeline is paused");
            }

            using (DiagnosticSingleton.Instance.Scope(
                "Business DataPipeline call clear on business pipeline."))
            {
                // Sets the flag before clearing so the next activation also clears the underlying
                // pipeline.
                _pipelineClearAwaited = true;
                DataClearable?.ClearData();
                DataCleared?.Invoke(this, EventArgs.Empty);
            }
        }

        #endregion

        /// <summary>
        /// Uses to " must be restored at the end of using block" patterns...
        /// </summary>
        private class ScopedStopStart : IDisposable
        {
            /// <summary>
            /// When true, creating the scope also clears data after deactivating.
            /// </summary>
            private readonly bool _clearDataOnRestart;
            /// <summary>
            /// When true, creating the scope also disposes the built pipeline.
            /// </summary>
            private readonly bool _disposePipeline;
            /// <summary>
            /// Holds the pipeline to reactivate on dispose; null when nothing was activated by this
            /// scope.
            /// </summary>
            private DataPipeline _pipeline;

            public ScopedStopStart(DataPipeline pipeline, bool clearDataOnRestart, bool disposePipeline)
            {
                _pipeline = pipeline;
                _clearDataOnRestart = clearDataOnRestart;
                _disposePipeline = disposePipeline;
                // If Pipeline is not stopped, it means that the current state is incoherent because
                // a configuration update request has been made and thus the ongoing operation (that lead to its creation)
                // is invalid.
                // A ScopedStopStart must be created again with new configuration from business layer.
                StopIfNeeded();
            }

            public void Dispose()
            {
                RestartIfNeeded();
            }

            private void StopIfNeeded()
            {
                // A local reference is kept so clearing and disposal still run after _pipeline is
                // nulled for a pipeline that was not activated.
                var abstractPipeline = _pipeline;
                // Only a pipeline this scope deactivated will be reactivated; in any other state
                // _pipeline is nulled so Dispose leaves it alone.
                if (_pipeline.Status == PipelineStatus.Activated)
                {
                    _pipeline.Deactivate();
                }
                else
                {
                    _pipeline = null;
                }
                if (_clearDataOnRestart)
                {
                    // Runs after deactivation, as InternalClearData throws while the underlying
                    // pipeline is active.
                    abstractPipeline?.InternalClearData();
                }
                if (_disposePipeline)
                {
                    abstractPipeline?.ResetPipe();
                }
            }

            private void RestartIfNeeded()
            {
                if (_pipeline == null)
                {
                    return;
                }

                // Nulling after activation makes a second Dispose a no-op.
                _pipeline?.Activate();
                _pipeline = null;
            }
        }

        private class NullScoped : IDisposable
        {
            public void Dispose()
            {
            }

            /// <summary>
            /// One stateless instance is shared by every no-op scope.
            /// </summary>
            public static readonly NullScoped Default = new NullScoped();
        }

        /// <summary>
        /// Backs StopStartScopeFactory and decides per call between a real ScopedStopStart and the
        /// no-op scope.
        /// </summary>
        private class DefaultStopStartScopeFactory : IDataPipelineScopeFactory
        {
            private readonly DataPipeline _pipeline;

            public DefaultStopStartScopeFactory(DataPipeline pipeline)
            {
                _pipeline = pipeline;
            }

            public bool IsClearable => _pipeline.IsClearable;

            public bool IsStoppable => _pipeline.IsStoppable;

            /// <summary>
            /// The returned action opens a scope, runs the command and closes the scope before any
            /// error propagates. That way the pipeline is reactivated even when the command throws.
            /// </summary>
            public Action<T> CreateScopeGenerator<T>(
                Action<T> command,
                bool doNothingInAnalysis,
                string method,
                string filePath,
                int lineNumber)
            {
                return param =>
                {
                    IDisposable disposable = null;
                    ExceptionDispatchInfo capturedException = null;
                    try
                    {
                        // Created inside the try so an exception from scope creation is also
                        // logged and rethrown; disposable is then null and nothing is disposed.
                        disposable = CreateScope(false, false, doNothingInAnalysis);
                        command?.Invoke(param);
                    }
                    catch (Exception ex)
                    {
                        DiagnosticsLibrary.SendMessage(LevelEnum.Error, ex.Message, "");
                        DiagnosticsLibrary.SendMessage(LevelEnum.Error, ex.StackTrace, "");
                        // We rethrow nicely to keep the stack trace.
                        capturedException = ExceptionDispatchInfo.Capture(ex);
                    }
                    finally
                    {
                        // Dispose runs before the rethrow, so reactivation happens first.
                        disposable?.Dispose();
                        capturedException?.Throw();
                    }
                };
            }

            /// <summary>
            /// The caller information is not used; analysis mode never suppresses these scopes.
            /// </summary>
            public IDisposable GetScopeFromAccessor(bool clearOnRestart, bool disposePipeline, string method, string filePath,
                int lineNumber)
            {
                return CreateScope(clearOnRestart, disposePipeline, false);
            }

            private bool IsInAnalysis()
            {
                // Analysis mode is taken to be any state where flow switches are set.
                return _pipeline.PipelineFlowSwitches != null;
            }

            /// <summary>
            /// Checks run in order. A clear request on an unclearable pipeline returns the no-op.
            /// Analysis with doNothingInAnalysis returns the no-op. An unstoppable pipeline throws
            /// if disposal was asked, else returns the no-op. Only then is a real scope built. For
            /// example, clearOnRestart true with IsClearable false gives the no-op even when
            /// disposal was requested.
            /// </summary>
            private IDisposable CreateScope(bool clearOnRestart, bool disposePipeline, bool doNothingInAnalysis)
            {
                if (clearOnRestart && !_pipeline.IsClearable)
                {
                    return NullScoped.Default;
                }
                if (IsInAnalysis() && doNothingInAnalysis)
                {
                    return NullScoped.Default;
                }
                if (_pipeline.IsStoppable == false)
                {
                    if (disposePipeline)
                    {
                        throw new InvalidOperationException("Cannot dispose source pipeline in current state.");
                    }
                    return NullScoped.Default;
                }

                return new ScopedStopStart(_pipeline, clearOnRestart, disposePipeline);
            }
        }
    }
}
