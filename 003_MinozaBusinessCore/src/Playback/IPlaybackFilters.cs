namespace Minoza.BusinessCore.Playback
{
  /// <summary>
  /// One filter per view kind, so each view can be switched on or off separately. The set-wide
  /// calls act on every filter listed here. The two TFM "only" calls enable one TFM view set; from
  /// their names, they are expected to leave the other views disabled. Nothing shown says whether
  /// group selections are kept.
  /// </summary>
  public interface IPlaybackFilters
  {
    /// <summary>
    /// Provides the A-Scan filters.
    /// </summary>
    IPlaybackFilter AScanPlaybackFilter { get; }

    /// <summary>
    /// Provides the S-Scan filters.
    /// </summary>
    IPlaybackFilter SScanPlaybackFilter { get; }

    /// <summary>
    /// Provides the TFM end scan filters.
    /// </summary>
    IPlaybackFilter TFMEndScanPlaybackFilter { get; }

    /// <summary>
    /// Provides the TFM top side filters.
    /// </summary>
    IPlaybackFilter TFMTopSidePlaybackFilter { get; }

    /// <summary>
    /// Provides the B-Scan filters.
    /// </summary>
    IPlaybackFilter BscanPlaybackFilter { get; }

    /// <summary>
    /// Provides the C-Scan filters.
    /// </summary>
    IPlaybackFilter CscanPlaybackFilter { get; }

    /// <summary>
    /// Provides the Reading filters.
    /// </summary>
    IPlaybackFilter ReadingsPlaybackFilter { get; }

    /// <summary>
    /// Provides the Minimum Thickness Reading filters.
    /// </summary>
    IPlaybackFilter MinimumThicknessReadingsPlaybackFilter { get; }

    /// <summary>
    /// Enables all the playback filters for all groups
    /// </summary>
    void EnableForAllGroups();

    /// <summary>
    /// Disables all the playback filters for all groups
    /// </summary>
    void DisableForAllGroups();

    /// <summary>
    /// Enables TFM Historical Snapshots Views only
    /// </summary>
    void EnableTfmHistoricalViewsOnly();

    /// <summary>
    /// Enables TFM Snapshot Views only
    /// </summary>
    void EnableTfmSnapshotViewsOnly();
  }
}
