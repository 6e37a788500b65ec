using System;

namespace Minoza.Model.Tool.GlobalWrapper
{
    /// <summary>
    /// Sends a query with each event notifications.
    /// </summary>
    public interface IManagementEventWatcher
    {
        /// <summary>
        /// Creates a ManagementEventWatcher with the provided event query string.
        /// </summary>
        /// <param name="eventQueryString">An event query .</param>
        /// <param name="handler">Handler for each event fired.</param>
        IDisposable StartWatching(string eventQueryString, Action<IManagementBaseObject> handler);
    }
}
