namespace Minoza.BusinessCore
{
    /// <summary>
    /// Transceiver mode for ultrasound.
    /// </summary>
    public enum TransceiverMode
    {
        /// <summary>
        /// The explicit values fix each mode's number, so reordering the members does not change
        /// them.
        /// </summary>
        PulseEcho = 0,
        PitchCatch = 1,
        ThroughTransmission = 2
    }
}
