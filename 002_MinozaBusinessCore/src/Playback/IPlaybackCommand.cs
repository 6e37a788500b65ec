namespace Minoza.BusinessCore.Playback
{
    using System;

    /// <summary>
    /// Provides a command that allows to cancel, wait for termination for a <see cref="IDataPlayback"/>.
    /// Contrary to <see cref="IDataPlayback"/>, this interface is <see cref="IDisposable"/>. After it's disposed, no access is allowed anymore.
    /// It aims to ensure an identical life cycle for the command object (this one) and the callback argument (taken by <see cref="CommandStatusChangedHandler"/>).
    /// </summary>
    public interface IPlaybackCommand : IDisposable
    {
        /// <summary>
        /// Whether the command is disposed or not.
        /// </summary>
        /// <value>true after Dispose() method had been called</value>
        bool IsDisposed { get; }

        /// <summary>
        /// Moves from Running to Completed, Aborted or Error; see CommandStatusChangedHandler.
        /// </summary>
        CommandStatus Status { get; }

        /// <summary>
        /// Extra work run when the command is disposed, kept together with the command life cycle.
        /// </summary>
        Action<IPlaybackCommand> AdditionalActionOnDispose { get; set; }

        /// <summary>
        /// Cancels the data playback; does not throw any exception.
        /// It ensures that <see cref="Wait()"/> always returns.
        /// </summary>
        void Cancel();

        /// <summary>
        /// Request cancellation for the data playback; does not throw any exception.
        /// 
        /// Unlike Cancel(), it leaves the aborting session to playback worker, 
        /// without the caller's conscience.
        /// </summary>
        void RequestCancel();

        /// <summary>
        /// Waits for data playback completion; throws any exception which occurred in <see cref="IDataPlayback"/>.
        /// </summary>
        /// <returns>Whether the data playback was cancelled (true) or completed (false); it could have been cancelled before completion being reached.</returns>
        bool Wait();
    }
}
