namespace Minoza.Model.Playback
{
    /// <summary>
    /// Struct that represents the EventData of a PlaybackProgressEvent concerning the Pause and Play action.
    /// </summary>
    public struct PlaybackProgressEventArgs
    {
        /// <summary>
        /// True while playback runs, false once it is paused.
        /// </summary>
        public bool IsRunning;
    }

    /// <summary>
    /// Event handler that accepts as argument a struct of PlaybackProgressEventArgs
    /// </summary>
    public delegate void PlaybackProgressEventHandler(PlaybackProgressEventArgs playbackProgressEventArgs);
}
