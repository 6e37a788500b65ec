/*
 * Names the kinds of playback and declares the delegate type used for playback tracker events.
 */
namespace Minoza.Model.Playback
{
    public enum PlaybackType
    {
        None,
        PlayBoth,
        PlayAll,
        PlayAt
    }

    public delegate void PlaybackTrackerEventHandler(PlaybackTrackerEventArgs playbackProgressEventArgs);
}
