/*
 * Geolocation surface built on System.Device.Location types: activation and enable flags, the
 * current and setup GeoCoordinate, GeoPositionStatus, connection status, a LocationReceived event,
 * coordinate formatting, and lookups that run either synchronously or asynchronously.
 */
using BaseUtil.Net.Value.Presentation;
using System;
using System.Device.Location;

namespace Minoza.Model.Data
{
    public interface IGeoLocation
    {
        event EventHandler LocationReceived;

        IValueProperty<bool> IsServiceActivated { get; }

        IValueProperty<bool> IsEnabled { get; }

        IValueProperty<GeoCoordinate> Location { get; }

        IValueProperty<GeoCoordinate> SetupLocation { get; }

        IValueProperty<GeoPositionStatus> Status { get; }

        IValueProperty<GeoLocationConnectionStatus> ConnectionStatus { get; }

        /// <summary>
        /// Returns latitude and longitude as two separate strings through out parameters.
        /// </summary>
        void Format(GeoCoordinate coordinate, out string latitude, out string longitude);

        GeoCoordinate TryGetGeoCoordinate();

        /// <summary>
        /// Returns nothing, so callers must read the result elsewhere, such as from
        /// LocationReceived or Location.
        /// </summary>
        void TryGetGeoCoordinateAsync();

        bool CanExtractSetup { get; set; }
    }
}
