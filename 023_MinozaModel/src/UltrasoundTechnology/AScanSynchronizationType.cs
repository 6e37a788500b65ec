namespace Minoza.Model.UltrasoundTechnology
{
    /// <summary>
    /// Describes the A-Scan synchronization methods.
    /// </summary>
    public enum AScanSynchronizationType
    {
        /// <summary>
        /// The synchronization is made with the ultrasound transmitter pulse.
        /// </summary>
        Pulse,

        /// <summary>
        /// The synchronization is made with a gate I signal crossing.
        /// </summary>
        GateICrossing
    }
}
