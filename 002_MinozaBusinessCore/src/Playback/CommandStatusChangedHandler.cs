/*
 * Delegate and event data for a playback command status change, carrying the previous and the new
 * CommandStatus.
 */
namespace Minoza.BusinessCore.Playback
{
    public delegate void CommandStatusChangedHandler(object sender, CommandStatusEventArgs commandStatusEventArgs);

    public struct CommandStatusEventArgs
    {
        public CommandStatus ChangedFrom;
        public CommandStatus ChangeTo;
    }
}
