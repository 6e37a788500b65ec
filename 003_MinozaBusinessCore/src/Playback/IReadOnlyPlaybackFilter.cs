/*
 * Answers whether playback is enabled for a given group id.
 */
namespace Minoza.BusinessCore.Playback
{
    public interface IReadOnlyPlaybackFilter
    {
        bool IsEnabledForGroup(int groupId);
    }
}
