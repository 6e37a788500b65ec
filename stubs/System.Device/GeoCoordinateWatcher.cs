// Stand-in for the framework's System.Device (location), which Mono lacks: a watcher with no
// position source. Permission is Denied and Status stays Disabled, so callers take their
// "no fix" path; Start and Stop change nothing and no event is ever raised.
using System;

namespace System.Device.Location
{
    public enum GeoPositionStatus
    {
        Ready,
        Initializing,
        NoData,
        Disabled,
    }

    public enum GeoPositionPermission
    {
        Unknown,
        Granted,
        Denied,
    }

    public enum GeoPositionAccuracy
    {
        Default,
        High,
    }

    public class GeoPosition<T>
    {
        public GeoPosition()
            : this(DateTimeOffset.MinValue, default(T))
        {
        }

        public GeoPosition(DateTimeOffset timestamp, T position)
        {
            Timestamp = timestamp;
            Location = position;
        }

        public T Location { get; set; }

        public DateTimeOffset Timestamp { get; set; }
    }

    public class GeoPositionChangedEventArgs<T> : EventArgs
    {
        public GeoPositionChangedEventArgs(GeoPosition<T> position)
        {
            Position = position;
        }

        public GeoPosition<T> Position { get; private set; }
    }

    public class GeoPositionStatusChangedEventArgs : EventArgs
    {
        public GeoPositionStatusChangedEventArgs(GeoPositionStatus status)
        {
            Status = status;
        }

        public GeoPositionStatus Status { get; private set; }
    }

    public class GeoCoordinateWatcher : IDisposable
    {
        public GeoCoordinateWatcher()
            : this(GeoPositionAccuracy.Default)
        {
        }

        public GeoCoordinateWatcher(GeoPositionAccuracy desiredAccuracy)
        {
            DesiredAccuracy = desiredAccuracy;
        }

        public event EventHandler<GeoPositionChangedEventArgs<GeoCoordinate>> PositionChanged;

        public event EventHandler<GeoPositionStatusChangedEventArgs> StatusChanged;

        public GeoPositionAccuracy DesiredAccuracy { get; private set; }

        public GeoPositionPermission Permission => GeoPositionPermission.Denied;

        public GeoPositionStatus Status => GeoPositionStatus.Disabled;

        public GeoPosition<GeoCoordinate> Position { get; } = new GeoPosition<GeoCoordinate>(DateTimeOffset.MinValue, GeoCoordinate.Unknown);

        public void Start()
        {
        }

        public void Start(bool suppressPermissionPrompt)
        {
        }

        /// <summary>
        /// The framework's TryStart reports whether the watcher started within the timeout. This
        /// one returns false at once, whatever its arguments, and waits for nothing.
        /// </summary>
        public bool TryStart(bool suppressPermissionPrompt, TimeSpan timeout) => false;

        public void Stop()
        {
        }

        public void Dispose()
        {
        }
    }
}
