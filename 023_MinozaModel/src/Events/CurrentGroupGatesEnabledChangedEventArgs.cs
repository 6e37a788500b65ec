namespace Minoza.Model.Events
{
    using System;

    /// <summary>
    /// Event arguments to CurrentGroupGatesEnabledChanged event.
    /// </summary>
    public class CurrentGroupGatesEnabledChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Gate ID which state changed.
        /// </summary>
        public uint GateId;

        /// <summary>
        /// True if this gate in now enabled, otherwise false.
        /// </summary>
        public bool IsEnabled;

        /// <summary>
        /// Initializes a new instance of the CurrentGroupGatesEnabledChangedEventArgs class.
        /// </summary>
        /// <param name="gateId">Gate Id which state changed.</param>
        /// <param name="isEnabled">True if this gate in now enabled, otherwise false.</param>
        public CurrentGroupGatesEnabledChangedEventArgs(uint gateId, bool isEnabled)
        {
            // The gate ID and its new enabled state are stored together so a handler can act on a
            // single gate without querying every gate again.
            this.GateId = gateId;
            this.IsEnabled = isEnabled;
        }
    }
}
