/*
 * Keeps one editable filter for each of twelve playback views and shows each of them twice: as an
 * editable filter and, through the same object, as a read-only filter. Each preset method first
 * turns every filter off and then turns on one set of views. The historical set covers the C-scan,
 * both B-scans and the TFM top and side views with their gates. The snapshot set covers the TFM
 * end scan, A-scan, S-scan and readings, either for every group or for one group id. A change made
 * through an editable property is seen at once by anyone holding the read-only side.
 */
namespace Minoza.BusinessCore.Playback
{
	public class PlaybackFilters : IEditablePlaybackFilters, IReadOnlyPlaybackFilters
	{
		/// <summary>
		/// Each read-only filter is the editable filter itself: IEditablePlaybackFilter extends
		/// IReadOnlyPlaybackFilter, so no cast is made and none can fail.
		/// </summary>
		public IReadOnlyPlaybackFilter AScanPlaybackFilter { get { return EditableAScanPlaybackFilter; } }
		public IReadOnlyPlaybackFilter SScanPlaybackFilter { get { return EditableSScanPlaybackFilter; } }
		public IReadOnlyPlaybackFilter TFMEndScanPlaybackFilter { get { return EditableTFMEndScanPlaybackFilter; } }
		public IReadOnlyPlaybackFilter TFMTopPlaybackFilter { get { return EditableTFMTopPlaybackFilter; } }
		public IReadOnlyPlaybackFilter TFMSidePlaybackFilter { get { return EditableTFMSidePlaybackFilter; } }
		public IReadOnlyPlaybackFilter BscanPlaybackFilter { get { return EditableBscanPlaybackFilter; } }
		public IReadOnlyPlaybackFilter BscanMergedPlaybackFilter { get { return EditableBscanMergedPlaybackFilter; } }
		public IReadOnlyPlaybackFilter CscanPlaybackFilter { get { return EditableCscanPlaybackFilter; } }
		public IReadOnlyPlaybackFilter ReadingsPlaybackFilter { get { return EditableReadingsPlaybackFilter; } }
		public IReadOnlyPlaybackFilter MinimumThicknessReadingsPlaybackFilter { get { return EditableMinimumThicknessReadingsPlaybackFilter; } }

		/// <summary>
		/// The gate filters follow the same rule: each read-only getter returns the editable
		/// instance of the same name.
		/// </summary>
		public IReadOnlyPlaybackFilter TFMTopGatePlaybackFilter { get { return EditableTFMTopGatePlaybackFilter; } }
		public IReadOnlyPlaybackFilter TFMSideGatePlaybackFilter { get { return EditableTFMSideGatePlaybackFilter; } }



		/// <summary>
		/// These properties are get-only and set only in the constructor, so the twelve filter
		/// objects stay the same for the life of this instance, while their enabled state can still
		/// change.
		/// </summary>
		public IEditablePlaybackFilter EditableAScanPlaybackFilter { get; }
		public IEditablePlaybackFilter EditableSScanPlaybackFilter { get; }
		public IEditablePlaybackFilter EditableTFMEndScanPlaybackFilter { get; }
		public IEditablePlaybackFilter EditableTFMTopPlaybackFilter { get; }
		public IEditablePlaybackFilter EditableTFMSidePlaybackFilter { get; }

		public IEditablePlaybackFilter EditableTFMTopGatePlaybackFilter { get; }
		public IEditablePlaybackFilter EditableTFMSideGatePlaybackFilter { get; }

		public IEditablePlaybackFilter EditableBscanPlaybackFilter { get; }

		public IEditablePlaybackFilter EditableBscanMergedPlaybackFilter { get; }
		public IEditablePlaybackFilter EditableCscanPlaybackFilter { get; }
		public IEditablePlaybackFilter EditableReadingsPlaybackFilter { get; }
		public IEditablePlaybackFilter EditableMinimumThicknessReadingsPlaybackFilter { get; }

		/// <summary>
		/// Each view gets its own new PlaybackFilter, so turning one view on or off never changes
		/// another.
		/// </summary>
		public PlaybackFilters()
		{
			EditableAScanPlaybackFilter = new PlaybackFilter();
			EditableSScanPlaybackFilter = new PlaybackFilter();
			EditableTFMEndScanPlaybackFilter = new PlaybackFilter();
			EditableTFMTopPlaybackFilter = new PlaybackFilter();
			EditableTFMSidePlaybackFilter = new PlaybackFilter();
			EditableBscanPlaybackFilter = new PlaybackFilter();
			EditableBscanMergedPlaybackFilter = new PlaybackFilter();
			EditableCscanPlaybackFilter = new PlaybackFilter();
			EditableReadingsPlaybackFilter = new PlaybackFilter();
			EditableMinimumThicknessReadingsPlaybackFilter = new PlaybackFilter();
			EditableTFMTopGatePlaybackFilter = new PlaybackFilter();
			EditableTFMSideGatePlaybackFilter = new PlaybackFilter();
		}

		/// <summary>
		/// DisableForAllGroups runs first so that every filter left out of the list ends up off,
		/// whatever state it had before. Without that call, snapshot filters turned on earlier
		/// would stay on.
		/// </summary>
		public void EnableHistoricalViewsOnly()
		{
			DisableForAllGroups();
			EditableCscanPlaybackFilter.EnableForAllGroups();
			EditableBscanPlaybackFilter.EnableForAllGroups();
			EditableBscanMergedPlaybackFilter.EnableForAllGroups();
			EditableTFMTopPlaybackFilter.EnableForAllGroups();
			EditableTFMSidePlaybackFilter.EnableForAllGroups();
			EditableTFMTopGatePlaybackFilter.EnableForAllGroups();
			EditableTFMSideGatePlaybackFilter.EnableForAllGroups();
		}

		/// <summary>
		/// The four snapshot filters are the complement of the seven historical ones, apart from
		/// the minimum-thickness readings filter, which is turned on by neither preset.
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
		/// Works like EnableSnapshotViewsOnly, but each of the four snapshot filters gets groupId
		/// instead of being turned on for all groups. The historical filters and the
		/// minimum-thickness filter stay off after the reset.
		/// </summary>
		public void EnableSnapshotViewsOnlyForGroupId(int groupId)
		{
			DisableForAllGroups();
			EditableTFMEndScanPlaybackFilter.EnableOnlyForGroupId(groupId);
			EditableAScanPlaybackFilter.EnableOnlyForGroupId(groupId);
			EditableSScanPlaybackFilter.EnableOnlyForGroupId(groupId);
			EditableReadingsPlaybackFilter.EnableOnlyForGroupId(groupId);
		}

		/// <summary>
		/// Unlike the presets, this method does not reset first. It touches all twelve filters, and
		/// it is one of only two methods here that turn on the minimum-thickness readings filter.
		/// </summary>
		public void EnableForAllGroups()
		{
			EditableAScanPlaybackFilter.EnableForAllGroups();
			EditableSScanPlaybackFilter.EnableForAllGroups();
			EditableTFMEndScanPlaybackFilter.EnableForAllGroups();
			EditableTFMTopPlaybackFilter.EnableForAllGroups();
			EditableTFMSidePlaybackFilter.EnableForAllGroups();
			EditableBscanPlaybackFilter.EnableForAllGroups();
			EditableBscanMergedPlaybackFilter.EnableForAllGroups();
			EditableCscanPlaybackFilter.EnableForAllGroups();
			EditableReadingsPlaybackFilter.EnableForAllGroups();
			EditableMinimumThicknessReadingsPlaybackFilter.EnableForAllGroups();
			EditableTFMTopGatePlaybackFilter.EnableForAllGroups();
			EditableTFMSideGatePlaybackFilter.EnableForAllGroups();
		}

		/// <summary>
		/// Clears all twelve filters. The three preset methods rely on this call as their reset
		/// step, so any new filter added to the class must also be added here.
		/// </summary>
		public void DisableForAllGroups()
		{
			EditableAScanPlaybackFilter.DisableForAllGroups();
			EditableSScanPlaybackFilter.DisableForAllGroups();
			EditableTFMEndScanPlaybackFilter.DisableForAllGroups();
			EditableTFMTopPlaybackFilter.DisableForAllGroups();
			EditableTFMSidePlaybackFilter.DisableForAllGroups();
			EditableBscanPlaybackFilter.DisableForAllGroups();
			EditableBscanMergedPlaybackFilter.DisableForAllGroups();
			EditableCscanPlaybackFilter.DisableForAllGroups();
			EditableReadingsPlaybackFilter.DisableForAllGroups();
			EditableMinimumThicknessReadingsPlaybackFilter.DisableForAllGroups();
			EditableTFMTopGatePlaybackFilter.DisableForAllGroups();
			EditableTFMSideGatePlaybackFilter.DisableForAllGroups();
		}
	}
}
