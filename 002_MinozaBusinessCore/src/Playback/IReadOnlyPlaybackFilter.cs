namespace Minoza.BusinessCore.Playback
{
    /// <summary>
    /// A read-only interface to playback filters.
    /// Playback filters are for the filtering operations when playbacking, they are used to speedup the playback by skipping useless works
    /// </summary>
    public interface IReadOnlyPlaybackFilter
    {
        /// <summary>
        /// Whether B-scan playback takes the fast path.
        /// </summary>
        bool UseFastBscan { get; }

        /// <summary>
        /// Filters skip work for groups that are not enabled.
        /// </summary>
        bool IsEnabledForGroup(int groupId);
    }
}
