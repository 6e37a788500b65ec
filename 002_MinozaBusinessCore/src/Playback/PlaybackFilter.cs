/*
 * Keeps one of three playback states: all groups (the default), a single group, or disabled, which
 * is not-all with the invalid group id.
 */
namespace Minoza.BusinessCore.Playback
{
    // This class contains filter definitions. It is mainly used when configuring the playback setup and tested during playback.
    internal class PlaybackFilter : IEditablePlaybackFilter, IReadOnlyPlaybackFilter
    {
        public const int InvalidGroupId = -1;
        
        private bool _playBackOnAllGroups;
        private int _groupId;
        
        public bool UseFastBscan { get; set; }

        public PlaybackFilter()
        {
            _groupId = InvalidGroupId;
            _playBackOnAllGroups = true;
        }

        public void DisableForAllGroups()
        {
            // Disabling also turns fast B-scan off. Enabling again leaves it off until it is set
            // again.
            UseFastBscan = false;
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
            // In all-groups mode any id passes, including InvalidGroupId.
            return _playBackOnAllGroups || groupId == _groupId;
        }

        public bool IsEnabledForAllGroups()
        {
            return _playBackOnAllGroups;
        }

        /// <summary>
        /// Calling EnableOnlyForGroupId with InvalidGroupId also reads back as disabled here.
        /// </summary>
        public bool IsDisableForAllGroups()
        {
            if (_playBackOnAllGroups)
            {
                return false;
            }

            return _groupId == InvalidGroupId;
        }
    }
}
