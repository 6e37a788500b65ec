/*
 * Read-only set of eleven playback filters, one per view: A-scan, S-scan, TFM end scan, TFM top,
 * TFM side, B-scan, C-scan, readings, minimum thickness readings, TFM top gate and TFM side gate.
 * Each filter is queried per group id, and IEditablePlaybackFilters adds an editable counterpart
 * for each.
 */
namespace Minoza.BusinessCore.Playback
{
    public interface IReadOnlyPlaybackFilters
    {
        IReadOnlyPlaybackFilter AScanPlaybackFilter { get; }
        IReadOnlyPlaybackFilter SScanPlaybackFilter { get; }

        IReadOnlyPlaybackFilter TFMEndScanPlaybackFilter { get; }
        IReadOnlyPlaybackFilter TFMTopPlaybackFilter { get; }
        IReadOnlyPlaybackFilter TFMSidePlaybackFilter { get; }

        IReadOnlyPlaybackFilter BscanPlaybackFilter { get; }
        IReadOnlyPlaybackFilter CscanPlaybackFilter { get; }
        IReadOnlyPlaybackFilter ReadingsPlaybackFilter { get; }
        IReadOnlyPlaybackFilter MinimumThicknessReadingsPlaybackFilter { get; }

        IReadOnlyPlaybackFilter TFMTopGatePlaybackFilter { get; }
        IReadOnlyPlaybackFilter TFMSideGatePlaybackFilter { get; }
    }
}
