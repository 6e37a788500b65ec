namespace Minoza.BusinessCore.Playback
{
    /// <summary>
    /// An editable interface to playback filters module.
    /// Playback filters are for the filtering operations when playbacking.
    /// The module is as a convenient transient class to avoid passing too many interfaces in deep playback stack frames.
    /// </summary>
    public interface IEditablePlaybackFilters : IReadOnlyPlaybackFilters
    {
        /// <summary>
        /// Editable counterparts of the IReadOnlyPlaybackFilters members, one per view kind.
        /// </summary>
        IEditablePlaybackFilter EditableAScanPlaybackFilter { get; }

        IEditablePlaybackFilter EditableSScanPlaybackFilter { get; }

        IEditablePlaybackFilter EditableTFMEndScanPlaybackFilter { get; }

        IEditablePlaybackFilter EditableTFMTopPlaybackFilter { get; }

        IEditablePlaybackFilter EditableTFMSidePlaybackFilter { get; }

        IEditablePlaybackFilter EditableTFMTopGatePlaybackFilter { get; }

        IEditablePlaybackFilter EditableTFMSideGatePlaybackFilter { get; }

        IEditablePlaybackFilter EditableBscanPlaybackFilter { get; }

        IEditablePlaybackFilter EditableBscanMergedPlaybackFilter { get; }

        IEditablePlaybackFilter EditableCscanPlaybackFilter { get; }

        IEditablePlaybackFilter EditableReadingsPlaybackFilter { get; }

        IEditablePlaybackFilter EditableMinimumThicknessReadingsPlaybackFilter { get; }

        /// <summary>
        /// Applies to every filter in the module at once.
        /// </summary>
        void EnableForAllGroups();

        void DisableForAllGroups();

        /// <summary>
        /// Enable historical data playback (default in constructor)
        /// For AWS the used setup changes across cycles in a session. When enabled, we'll playback with cycles setup.
        /// </summary>
        void EnableHistoricalViewsOnly();

        /// <summary>
        /// Enable snapshot view like phased array amplitude (default in constructor).
        /// For AWS, the snapshot data are cycle data used by live-Bscan/live-image
        /// </summary>
        void EnableSnapshotViewsOnly();

        /// <summary>
        /// Like EnableSnapshotViewsOnly, but limited to one group.
        /// </summary>
        void EnableSnapshotViewsOnlyForGroupId(int groupId);
    }
}
