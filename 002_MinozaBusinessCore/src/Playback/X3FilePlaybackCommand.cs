/*
 * Replays a set of positions from a raw cycle file's player as a background task, which starts
 * inside the constructor. With no positions it is marked Completed and starts nothing; otherwise
 * it may deactivate a branch and hold that scope while playback runs. Wait blocks for up to five
 * minutes, publishes through the data publisher when the task succeeds, and sets Completed,
 * Aborted or Error. Wait, Cancel and Dispose each give the branch scope back, and only the first
 * of these calls has any effect.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BaseUtil.Net.Extensions;
using Minoza.BusinessCore.Data.Process;
using Minoza.BusinessCore.Diagnostic;
using Minoza.BusinessCore.Utils;
using IActivatable = Minoza.BusinessCore.Utils.IActivatable;
using Minoza.DataComponent;
using Minoza.Diagnostics;
using Minoza.Diagnostics.Model;

namespace Minoza.BusinessCore.Playback
{
	internal class X3FilePlaybackCommand : IPlaybackCommand
	{
		private readonly int _totalDataToPlayback;
		/// <summary>
		/// This limit bounds how long Wait blocks on the player task before it cancels the task and
		/// gives up.
		/// </summary>
		private readonly TimeSpan Timeout = TimeSpan.FromMinutes(5);
		private readonly string _commandId;
		private readonly IDataPublisher _dataPublisher;
		private Task<long> _dataLayerTask;
		private CancellationTokenSource _cts;
		/// <summary>
		/// With zero positions _cts is never created, so this reports true straight after
		/// construction. It also reports true after Dispose.
		/// </summary>
		public bool IsDisposed { get { return _cts == null; } }
		private IDisposable _branchDeactivatorScope;

		public CommandStatus Status { get; set; }

		public Action<IPlaybackCommand> AdditionalActionOnDispose { get; set; }

		public X3FilePlaybackCommand(IRawCycleFileDataSource rawCycleFileDataSource,
										IPositionCollection positionsToStream,
										IDataPublisher dataPublisher,
										IActivatable branchToDeactivate,
										string commandId)
		{
			dataPublisher.ThrowIfNull("dataPublisher");

			// With exactly one position the message names that position; otherwise it gives the
			// count.
			if (positionsToStream.Count == 1)
			{
				DiagnosticsLibrary.SendMessage(LevelEnum.Error, String.Format("{0} will replay at {1}", DiagFailure.DataPlayback, positionsToStream.First()));
			}
			else
			{
				DiagnosticsLibrary.SendMessage(LevelEnum.Error, String.Format("{0} will replay {1} positions", DiagFailure.DataPlayback, positionsToStream.Count));
			}
			_totalDataToPlayback = positionsToStream.Count;
			_dataPublisher = dataPublisher;
			_commandId = commandId; // A unique ID for this command

			// On this path no task, token source or branch scope is created. Wait, Cancel and
			// Dispose therefore have to allow for those fields being null.
			if (_totalDataToPlayback <= 0)
			{
				Status = CommandStatus.Completed;             // No data ..no play
			}
			else
			{
				if (branchToDeactivate != null)
				{
					// The branch stays deactivated until ActivateBackDeactivatedBranch disposes
					// this scope.
					_branchDeactivatorScope = branchToDeactivate.GetScopeDeactivation();
				}

				IFilePlayerAsync fpa = rawCycleFileDataSource.FilePlayer;

				_cts = new CancellationTokenSource();

				_dataLayerTask = fpa.PlayAsync(positionsToStream, null, _cts.Token); // Start it off

				Status = CommandStatus.Running;
			}
		}

		/// <summary>
		/// Only signals the token. It neither waits for the task nor reactivates the branch; that
		/// happens later in Wait, Cancel or Dispose.
		/// </summary>
		public void RequestCancel()
		{
			using (DiagnosticSingleton.Instance.Scope("Cancelling playback command " + _commandId, "RequestCancel"))
				_cts?.Cancel();
		}

		public void Cancel()
		{
			using (DiagnosticSingleton.Instance.Scope("Cancelling playback command " + _commandId, "Cancel"))
			{
				_cts?.Cancel();               // We want to cancel it and wait for it to close down
				// Wait already reactivates the branch in its finally block, so the call after it
				// finds the scope null and does nothing.
				Wait();
				ActivateBackDeactivatedBranch();
			}
		}

		public bool Wait()
		{
			using (DiagnosticSingleton.Instance.Scope("Waiting for command " + _commandId + " to complete", "Wait"))
			{
				try
				{
					if (_totalDataToPlayback > 0)
					{
						// In case we have to wait forever, don't wait for more than 5 minutes
						if (!_dataLayerTask.Wait(Timeout))
						{
							_cts.Cancel();               // We want to cancel it and wait for it to close down
							// The TimeoutException is caught by the general handler below, so a
							// timeout ends as Status Error with a return value of false.
							throw new TimeoutException(String.Format("It took more than {0} minutes to replay the file", Timeout.TotalMinutes));
						}
						var numPositions = _dataLayerTask.GetAwaiter().GetResult();    // Just to cause potential exeption..

						// Publishing happens only after the player task has finished within the
						// time limit.
						_dataPublisher.Publish();
					}

					Status = CommandStatus.Completed;
					return true;
				}
				catch (OperationCanceledException)
				{
					// The Aborted path returns false through the final statement after the finally
					// block.
					Status = CommandStatus.Aborted;
				}
				catch (Exception)
				{
					_cts.Cancel();                          // We want to cancel it and wait for it to close down
					Status = CommandStatus.Error;
					return false;
				}
				finally
				{
					ActivateBackDeactivatedBranch();
					// If the player task faulted, its AggregateException is rethrown here with its
					// original stack. That replaces whatever Wait would have returned, and the
					// "done replaying" message is then not sent.
					var x3TaskException = _dataLayerTask?.Exception;
					if (x3TaskException != null)
					{
						System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(x3TaskException).Throw();
					}
					DiagnosticsLibrary.SendMessage(LevelEnum.Error, String.Format("{0} done replaying {1} positions", DiagFailure.DataPlayback, _totalDataToPlayback));
				}
				return false;
			}
		}

		/// <summary>
		/// Task.Dispose throws on a task that has not completed, so a running task is only dropped,
		/// not disposed.
		/// </summary>
		public void Dispose()
		{
			if (_dataLayerTask != null)
			{
				if (_dataLayerTask.IsCompleted)
				{
					_dataLayerTask.Dispose();
				}
				_dataLayerTask = null;
			}

			_cts?.Dispose();
			_cts = null;

			AdditionalActionOnDispose?.Invoke(this);
			// Clearing the callback after calling it means a second Dispose will not run it again.
			AdditionalActionOnDispose = null;
			ActivateBackDeactivatedBranch();
		}

		/// <summary>
		/// Setting the field to null makes repeated calls harmless, since the branch is reactivated
		/// only once.
		/// </summary>
		private void ActivateBackDeactivatedBranch()
		{
			_branchDeactivatorScope?.Dispose();
			_branchDeactivatorScope = null;
		}

	}
}
