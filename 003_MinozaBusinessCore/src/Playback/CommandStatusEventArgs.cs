/*
 * Mutable struct carrying the previous and the new command status as public fields.
 */
namespace Minoza.BusinessCore.Playback
{
    public struct CommandStatusEventArgs
    {
        public CommandStatus ChangedFrom;
        public CommandStatus ChangeTo;
    }
}
