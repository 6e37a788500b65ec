using BaseUtil.Net.Value.Presentation;
using Minoza.Model.Data;

namespace Minoza.Model.Services
{
    /// <summary>
    /// Local status associated to Wifi and Cloud services.
    /// </summary>
    public interface IConnectionServicesStatus
    {
        /// <summary>
        /// Observable status values; subscribers get told when Wi-Fi, cloud or network availability
        /// changes.
        /// </summary>
        IValueProperty<WifiConnection> WifiStatus { get; }

        IValueProperty<CloudConnection> CloudStatus { get; }

        /// <summary>
        /// Whether any network is usable at all, kept apart from the Wi-Fi status.
        /// </summary>
        IValueProperty<bool> IsNetworkAvailable { get; }
    }
}
