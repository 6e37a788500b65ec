/*
 * Presents one main acquisition pipeline and any number of sub-pipelines as a single IPipeline.
 * Sub-pipelines can be added only until the first Activate, Deactivate or Dispose, which freeze
 * the list. Activate starts the sub-pipelines in parallel and waits for each, then starts the main
 * one, then forwards their StatusChanged events. Deactivate runs in the reverse order and drops
 * those subscriptions. Status, ErrorCode, DataLostCount and LastException combine the main
 * pipeline's value with each child's. Failures in these steps are pushed onto a shared exception
 * stack rather than thrown, and the public methods report them as a faulted task or a rethrown
 * aggregate, while volatile flags reject calls that overlap a transition in progress.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Threading.Tasks;

using Minoza.DataComponent;

using Minoza.Diagnostics;
using Minoza.Diagnostics.Model;

using Minoza.BusinessCore.Pipeline.Factory;

namespace Minoza.BusinessCore.Pipeline
{
	//---------------------------------------------------------------------------
	internal sealed class PipelineComposite : IPipeline
	{
		#region Public Properties

		//---------------------------------------------------------------------------
		internal bool IsDisposed => _disposed;

		//---------------------------------------------------------------------------
		internal Minoza.BusinessCore.Pipeline.Factory.CreationMode Mode { get; }

		/// <remarks>
		/// Because we cannot deterministically known when a Pipeline MUST be destroyed,
		/// we have to manipulate resrouces like IntPtr in DataComponent during its lifetime,
		/// and destroy them when Dispose() is called.
		/// Dispose() can be called by the TestSession owner, or by the Pipeline destructor.
		/// Eventually, these resources have to be destroyed by MtPCL.dll.
		/// Because of splitting, MtPCL.dll cannot be in DataComponent, but has to be in Business.dll.
		/// We cannot also delete these resources in Pipeline manually, as Dispose() can be called many times
		/// by framework. It is not necessarely a bug in Pipeline but we can't ensure the user view returns a good Pipeline.
		/// So, a member : IDisposable AdditionalDisposableResources has been added to IPipeline,
		/// which can be set by the client.
		/// This member is to be destroyed by Dispose().
		/// </remarks>
		public IDisposable AdditionalDisposableResources { get; set; }

		//---------------------------------------------------------------------------
		/// <summary><para>Determines additional information for the next occurring exception for error tracing.</para>
		/// <para>e.g. Exact acquisition error code, serial read-/write error code</para></summary>
		/// <returns>Additional info</returns>
		public string AdditionalErrorDetails => LastException?.ToString() ?? string.Empty;

		//---------------------------------------------------------------------------
		/// <summary>Exceptions of all pipelines and of the composite itself, or null if there are none.</summary>
		public AggregateException LastException
		{
			// Throws once disposed. Otherwise it flattens the InnerExceptions of the main pipeline
			// and of each child into one AggregateException, then appends the composite's own
			// recorded exceptions.
			get
			{
				if (Volatile.Read(ref _disposed))
				{
					throw new ObjectDisposedException("PipelineComposite");
				}

				var exceptions = new List<Exception>();

				var exc = _acquisitionPipeline.LastException;

				if (exc != null)
				{
					exceptions.AddRange(exc.InnerExceptions);
				}

				foreach (var pipeline in _childPipelines)
				{
					exc = pipeline.LastException;

					if (exc != null)
					{
						exceptions.AddRange(exc.InnerExceptions);
					}
				}

				// ConcurrentStack enumerates newest first, so the composite's own exceptions come
				// after all pipeline exceptions, in reverse order of recording.
				exceptions.AddRange(_exceptions);

				// Returning null rather than an empty aggregate lets AdditionalErrorDetails fall
				// back to an empty string.
				return exceptions.Count == 0
						   ? null
						   : new AggregateException(exceptions);
			}
		}
		//---------------------------------------------------------------------------
		public string PipelineName => _acquisitionPipeline?.PipelineName;

		/// <summary>Total count of lost data of all pipelines</summary>
		public uint DataLostCount
		{
			get
			{
				if (Volatile.Read(ref _disposed))
				{
					throw new ObjectDisposedException("PipelineComposite");
				}

				uint datalostCount = _acquisitionPipeline.DataLostCount;

				foreach (var pipeline in _childPipelines)
				{
					datalostCount += pipeline.DataLostCount;
				}

				return datalostCount;
			}
		}

		//---------------------------------------------------------------------------
		/// <summary>Gets the error code of the pipeline.</summary>
		public PipelineErrorCode ErrorCode
		{
			get
			{
				if (Volatile.Read(ref _disposed))
				{
					throw new ObjectDisposedException("PipelineComposite");
				}

				// Folded left to right through MergeErrorCode, starting from the main pipeline's
				// code.
				var errorCode = _acquisitionPipeline.ErrorCode;

				foreach (var pipeline in _childPipelines)
				{
					errorCode = MergeErrorCode(errorCode, pipeline.ErrorCode);
				}

				return errorCode;
			}
		}

		//---------------------------------------------------------------------------
		/// <summary>Whether the main pipeline is activated.</summary>
		public bool IsActivated => _acquisitionPipeline?.IsActivated ?? false;

		//---------------------------------------------------------------------------
		/// <summary>Gets the merged status of all pipelines</summary>
		/// <exception cref="ObjectDisposedException">Pipeline Disposed</exception>
		public DataComponent.PipelineStatus Status
		{
			get
			{
				if (Volatile.Read(ref _disposed))
				{
					throw new ObjectDisposedException("PipelineComposite");
				}

				// Folded through MergeStatus: a single child in Error makes the whole composite
				// Error, and otherwise any Deactivated member makes it Deactivated.
				var returnStatus = _acquisitionPipeline.Status;

				foreach (var pipeline in _childPipelines)
				{
					returnStatus = MergeStatus(returnStatus, pipeline.Status);
				}

				return returnStatus;
			}
		}

		/// <inheritdoc/>
		public event DataComponent.PipelineEventHandler StatusChanged
		{
			// Subscribers receive the composite's merged status after each Activate and
			// Deactivate. They also receive each pipeline's own changes while subscribed, which
			// runs from a successful Activate to the next Deactivate or Dispose.
			add => _pipelineEventHandler += value;
			remove => _pipelineEventHandler -= value;
		}

		#endregion

		#region Constructor / Destructor

		//---------------------------------------------------------------------------
		public PipelineComposite(IPipeline acquisitionPipeline, CreationMode mode)
		{
			DiagnosticsLibrary.SendMessage(LevelEnum.Info, "PipelineComposite -> Creating DataLayer Pipeline(s)");
			DiagnosticsLibrary.SendMessage(LevelEnum.Info, " -> Create main pipeline: \"" + acquisitionPipeline?.PipelineName + "\"");

			Volatile.Write(ref _activating, false);
			Volatile.Write(ref _deactivating, false);
			Volatile.Write(ref _disposed, false);
			Volatile.Write(ref _running, false);

			Mode = mode;

			_exceptions = new ConcurrentStack<Exception>();
			_unsubscribeActions = new List<Action>();

			_acquisitionPipeline = acquisitionPipeline;
			_childPipelines = new List<IPipeline>();

			// No startup here : startup only on framework request.
		}

		#endregion

		#region Public Methods

		//---------------------------------------------------------------------------
		public void Add(IPipeline pipeline)
		{
			DiagnosticsLibrary.SendMessage(LevelEnum.Info, " -> Create sub-pipeline: \"" + pipeline?.PipelineName + "\"");

			// _frozen is set by Activate, Deactivate and Dispose, so the child list is fixed once
			// any of them has run.
			if (Volatile.Read(ref _frozen))
			{
				throw new InvalidProgramException("Add() can not be called after Activate().");
			}

			_childPipelines.Add(pipeline);
		}

		//---------------------------------------------------------------------------
		public void AddRange(IEnumerable<IPipeline> collection)
		{
			foreach (var pipeline in collection)
			{
				Add(pipeline);
			}
		}
		//---------------------------------------------------------------------------
		/// <summary>Checks if pipeline is running</summary>
		/// <returns>True if running, otherwise false</returns>
		public bool IsRunning()
		{

			// Reports false while a transition or disposal is in progress, even if _running is
			// still true from an earlier activation.
			if (Volatile.Read(ref _activating))
			{
				return false;
			}

			if (Volatile.Read(ref _deactivating))
			{
				return false;
			}

			if (Volatile.Read(ref _disposed))
			{
				return false;
			}

			return Volatile.Read(ref _running);
		}

		// ---------------------------------------------------------------------------
		/// <summary>Start the activation of the pipeline asynchronously.</summary>
		public Task Activate()
		{
			// Freezes the child list before any check, so even a rejected call prevents later Add
			// calls.
			Volatile.Write(ref _frozen, true);

			try
			{
				if (Volatile.Read(ref _disposed))
				{
					throw new ObjectDisposedException("PipelineComposite");
				}

				if (Volatile.Read(ref _deactivating))
				{
					throw new InvalidProgramException("Activate() has been called in the middle of a Deactivate() call.  Please let the Deactivate() call run to the end.  Check your delegates!");
				}

				if (Volatile.Read(ref _running))
				{
					throw new InvalidProgramException("Pipeline is already active");
				}

				// While set, this flag makes Deactivate, Dispose and ClearData throw until the
				// finally block clears it.
				Volatile.Write(ref _activating, true);

				// Activate sub-pipelines then the main pipeline
				var activated = ActivateSubPipelines();

				// The main pipeline is activated only after every sub-pipeline has started without
				// error, and events are forwarded only after both steps succeed.
				if (activated)
				{
					activated = ActivateMainPipeline();
				}

				if (activated)
				{
					SubscribeAllPipelines();
				}
			}
			catch (Exception exception)
			{
				// Activation errors are stored instead of propagated and surface through the
				// returned task, including the ObjectDisposedException and InvalidProgramException
				// thrown above.
				_exceptions.Push(exception);
			}
			finally
			{
				// Runs even when a step failed, so _running is true afterwards and a later
				// Deactivate is accepted. Subscribers are then sent the merged Status.
				Volatile.Write(ref _running, true);
				Volatile.Write(ref _activating, false);

				_pipelineEventHandler?.Invoke(this, Status);
			}

			// All work has already run synchronously; the task only carries the outcome.
			// _exceptions is never emptied, so any failure recorded earlier also faults this call
			// and every later one.
			if (!_exceptions.IsEmpty)
			{
				return Task.FromException(LastException);
			}

			return Task.CompletedTask;
		}
		// ---------------------------------------------------------------------------
		/// <summary>Start the mute deactivation of the pipeline asynchronously.</summary>
		public Task Deactivate()
		{
			Volatile.Write(ref _frozen, true);

			try
			{
				if (Volatile.Read(ref _disposed))
				{
					throw new ObjectDisposedException("PipelineComposite");
				}

				if (Volatile.Read(ref _activating))
				{
					throw new InvalidProgramException("Deactivate() has been called in the middle of a Activate() call.  Please let the Activate() call run to the end.  Check your delegates!");

				}

				// Deactivating a pipeline that is not running is rejected only when no exception
				// has been recorded.
				if (!Volatile.Read(ref _running) && _exceptions.Count == 0)
				{
					throw new InvalidProgramException("Pipeline is already deactivated");
				}

				Volatile.Write(ref _deactivating, true);

				// Deactivate the main pipeline then the sub-pipelines
				DeactivateMainPipeline();
				// Runs after the main pipeline's deactivation; errors from the main deactivation
				// task are stored rather than thrown.
				DeactivateSubPipelines();
			}
			catch (Exception exception)
			{
				_exceptions.Push(exception);
			}
			finally
			{
				// Event forwarding from the pipelines is removed in every case, including when a
				// check above threw.
				UnsubscribeAllMuteExceptions();
				Volatile.Write(ref _running, false);
				Volatile.Write(ref _deactivating, false);

				_pipelineEventHandler?.Invoke(this, Status);
			}

			// Follows the same outcome rule as Activate: the task is completed only when no
			// exception has ever been recorded.
			if (_exceptions.IsEmpty)
			{
				return Task.CompletedTask;
			}

			return Task.FromException(LastException);
		}
		// ---------------------------------------------------------------------------
		/// <summary>Dispose the pipeline, deactivating it first if it is activated.</summary>
		public void Dispose()
		{
			DiagnosticsLibrary.SendMessage(LevelEnum.Info, "PipelineComposite -> Disposing DataLayer Pipeline(s)");

			Volatile.Write(ref _frozen, true);

			// Unlike in Activate and Deactivate, these guard violations are thrown directly to the
			// caller.
			if (Volatile.Read(ref _activating))
			{
				throw new InvalidProgramException("Dispose() has been called in the middle of a Activate() call.  Please let the Activate() call run to the end.  Check your delegates!");
			}

			if (Volatile.Read(ref _deactivating))
			{
				throw new InvalidProgramException("Dispose() has been called in the middle of a Deactivate() call.  Please let the Deactivate() call run to the end.  Check your delegates!");
			}

			// A second Dispose returns here without touching any pipeline.
			if (Volatile.Read(ref _disposed))
			{
				return;
			}

			try
			{
				// IsActivated reads only the main pipeline. The task returned by Deactivate is
				// ignored because its errors are already on _exceptions.
				if (IsActivated)
				{
					Deactivate();
				}

				DisposeEverythingMuteExceptions();
			}
			finally
			{
				// Set in finally so the object counts as disposed even if disposal threw; after
				// that, the guarded members throw ObjectDisposedException.
				Volatile.Write(ref _disposed, true);
			}
		}

		// ---------------------------------------------------------------------------
		/// <summary>Clears current data. Dataformat data may be invalid, before normalization has been called.</summary>
		/// <exception cref="ObjectDisposedException">Pipeline has already been disposed.</exception>
		/// <remarks>Throw exceptions</remarks>
		public void ClearData()
		{
			DiagnosticsLibrary.SendMessage(LevelEnum.Info, "PipelineComposite -> Clear Data");

			if (Volatile.Read(ref _disposed))
			{
				throw new ObjectDisposedException("PipelineComposite");
			}

			if (Volatile.Read(ref _activating))
			{
				throw new InvalidProgramException("ClearData() has been called in the middle of a Activate() call.  Please let the Activate() call run to the end.  Check your delegates!");
			}

			if (Volatile.Read(ref _deactivating))
			{
				throw new InvalidProgramException("ClearData() has been called in the middle of a Deactivate() call.  Please let the Deactivate() call run to the end.  Check your delegates!");
			}

			// Each ClearData call is wrapped so that one failing pipeline does not stop the others
			// from being cleared.
			SafeAction(() => _acquisitionPipeline.ClearData());

			foreach (var pipeline in _childPipelines)
			{
				SafeAction(() => pipeline.ClearData());
			}

			if (!_exceptions.IsEmpty)
			{
				// Rethrows the combined aggregate with its original stack trace. Because the stack
				// is never emptied, earlier activation errors also make this throw.
				ExceptionDispatchInfo.Capture(LastException).Throw();
			}
		}

		#endregion

		#region Private Methods

		// ---------------------------------------------------------------------------
		private bool ActivateSubPipelines()
		{
			var tasks = new ConcurrentStack<Tuple<Task, string>>();

			// Each child's Activate is called in parallel and the returned tasks are collected. An
			// exception thrown by Activate itself escapes Parallel.ForEach as an
			// AggregateException and is caught by the public Activate.
			_ = Parallel.ForEach(_childPipelines, pipeline =>
			{
				tasks.Push(new Tuple<Task, string>(pipeline.Activate(), pipeline.PipelineName));
			});

			// An error already on the stack, possibly left by an earlier call, skips waiting on
			// the collected tasks.
			if (!_exceptions.IsEmpty)
			{
				return false;
			}

			foreach (var task in tasks)
			{
				// Waiting stops at the first failed or timed-out task, so the remaining tasks are
				// left unobserved.
				if (!WaitForTask(task.Item1, task.Item2))
					break;
			}

			return _exceptions.IsEmpty;
		}

		// ---------------------------------------------------------------------------
		private void DeactivateSubPipelines()
		{
			var tasks = new ConcurrentStack<Tuple<Task, string>>();

			//Deactivates all pipes, if they are not faulted before

			var parallelLoopResult = Parallel.ForEach(_childPipelines, pipeline =>
			{
				// Children already in Error are skipped, and each Deactivate call is wrapped so
				// that one throwing child does not abort the loop.
				if (pipeline.Status != DataComponent.PipelineStatus.Error)
				{
					SafeAction(() => { tasks.Push(new Tuple<Task, string>(pipeline.Deactivate(), pipeline.PipelineName)); });
				}
			});
			if (!parallelLoopResult.IsCompleted)
			{
				_exceptions.Push(new OperationCanceledException("Parallel.ForEach did'tn complete"));
				return;
			}

			// Every collected task is waited on, even after one fails, so each child's
			// deactivation error is recorded.
			foreach (var task in tasks)
			{
				WaitForTask(task.Item1, task.Item2);
			}
		}

		// ---------------------------------------------------------------------------
		private bool ActivateMainPipeline()
		{
			Task task = null;

			SafeAction(() => task = _acquisitionPipeline.Activate());

			// Returns false when the main task failed or timed out, or when any exception was
			// already on the stack.
			return WaitForTask(task, _acquisitionPipeline.PipelineName);
		}

		// ---------------------------------------------------------------------------
		private void DeactivateMainPipeline()
		{
			if (_acquisitionPipeline.Status == DataComponent.PipelineStatus.Error)
			{
				return;
			}

			Task task = null;

			SafeAction(() => { task = _acquisitionPipeline.Deactivate(); });

			// If calling Deactivate threw, or an earlier error exists, the task is not waited on.
			if (!_exceptions.IsEmpty)
			{
				return;
			}

			_ = WaitForTask(task, _acquisitionPipeline.PipelineName);
		}

		// ---------------------------------------------------------------------------
		/// <summary>
		/// Waits for task with timeout. Any raised exception is stored in the internal stack.
		/// </summary>
		/// <param name="task"> Task to wait. </param>
		/// <param name="pipelineName"> Name of pipeline which is actually waiting to be run. </param>
		private bool WaitForTask(Task task, string pipelineName)
		{
			try
			{
				// Waits up to TIMEOUT (two minutes). On timeout the task keeps running and a
				// TimeoutException is recorded.
				if (!task.Wait(TIMEOUT))
				{
					throw new TimeoutException($"Timeout waiting for {pipelineName} to start after {TIMEOUT.TotalSeconds} s.");
				}

				// MAKE sure all exceptions are thrown for each pipeline.
				task.GetAwaiter().GetResult();
			}
			catch (Exception exception)
			{
				_exceptions.Push(exception);
			}
			finally
			{
				// Task.Dispose throws on a task that has not completed, so a timed-out task is
				// left undisposed.
				if (task.IsCompleted)
				{
					task.Dispose();
				}
			}

			// Reflects every recorded exception, not only this task's.
			return _exceptions.IsEmpty;
		}

		//---------------------------------------------------------------------------
		private static PipelineErrorCode MergeErrorCode(PipelineErrorCode first, PipelineErrorCode second)
		{
			// For example, NoError with NoError gives NoError, NoError with X gives X, and X with
			// a different non-NoError Y gives GenericError.
			if (first == second)
			{
				return first;
			}

			if ((first != PipelineErrorCode.NoError) && (second == PipelineErrorCode.NoError))
			{
				return first;
			}

			if ((first == PipelineErrorCode.NoError) && (second != PipelineErrorCode.NoError))
			{
				return second;
			}

			return PipelineErrorCode.GenericError;
		}

		//---------------------------------------------------------------------------
		private static DataComponent.PipelineStatus MergeStatus(DataComponent.PipelineStatus first, DataComponent.PipelineStatus second)
		{
			// Error has priority, then Deactivated. For example, Activated with Deactivated gives
			// Deactivated, anything with Error gives Error, and any other differing pair gives
			// Activated.
			if (first == second)
			{
				return first;
			}

			if ((first == DataComponent.PipelineStatus.Error) || (second == DataComponent.PipelineStatus.Error))
			{
				return DataComponent.PipelineStatus.Error;
			}

			if ((first == DataComponent.PipelineStatus.Deactivated) || (second == DataComponent.PipelineStatus.Deactivated))
			{
				return DataComponent.PipelineStatus.Deactivated;
			}

			return DataComponent.PipelineStatus.Activated;
		}

		//---------------------------------------------------------------------------
		private void OnChildStatusChanged(IPipeline pipeline, DataComponent.PipelineStatus status)
		{
			// The child is passed as the sender, so subscribers see which pipeline changed rather
			// than the composite.
			_pipelineEventHandler?.Invoke(pipeline, status);
		}

		//---------------------------------------------------------------------------
		private void SubscribeAllPipelines()
		{
			foreach (var childPipeline in _childPipelines)
			{
#pragma warning disable S1450 // Private fields only used as local variables in methods should become local variables
				var pipeline = childPipeline;
#pragma warning restore S1450 // Private fields only used as local variables in methods should become local variables

				pipeline.StatusChanged += OnChildStatusChanged;
				// Each unsubscribe is stored as a closure so that UnsubscribeAllMuteExceptions can
				// undo exactly the subscriptions made here.
				_unsubscribeActions.Add(() => pipeline.StatusChanged -= OnChildStatusChanged);
			}

			_acquisitionPipeline.StatusChanged += OnChildStatusChanged;
			_unsubscribeActions.Add(() => _acquisitionPipeline.StatusChanged -= OnChildStatusChanged);
		}

		//---------------------------------------------------------------------------
		// Must not throw but rather stores exceptions in the internal stack.
		private void UnsubscribeAllMuteExceptions()
		{
			foreach (var unsubscribeAction in _unsubscribeActions)
			{
				SafeAction(unsubscribeAction);
			}

			// Cleared so that a later Activate and Deactivate cycle does not unsubscribe the same
			// handlers twice.
			_unsubscribeActions.Clear();
		}

		#region Disposing

		// ---------------------------------------------------------------------------
		private void DisposeEverythingMuteExceptions()
		{
			// Unsubscribe all pipelines
			UnsubscribeAllMuteExceptions();

			// Children are disposed first, then the main pipeline, then
			// AdditionalDisposableResources. Each is disposed independently, so one failure does
			// not skip the rest.
			foreach (IPipeline pipeline in _childPipelines)
			{
				DisposeMuteExceptions(pipeline);
			}

			_childPipelines.Clear();

			DisposeMuteExceptions(_acquisitionPipeline);

			// After this, PipelineName returns null and IsActivated returns false.
			_acquisitionPipeline = null;
			DisposeMuteExceptions(AdditionalDisposableResources);
			AdditionalDisposableResources = null;
		}

		// ---------------------------------------------------------------------------
		private void DisposeMuteExceptions(IPipeline pipeline)
		{
			try
			{
				// The comparison only picks the log text. It matches for the main pipeline because
				// _acquisitionPipeline is still set while that pipeline is being disposed.
				if (pipeline == _acquisitionPipeline)
				{
					DiagnosticsLibrary.SendMessage(LevelEnum.Info, " -> Dispose main pipeline: \"" + pipeline?.PipelineName + "\"");
				}
				else
				{
					DiagnosticsLibrary.SendMessage(LevelEnum.Info, " -> Dispose sub-pipeline: \"" + pipeline?.PipelineName + "\"");
				}

				pipeline?.Dispose();
			}
			catch (Exception exception)
			{
				DiagnosticsLibrary.SendMessage(exception);
				_exceptions.Push(exception);
			}
		}

		// ---------------------------------------------------------------------------
		private void DisposeMuteExceptions(IDisposable disposable)
		{
			try
			{
				disposable?.Dispose();
			}
			catch (Exception exception)
			{
				DiagnosticsLibrary.SendMessage(exception); ;
				_exceptions.Push(exception);
			}
		}

		#endregion

		// ---------------------------------------------------------------------------
		private void SafeAction(Action action)
		{
			// Logs and stores any exception instead of throwing. Used wherever one failure must
			// not stop the remaining steps.
			try
			{
				action();
			}
			catch (Exception exception)
			{
				DiagnosticsLibrary.SendMessage(exception);
				_exceptions.Push(exception);
			}
		}

		#endregion

		#region Fields

		private IPipeline _acquisitionPipeline;

		private readonly List<IPipeline> _childPipelines;

		/// <summary>
		/// Set by Activate, Deactivate and Dispose and never cleared; once it is true, Add throws.
		/// </summary>
		private bool _frozen;

		/// <summary>
		/// Guard flags, read and written only through Volatile. _activating and _deactivating are
		/// true only during the body of the matching call.
		/// </summary>
		private bool _activating;
		private bool _deactivating;
		private bool _disposed;
		private bool _running;

		private DataComponent.PipelineEventHandler _pipelineEventHandler;

		/// <summary>
		/// Shared error store for every step. It is pushed to but never emptied, and it feeds
		/// LastException and the results of the public methods.
		/// </summary>
		private readonly ConcurrentStack<Exception> _exceptions;
		private readonly List<Action> _unsubscribeActions;

		/// <summary>
		/// Per-task wait limit used by WaitForTask for both activation and deactivation.
		/// </summary>
		private readonly TimeSpan TIMEOUT = TimeSpan.FromMinutes(2);

		#endregion
	}
}
