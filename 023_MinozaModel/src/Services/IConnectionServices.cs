/*
 * Read-only contract exposing Wi-Fi signal, cloud connection state and network availability as
 * observable value properties.
 */
using BaseUtil.Net.Value.Presentation;
using Minoza.Model.Data;

namespace Minoza.Model.Services
{
    public interface IConnectionServices
    {
        IValueProperty<WifiConnection> WifiStatus { get; }
        IValueProperty<CloudConnection> CloudStatus { get; }
        IValueProperty<bool> IsNetworkAvailable { get; }
    }
}
