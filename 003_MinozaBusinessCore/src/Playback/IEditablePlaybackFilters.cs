/*
 * Extends the read-only filters with an editable filter for each view: A-scan, S-scan, five TFM
 * views, B-scan, C-scan, readings and minimum thickness readings.
 */
namespace Minoza.BusinessCore.Playback
{
    public interface IEditablePlaybackFilters: IReadOnlyPlaybackFilters
    {
        IEditablePlaybackFilter EditableAScanPlaybackFilter { get; }
        IEditablePlaybackFilter EditableSScanPlaybackFilter { get; }

        IEditablePlaybackFilter EditableTFMEndScanPlaybackFilter { get; }
        IEditablePlaybackFilter EditableTFMTopPlaybackFilter { get; }
        IEditablePlaybackFilter EditableTFMSidePlaybackFilter { get; }
        IEditablePlaybackFilter EditableTFMTopGatePlaybackFilter { get; }
        IEditablePlaybackFilter EditableTFMSideGatePlaybackFilter { get; }

        IEditablePlaybackFilter EditableBscanPlaybackFilter { get; }
        IEditablePlaybackFilter EditableCscanPlaybackFilter { get; }
        IEditablePlaybackFilter EditableReadingsPlaybackFilter { get; }

        IEditablePlaybackFilter EditableMinimumThicknessReadingsPlaybackFilter { get; }

        /// <summary>
        /// These bulk methods act on the whole set, unlike the same-named methods on a single
        /// filter.
        /// </summary>
        void EnableForAllGroups();
        void DisableForAllGroups();
        /// <summary>
        /// These two presets enable either the historical views only or the snapshot views only.
        /// </summary>
        void EnableHistoricalViewsOnly();
        void EnableSnapshotViewsOnly();
    }
}
