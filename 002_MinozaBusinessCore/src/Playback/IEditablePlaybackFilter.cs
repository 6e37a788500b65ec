namespace Minoza.BusinessCore.Playback
{
    /// <summary>
    /// Playback filter interface.
    /// This interface is required so that the gains playback filter can update AScanFactory (introduced to loop among group ids)
    /// Here we have both settable and gettable properties because we don't know how variant readers use these filters
    /// for a particular kind of data 
    /// <see cref="IReadOnlyPlaybackFilter">, which is the read-only version</see>.
    /// Althrough this interface is tricky, it gives more freedom to process each reader flexibility
    /// </summary>
    public interface IEditablePlaybackFilter : IReadOnlyPlaybackFilter
    {
        /// <summary>
        /// Hides the read-only property with a settable one; both names refer to the same flag.
        /// </summary>
        new bool UseFastBscan { get; set; }

        void EnableForAllGroups();

        void DisableForAllGroups();

        /// <summary>
        /// Turns every other group off and this one on.
        /// </summary>
        void EnableOnlyForGroupId(int groupId);

        bool IsEnabledForAllGroups();

        /// <summary>
        /// Not the negation of IsEnabledForAllGroups: a filter enabled for some groups returns
        /// false for both.
        /// </summary>
        bool IsDisableForAllGroups();
    }
}
