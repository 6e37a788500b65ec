/*
 * Geolocation connection states, read through IGeoLocation.ConnectionStatus.
 */
namespace Minoza.Model.Data
{
    public enum GeoLocationConnectionStatus
    {
        Connecting,
        Connected,
        NotConnected,
        Disabled,
    }
}
