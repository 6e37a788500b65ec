using System;

namespace Minoza.Model.PlatformAccess
{
    /// <summary>
    /// Carries the platform error for the emergency shutdown and alert events.
    /// </summary>
    public class PlatformErrorEventArgs : EventArgs
    {
        public PlatformError Error { get; }

        public PlatformErrorEventArgs(PlatformError error)
        {
            Error = error;
        }
    }
}
