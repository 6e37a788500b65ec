/*
 * Event data holding a playback type plus start and end values on the scan and index axes.
 */
namespace Minoza.Model.Playback
{
    public sealed class PlaybackTrackerEventArgs
    {
        public PlaybackType PlaybackType { get; set; }
        public double ScanStart { get; set; }
        public double ScanEnd { get; set; }
        public double IndexStart { get; set; }
        public double IndexEnd { get; set; }
    }
}
