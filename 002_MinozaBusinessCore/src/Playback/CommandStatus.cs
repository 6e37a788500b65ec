/*
 * States a playback command reports: Running, Completed, Aborted or Error.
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
}
