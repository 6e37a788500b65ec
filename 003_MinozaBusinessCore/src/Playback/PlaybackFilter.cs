/*
 * Tracks which groups playback applies to, in one of three states: all groups, none, or a single
 * group id.
 */
namespace Minoza.BusinessCore.Playback
{
    internal class PlaybackFilter : IEditablePlaybackFilter, IReadOnlyPlaybackFilter
    {
        /// <summary>
        /// Marks that no single group is chosen. Together with the all-groups flag it tells the all
        /// and none states apart.
        /// </summary>
        public const int InvalidGroupId = -1;

        private bool _playBackOnAllGroups;

        private int _groupId;

        public PlaybackFilter()
        {
            _groupId = InvalidGroupId;
            _playBackOnAllGroups = true;
        }

        public void DisableForAllGroups()
        {
            _playBackOnAllGroups = false;
            _groupId = InvalidGroupId;
        }

        public void EnableForAllGroups()
        {
            _playBackOnAllGroups = true;
            _groupId = InvalidGroupId;
        }

        public void EnableOnlyForGroupId(int groupId)
        {
            _playBackOnAllGroups = false;
            _groupId = groupId;
        }

        public bool IsEnabledForGroup(int groupId)
        {
            return _playBackOnAllGroups || groupId == _groupId;
        }

        public bool IsEnabledForAllGroups()
        {
            return _playBackOnAllGroups;
        }

        public bool IsDisableForAllGroups()
        {
            // None means neither all groups nor a single group is chosen, the state that
            // DisableForAllGroups sets.
            return !_playBackOnAllGroups && _groupId == InvalidGroupId;
        }
    }
}
