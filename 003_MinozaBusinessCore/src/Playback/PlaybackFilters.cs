/*
 * Owns eleven playback filters, one per kind of view or reading, and exposes each twice: as an
 * editable filter and as a read-only view of the same instance. Batch methods switch groups on or
 * off across all filters or across fixed subsets. This lets a caller switch the whole set between
 * historical and snapshot views in one call.
 */
namespace Minoza.BusinessCore.Playback
{
    public class PlaybackFilters : IEditablePlaybackFilters, IReadOnlyPlaybackFilters
    {
        /// <summary>
        /// Each read-only property returns the same object as its editable counterpart, so edits
        /// made through the editable side are visible here.
        /// </summary>
        public IReadOnlyPlaybackFilter AScanPlaybackFilter => EditableAScanPlaybackFilter;
        public IReadOnlyPlaybackFilter SScanPlaybackFilter => EditableSScanPlaybackFilter;
        public IReadOnlyPlaybackFilter TFMEndScanPlaybackFilter => EditableTFMEndScanPlaybackFilter;
        public IReadOnlyPlaybackFilter TFMTopPlaybackFilter => EditableTFMTopPlaybackFilter;
        public IReadOnlyPlaybackFilter TFMSidePlaybackFilter => EditableTFMSidePlaybackFilter;
        public IReadOnlyPlaybackFilter BscanPlaybackFilter => EditableBscanPlaybackFilter;
        public IReadOnlyPlaybackFilter CscanPlaybackFilter => EditableCscanPlaybackFilter;
        public IReadOnlyPlaybackFilter ReadingsPlaybackFilter => EditableReadingsPlaybackFilter;
        public IReadOnlyPlaybackFilter MinimumThicknessReadingsPlaybackFilter => EditableMinimumThicknessReadingsPlaybackFilter;
        public IReadOnlyPlaybackFilter TFMTopGatePlaybackFilter => EditableTFMTopGatePlaybackFilter;
        public IReadOnlyPlaybackFilter TFMSideGatePlaybackFilter => EditableTFMSideGatePlaybackFilter;
        /// <summary>
        /// The setters are private and only the constructor assigns them, so the filter instances
        /// never change for the life of this object.
        /// </summary>
        public IEditablePlaybackFilter EditableAScanPlaybackFilter { get; private set; }
        public IEditablePlaybackFilter EditableSScanPlaybackFilter { get; private set; }
        public IEditablePlaybackFilter EditableTFMEndScanPlaybackFilter { get; private set; }
        public IEditablePlaybackFilter EditableTFMTopPlaybackFilter { get; private set; }
        public IEditablePlaybackFilter EditableTFMSidePlaybackFilter { get; private set; }
        public IEditablePlaybackFilter EditableTFMTopGatePlaybackFilter { get; private set; }
        public IEditablePlaybackFilter EditableTFMSideGatePlaybackFilter { get; private set; }
        public IEditablePlaybackFilter EditableBscanPlaybackFilter { get; private set; }
        public IEditablePlaybackFilter EditableCscanPlaybackFilter { get; private set; }
        public IEditablePlaybackFilter EditableReadingsPlaybackFilter { get; private set; }
        public IEditablePlaybackFilter EditableMinimumThicknessReadingsPlaybackFilter { get; private set; }
        /// <summary>
        /// Each filter starts as a new PlaybackFilter, so its initial enabled state is whatever
        /// PlaybackFilter sets by default.
        /// </summary>
        public PlaybackFilters()
        {
            EditableAScanPlaybackFilter = new PlaybackFilter();
            EditableSScanPlaybackFilter = new PlaybackFilter();
            EditableTFMEndScanPlaybackFilter = new PlaybackFilter();
            EditableTFMTopPlaybackFilter = new PlaybackFilter();
            EditableTFMSidePlaybackFilter = new PlaybackFilter();
            EditableBscanPlaybackFilter = new PlaybackFilter();
            EditableCscanPlaybackFilter = new PlaybackFilter();
            EditableReadingsPlaybackFilter = new PlaybackFilter();
            EditableMinimumThicknessReadingsPlaybackFilter = new PlaybackFilter();
            EditableTFMTopGatePlaybackFilter = new PlaybackFilter();
            EditableTFMSideGatePlaybackFilter = new PlaybackFilter();
        }

        /// <summary>
        /// Disables everything first so that only the listed views end up enabled: C-scan, B-scan,
        /// and the TFM top and side filters along with their gate filters. A-scan, S-scan, TFM end,
        /// readings and minimum thickness readings stay disabled.
        /// </summary>
        public void EnableHistoricalViewsOnly()
        {
            DisableForAllGroups();
            EditableCscanPlaybackFilter.EnableForAllGroups();
            EditableBscanPlaybackFilter.EnableForAllGroups();
            EditableTFMTopPlaybackFilter.EnableForAllGroups();
            EditableTFMSidePlaybackFilter.EnableForAllGroups();
            EditableTFMTopGatePlaybackFilter.EnableForAllGroups();
            EditableTFMSideGatePlaybackFilter.EnableForAllGroups();
        }

        /// <summary>
        /// Also starts with everything disabled, then enables TFM end, A-scan, S-scan and readings.
        /// The minimum thickness readings filter stays disabled here, although EnableForAllGroups
        /// turns it on.
        /// </summary>
        public void EnableSnapshotViewsOnly()
        {
            DisableForAllGroups();
            EditableTFMEndScanPlaybackFilter.EnableForAllGroups();
            EditableAScanPlaybackFilter.EnableForAllGroups();
            EditableSScanPlaybackFilter.EnableForAllGroups();
            EditableReadingsPlaybackFilter.EnableForAllGroups();
        }

        /// <summary>
        /// Enables all eleven filters without disabling anything first, so it covers both view
        /// modes and more.
        /// </summary>
        public void EnableForAllGroups()
        {
            EditableAScanPlaybackFilter.EnableForAllGroups();
            EditableSScanPlaybackFilter.EnableForAllGroups();
            EditableTFMEndScanPlaybackFilter.EnableForAllGroups();
            EditableTFMTopPlaybackFilter.EnableForAllGroups();
            EditableTFMSidePlaybackFilter.EnableForAllGroups();
            EditableBscanPlaybackFilter.EnableForAllGroups();
            EditableCscanPlaybackFilter.EnableForAllGroups();
            EditableReadingsPlaybackFilter.EnableForAllGroups();
            EditableMinimumThicknessReadingsPlaybackFilter.EnableForAllGroups();
            EditableTFMTopGatePlaybackFilter.EnableForAllGroups();
            EditableTFMSideGatePlaybackFilter.EnableForAllGroups();
        }

        /// <summary>
        /// Disables all eleven filters. Both view modes call this before enabling their subset, so
        /// a filter added to this class must also be listed here, or it keeps its previous state
        /// across mode switches.
        /// </summary>
        public void DisableForAllGroups()
        {
            EditableAScanPlaybackFilter.DisableForAllGroups();
            EditableSScanPlaybackFilter.DisableForAllGroups();
            EditableTFMEndScanPlaybackFilter.DisableForAllGroups();
            EditableTFMTopPlaybackFilter.DisableForAllGroups();
            EditableTFMSidePlaybackFilter.DisableForAllGroups();
            EditableBscanPlaybackFilter.DisableForAllGroups();
            EditableCscanPlaybackFilter.DisableForAllGroups();
            EditableReadingsPlaybackFilter.DisableForAllGroups();
            EditableMinimumThicknessReadingsPlaybackFilter.DisableForAllGroups();
            EditableTFMTopGatePlaybackFilter.DisableForAllGroups();
            EditableTFMSideGatePlaybackFilter.DisableForAllGroups();
        }
    }
}
