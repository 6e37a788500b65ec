namespace Minoza.BusinessCore
{
    /// <summary>
    /// An interface specific to callers that are interested in receiving notifications when context groups data changes.
    /// Note: this API is meant for internal business core use only. This is not specific UI related timing point.
    /// </summary>
    public interface IGroupsChangedNotifier
    {
        /// <summary>
        /// Notification of context groups data changed event, fired whenever the data content in the context groups has changed.
        /// This notification is postponed in time (unspecified time). Latency of this event should be availble in sub seconds.
        /// </summary>
        void OnGroupsChanged();
    }
}
