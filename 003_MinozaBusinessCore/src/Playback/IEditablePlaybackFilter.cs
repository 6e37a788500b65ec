/*
 * Per-group filter that can be on for all groups, off for all groups, or on for exactly one group
 * id. The two blanket states can be queried.
 */
namespace Minoza.BusinessCore.Playback
{
    public interface IEditablePlaybackFilter: IReadOnlyPlaybackFilter
    {
        void EnableForAllGroups();
        void DisableForAllGroups();
        void EnableOnlyForGroupId(int groupId);
        bool IsEnabledForAllGroups();
        bool IsDisableForAllGroups();
    }
}
