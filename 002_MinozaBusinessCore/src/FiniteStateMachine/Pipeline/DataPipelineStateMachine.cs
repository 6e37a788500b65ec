/*
 * Moves a DataPipeline between the Deactivated, Activated and Error states, raising StatusChanged
 * on each assignment. Activation clears LastError, refreshes the factory with the data
 * configurations and sizes the raw cycle file. It then creates the pipeline on first use, runs the
 * optional callback, waits for Activate, and attaches an observer that feeds pipeline errors back
 * into ErrorHandler. Deactivation detaches that observer and stops a running pipeline. Any
 * exception in these steps goes to DoHandleError, which stops the pipeline, appends the exception
 * text to LastError and sets Error. The public handlers then ignore further calls.
 */
using System;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Runtime.ExceptionServices;
using Minoza.BusinessCore.FiniteStateMachine;
using Minoza.BusinessCore.Pipeline;
using PipelineStatus = Minoza.BusinessCore.Pipeline.PipelineStatus;
using PipelineEventHandler = Minoza.BusinessCore.Pipeline.PipelineEventHandler;
using Minoza.BusinessCore.Pipeline.Factory;
using Minoza.BusinessCore.Pipeline.Factory.MXU.Acquisition;
using Minoza.DataComponent;
using Minoza.Diagnostics;
using Minoza.Diagnostics.Model;
using Minoza.Model;
using Minoza.RAWCycleDataFile.RawCycleFile.NdeFile;
using static Minoza.RAWCycleDataFile.RawCycleFile.X3FileDiskSpace;

namespace Minoza.BusinessCore.FiniteStateMachine.Pipeline
{
    internal class DataPipelineStateMachine
    {
        /// <summary>
        /// The PipelineStatus is held as a long so that Interlocked can read and swap it. The
        /// public handlers check it before taking _lock, and the transitions themselves run inside
        /// the lock.
        /// </summary>
        private long _currentState;
        private PipelineErrorObserver _pipelineErrorObserver;
        /// <summary>
        /// Serializes DoActivate, DoDeactivate and DoHandleError, including calls that arrive
        /// through ErrorHandler from the pipeline error observer.
        /// </summary>
        private readonly object _lock;
        /// <summary>
        /// Upper bound for each pipeline Activate or Deactivate task. Exceeding it raises a
        /// TimeoutException whose message reports 120 s.
        /// </summary>
        private static readonly TimeSpan TIMEOUT = TimeSpan.FromMinutes(2);
        private readonly IHardDiskSpaceReporter _hardDiskSpaceReporter;

        public event PipelineEventHandler StatusChanged;
        public PipelineStatus CurrentStateEnum
        {
            get => (PipelineStatus)Interlocked.Read(ref _currentState);
            // Every assignment raises StatusChanged, even when the new value equals the old one.
            private set
            {
                Interlocked.Exchange(ref _currentState, (long)value);

                RaiseStatusChanged();
            }
        }

        public DataPipeline DataPipeline { get; }

        /// <summary>
        /// spaceReporter may be null and is only passed on to GroupsCycleSizeHelper. The initial
        /// state goes through the setter, but no handler can be attached yet, so that StatusChanged
        /// reaches no one.
        /// </summary>
        public DataPipelineStateMachine(DataPipeline dataPipeline, IHardDiskSpaceReporter spaceReporter = null)
        {
            _lock = new object();
            DataPipeline = dataPipeline;

            _hardDiskSpaceReporter = spaceReporter;
            // Initial state
            CurrentStateEnum = PipelineStatus.Deactivated;
        }

        /// <summary>
        /// actionBeforeActivate receives the pipeline after it exists but before its Activate task
        /// is started and awaited.
        /// </summary>
        public void ActivateHandler(Action<IPipeline> actionBeforeActivate = null)
        {
            DiagnosticsLibrary.SendMessage(LevelEnum.Info, "CurrentState.SetToActivated");

            // Once a pipeline has been Activated, activating it again should be a NOP.
            if (CurrentStateEnum == PipelineStatus.Activated) { return; }
            // Once a pipeline is in an Error state, calling activate again should be a NOP.
            if (CurrentStateEnum == PipelineStatus.Error) { return; }

            lock (_lock)
            {
                DoActivate(actionBeforeActivate);
            }
        }

        public void DeactivateHandler()
        {
            DiagnosticsLibrary.SendMessage(LevelEnum.Info, "CurrentState.SetToDeactivated");
            if (CurrentStateEnum == PipelineStatus.Deactivated) { return; }
            if (CurrentStateEnum == PipelineStatus.Error) { return; }

            lock (_lock)
            {
                DoDeactivate();
            }
        }

        public void ErrorHandler(Exception error)
        {
            // The error is logged before the state check, so errors that arrive after the pipeline
            // is already in Error still reach diagnostics.
            DiagnosticsLibrary.SendMessage(LevelEnum.Error, "CurrentState.SetToError");
            DiagnosticsLibrary.SendMessage(LevelEnum.Error, error.Message);
            DiagnosticsLibrary.SendMessage(LevelEnum.Error, error.StackTrace);

            // do not handle a new error if the pipeline is already in the Error state
            if (CurrentStateEnum == PipelineStatus.Error) { return; }

            lock (_lock)
            {
                DoHandleError(error);
            }
        }

        private void RaiseStatusChanged() => StatusChanged?.Invoke(DataPipeline);

        /// <summary>
        /// The steps run in this order: clear the last error, refresh the factory, create or reuse
        /// the pipeline and activate it, and only then attach the error observer. An exception at
        /// any step lands in DoHandleError, so the state becomes Error instead of Activated.
        /// </summary>
        private void DoActivate(Action<IPipeline> actionBeforeActivate)
        {
            try
            {
                Reset();

                InitializeFactory();

                StartDataComponentPipe(actionBeforeActivate);

                SubscribeEvents();

                CurrentStateEnum = PipelineStatus.Activated;
            }
            catch (Exception e)
            {
                DoHandleError(e);
            }
        }

        private void DoDeactivate()
        {
            try
            {
                UnsubscribeEvents();

                StopDataComponentPipe();

                // Deactivated is set only when both the unsubscribe and the stop succeed.
                CurrentStateEnum = PipelineStatus.Deactivated;
            }
            catch (Exception e)
            {
                DoHandleError(e);
            }
        }

        private void DoHandleError(Exception error)
        {
            try
            {
                // When the state is already Error, the try returns early, but the finally still
                // assigns Error and so raises StatusChanged again.
                if (CurrentStateEnum == PipelineStatus.Error)
                {
                    return;
                }

                DiagnosticsLibrary.SendMessage(LevelEnum.Error, error.Message);
                DiagnosticsLibrary.SendMessage(LevelEnum.Error, error.StackTrace);

                UnsubscribeEvents();

                StopDataComponentPipe();

                // LastError receives the triggering exception and then the pipeline's own
                // LastException, if it has one; both are appended to the existing text.
                AddDataPipelineErrorString(error, nameof(DoHandleError));
                AddDataPipelineErrorString(DataPipeline?.Pipeline?.LastException, nameof(DoHandleError));
            }
            catch (Exception accumulatedProblems)
            {
                // A failure during clean-up is logged and appended as well, and the finally still
                // sets Error, so the state ends as Error either way.
                DiagnosticsLibrary.SendMessage(LevelEnum.Error, accumulatedProblems.Message);
                DiagnosticsLibrary.SendMessage(LevelEnum.Error, accumulatedProblems.StackTrace);

                AddDataPipelineErrorString(accumulatedProblems, nameof(DoHandleError));
            }
            finally
            {
                CurrentStateEnum = PipelineStatus.Error;
            }
        }

        private void Reset()
        {
            // Reset the last error message.
            DataPipeline.LastError = string.Empty;
        }

        private void InitializeFactory()
        {
            var factory = DataPipeline.PipelineFactory;

            // A missing factory throws InvalidOperationException, which DoActivate turns into the
            // Error state.
            if (factory == null)
            {
                throw new InvalidOperationException("Pipeline factory is not initialized.");
            }

            factory.ExternalDataConfigurationCollection = DataPipeline.DataConfigurationCollection;
            factory.UpdateFactory();
        }

        private void StartDataComponentPipe(Action<IPipeline> actionBeforeActivate)
        {
            AdjustFileSizeIfNeeded();

            // A pipeline is built only on the first activation. Later activations reuse the same
            // instance and the helpers captured from the factory here. Outputs is cleared before
            // it is passed to Create.
            if (DataPipeline.Pipeline == null)
            {
                var factory = DataPipeline.PipelineFactory;

                var outputs = DataPipeline.Outputs;
                outputs.Clear();

                var pipeline = factory.Create(outputs);
                DataPipeline.Pipeline = pipeline;
                DataPipeline.DataClearable = factory.LastCreatedDataClearable;
                DataPipeline.DataPublisher = factory.LastCreatedDataPublisher;
                DataPipeline.BufferBranchActivatable = factory.LastCreatedBufferActivatable;
                DataPipeline.CycleBranchActivatable = factory.LastCreatedCycleActivatable;
                DataPipeline.PipelineFlowSwitches = factory.PipelineFlowSwitches;
                DataPipeline.GroupOffsetProvider = factory.GroupOffsetProvider;
                DataPipeline.PipelineDataSource = factory.PipelineDataSource;
            }

            actionBeforeActivate?.Invoke(DataPipeline.Pipeline);

            WaitForTask(DataPipeline.Pipeline.Activate(), nameof(StartDataComponentPipe));
        }

        /// <summary>
        /// Calculate the size of file according to the final size of data
        /// and the amount of free space available.
        /// </summary>
        protected virtual void AdjustFileSizeIfNeeded()
        {
            // don't adjust file size on OfflineMode
            if (DataPipeline.PipelineFactory.Mode == CreationMode.Analysis)
            {
                return;
            }

            // Only an AcquisitionPipelineFactory has the raw cycle file and data groups to size;
            // any other factory type is skipped.
            var acquisitionPipelineFactory = DataPipeline.PipelineFactory as AcquisitionPipelineFactory;
            if (acquisitionPipelineFactory == null) { return; }

            GroupsCycleSizeHelper sizeHelper =
                new GroupsCycleSizeHelper(acquisitionPipelineFactory.DataLayerGroups,
                    acquisitionPipelineFactory.DataFileArea, DataPipeline,
                    acquisitionPipelineFactory.RawCycleFile is NdeFile, _hardDiskSpaceReporter);

            // Check free space in hard disk, stop the pipeline if there is not enough space to adjust file size
            if (sizeHelper.ResizeFileOrShrinkPatchIfNeeded() == false)
            {
                // When resizing fails and a raw cycle file exists, the Critical disk status is
                // raised and the file is discarded and detached through SetRawCycleFile(null).
                // Activation then continues without an exception.
                if (acquisitionPipelineFactory.RawCycleFile != null)
                {
                    acquisitionPipelineFactory.DataFileArea.RaiseHardDiskSpaceStatusChanged(HardDiskSpaceStatus.Critical);
                    acquisitionPipelineFactory.RawCycleFile.DiscardAndClose();
                    DataPipeline.SetRawCycleFile(null);
                }
            }
        }

        private void StopDataComponentPipe()
        {
            var pipeline = DataPipeline.Pipeline;
            // Deactivate is awaited only for a running pipeline, so stopping an idle or
            // never-created pipeline does nothing.
            if (pipeline != null && pipeline.IsRunning())
            {
                WaitForTask(pipeline.Deactivate(), nameof(StopDataComponentPipe));
            }
        }

        private void SubscribeEvents()
        {
            // The observer is attached before LastException is checked. An exception the pipeline
            // has already recorded is rethrown with its original stack trace, which sends
            // DoActivate to its catch and the Error state.
            _pipelineErrorObserver = new PipelineErrorObserver(DataPipeline.Pipeline, ErrorHandler);
            AggregateException pipelineException = DataPipeline?.Pipeline?.LastException;
            if (pipelineException != null)
            {
                ExceptionDispatchInfo.Capture(pipelineException).Throw();
            }
        }

        private void UnsubscribeEvents()
        {
            // The null-conditional call lets DoHandleError and DoDeactivate run even when
            // activation failed before any observer existed.
            _pipelineErrorObserver?.Dispose();
            _pipelineErrorObserver = null;
        }

        private static void WaitForTask(Task task, string errorTitle)
        {
            // A null task is treated as already finished.
            if (task == null)
            {
                return;
            }
            try
            {
                // A faulted task makes Wait throw an AggregateException, which propagates to the
                // caller's catch and on to DoHandleError.
                if (!task.Wait(TIMEOUT))
                {
                    throw new TimeoutException(
                        $"Timeout waiting for PipelineComposite to {errorTitle} after {TIMEOUT.TotalSeconds} s.");
                }

                task.GetAwaiter().GetResult();
            }
            finally
            {
                // Disposing a task that has not completed throws, so after a timeout the
                // still-running task is left undisposed.
                if (task.IsCompleted)
                {
                    task.Dispose();
                }
            }
        }

        private void AddDataPipelineErrorString(Exception e, string errorTitle)
        {
            // Null is skipped, which covers a pipeline with no LastException. Each entry is
            // appended as "PipelineComposite DoHandleError error : ", a line break, and then the
            // exception's ToString().
            if (e == null) { return; }

            StringBuilder sb = new StringBuilder();
            sb.Append("PipelineComposite " + errorTitle + " error : ");
            sb.AppendLine();
            sb.Append(e);
            DataPipeline.LastError += sb.ToString();
        }
    }
}
