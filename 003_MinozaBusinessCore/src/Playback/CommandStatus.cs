/*
 * Lifecycle states of a playback command, with Running as value 0. Also declares the handler that
 * reports a change from one state to another.
 */
namespace Minoza.BusinessCore.Playback
{
    public enum CommandStatus
    {
        Running,
        Completed,
        Aborted,
        Error
    }

    public delegate void CommandStatusChangedHandler(object sender, CommandStatusEventArgs commandStatusEventArgs);
}
