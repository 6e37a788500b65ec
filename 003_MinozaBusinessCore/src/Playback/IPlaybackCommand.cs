/*
 * Disposable playback command. Its status can be read, it can be cancelled or waited on, and it
 * carries an optional Action<IPlaybackCommand> tied to disposal.
 */
using System;

namespace Minoza.BusinessCore.Playback
{
    public interface IPlaybackCommand: IDisposable
    {
        CommandStatus Status { get; }

        Action<IPlaybackCommand> AdditionalActionOnDispose { get; set; }

        void Cancel();
        bool Wait();
    }
}
