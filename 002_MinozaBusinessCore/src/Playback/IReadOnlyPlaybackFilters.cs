namespace Minoza.BusinessCore.Playback
{
    /// <summary>
    /// A read-only interface to playback filters module.
    /// Playback filters are for the filtering operations when playbacking.
    /// The module is as a convenient transient class to avoid passing too many interfaces in deep playback stack frames.
    /// </summary>
    public interface IReadOnlyPlaybackFilters
    {
        IReadOnlyPlaybackFilter AScanPlaybackFilter { get; }

        IReadOnlyPlaybackFilter SScanPlaybackFilter { get; }

        IReadOnlyPlaybackFilter TFMEndScanPlaybackFilter { get; }

        IReadOnlyPlaybackFilter TFMTopPlaybackFilter { get; }

        IReadOnlyPlaybackFilter TFMSidePlaybackFilter { get; }

        IReadOnlyPlaybackFilter BscanPlaybackFilter { get; }

        IReadOnlyPlaybackFilter BscanMergedPlaybackFilter { get; }

        IReadOnlyPlaybackFilter CscanPlaybackFilter { get; }

        IReadOnlyPlaybackFilter ReadingsPlaybackFilter { get; }

        IReadOnlyPlaybackFilter MinimumThicknessReadingsPlaybackFilter { get; }

        IReadOnlyPlaybackFilter TFMTopGatePlaybackFilter { get; }

        IReadOnlyPlaybackFilter TFMSideGatePlaybackFilter { get; }
    }
}
