namespace Minoza.Model.Events
{
    using System;

    using Minoza.Model.UltrasoundTechnology.Gate;

    /// <summary>
    /// Event arguments to CurrentGateChanged event.
    /// </summary>
    public class CurrentGateChangedEventArgs : EventArgs
    {
        /// <summary>
        /// 0-based, Whole and positive ID of current gate for the current wedge.
        /// </summary>
        public GateID GateID;

        /// <summary>
        /// Initializes a new instance of the CurrentGateChangedEventArgs class.
        /// </summary>
        /// <param name="gateID">0-based, Whole and positive ID of current gate for the current wedge.</param>
        public CurrentGateChangedEventArgs(GateID gateID)
        {
            // Stored as given; the ID is 0-based, unlike the 1-based context ID in
            // CurrentContextChangedEventArgs.
            this.GateID = gateID;
        }
    }
}
