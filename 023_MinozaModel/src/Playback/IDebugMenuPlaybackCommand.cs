/*
 * Declares two forced playback commands, one for play-all and one for play at the current data
 * cursor.
 */
namespace Minoza.Model.Playback
{
    public interface IDebugMenuPlaybackCommand
    {
        void ForcePlayAll();
        void ForcePlayAtCurrentDataCursor();
    }
}
